/*
 * Moves an object 3 local units per fixed step in a random unit direction and destroys it once it
 * is more than 200 world units from where it started.
 */
using UnityEngine;

public class starMove : MonoBehaviour {

	private Vector3 oldStar;
	
	
	private Vector3 v = Vector3.zero;
	
	// Use this for initialization
	void Start () {
		v.x = (Random.value*2-1);//表示-1到1的随机值
		float value =  (Random.value*2-1);
		if(value > 0){
		v.y = Mathf.Sqrt (1-v.x*v.x);
		}else{
			v.y = -Mathf.Sqrt (1-v.x*v.x);
		}
		
		oldStar = transform.position;  //记录下初始化位置
	}
	
	
	void FixedUpdate () {
		
		transform.localPosition += v * 3;
		
		
		if (Vector3.Distance (transform.position, oldStar) > 200) { 
			Object.Destroy (gameObject);
		}
	}
	
}
