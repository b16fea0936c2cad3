/*
 * Pops text in at half the speed of an 8-per-second grow. It grows from zero to past 1.2 and
 * settles at 1. One second later it restarts from zero on the alive-point1 sprite. After the
 * second settle it also starts waitTimeReady, which shows the ready object a second later and
 * destroys this one.
 */
using UnityEngine;
using System.Collections;

public class TxtEff : MonoBehaviour {


	int count;
	int cmd;
    public GameObject ready;

	// Use this for initialization
	void Start () {
		cmd = 0;
		transform.localScale = Vector3.zero;
		
	}
	
	// Update is called once per frame
	void Update () {
		switch (cmd) {
		case 0:
			// At 4 units per second, reaching 1.2 from zero takes about 0.3 seconds.
			transform.localScale += new Vector3 (4 * Time.deltaTime, 4 * Time.deltaTime, 0);
			if (transform.localScale.x > 1.2) {
				cmd = 1;
			}
			break;
		case 1:
			transform.localScale -= new Vector3 (4 * Time.deltaTime, 4 * Time.deltaTime, 0);
			if (transform.localScale.x <= 1) {
                // Snapping to 1 clears the undershoot from the last shrink step.
                transform.localScale = Vector3.one;
                count += 1;
				if (count == 2)
				{
                    StartCoroutine("waitTimeReady",1f);
				}
				
				
				cmd = 3;
				StartCoroutine("waitTimeForPoint",1f);
				
			}
			break;
		}
		
	}
	
	IEnumerator waitTimeForPoint(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		transform.localScale = Vector3.zero;
		GetComponent<tk2dSprite>().SetSprite("alive-point1");
		cmd = 0;
	}
    IEnumerator waitTimeReady(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
            ready.SetActive(true);
        Destroy(gameObject);

    }
}
