using UnityEngine;

public class AutoScene : MonoBehaviour {

	// Use this for initialization
	void Start () {

        Vector3 nowScale = transform.localScale;
        // Width-to-height ratio over the 640x1024 design ratio; at 1280x1024 the x scale becomes 2
        // and y stays as set.
        nowScale.x =  Screen.width/640f/(Screen.height/1024f);

        transform.localScale = nowScale;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
