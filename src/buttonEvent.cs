/*
 * A shop screen controller. Start matches the background audio to the saved sound setting, hooks
 * up the click handlers, reads the player's gold and the nine prices from text meshes, and turns
 * red any price above the gold. Handlers such as hudunDown only set comand, and Update carries out
 * that purchase on the next frame: it writes to userinfo.xml through jiNeng and ToolXML, reads the
 * results back, and plays scale animations. While any overlay is open, div blocks swipe paging.
 * Paid options go through AndroidTool.pay, which is passed this object's name and a callback name,
 * result or payResult.
 */
using UnityEngine;
using System.Collections;

public class buttonEvent : MonoBehaviour {

	/// <summary>
	/// Pending purchase: 0 means none, and 1–9 selects index comand-1 in goldArr and shopArr.
	/// </summary>
	private int comand;
	private int gold;
	private GameObject target;
	public GameObject cz1;
	public GameObject cz2;
	public GameObject cz3;
	public GameObject cz4;
	public GameObject moveDiv;
	public GameObject black;
	public GameObject lackGold;
	public GameObject sharePint;
	public GameObject shareOk;
	public GameObject onkeyUp;
	public GameObject pop;
	private int popState;
	/// <summary>
	/// Prices parsed from the text meshes gold_1..gold_9, with gold_i at index i-1.
	/// </summary>
	private int[] goldArr = new int[9];
	private bool rightOff;
	private float speed;
	private float x;
	/// <summary>
	/// The order matches the comand values 1–9 and the gold_N labels. The first five are
	/// level-based items; the last four show counts in their "Text" meshes.
	/// </summary>
	private string[] shopArr = new string[]{"hudun","citie","xingyun","shalou","minjie","huoju","shijian","huoyan","daliwan"};
	void Start () {
		string sound=ToolXML.ReadXml("sound");
		if(GameObject.Find("GameSound")){
			GameObject mySound=GameObject.Find("GameSound");
			if(sound=="0"){
				mySound.GetComponent<AudioSource>().Stop();
				tk2dUIAudioManager.Instance.GetComponent<AudioSource>().mute=true;
			}else{		
				if(mySound.GetComponent<AudioSource>().isPlaying==false && sound!="0"){
					mySound.GetComponent<AudioSource>().Play();	
					tk2dUIAudioManager.Instance.GetComponent<AudioSource>().mute=false;
				}
			}	
		}
		// Keeps the original price color so addGold can restore prices that were turned red.
		cor=GameObject.Find("gold_1").GetComponent<tk2dTextMesh>().color;
		for(int i=1;i<=5;i++){
			GameObject.Find("onekey"+i).GetComponent<tk2dUIItem>().OnClickUIItem +=ShowPrice;
		}
		cz1.GetComponent<tk2dUIItem>().OnClickUIItem += MyDelegateFunc;
		cz2.GetComponent<tk2dUIItem>().OnClickUIItem += MyDelegateFunc;
		cz3.GetComponent<tk2dUIItem>().OnClickUIItem += MyDelegateFunc;
		cz4.GetComponent<tk2dUIItem>().OnClickUIItem += MyDelegateFunc;
		// x is overwritten by touch input before it is read.
		x=transform.eulerAngles.y;
		userGold = GameObject.Find("userGold");
		gold=int.Parse(GameObject.Find("userGold").GetComponent<tk2dTextMesh>().text);
		for(int i=1;i<=9;i++){
			goldArr[i-1]=int.Parse(GameObject.Find("gold_"+i).GetComponent<tk2dTextMesh>().text);
		}
		for(int i=1;i<=9;i++){
			// Only turns prices red here; turning them back to cor happens in addGold.
			if(goldArr[i-1]>gold){
				GameObject.Find("gold_"+i).GetComponent<tk2dTextMesh>().color=Color.red;
				GameObject.Find("gold_"+i).GetComponent<tk2dTextMesh>().Commit();
			}
		}

	}
	private Color cor;
	private GameObject targ;
	private bool state=false;
	private int div=0;
	private GameObject userGold;
	private int action;
	/// <summary>
	/// Grows every frame during action 1, so the gold counter's pop speeds up. It is never reset,
	/// so later pops reach 1.5 sooner.
	/// </summary>
	private float rate = 0.01f;
	void Update () {
		// Action 1 grows userGold from zero by rate per frame. Scale after n frames is
		// 0.01·n(n+1)/2, which first exceeds 1.5 at n=17 (1.53). Action 2 then shrinks it by 0.06
		// per frame and snaps it to one below 1.
		if(action==1){
			userGold.transform.localScale += Vector3.one*rate;
			rate += 0.01f;
			if(userGold.transform.localScale.x>1.5f){
				action = 2;
			}
		}else if(action==2){
			userGold.transform.localScale -= Vector3.one*0.06f;
			if(userGold.transform.localScale.x<1f){
				userGold.transform.localScale=Vector3.one;
				action =0;
			}
		}
		// The item just bought shrinks by deltaTime per frame, from 0.8 back to its resting 0.2.
		if(state==true){
			targ.transform.localScale-=new Vector3(Time.deltaTime,Time.deltaTime,Time.deltaTime);
			if(targ.transform.localScale.x<=0.2f){
				state=false;
			}
		}
		// The pop sprite drifts up 0.5 units per frame until WaitAndPrint clears popState.
		if(popState==1){
			pop.transform.Translate( Vector3.up*0.5f);
			}
		if(comand!=0){
			if(gold>=goldArr[comand-1]){
				jiNeng myjiNeng=new jiNeng();
				// Spends the gold through jiNeng.UpdateXml, then adds one of the item through
				// ToolXML.
				myjiNeng.UpdateXml("jinbi",-goldArr[comand-1]);
				ToolXML.UpdateXml(shopArr[comand-1],1);
				// ReadXml rewrites userGold and the level prices from the file, so the re-parsing
				// below sees the new values.
				string[] shopData=myjiNeng.ReadXml();
				gold=int.Parse(GameObject.Find("userGold").GetComponent<tk2dTextMesh>().text);
				for(int i=1;i<=9;i++){
					goldArr[i-1]=int.Parse(GameObject.Find("gold_"+i).GetComponent<tk2dTextMesh>().text);
				}
				for(int i=1;i<=9;i++){
					if(goldArr[i-1]>gold){
						GameObject.Find("gold_"+i).GetComponent<tk2dTextMesh>().color=Color.red;
						GameObject.Find("gold_"+i).GetComponent<tk2dTextMesh>().Commit();
					}
				}
				// A previous target may still be mid-shrink, so it is set back to its resting size
				// first.
				if(targ){
					targ.transform.localScale = new Vector3(0.2f,0.2f,1);
				}
				if(comand<=5){
					// For level items, the target is the indicator named after the new level, e.g.
					// "hudun3" after reaching level 3.
					targ = GameObject.Find(shopArr[comand-1]+shopData[comand-1]);
					// Stops any earlier timer so the new pop is not hidden early.
					StopCoroutine("WaitAndPrint");
					popState = 1;
					pop.SetActive(true);
					// Commands 1 and 2 both show "pop2"; the others show "pop"+comand.
					if(comand>2){
						pop.GetComponent<tk2dSprite>().SetSprite("pop"+comand);
					}else{
					pop.GetComponent<tk2dSprite>().SetSprite("pop2");
					}
					pop.transform.position=GameObject.Find(shopArr[comand-1]).transform.position+new Vector3(0,0,-3);
					StartCoroutine("WaitAndPrint",2);
				}
				else{
					targ=GameObject.Find(shopArr[comand-1]+"Text");
				}
				targ.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
				// Vector3.zero times anything is zero, so the counter pops up from nothing.
				userGold.transform.localScale = Vector3.zero*0.2f;
				action = 1;
				state=true;		
				comand=0;
			}else{
				// Not enough gold: the lackGold dialog opens, and div=1 blocks swiping.
				comand=0;
				lackGold.SetActive(true);
				black.SetActive(true);
				lackGold.AddComponent("WinStyle");
				div =1;
			}
		}
		// moveDiv slides 5 units per frame to -150 or 0. From 0 it reaches -150 in exactly 30
		// frames, which keeps the equality checks below true at rest.
		if(rightOff==true){
			moveDiv.transform.localPosition += Vector3.left*speed;
			if(moveDiv.transform.localPosition.x <=-150){
				speed=0;
			}	
		}else{
			moveDiv.transform.localPosition += Vector3.right*speed;
			if(moveDiv.transform.localPosition.x>=0){
				speed=0;
			}
		}
		// A swipe only starts when no overlay is open and the panel is exactly at rest. A
		// horizontal axis above 1 pages back to 0; below -1 it pages to -150.
		if (Input.touchCount == 1 && div==0) {
			if (Input.GetTouch(0).phase == TouchPhase.Moved) {
				x = Input.GetAxis("Mouse X");
				if(x>1){
					if(moveDiv.transform.localPosition.x==-150){
						rightOff=false;
						speed=5;
					}
				}
				if(x<-1){
					if(moveDiv.transform.localPosition.x==0){
						rightOff=true;
						speed=5;
					}
				}
			}
		}
	}
	/// <summary>
	/// Hides the pop after waitTime seconds; Update starts it with 2.
	/// </summary>
	IEnumerator WaitAndPrint(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		popState=0;
		pop.SetActive(false);
	}
	/// <summary>
	/// Each of these handlers only records the command; Update performs the purchase.
	/// </summary>
	void hudunDown(){
		comand=1;
	}
	void citieDown(){
		comand=2;
	}
	void xingyunDown(){
		comand=3;
	}
	void shalouDown(){
		comand=4;
	}
	void minjieDown(){
		comand=5;
	}
	void huojuDown(){
		comand=6;
	}
	void shijianDown(){
		comand=7;
	}
	void huoyanDown(){
		comand=8;
	}
	void daliwanDown(){
		comand=9;
	}
	/// <summary>
	/// Pushes the chongzhi panel back to z=10 and removes its WinStyle.
	/// </summary>
	void hide(){
		GameObject.Find("chongzhi").transform.localPosition=new Vector3(0,-10,10);
		
		black.SetActive(false);
		Destroy(GameObject.Find("chongzhi").GetComponent<WinStyle>());
		div=0;
	}
	void Right(){
		rightOff=true;
		speed=5;
	}
	void Left(){
		rightOff=false;
		speed=5;
	}
	void showPage(){
		// z=-10 brings the chongzhi panel to the front; hide and addGold undo this.
		GameObject.Find("chongzhi").transform.localPosition=new Vector3(0,-10,-10);
		black.SetActive(true);
		GameObject.Find("chongzhi").AddComponent("WinStyle");
		div=1;
	}
	void ShowShare(){
		sharePint.SetActive(true);
		black.SetActive(true);
		sharePint.AddComponent("WinStyle");
		div=1;
	}
	
