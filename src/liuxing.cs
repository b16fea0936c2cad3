/*
 * Moves an object at 200 units per second in a random unit direction with x in 0–1 and downward y,
 * and destroys it beyond 2048 units from "role".
 */
using UnityEngine;

public class liuxing : MonoBehaviour {
	
	private Vector3 oldStar;
	
	private Vector3 v = Vector3.zero;
	private Transform role;
	// Use this for initialization
	void Start () {
		v.x = Random.value;//表示0-1的随机值
		v.y = -Mathf.Sqrt (1-v.x*v.x);
		
		oldStar = transform.position;  //初始化位置
	}	
	//每隔0.02秒调用一次
	void FixedUpdate () {
		role = GameObject.Find("role").transform;
		transform.localPosition += v*200*Time.deltaTime ;//每秒钟在一个方向上移动200
		
		if (Vector3.Distance(transform.position,role.position)>2048) 
		{
			Object.Destroy (gameObject); 
		}
	}	
}
