/*
 * Keeps the camera following the target upward only, wraps the target horizontally at ±330, and
 * shows jiesuan with time frozen once the target drops far below the "Camera" object.
 */
using System;
using UnityEngine;

[AddComponentMenu("Camera-Control/Object Locked")]
public  class ShengCunCameraLocked : MonoBehaviour {  
	
	public Transform target;
	public float distance = 10.0f;
	public float height;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public Vector2 offext = new Vector2(0.0f, 0.0f);
	private Vector3 vCamera;
	private float h;
	private float new2_x;
	private float curryTime = 1;
	public GameObject jiesuan;
	
void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		height = target.transform.localPosition.y;
	}

void LateUpdate()	
	{
		
		if (!target)
			return; 
		// height records the highest target y, so the camera moves only while the target is at its
		// record height and never follows a fall.
		if(height<target.transform.localPosition.y)
		{
			height = target.transform.localPosition.y;
		}
		//取出当前人物所在坐标；处理背景图
		Vector3 vt = target.localPosition;
		
		if(vt.x>330)
		{
			// For example, x 331 becomes -330, and z is forced to -1.
			target.transform.localPosition = new Vector3(-330, target.transform.localPosition.y,-1);;
		}
		else if(vt.x<-330)
		{
			target.transform.localPosition = new Vector3(330, target.transform.localPosition.y,-1);;
		}
		
		
		float ss = target.position.y-GameObject.Find("Camera").transform.position.y;
		//在特定高度下 竖向摄像头坐标才开始改变
		if(target.localPosition.y>=height)
		{		
			// Below 100 units above Camera the view stays at offext.y; higher up, the camera sits
			// 100 units below the target.
			if(ss<100)
			{
					vt.y = offext.y;
			}
			else
			{
				vt.y = target.position.y-100;
			}
		
			
			this.transform.position = new Vector3(0,vt.y,-80);  
		}
		
		// The timeScale check shows jiesuan only once.
		if(ss < -550 && Time.timeScale!=0)
		{
			jiesuan.SetActive(true);
			Time.timeScale = 0;
		}

		
}

}
