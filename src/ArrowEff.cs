using UnityEngine;

public class ArrowEff : MonoBehaviour {
    float firstY;
	// Use this for initialization
	void Start () {
        firstY = transform.localPosition.y;
	}
	
	// Update is called once per frame
	void Update () {
        // Moves down one unit per frame, so the speed depends on frame rate.
        transform.localPosition -= new Vector3(0,1,0);
        // Below y = 80 the arrow jumps back to its start height, and x and z are reset to 0.
        if (transform.localPosition.y <80)
        {
            transform.localPosition = new Vector3(0,firstY,0);
        }
	}
}
