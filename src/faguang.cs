/*
 * Swaps between faguang1 and faguang2 once per second. temp starts at 1, so faguang2 shows first,
 * while the floor is odd.
 */
using UnityEngine;

public class faguang : MonoBehaviour {

	public GameObject faguang1;
	public GameObject faguang2;

	private float temp = 1;


	void Start () {
	
	}
	

	void Update () {
	
		temp+=1*Time.deltaTime;
		int num = Mathf.FloorToInt(temp);
		if(num%2!=0){
			faguang1.SetActive(false);
			faguang2.SetActive(true);
		}
		else{
			faguang2.SetActive(false);
			faguang1.SetActive(true);
		}
	}
}
