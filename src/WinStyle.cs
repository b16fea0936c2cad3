/*
 * Plays a pop-in effect: the object starts at zero scale, grows 0.1 per frame until its x scale
 * passes 130% of the scale it was placed with, then shrinks back, snaps to that scale and stops.
 */
using UnityEngine;

public class WinStyle : MonoBehaviour
{
    Vector3 winSize;
    int  cmd;
    float speed = 0.1f;
    // Use this for initialization
    void Start()
    {
	winSize = transform.localScale;
	cmd = 0;
	transform.localScale = Vector3.zero;
    }

    void  Update()
    {
	switch(cmd)
	{
	case 0:
	    transform.localScale += Vector3.one * speed;
	    // Overshoot check: with winSize.x 1, growth continues until x exceeds 1.3.
	    if(transform.localScale.x - winSize.x > winSize.x * 0.3f)
	    {
		cmd = 1;
	    }
	    break;
	case 1:
	    transform.localScale -= Vector3.one * speed;
	    if(transform.localScale.x - winSize.x < 0)
	    {
		// Snapping here removes any undershoot; cmd 2 matches no case, so Update stops.
		transform.localScale = winSize;
		cmd = 2;
	    }
	    break;
	}
    }
}
