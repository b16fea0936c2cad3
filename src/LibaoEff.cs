using UnityEngine;

public class LibaoEff : MonoBehaviour {

    public float speed = 0.01f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
    void Update() {
        transform.localScale += Vector3.one * speed;
        // Flipping the sign at 0.8 and 1.2 makes it pulse between those bounds, with the step
        // fixed per frame and not per second.
        if (transform.localScale.x > 1.2f || transform.localScale.x < 0.8f)
        {
            speed *= -1;
        }
	}
}
