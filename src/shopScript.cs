/*
 * Drives a stage-selection and shop screen. On start it reads saved settings, stage progress and
 * star totals through ToolXML, unlocks stage buttons by star or level thresholds, and hooks click
 * handlers on the stage and recharge buttons. Choosing a stage stores it and sets move=1 so Update
 * slides the UI left to x=-200, and back actions set move=2 to slide it back to 0. Popups share
 * the black overlay and get a WinStyle component when opened, which is destroyed when they close.
 * Recharge buttons pick plan, Submit sends the matching code to AndroidTool, and payResult adds
 * gold when the reply is "T".
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class shopScript : MonoBehaviour {
	/// <summary>
	/// Distance the UI moves per frame while sliding; 100 when reopening a saved stage in Start, 10
	/// on clicks and back actions.
	/// </summary>
	private float speed;
	private float lcoalX;
	private string guanka;

	private Vector3 dir;
	private GameObject moveUI;
	/// <summary>
	/// 0 idle, 1 slide left to the stage page, 2 slide right back to the stage map.
	/// </summary>
	private int move;
	/// <summary>
	/// True while the UI rests at x=0; backIndex uses it to choose between leaving the scene and
	/// sliding back.
	/// </summary>
	private bool FirstPage=true;

	public bool chongzhi1, chongzhi2, chongzhi3;
	public GameObject num1, num2, num3, tishi,poin,libao,poin1,poin2,lookover,newMap;
	private string xing_1,xing_2,xing_3;
	
	/// <summary>
	/// Stage (2 or 3) whose payment prompt poin was opened; PayPass reads it and ignores any other
	/// value.
	/// </summary>
	private int payPass;
	private Vector3 arrowPos, pagePos;
	private float rate=0.01f;
	public GameObject black,cz1,cz2,cz3,cz4,chongzhi,pop,libaoUI;
	/// <summary>
	/// 0 hidden, 1 growing, 2 shrinking to scale 1, 3 drifting upward until WaitAndPrint hides it.
	/// </summary>
	private int popState=0;

	/// <summary>
	/// Selected recharge option 1–4, used as plan-1 to index goldCount and sfidArr.
	/// </summary>
	private int plan=1;

	void Start(){
		// All four recharge buttons share one handler, which tells them apart by comparing
		// GameObjects.
		cz1.GetComponent<tk2dUIItem> ().OnClickUIItem += MyDelegateFunction;
		cz2.GetComponent<tk2dUIItem> ().OnClickUIItem += MyDelegateFunction;
		cz3.GetComponent<tk2dUIItem> ().OnClickUIItem += MyDelegateFunction;
		cz4.GetComponent<tk2dUIItem> ().OnClickUIItem += MyDelegateFunction;
		// Saved so the right slide can restore "pages" after it was parented to the camera.
		pagePos=GameObject.Find ("pages").transform.position;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;		
		// Sound value "0" stops the music and mutes UI audio; any other value starts the music if
		// it is not already playing.
		string yinyue = ToolXML.ReadXml ("sound");
		if (GameObject.Find ("GameSound")) {
			GameObject soundS = GameObject.Find ("GameSound");
			if (yinyue == "0") {
				soundS.GetComponent<AudioSource> ().Stop ();
				tk2dUIAudioManager.Instance.GetComponent<AudioSource>().mute=true;
			}else if(!soundS.GetComponent<AudioSource>().isPlaying && yinyue!="0"){
				soundS.GetComponent<AudioSource> ().Play ();				
				tk2dUIAudioManager.Instance.GetComponent<AudioSource>().mute=false;
			}
		}		
		dir.Normalize ();
		moveUI=GameObject.Find("UI");
		lcoalX=GameObject.Find("GameObject").transform.localScale.x;
		Time.timeScale = 1.0f;

		// Element 6 of the free XML is parsed as an int; below 1 hides the starter pack button,
		// and 75 or more unlocks stage 4 further down.
		guanka=ToolXML.ReadFreeXml()[6];
		if(int.Parse(guanka)<1){
			libaoUI.SetActive(false);
		}

		xing_1 = Sum_xing ("1");				
		xing_2 = Sum_xing ("2");				
		xing_3 = Sum_xing ("3");
		num1.transform.GetChild(0).GetComponent<tk2dTextMesh>().text=xing_1;
		num1.transform.GetChild(0).GetComponent<tk2dTextMesh>().Commit();
		string Num1=ToolXML.ReadXml("fufei1");//获取1、星星判定2关
		string Num2=ToolXML.ReadXml("fufei2");//获取2、星星判定3关	
		
		// An active poin1 or poin2 later marks stage 2 or 3 as needing payment in MyDelegateFunc;
		// e.g. xing_1=35 shows poin1.
		if(int.Parse(xing_1)<40){
			poin1.SetActive(true);
			poin1.AddComponent<WinStyle>();
		}
		// E.g. xing_1=50, xing_2=20 gives 70, under 80, so poin2 is shown.
		if(int.Parse(xing_1)+int.Parse(xing_2)<80){
			poin2.SetActive(true);
			poin2.AddComponent<WinStyle>();
		}
		// 40 stars in stage 1 unlocks stage 2: the button is enabled, its mask zhezhao2 hidden and
		// its star total shown.
		if (int.Parse(xing_1) >= 40) {
			tk2dUIItem daguan2 = GameObject.Find ("daguan2").GetComponent<tk2dUIItem> ();
			daguan2.enabled = true;
			GameObject.Find("zhezhao2").SetActive(false);
			num2.SetActive(true);
			num2.transform.FindChild("TextMesh").GetComponent<tk2dTextMesh>().text=Sum_xing("2");
			num2.transform.FindChild("TextMesh").GetComponent<tk2dTextMesh>().Commit();
			// Each unlock block shows newMap only when "pass" holds the value checked for that
			// step ("0", "1", "2"), then calls UpdateXml("pass",1).
			if(ToolXML.ReadXml("pass")=="0"){
				newMap.SetActive(true);
				ToolXML.UpdateXml("pass",1);
				black.SetActive(true);
				newMap.AddComponent<WinStyle>();
			}
		}
		if (int.Parse (xing_2) + int.Parse (xing_1) >= 80) {
			tk2dUIItem daguan3 = GameObject.Find ("daguan3").GetComponent<tk2dUIItem> ();
			daguan3.enabled = true;
			GameObject.Find("zhezhao3").SetActive(false);
			num3.SetActive(true);
			num3.transform.FindChild("TextMesh").GetComponent<tk2dTextMesh>().text=xing_3;
			num3.transform.FindChild("TextMesh").GetComponent<tk2dTextMesh>().Commit();
			if(ToolXML.ReadXml("pass")=="1"){
				newMap.SetActive(true);
				ToolXML.UpdateXml("pass",1);
				black.SetActive(true);
				newMap.AddComponent<WinStyle>();
			}
		}
		if (int.Parse(guanka) >=75) {
			GameObject.Find ("daguan4").GetComponent<tk2dUIItem> ().enabled = true;
			GameObject.Find("zhezhao4").SetActive(false);	
			if(ToolXML.ReadXml("pass")=="2"){
				newMap.SetActive(true);
				ToolXML.UpdateXml("pass",1);
				black.SetActive(true);
				newMap.AddComponent<WinStyle>();
			}		
		}
		for (int i=1; i<=4; ++i){
			GameObject.Find("daguan"+i).GetComponent<tk2dUIItem>().OnClickUIItem+=MyDelegateFunc;
		}
		// Unless xuanguan is "0" or "25", the saved stage reopens at speed 100, so x reaches -100
		// then -200 in two frames.
		if(ToolXML.ReadXml("xuanguan")!="0" && ToolXML.ReadXml("xuanguan")!="25"){
			int zhanliang=int.Parse(ToolXML.ReadXml("daguan"));
			switch(zhanliang){
			case 1:
				chongzhi1=true;
				speed=100;
				move=1;
				break;
			case 2:
				chongzhi2=true;
				speed=100;
				move=1;
				break;
			case 3:
				chongzhi3=true;
				speed=100;
				move=1;	
				break;
			}
		}

	}

	/// <summary>
	/// Adds up the star strings from ReadXing, skipping empty entries; e.g. {"3","","2"} gives "5".
	/// </summary>
	private string Sum_xing(string num){
		string[] xing_1 = ToolXML.ReadXing (num);
		int totalXing = 0;
		foreach (string str in xing_1) {
			if (str!=string.Empty) {
				totalXing = totalXing + int.Parse(str);
			}
		}
		return totalXing.ToString ();
	}
	
	// Update is called once per frame
	void Update () {
		// Clamps at -200, then parents "pages" to the camera so it stops following the UI; at
		// speed 10 the slide takes 20 frames.
		if(move==1){
			moveUI.transform.localPosition+=Vector3.left*speed;
			if(moveUI.transform.localPosition.x<=-200f){
				FirstPage=false;
				moveUI.transform.localPosition=new Vector3(-200f,0,0);
				speed=0;
				move=0;
				GameObject.Find("pages").transform.parent=Camera.main.transform;
			}
		}else if(move==2){
			// On reaching x=0, restores pages and the page dots, with page1 black as the current
			// page.
			moveUI.transform.localPosition+=Vector3.right*speed;
			if(moveUI.transform.localPosition.x>=0){
				FirstPage=true;
				moveUI.transform.localPosition=Vector3.zero;
				speed=0;
				move=0;
				GameObject.Find("pages").transform.position=pagePos;
				GameObject.Find("page1").GetComponent<tk2dSprite>().color=Color.black;
				GameObject.Find("page2").GetComponent<tk2dSprite>().color=Color.white;
				GameObject.Find("page3").GetComponent<tk2dSprite>().color=Color.white;
			}
		}
		
		// Acts only at rest: at x=0 it leaves to "index", at -200 it starts the slide back;
		// mid-slide positions match neither.
		if(Input.GetKey(KeyCode.Escape)){
			if(moveUI.transform.localPosition.x==0){
				Application.LoadLevel("index");
			}else if(moveUI.transform.localPosition.x==-200f){
				speed=10f;
				move=2;
			}
		}
		if(popState==1){
			// Growth per frame rises by 0.01 each frame (0.01, 0.02, …), so from zero the scale
			// passes 1.2 after about 16 frames.
			pop.transform.localScale+=Vector3.one*rate;
			rate+=0.01f;
			if(pop.transform.localScale.x>1.2f){
				popState=2;
			}
		}else if(popState==2){
			// Shrinks by the last rate, which no longer grows, then snaps to exactly 1.
			pop.transform.localScale-=Vector3.one*rate;
			if(pop.transform.localScale.x<1){
				pop.transform.localScale=Vector3.one;
				popState=3;
			}
		}else if(popState==3){
			pop.transform.Translate(Vector3.up*0.5f);
		}
	}
	//返回
	private void backIndex(){
		if(FirstPage){			
			Application.LoadLevel("index");		
		}else{		
			// Resets the stage list on xiaoguan and parents "pages" back to UI so it moves with
			// the slide.
			GameObject.Find("xiaoguan").GetComponent<selectIndex>().speed=0;
			GameObject.Find("xiaoguan").GetComponent<selectIndex>().rollCount=1;
			GameObject.Find("xiaoguan").GetComponent<selectIndex>().rightOff=0;
			GameObject.Find("pages").transform.parent=GameObject.Find("UI").transform;
			speed=10;
			move=2;
		}
	}
	//返回关卡
	private void selectUI(){
		Application.LoadLevel("index");
	}
	//确认箭头回到关卡
	private void backDaguan(){
		GameObject.Find("xiaoguan").GetComponent<selectIndex>().speed=0;
		GameObject.Find("xiaoguan").GetComponent<selectIndex>().rollCount=1;
		GameObject.Find("xiaoguan").GetComponent<selectIndex>().rightOff=0;
		// Also returns arrow2 to UI, unlike backIndex.
		GameObject.Find("arrow2").transform.parent=GameObject.Find("UI").transform;
		GameObject.Find("pages").transform.parent=GameObject.Find("UI").transform;
		speed=10;
		move=2;
	}
	//新手礼包
	private void openlibao(){
		libao.SetActive(true);
		libao.AddComponent<WinStyle>();
		black.SetActive(true);
	}
	private void getlibao(){
		// The starter pack costs 500 gold and gives 2 of each of four items; with less gold the
		// recharge popup opens instead.
		if (int.Parse (ToolXML.ReadXml ("jinbi")) >= 500) {
			ToolXML.UpdateXml("jinbi", -500);
			ToolXML.UpdateXml("huoyan",2);
			ToolXML.UpdateXml("huoju",2);
			ToolXML.UpdateXml("shijian",2);
			ToolXML.UpdateXml("daliwan",2);
			libao.SetActive(false);
			black.SetActive(false);
			Destroy (libao.GetComponent<WinStyle> ());
			pop.SetActive (true);
			pop.transform.localPosition=new Vector3(0,0,-4);
			pop.transform.localScale=Vector3.zero;
			popState=1;
			// After 2 seconds the coroutine hides pop and resets popState, ending the upward
			// drift.
			StartCoroutine("WaitAndPrint", 2);
		} else {
			chongzhi.SetActive(true);
			chongzhi.AddComponent<WinStyle>();
		}
	}

	IEnumerator WaitAndPrint(float waitTime){
		yield return new WaitForSeconds(waitTime);
		popState=0;
		pop.SetActive(false);
	}
//////////////充值后加金币
	private void addGold(int p){
		// Indexed by plan-1; e.g. plan 3 credits 700.
		int[] goldCount={200,450,700,1000};
		ToolXML.UpdateXml("jinbi",goldCount[p-1]);
		chongzhi.SetActive(false);
		Destroy(chongzhi.GetComponent<WinStyle>());
	}

	private void Submit(){
		string[] sfidArr={"PAYCODE_PLACEHOLDER_01","PAYCODE_PLACEHOLDER_02","PAYCODE_PLACEHOLDER_03","PAYCODE_PLACEHOLDER_04"};
		if(plan!=0){
			// Passes this object's name and "payResult", which names the handler below.
			AndroidTool.GetInstance.pay(sfidArr[plan-1],this.gameObject.name,"payResult");
		}

	}

	void payResult(string msg){
		// Only "T" credits gold; every reply closes the recharge popup.
		if(msg.Equals("T")){//支付成功
			addGold(plan);
		}
		xiaoshi();
	}
	private void xiaoshi(){
		chongzhi.SetActive(false);
		Destroy(chongzhi.GetComponent<WinStyle>());
	}
	public void MyDelegateFunction(tk2dUIItem obj){
		// Pushes all four buttons to z=1 and the pressed one to z=-1 so it sits in front, then
		// records its plan.
		cz1.transform.localPosition=new Vector3(cz1.transform.localPosition.x,cz1.transform.localPosition.y,1);
		cz2.transform.localPosition=new Vector3(cz2.transform.localPosition.x,cz2.transform.localPosition.y,1);
		cz3.transform.localPosition=new Vector3(cz3.transform.localPosition.x,cz3.transform.localPosition.y,1);
		cz4.transform.localPosition=new Vector3(cz4.transform.localPosition.x,cz4.transform.localPosition.y,1);
		obj.transform.localPosition=new Vector3(obj.transform.localPosition.x,obj.transform.localPosition.y,-1);
		if(obj.gameObject==cz1){
			plan=1;
		}
		if(obj.gameObject==cz2){
			plan=2;
		}
		if(obj.gameObject==cz3){
			plan=3;
		}
		if(obj.gameObject==cz4){
			plan=4;
		}
	}
	
	private void Tishihide(){
		tishi.SetActive(false);
		black.SetActive(false);
		Destroy(tishi.GetComponent<WinStyle>());
	}

	//购买体力
	private void Tishi(){
		tishi.SetActive(true);
		black.SetActive(true);
		tishi.AddComponent<WinStyle>();
	}
	private void selectGuan(){
		Application.LoadLevel("SuperAge");
	}
	private void PointDown(){
		// Closes the starter pack, payment prompt and new-map popups together.
		libao.SetActive(false);
		poin.SetActive(false);
		newMap.SetActive(false);
		black.SetActive(false);
		Destroy (newMap.GetComponent<WinStyle> ());
		Destroy (poin.GetComponent<WinStyle> ());
		Destroy (libao.GetComponent<WinStyle> ());
	}
	//已支付通关
	private void PayPass(){
		// Enters the paid stage the same way MyDelegateFunc does, hides the prompt and its hint
		// marker, and sets fufei1 or fufei2.
		switch(payPass){
		case 2:
			ToolXML.UpdateFreeXml("daguan",2);
			chongzhi2=true;
			move=1;
			speed=10;
			poin.SetActive(false);
			poin1.SetActive(false);
			black.SetActive(false);
			Destroy(poin.GetComponent<WinStyle>());
			Destroy(poin1.GetComponent<WinStyle>());
			ToolXML.UpdateFreeXml("fufei1",1);

			break;
		case 3:
			ToolXML.UpdateFreeXml("daguan",3);
			chongzhi3=true;
			move=1;
			speed=10;
			poin.SetActive(false);
			poin2.SetActive(false);
			black.SetActive(false);
			Destroy(poin.GetComponent<WinStyle>());
			Destroy(poin2.GetComponent<WinStyle>());
			ToolXML.UpdateFreeXml("fufei2",1);
			break;
		}
	}
	//查看已支付
	private void LookStar(){
		lookover.SetActive(true);
		black.SetActive(true);
		lookover.AddComponent<WinStyle>();
	}
	private void LookOver(){
		lookover.SetActive(false);
		black.SetActive(false);
		Destroy(lookover.GetComponent<WinStyle>());
	}
	/// <summary>
	/// //关卡进入
	/// </summary>
	/// <param name="obj">Object.</param>
	private void MyDelegateFunc(tk2dUIItem obj){
		// Stages 2 and 3 open the payment prompt while their poin1 or poin2 marker is active;
		// otherwise the stage is saved and the UI slides. Stage 4 has no branch here.
		if(obj.name=="daguan2"){
			if(poin1.activeSelf){
				poin.SetActive(true);
				black.SetActive(true);
				poin.AddComponent<WinStyle>();
				payPass=2;
			}else{			
				ToolXML.UpdateFreeXml("daguan",2);
				chongzhi2=true;
				move=1;
				speed=10;
			}			
		}else if(obj.name=="daguan1"){
			ToolXML.UpdateFreeXml("daguan",1);
			chongzhi1=true;
			move=1;
			speed=10;
		}else if(obj.name=="daguan3"){
			if(poin2.activeSelf){
				poin.SetActive(true);
				black.SetActive(true);
				poin.AddComponent<WinStyle>();		
				payPass=3;	
			}else{
				ToolXML.UpdateFreeXml("daguan",3);
				chongzhi3=true;
				move=1;
				speed=10;
			}	
		}
	}
}
