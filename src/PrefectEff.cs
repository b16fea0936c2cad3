/*
 * Pops an object in and sends it away: the scale grows from zero in ever larger steps until above
 * 2, shrinks back to exactly 1.5, then the object moves up each frame until it is destroyed.
 */
using UnityEngine;

public class PrefectEff : MonoBehaviour {
	
	int action;
	public float rate = 0.01f;
	public float speed = 6;
	
	void Start () {
		transform.localScale = Vector3.zero;
	}
	
	void Update () {
		if(action == 0){
			transform.localScale+=Vector3.one*rate;
			rate+=0.01f;
			if(transform.localScale.x > 2){
				action = 2;
			}
		}else if(action == 1){
			transform.Translate(Vector3.up*speed);
			// If the local y is already above -180, the object is destroyed on the first frame of
			// this phase.
			if(transform.localPosition.y > -180){
				Destroy(this.gameObject);
			}
		}else if(action == 2){
			transform.localScale-=Vector3.one*rate;
			if(transform.localScale.x < 1.5f){
				transform.localScale = Vector3.one * 1.5f;
				action =1 ;
				
			}
		}
	}
}
