/*
 * Pops the object in twice. It grows from zero to past 1.2, settles at 1, waits two seconds, then
 * restarts from zero on the ready_2 sprite. After the second settle it sets NewGame on the role's
 * Control1 and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class StartEff : MonoBehaviour {

	int count;
	int cmd;


	// Use this for initialization
	void Start () {
				cmd = 0;
				transform.localScale = Vector3.zero;

		}
	
	// Update is called once per frame
	void Update () {
				switch (cmd) {
				case 0:
						transform.localScale += new Vector3 (8 * Time.deltaTime, 8 * Time.deltaTime, 0);
						if (transform.localScale.x > 1.2) {
								cmd = 1;
						}
						break;
				case 1:
						transform.localScale -= new Vector3 (8 * Time.deltaTime, 8 * Time.deltaTime, 0);
						if (transform.localScale.x <= 1) {
								// Snapping to exactly 1 removes the undershoot left by the last
								// deltaTime step.
								transform.localScale = Vector3.one;
								count += 1;
								if (count == 2)
								{
										GameObject.Find ("role").GetComponent<Control1> ().NewGame = true;
						
										Destroy (gameObject);
								}
			
			
								// cmd 3 matches no case, so Update does nothing until the
								// coroutine sets it back to 0.
								cmd = 3;
								StartCoroutine ("waitTimeForPoint", 2f);
                                
								
						}
						break;
				}

		}

	IEnumerator waitTimeForPoint(float waitTime)
	{
				yield return new WaitForSeconds (waitTime);
				transform.localScale = Vector3.zero;
				GetComponent<tk2dSprite> ().SetSprite ("ready_2");
				cmd = 0;
		}
}
