/*
 * Drives the main menu scene. On start it reads saved settings and progress through ToolXML, sets
 * the sound state and menu sprites, and may show an animated popup once. Each dialog opens by
 * activating it with the black backdrop and adding a WinStyle component, and closes by
 * deactivating it and destroying that component. Gold purchases go through AndroidTool payments
 * whose callbacks are methods on this object, with the chosen pack kept in plan between
 * MyDelegateFunc, Submit and result. Starting play loads the next scene asynchronously behind the
 * Loading object.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml;


public class Index1 : MonoBehaviour {

	private int block;
	public GameObject bg;
	private float oldIndex;
	private string guanka;

	private GameObject gameSound;
	public GameObject soudOff;


	public GameObject tishi2;
	public GameObject tishi3;
	public GameObject quit;
	public GameObject chongzhi;

	public GameObject cz1;
	public GameObject cz2;
	public GameObject cz3;
	public GameObject cz4;

	public GameObject black;

	public GameObject Loading;

	public GameObject pop;

	/// <summary>
	/// Set when Escape opens the quit dialog and cleared in showHide, so holding the key does not
	/// reopen the dialog on every frame.
	/// </summary>
	private bool buttonDown;

	public GameObject sharePint;
	public GameObject shareOk;
	public GameObject shopPint;

	private string pass;
	/// <summary>
	/// Popup animation phase read by Update: 0 idle, 1 growing, 2 shrinking back to scale 1, 3
	/// drifting upward. WaitAndPrint returns it to 0.
	/// </summary>
	private int popState;






	/// <summary>
	/// Per-frame scale step. It grows by 0.01 each frame in phase 1 and is never reset, so phase 2
	/// shrinks by the last step reached.
	/// </summary>
	private float rate = 0.01f;

	/// <summary>
	/// Selected gold pack, 1 to 4 as set by MyDelegateFunc. A value of 0, set by xiaoshi, means no
	/// pack is chosen, and Submit then does nothing.
	/// </summary>
	private int plan = 1;






	// Use this for initialization
	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		cz1.GetComponent<tk2dUIItem>().OnClickUIItem += MyDelegateFunc;
		cz2.GetComponent<tk2dUIItem>().OnClickUIItem += MyDelegateFunc;
		cz3.GetComponent<tk2dUIItem>().OnClickUIItem += MyDelegateFunc;
		cz4.GetComponent<tk2dUIItem>().OnClickUIItem += MyDelegateFunc;
		string sound = ToolXML.ReadXml ("sound");
		ToolXML.UpdateFreeXml ("xuanguan",0);
		// The sound marker is found by name here, while SoudCheck moves the soudOff field. Its z
		// position records the state: -1 for muted and 10 for playing.
		GameObject sss= GameObject.Find("soudOff");
		// Sound state is only applied when a GameSound object exists in the scene, and SoudCheck
		// uses the gameSound assigned here.
		if(GameObject.Find("GameSound")){
		   gameSound = GameObject.Find("GameSound");
			if(sound == "0"){
				gameSound.GetComponent<AudioSource>().Stop();	
				tk2dUIAudioManager.Instance.GetComponent<AudioSource>().mute = true;
				sss.transform.localPosition = new Vector3(0,0,-1);
			}else{
				if(!gameSound.GetComponent<AudioSource>().isPlaying && sound != "0"){
					gameSound.GetComponent<AudioSource>().Play();
					tk2dUIAudioManager.Instance.GetComponent<AudioSource>().mute = false;
					sss.transform.localPosition = new Vector3(0,0,10);
				}
			}
		}
		Time.timeScale=1;
		// Index 6 of ReadFreeXml is the guanka element. It decides the shop sprite, the one-time
		// popup and whether shop opens the shop scene.
		guanka  = ToolXML.ReadFreeXml()[6];
		pass = ToolXML.ReadXml("pass");

		if(int.Parse(pass)>=1 || ToolXML.ReadXml("fufei3") =="1"){
			GameObject.Find("shengcun").GetComponent<tk2dSlicedSprite>().SetSprite("UI-5");
		}

		if(int.Parse(guanka) > 0)
		  GameObject.Find("shop").GetComponent<tk2dSlicedSprite>().SetSprite("UI-6");

		// Writing fufei2 as 1 before showing the popup makes it appear only the first time guanka
		// is above 0 while fufei2 is still 0.
		if(ToolXML.ReadXml("fufei2") == "0" &&int.Parse(guanka) > 0 ){
			ToolXML.UpdateFreeXml("fufei2" , 1);
			popState = 1;
			pop.SetActive(true);
			StartCoroutine("WaitAndPrint",2);
		}





	}

	private IEnumerator WaitAndPrint(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		popState = 0;
		pop.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// Growth accelerates. With rate starting at 0.01, the scale rises by 0.01, 0.02, 0.03 and
		// so on until x passes 1.2.
		if(popState == 1){
			pop.transform.localScale += Vector3.one * rate;
			rate += 0.01f;
			if(pop.transform.localScale.x > 1.2f){
				popState = 2;
			}
		}
		else if(popState == 2){
			pop.transform.localScale -= Vector3.one * rate;
			if(pop.transform.localScale.x < 1f){
				pop.transform.localScale = Vector3.one;
				popState = 3;
			}
		}
		else if(popState == 3){
			pop.transform.Translate(Vector3.up*0.5f);
		}


		if(Input.GetKey(KeyCode.Escape) && buttonDown == false) {
			showQuit();
			buttonDown = true;
	    }
	}

	// 评论取消
	void userFalse(){
		black.SetActive(false);
		sharePint.SetActive(false);
		shareOk.SetActive(false);
		Destroy(sharePint.GetComponent<WinStyle>());
		Destroy(shareOk.GetComponent<WinStyle>());

	}

	// 评论
	void ShowShare(){
		sharePint.SetActive(true);
		black.SetActive(true);
		sharePint.AddComponent("WinStyle");
	}

	/// <summary>
	/// Players with pass below 1 and no fufei3 purchase get the tishi prompt, which is pulled
	/// forward to z -10 rather than activated. Everyone else gets tishi2. showHide moves tishi back
	/// to z 3.
	/// </summary>
	void showFlase(){
		if(int.Parse(pass) < 1 && ToolXML.ReadXml("fufei3") != "1" ){
			GameObject.Find("tishi").transform.localPosition = new Vector3(-2,24,-10);
			GameObject.Find("tishi").AddComponent("WinStyle");
			black.SetActive(true);
		}else{
			tishi2.SetActive(true);
			black.SetActive(true);
			tishi2.AddComponent("WinStyle");
		}

	}

	// 购买金币
	void zhifuGold(){
		// Costs 20 gold. With 35 jinbi the balance becomes 15 and the shengcun scene loads; with
		// 19 the recharge dialog opens instead. UpdateXml applies jinbi changes without the cap it
		// uses for other items.
		if(int.Parse(ToolXML.ReadXml("jinbi")) >= 20){
			ToolXML.UpdateXml("jinbi",-20);
			Application.LoadLevel ("shengcun");
		}else{
			chongzhi.SetActive(true);
			black.SetActive(true);
			chongzhi.AddComponent("WinStyle");
		}
	}
	
	// 加金币监听响应
	void addGold(int p){
		// Gold per pack, indexed by plan minus one, so pack 3 adds 700.
		int[] goid = new int[4]{200,450,700,1000};
		ToolXML.UpdateXml("jinbi",goid[p-1]);
		chongzhi.SetActive(false);
		Destroy(chongzhi.GetComponent<WinStyle>());
	}
	
	// 平台加金币
	void Submit() {
		string[] content = new string[4]{"PAY_CODE_01",
			"PAY_CODE_02",
			"PAY_CODE_03",
			"PAY_CODE_04"};
		// content is indexed by plan minus one. The string result is the name of the callback
		// method on this object that AndroidTool is given.
		if(plan != 0){
			AndroidTool.GetInstance.pay(content[plan-1], gameObject.name, "result");	
		}
		
	}
	
	// 平台加金币回调
	void result(string msg) {
		// Only the reply "T" grants the gold. Any reply closes the dialog and clears plan, so
		// another pack must be clicked before paying again.
		if(msg.Equals("T")) {
			addGold(plan);
		}
		xiaoshi();
	}

	public void MyDelegateFunc(tk2dUIItem obj)
	{
		// Every pack is pushed to z 1 and the clicked one to z -1, marking a single selection.
		cz1.transform.localPosition = new Vector3(cz1.transform.localPosition.x,cz1.transform.localPosition.y,1);
		cz2.transform.localPosition = new Vector3(cz2.transform.localPosition.x,cz2.transform.localPosition.y,1);
		cz3.transform.localPosition = new Vector3(cz3.transform.localPosition.x,cz3.transform.localPosition.y,1);
		cz4.transform.localPosition = new Vector3(cz4.transform.localPosition.x,cz4.transform.localPosition.y,1);
		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x,obj.transform.localPosition.y,-1);

		if(obj.gameObject == cz1){
			plan = 1;
		}
		if(obj.gameObject == cz2){
			plan = 2;
		}
		if(obj.gameObject == cz3){
			plan = 3;
		}
		if(obj.gameObject == cz4){
			plan = 4;
		}
		
	}

	// 关闭充值
	private void xiaoshi(){
		chongzhi.SetActive(false);
		plan = 0;
		Destroy(chongzhi.GetComponent<WinStyle>());
	}

	// 显示退出
	private void showQuit(){
		quit.SetActive(true);
		black.SetActive(true);
		quit.AddComponent("WinStyle");
	}

	// 关闭弹窗
	private void showHide(){
		GameObject.Find("tishi").transform.localPosition = new Vector3(-2,24,3);
		tishi2.SetActive(false);
		tishi3.SetActive(false);
		quit.SetActive(false);
		bg.SetActive(false);
		black.SetActive(false);
		
		Destroy(GameObject.Find("tishi").GetComponent<WinStyle>());
		Destroy(tishi2.GetComponent<WinStyle>());
		Destroy(tishi3.GetComponent<WinStyle>());
		Destroy(quit.GetComponent<WinStyle>());
		buttonDown = false;

	}

	// 支付事件
	void PayMoney () {
		AndroidTool.GetInstance.pay("PAY_CODE_05", gameObject.name, "payBack");

	}

	// 支付回掉
	void payBack(string msg) {
		Debug.Log ("msg" + msg);
		if(msg.Equals("T")) {
			// A successful payment sets fufei3, which Start and showFlase read to unlock the
			// shengcun entry.
			ToolXML.UpdateFreeXml("fufei3",1);
			GameObject.Find("shengcun").GetComponent<tk2dSlicedSprite>().SetSprite("UI-5");
			tishi3.SetActive(false);
			black.SetActive(false);
			Destroy(tishi3.GetComponent<WinStyle>());
		}
	}

	// 显示锁住的页面
	void kaiqi(){
		tishi3.SetActive(true);
		black.SetActive(true);
		GameObject.Find("tishi").transform.localPosition = new Vector3(-2,24,3);
		tishi3.AddComponent("WinStyle");
	}



// 声音控制
	void SoudCheck(){
		// soudOff at a positive z means sound is on, so the toggle mutes, stores 0 and moves the
		// marker to z -1. Otherwise it resumes play and stores 1. Start reads this stored value.
		if(soudOff.transform.localPosition.z > 0){
			soudOff.transform.localPosition = new Vector3(0,0,-1);
			ToolXML.UpdateFreeXml("sound",0);
			gameSound.GetComponent<AudioSource>().Stop();	
			tk2dUIAudioManager.Instance.GetComponent<AudioSource>().mute = true;
		}else{
			soudOff.transform.localPosition = new Vector3(0,0,10);
			ToolXML.UpdateFreeXml("sound",1);
			gameSound.GetComponent<AudioSource>().Play();
			tk2dUIAudioManager.Instance.GetComponent<AudioSource>().mute = false;
		}



	}

	// 开始游戏
	void beginOnce () {
			ToolXML.UpdateFreeXml("xuanguan",0);
			Loading.SetActive(true);
			StartCoroutine ("FadeScene");

	
	}

	AsyncOperation asyncOperation;
	public IEnumerator FadeScene() {
		asyncOperation = Application.LoadLevelAsync("daguanaka");
		// Holding activation keeps the load from finishing. Unity stops reporting progress at 0.9
		// in that state, so the loop waits for 0.9 and then lets the scene switch.
		asyncOperation.allowSceneActivation = false;
		print(asyncOperation.progress);
		// 等待场景加载完成
		while (!asyncOperation.isDone && asyncOperation.progress < 0.9f)
		{
			Debug.Log("Loading " +  asyncOperation.progress);
			yield return null;
		}
		
		// 切换到新场景
		asyncOperation.allowSceneActivation = true;
	}

	// 商店
	void shop(){
		// Uses the same guanka test as the sprite change in Start: above 0 opens the shop scene,
		// otherwise a notice dialog appears.
		if(int.Parse(guanka) > 0){
			Application.LoadLevel("UI_shop");
		}else{
			shopPint.SetActive(true);
			black.SetActive(true);
			shopPint.AddComponent<WinStyle>();
		}
	}

	void close(){
		shopPint.SetActive(false);
		black.SetActive(false);
		Destroy(shopPint.GetComponent<WinStyle>());
	}

	// 退出游戏
	void Quit(){
		Application.Quit();
	}
// 弹窗事件
	void suofang(){
		bg.SetActive(true);
		black.SetActive(true);
		bg.AddComponent("WinStyle");
	}

// 清除数据
	void ClearData(){

		// Rebuilds userinfo.xml from scratch with default values, overwriting the saved file.
		// ToolXML reads these same element names, so any name left out here makes its reads return
		// null.
		string filename=Application.persistentDataPath+"/userinfo.xml";//改为绝对路径，不可改为中文  
		XmlDocument xmlDoc=new XmlDocument();   
	
		XmlElement Element=xmlDoc.CreateElement("userinfo");  
		
		XmlElement d1=xmlDoc.CreateElement("jinbi");  
		XmlElement d2=xmlDoc.CreateElement("hudun");  
		XmlElement d3=xmlDoc.CreateElement("citie");  
		XmlElement d4=xmlDoc.CreateElement("xingyun");  
		XmlElement d5=xmlDoc.CreateElement("shalou"); 
		XmlElement d6=xmlDoc.CreateElement("minjie"); 
		XmlElement d7=xmlDoc.CreateElement("guanka");  
		XmlElement d8=xmlDoc.CreateElement("xuanguan");
		XmlElement d9=xmlDoc.CreateElement("daguan");
		XmlElement d10=xmlDoc.CreateElement("huoju");
		XmlElement d11=xmlDoc.CreateElement("shijian");
		XmlElement d12=xmlDoc.CreateElement("huoyan");
		XmlElement d13=xmlDoc.CreateElement("daliwan");
		XmlElement d14=xmlDoc.CreateElement("sound");
		XmlElement d15=xmlDoc.CreateElement("xing");
		XmlElement d16=xmlDoc.CreateElement("xing");  
		XmlElement d17=xmlDoc.CreateElement("xing");
		XmlElement d18=xmlDoc.CreateElement("xing");  
		XmlElement d19=xmlDoc.CreateElement("fufei1");  
		XmlElement d20=xmlDoc.CreateElement("fufei2");  
		XmlElement d21=xmlDoc.CreateElement("fufei3");  



		// The four xing elements share a name and differ only by id, which ReadXing and UpdateXing
		// match on.
		d15.SetAttribute("id","1");
		d16.SetAttribute("id","2");
		d17.SetAttribute("id","3");
		d18.SetAttribute("id","4");

		d1.InnerText="500";
		d2.InnerText="0";
		d3.InnerText="0";
		d4.InnerText="0";
		d5.InnerText="0";
		d6.InnerText="0";
		d7.InnerText="53";
		d8.InnerText="0";
		d9.InnerText="1";
		d10.InnerText="0";
		d11.InnerText="0";
		d12.InnerText="0";
		d13.InnerText="0";
		d14.InnerText="1";
		// Star lists start with a comma, so splitting yields an empty first entry: ",1,1,1"
		// becomes "", "1", "1", "1". UpdateXing skips index 0 when it rebuilds the text.
		d15.InnerText=",1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1";
		d16.InnerText=",1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,2";
		d16.InnerText="0";
		d17.InnerText=",1,1,1";
		d18.InnerText="0";
		d19.InnerText="0";
		d20.InnerText="0";
		d21.InnerText="0";

		Element.AppendChild(d1);  
		Element.AppendChild(d2); 
		Element.AppendChild(d3); 
		Element.AppendChild(d4); 
		Element.AppendChild(d5); 
		Element.AppendChild(d6); 
		Element.AppendChild(d7); 
		Element.AppendChild(d8); 
		Element.AppendChild(d9);  
		Element.AppendChild(d10);  
		Element.AppendChild(d11); 
		Element.AppendChild(d12); 
		Element.AppendChild(d13); 
		Element.AppendChild(d14); 
		Element.AppendChild(d15); 
		Element.AppendChild(d16);  
		Element.AppendChild(d17); 
		Element.AppendChild(d18); 
		Element.AppendChild(d19); 
		Element.AppendChild(d20);  
		Element.AppendChild(d21);  



		xmlDoc.AppendChild(Element);  
		
		xmlDoc.Save(filename); 
		
		Debug.Log ("Clear OK!");
	}

}
