/*
 * Spins and pulses an object's scale between 0 and 2 at a random point on a circle of radius
 * scope, moving it to a new point after each full pulse.
 */
using UnityEngine;

public class GoldRay : MonoBehaviour {
	
	public float dir = 1;
	public float scope = 20;
	private Vector3 v;
	private bool start = false;
	private int temp = 0;
	void Start () {
		Time.timeScale = 1;
		v = new Vector3(0, 0, -0.01f);
		transform.localScale = Vector3.zero;
		// Taking y as ±sqrt(1-x²) makes v unit length in the plane.
		v.x = (Random.value*2-1);//表示-1到1的随机值
		float value =  (Random.value*2-1);
		if(value > 0){
			v.y = Mathf.Sqrt (1-v.x*v.x);
		}else{
			v.y = -Mathf.Sqrt (1-v.x*v.x);
		}
		transform.localPosition = v * scope;
	}
	
	void Update () 
	{
		if(!start)
		{
			transform.RotateAround(transform.position,Vector3.forward,2);
			transform.localScale += new Vector3(0.02f,0.02f,0)*dir;
			// True when the scale reaches 0 or 2. Every second flip comes after growing and
			// shrinking back to 0, which is when the object moves.
			if(Mathf.Abs(1-transform.localScale.x)>=1)
			{
				temp++;
				dir*=-1;
				if(temp%2 == 0)
				{
					v.x = (Random.value*2-1);//表示-1到1的随机值
					float value =  (Random.value*2-1);
					if(value > 0){
						v.y = Mathf.Sqrt (1-v.x*v.x);
					}else{
						v.y = -Mathf.Sqrt (1-v.x*v.x);
					}
					transform.localPosition = v * scope;
				}
			}
		}
	}
}
