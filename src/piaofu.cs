using UnityEngine;

public class piaofu : MonoBehaviour {
	private Vector3 oldPosition;
	public float dir = 0.05f;
	public float distance = 2;
	// Use this for initialization
	void Start () {
	 oldPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		// Moves dir units per frame and reverses once farther than distance from the start height.
		transform.Translate(Vector3.up * dir);
		if(Mathf.Abs(transform.localPosition.y - oldPosition.y) > distance){
			dir *= -1;


		}



	}
}
