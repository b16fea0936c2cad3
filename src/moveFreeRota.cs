/*
 * Sends a shrinking, spinning piece along a fixed random velocity and destroys it after about 74
 * frames.
 */
using UnityEngine;

public class moveFreeRota : MonoBehaviour {
	
	public float chenx;
	public float jianx;
	public float cheny;
	public float jiany;
	
	private Vector3 v = Vector3.zero;
	private Vector3 oldStar;
	
	private Vector3 v_Scale;
	
	private float showTime;

	
	void Start () {
		showTime = 0.02f;
		// Each axis is (random in 0..chen minus jian) times 5; for example, chenx 2 and jianx 1
		// give -5 to 5.
		v.x = (Random.value*(chenx)-jianx)*5;
		v.y = (Random.value*(cheny)-jiany)*5;
		oldStar = transform.position;
		v_Scale = transform.localScale;
	}
	
	void Update () {
		transform.localScale -= v_Scale*Time.deltaTime/2;
		// Counted per frame, not by time, so the lifetime depends on the frame rate.
		showTime += 0.02f;
		transform.Rotate(Vector3.forward,5);
		transform.localPosition += v;
		if(showTime >= 1.5f){
			Destroy(gameObject);
		}
	}
}
