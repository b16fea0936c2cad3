using UnityEngine;

public class xuanzhuan : MonoBehaviour {

	public GameObject guang;
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {

		// Turns guang clockwise about this object at 20 degrees per second.
		guang.transform.RotateAround(transform.position, Vector3.forward, -20 * Time.deltaTime);
	}


}
