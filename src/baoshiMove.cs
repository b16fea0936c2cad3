/*
 * Sends a gem-like sprite flying in a random direction while it spins, slows and shrinks. After
 * two seconds it is destroyed.
 */
using UnityEngine;
using System.Collections;

public class baoshiMove : MonoBehaviour {
	
	private Vector3 v = Vector3.zero;
	private Vector3 oldStar;
	private float speed = 7f;
	
	private Vector3 v_Scale;
	
	private float rodate;

	void Start () {

		v.x = Random.value*2-1;
		v.y = Random.value*2-1;
		oldStar = transform.position;
		// The integer overload excludes the maximum, so the scale is 1 or 2, and rodate is 1 to 9
		// degrees per step.
		float angle = Random.Range(1,3);
		transform.localScale = new Vector3(angle,angle,angle);
		v_Scale = transform.localScale;
		rodate = Random.Range(1,10);
	}
	
	void FixedUpdate () {
		
		
		transform.Rotate(new Vector3(0,0,rodate));
		
		transform.localPosition += v*speed;
		
		// 7 drops by 3.5 per second, so speed and scale both reach zero at two seconds, when the
		// Destroy fires.
		speed -= 7*Time.deltaTime/2;
		transform.localScale -= v_Scale*Time.deltaTime/2;
		
		StartCoroutine(WaitAndPrint(2.0f));
	}
	
	IEnumerator WaitAndPrint(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		Destroy(gameObject);
	}
	
}
