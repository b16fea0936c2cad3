/*
 * Runs an intro animation and then routes the player to a payment panel or to loading the
 * "SuperAge" scene. Five children are placed in Start and moved diagonally each frame; every
 * 480-unit swing of child 0 reverses the motion and bumps startGames. The second swing reads
 * ToolXML values and either shows the activate panel or starts FadeScene and decorates the "g"
 * background object. The jump field links Update and FadeScene: 2 makes the loader wait, 3 runs
 * the timeCube step.
 */
using UnityEngine;
using System.Collections;

public class TranslatEffect : MonoBehaviour {

	private float speed;
	private Vector3 oldPosition;
	private bool action;
	public int startGames;

	public GameObject activate;
	public GameObject Loading;

	AsyncOperation asyncOperation;
	int jump;

	void Start () {
		speed = 6;
		startGames = 0;
		action = true;
		// Start runs once per object, so these positions and the negated speed of -6 are not set
		// again when the object is reactivated.
		transform.GetChild(0).transform.localPosition =new Vector3(0,-9.7f,329.3f);
		transform.GetChild(1).transform.localPosition =new Vector3(368.6f,-6.5f,58.6f);
		transform.GetChild(2).transform.localPosition =new Vector3(-370.5f,-6.5f,58f);
		transform.GetChild(3).transform.localPosition =new Vector3(-255.9f,7.8f,-241.3f);
		transform.GetChild(4).transform.localPosition =new Vector3(239.6f,2.6f,-251.7f);
		oldPosition.z = transform.GetChild(0).localPosition.z;
		speed *= -1;
	}

	void Update () {
		if (action && jump != 3) {
			// With speed at -6, child 0 moves +6 on world y per frame, and children 1 to 4 move
			// along their own diagonals; a sign flip reverses them all.
			transform.GetChild(0).transform.Translate(Vector3.down*speed,Space.World);
			transform.GetChild(1).transform.Translate(-speed,-speed,0,Space.World);
			transform.GetChild(2).transform.Translate(speed,-speed,0,Space.World);
			transform.GetChild(3).transform.Translate(speed,speed,0,Space.World);
			transform.GetChild(4).transform.Translate(-speed,speed,0,Space.World);
			if (Mathf.Abs (transform.GetChild (0).localPosition.z - oldPosition.z) >= 480) {
				speed *= -1;
				oldPosition.z = transform.GetChild (0).localPosition.z;
				startGames++;
				if (startGames == 1) {
					// Disabling the object stops Update, so the second swing only happens after
					// something reactivates it.
					transform.gameObject.SetActive (false);
				}
				if(startGames == 2){

					jump = 1;
					if(ToolXML.ReadXml("xuanguan").Equals("4")&&ToolXML.ReadXml("daguan").Equals("1")&&ToolXML.ReadXml("fufei1").Equals("0")){
						activate.SetActive(true);
						activate.AddComponent<WinStyle>();
						action = false;
					}
					else{
						ToolXML.UpdateXml("xuanguan",1);
						Loading.SetActive(true);
						StartCoroutine("FadeScene");

						GameObject backGr = GameObject.Find("g");
						// Read after the UpdateXml call above, so it sees the stored value.
						int daoGuan = int.Parse(ToolXML.ReadXml("xuanguan"));
						int zhaiGuan = int.Parse(ToolXML.ReadXml("daguan"));
						// Only 2 to 6 index the five columns of daoJu, and zhaiGuan must be 1 to 3
						// for its rows; for example zhaiGuan 2 and daoGuan 3 give sprite "g2-3"
						// and prefab "jianban2".
						if(daoGuan > 1 && daoGuan < 7){
							jump = 2;
							string[,] daoJu = new string[3,5]{{"lieban","piaoyi","piaoban","fanban1","jianban1"},
								{"fanban2","jianban2","tanban","youban","dianliu"},{"chuansong","yunduo","hide","duanmu","xianjing"}};
							backGr.transform.GetChild(0).GetComponent<tk2dSprite> ().SetSprite ("g" + zhaiGuan + "-" + daoGuan);
							GameObject daoJuObj = Instantiate(Resources.Load(daoJu[zhaiGuan-1,daoGuan-2])) as GameObject;
							daoJuObj.transform.parent = backGr.transform;
							daoJuObj.transform.localScale = Vector3.one;
							// "dianliu" sits at [1,4], so only zhaiGuan 2 with daoGuan 6 gets the
							// x offset of -150.
							if(daoJu[zhaiGuan-1,daoGuan-2]=="dianliu"){
								daoJuObj.transform.localPosition = new Vector3(-150,-150,0);
							}
							else{
								daoJuObj.transform.localPosition = new Vector3(0,-150,0);
							}
							daoJuObj.AddComponent<FloorEff>();
						}
						else{
							backGr.SetActive(false);
						}
					}

				}
			}
		}



		// timeCube grows by one on each axis per frame, so activation comes once its x passes 150.
		if (jump == 3) {
			GameObject.Find("timeCube").transform.localPosition+=Vector3.one;
			if(GameObject.Find("timeCube").transform.localPosition.x>150){
				asyncOperation.allowSceneActivation = true;
			}
		}
	}
	void waitTime(){}
	public IEnumerator FadeScene(){
		asyncOperation = Application.LoadLevelAsync ("SuperAge");
		asyncOperation.allowSceneActivation = false;
		print(asyncOperation.progress);
		// Progress stops at 0.9 while allowSceneActivation is false, so the loop ends there.
		while(asyncOperation.isDone==false && asyncOperation.progress < 0.9f){
			Debug.Log ("Loading "+asyncOperation.progress);
			
			yield return null;
		}
		Debug.Log ("loading Complete!");
		// Loading done: 2 hands activation to the timeCube step in Update; any other value
		// activates the scene now.
		if(jump == 2){
			jump = 3;
		}else{
			asyncOperation.allowSceneActivation = true;
		}
	}

	void Cancel(){
		Application.LoadLevel ("index");
	}

	void Activate(){
		
		// Passes this object's name and "result" so the payment outcome comes back through result.
		AndroidTool.GetInstance.pay("PAYCODE_PLACEHOLDER",name,"result");
	}

	/// <summary>
	/// Only "T" marks fufei1 as paid and loads SuperAge; any other reply does nothing.
	/// </summary>
	void result(string msg){
		if(msg.Equals("T")){
			ToolXML.UpdateFreeXml ("fufei1", 1);
			ToolXML.UpdateXml ("xuanguan", 1);
			Application.LoadLevel("SuperAge");
		}
	}
	
}