	/// <summary>
	/// Leaves the lackGold dialog for the recharge page.
	/// </summary>
	void userTrue(){
		lackGold.SetActive(false);
		showPage();
	}
	void ShowPrice(tk2dUIItem obj){
		onkeyUp.SetActive(true);
		black.SetActive(true);
		onkeyUp.AddComponent("WinStyle");
		div=1;
		// Reads the character at index 6 of the button name, e.g. "onekey3" gives 3, so PayIndex
		// runs 1–5.
		PayIndex = int.Parse(obj.name.Substring(6,1));
	}
	void userFalse(){
		onkeyUp.SetActive(false);
		black.SetActive(false);
		lackGold.SetActive(false);
		sharePint.SetActive(false);
		shareOk.SetActive(false);
		Destroy(sharePint.GetComponent<WinStyle>());
		Destroy(shareOk.GetComponent<WinStyle>());
		Destroy(lackGold.GetComponent<WinStyle>());
		Destroy(onkeyUp.GetComponent<WinStyle>());
		div=0;
	}
	/// <summary>
	/// p 1–4 picks 200, 450, 700 or 1000 gold; plan 2, for example, adds 450. The display is
	/// re-read from the file, and prices now affordable get their original color back.
	/// </summary>
	void addGold(int p){
		int[] goldNum=new int[]{200,450,700,1000};
		ToolXML.UpdateXml("jinbi",goldNum[p-1]);
		gold+=goldNum[p-1];
		GameObject.Find("chongzhi").transform.localPosition=new Vector3(0,-10,10);
		string myGold=ToolXML.ReadXml("jinbi");
		GameObject.Find("userGold").GetComponent<tk2dTextMesh>().text=myGold;
		GameObject.Find("userGold").GetComponent<tk2dTextMesh>().maxChars=myGold.Length;
		GameObject.Find("userGold").GetComponent<tk2dTextMesh>().Commit();
		for(int i=1;i<=9;i++){
			if(goldArr[i-1]<=int.Parse(myGold)){
				GameObject.Find("gold_"+i).GetComponent<tk2dTextMesh>().color=cor;
				GameObject.Find("gold_"+i).GetComponent<tk2dTextMesh>().Commit();
			}
		}
		black.SetActive(false);
		Destroy(GameObject.Find("chongzhi").GetComponent<WinStyle>());
		div=0;
	}
	/// <summary>
	/// The selected recharge option, 1–4, set by MyDelegateFunc.
	/// </summary>
	int plan=1;
	void Submit(){
		string[] payAll = {"PAYCODE_PLACEHOLDER_01","PAYCODE_PLACEHOLDER_02","PAYCODE_PLACEHOLDER_03","PAYCODE_PLACEHOLDER_04"};
		if(plan!=0){
			AndroidTool.GetInstance.pay(payAll[plan-1],this.gameObject.name,"result");
		}
 	}
	/// <summary>
	/// Credits gold only on "T"; the recharge page is closed either way.
	/// </summary>
	void result(string msg){
		if (msg.Equals("T")){
			addGold(plan);
		}
		hide();
	}
	public void MyDelegateFunc(tk2dUIItem obj)
    {
		// All four options go to z=1 and the clicked one to z=-1, so the selection is drawn in
		// front.
		cz1.transform.localPosition=new Vector3(cz1.transform.localPosition.x,cz1.transform.localPosition.y,1);
		cz2.transform.localPosition=new Vector3(cz2.transform.localPosition.x,cz2.transform.localPosition.y,1);
		cz3.transform.localPosition=new Vector3(cz3.transform.localPosition.x,cz3.transform.localPosition.y,1);
		cz4.transform.localPosition=new Vector3(cz4.transform.localPosition.x,cz4.transform.localPosition.y,1);
		obj.transform.localPosition=new Vector3(obj.transform.localPosition.x,obj.transform.localPosition.y,-1);
		if(obj.gameObject == cz1){
			plan=1;
		}
		if(obj.gameObject == cz2){
			plan=2;
		}
		if(obj.gameObject == cz3){
			plan=3;
		}
		if(obj.gameObject == cz4){
			plan=4;
		}
    }
	int PayIndex;
	void OneKeyUp(){
		string[] payAll = {"PAYCODE_PLACEHOLDER_06","PAYCODE_PLACEHOLDER_07","PAYCODE_PLACEHOLDER_08","PAYCODE_PLACEHOLDER_09","PAYCODE_PLACEHOLDER_10"};
		// PayIndex from ShowPrice picks the code, and payResult receives the outcome.
		AndroidTool.GetInstance.pay(payAll[PayIndex-1],this.gameObject.name,"payResult");
	}
	/// <summary>
	/// On "T", adds 5 to item shopArr[PayIndex-1] through ToolXML.UpdateFreeXml, refreshes the
	/// display and closes the overlays. Any other reply leaves the dialog open.
	/// </summary>
	void payResult(string msg){
		if (msg.Equals("T")){
			jiNeng myjiNeng=new jiNeng();
			ToolXML.UpdateFreeXml(shopArr[PayIndex-1],5);
			string[] shopData=myjiNeng.ReadXml();
			userFalse();
		}
	}
}
