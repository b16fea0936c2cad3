using UnityEngine;

public class Compass : MonoBehaviour {

	Transform zuanshi;

	// Use this for initialization
	void Start () {
	
		zuanshi = GameObject.FindGameObjectWithTag ("zuanshi").transform;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Once the gem is destroyed the Unity null check fails and the needle stays still.
		if (zuanshi) {
						Vector3 targetPoint = zuanshi.position - transform.position;		//箭头指针指向终点
						// Atan2 gives the angle from the +x axis; the 90° offset turns an
						// up-pointing arrow image toward the target.
						float angle = Mathf.Atan2 (targetPoint.y, targetPoint.x) * Mathf.Rad2Deg;
						Quaternion rotation = Quaternion.Euler (new Vector3 (0, 0, angle - 90));			//最后减90度是因为箭头图的原因
						transform.rotation = rotation;
				}
	}
}
