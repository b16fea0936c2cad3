using UnityEngine;

public class suofang : MonoBehaviour {
	private Vector3 dir;
	public GameObject xing;
	// Use this for initialization
	void Start () {
		dir = new Vector3(-1,-1,0);
	}
	
	// Update is called once per frame
	void Update () {
		xing.transform.RotateAround(transform.position, Vector3.forward, -15 * Time.deltaTime);


		// Scale runs from 1 past 0 to -1, mirroring the sprite, so one cycle lasts 100 frames.
		transform.localScale -= new Vector3(0.02f,0.02f,0);
		if(transform.localScale.x <= dir.x){
			transform.localScale = new Vector3(1,1,0);
		}


	}
}
