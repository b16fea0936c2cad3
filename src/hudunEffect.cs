using UnityEngine;

public class hudunEffect : MonoBehaviour {

	public float rodSpeed;
	public float zoomSpeed;

	void Start () {
	
	}

	void Update () {
		transform.Rotate(Vector3.forward*rodSpeed*Time.deltaTime);
		transform.localScale -= new Vector3(Time.deltaTime*zoomSpeed,Time.deltaTime*zoomSpeed,0);
		// Scale shrinks through zero, so the flip fires at -2 as well as 2, bouncing between them;
		// it fires only while the scale still moves outward, so an overshoot turns it once.
		if(Mathf.Abs(transform.localScale.x) >= 2 && transform.localScale.x*zoomSpeed < 0){
			zoomSpeed *= -1;
		}
	}
}
