/*
 * Flashes target on and off at a random fixed period and plays "dianliuSound" each time.
 */
using UnityEngine;
using System.Collections;

public class dianliuOn : MonoBehaviour {
	
	public GameObject target;
	bool fashe;
	float time;

	void Start () {

		// Integer Range gives 4 to 7. For example, 6 means it switches on every 6 seconds and
		// stays on for 3.
		time = Mathf.FloorToInt(Random.Range(4,8));

		InvokeRepeating("Fadian",time,time);
	}

	IEnumerator waitTimeFor(float waitTime){
		yield return new WaitForSeconds(waitTime);
		target.SetActive(false);
	}

	void Fadian(){
		target.SetActive (true);
		StartCoroutine("waitTimeFor",time/2);
		tk2dUIAudioManager.Instance.Play(Resources.Load("dianliuSound") as AudioClip);
	}
}
