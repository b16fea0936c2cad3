/*
 * Animates a floor bar. It widens from 0.1 at rising speed until past 1.2, shrinks on all axes
 * back to scale 1, then waits until timeCube passes x 120. After that it narrows until its width
 * drops below zero and it is destroyed.
 */
using UnityEngine;

public class FloorEff : MonoBehaviour {

	int action=0;
	float rate=0;

	// Use this for initialization
	void Start () {
		transform.localScale = new Vector3 (0.1f, 1f, 1f);

	}
	
	// Update is called once per frame
	void Update () {
	
		if (action == 0) {
			transform.localScale += new Vector3(rate, 0, 0);
			// rate is never reset, so each later phase starts at the speed the previous one
			// reached.
			rate +=0.01f;
			if(transform.localScale.x > 1.2f)
			{
				action =2;
			}
		}

		else if (action == 1) {
			if(GameObject.Find("timeCube").transform.localPosition.x > 120)
			{
				transform.localScale -= new Vector3(rate, 0, 0);
				rate +=0.01f;
			}
			if(transform.localScale.x < 0)
			{
				Destroy(this.gameObject);
			}
		}

		else if (action == 2) {
			transform.localScale -=Vector3.one * rate;

			if(transform.localScale.x<1)
			{
				transform.localScale = Vector3.one;
				action = 1;
			}
		}

	}


}
