/*
 * After a 4-second delay, and then every 3 seconds, waitMoment sets a flag. Update turns that flag
 * into a fresh coroutine, which waits 1 or 2 seconds and then plays each child animator tagged
 * xing.
 */
using UnityEngine;
using System.Collections;

public class StarSlide : MonoBehaviour {

	int operation;

	// Use this for initialization
	void Start () {

		InvokeRepeating ("waitMoment",4,3);

	}
	
	// Update is called once per frame
	void Update () {

		if (operation == 1) {
						// Stopping earlier coroutines leaves only one pending wait at a time.
						StopAllCoroutines ();
						operation = 0;
						StartCoroutine ("WaitAndPrint", Random.Range (1, 3));
				}
	

	}

	void waitMoment()
	{
		operation = 1;
	}

   IEnumerator WaitAndPrint(float waitTime) {

		yield return new WaitForSeconds(waitTime);

		foreach (Transform t in gameObject.transform) {
						if (t.tag.Equals ("xing")) {
								t.GetComponent<tk2dSpriteAnimator> ().Play ();
				  
							}

				}

	} 


}
