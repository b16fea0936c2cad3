using UnityEngine;

public class Shake : MonoBehaviour {

	public float dirSpeed;
	private float rota;
	// Use this for initialization
	void Start () {
		rota = transform.rotation.z;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (Vector3.forward * dirSpeed, 5);
		// This compares quaternion z components, not degrees; past 0.5 the spin reverses and the
		// new pose becomes the reference.
		if ( Mathf.Abs (transform.rotation.z - rota) > 0.5f) {
			dirSpeed *= -1.0f;
			rota = transform.rotation.z;
		}
	}
}
