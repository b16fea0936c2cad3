/*
 * Raises a trap child when the role reports this object's name. After a one-second delay, child 1
 * rises until its local y reaches 70. Three seconds later it hides, and child 0 gets the
 * "xianjing-3" sprite. The cmd field steps through 0, 1 and 2.
 */
using UnityEngine;
using System.Collections;

public class XianJingTouch : MonoBehaviour {
	GameObject xianjing;
	int cmd;
	void Start () {
	}

	void Update () {
		if (GameObject.Find ("role")&&GameObject.Find ("role").GetComponent<Control> ().xian.Equals(transform.name)) {
			// Clears pending delays so a repeat trigger restarts the cycle; resetting xian to "0"
			// lets each report fire once.
			StopAllCoroutines();
			StartCoroutine("starXianJing",1);
			GameObject.Find ("role").GetComponent<Control> ().xian="0";
		}

		if(cmd == 1){
			xianjing.transform.Translate(Vector3.up*Time.deltaTime*200);
			if(xianjing.transform.localPosition.y >= 70)
			{
				cmd = 2;
				StartCoroutine("WaitXianJing",3f);
			}
		}
	}

	IEnumerator starXianJing(float waitTime){
		yield return new WaitForSeconds (waitTime);
		xianjing = transform.GetChild(1).gameObject;
		xianjing.SetActive (true);
		xianjing.transform.localPosition = new Vector3 (-67f, 20f, 1);
		
			cmd = 1;
	}
	
	IEnumerator WaitXianJing(float waitTime){
		yield return new WaitForSeconds (waitTime);
		xianjing.SetActive (false);
		xianjing.transform.parent.GetChild (0).GetComponent<tk2dSprite> ().SetSprite ("xianjing-3");
		cmd = 0;
	}
}
