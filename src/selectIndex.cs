/*
 * Builds and drives the level select screen. Start instantiates 25 level tiles from the "xiaoguan"
 * prefab across three pages, numbers them, shows stored stars, moves locks for levels listed in
 * the star data and hooks each tile's click. OnGUI turns horizontal drags into a slide request in
 * rightOff, and Update carries it out by moving the "UI" container 120 units per page. Update also
 * polls three flags on the shopScript of "arrow" and re-skins the same 25 tiles for daguan 1, 2 or
 * 3. A tile click either shows the shop panels or stores the level and starts FadeScene.
 * FadeScene's async load of "SuperAge" activates at once or, for levels 2 to 6, after Update has
 * moved timeCube past x 150.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 选关界面脚本
/// </summary>
public class selectIndex : MonoBehaviour {
	private GameObject target;//关卡容器
	private GameObject brick;//单个关卡
	private GameObject wall;//单个关卡容器
	private string[] arr;//解锁关卡数
	private string[] xing;//每关评价
	/// <summary>
	/// Current page, 1 to 3. Page N rests at x = -200 - 120 * (N - 1), so at -200, -320 or -440.
	/// </summary>
	public int rollCount = 1;
	private int count;//单个关卡容器数
	private string daguan;//当前大关
	private int finishGuan;//解锁到哪关:取决于购买
	private bool cz1,cz2,cz3;//购买布尔值
	private GameObject moveDiv;//滚动界面容器arange
	/// <summary>
	/// 0 means idle and accepting drags, 1 means sliding left to the next page, and 2 means sliding
	/// right to the previous one. OnGUI sets it and Update clears it.
	/// </summary>
	public int rightOff;
	/// <summary>
	/// Units moved per frame with no deltaTime scaling; at 5, a 120 unit page takes 24 frames.
	/// </summary>
	public float speed;
	private float x;
	private Vector2 first;//第一次按下x
	private Vector2 second;//第二次按下x
	private int div;//滑动页面次数
	public GameObject Loading;//从选关上底部菜单
	AsyncOperation asyncOperation;
	/// <summary>
	/// Set in MyDelegateFunc, advanced from 2 to 3 by FadeScene once loading reaches 0.9, and
	/// polled by Update.
	/// </summary>
	private int jump;//jump==1 普通场景 1=无动画 直接加载/jump==2 特殊场景 2=有动画 走完加载/jump==3 场景执行开始
	// Use this for initialization
	void Start () {
		Resources.UnloadUnusedAssets ();
		arr = ToolXML.ReadFreeXml();//解锁关卡
		// arr[6] is parsed again in each re-skin branch of Update.
		finishGuan = int.Parse(arr[6]);
		// Entry n holds the stars of level n, so entry 0 is never shown. The array length also
		// decides how many locks are moved below.
		xing = ToolXML.ReadXing("1");
		moveDiv=GameObject.Find("UI");
		target = GameObject.Find("xiaoguan");
		brick = (GameObject) Resources.Load("xiaoguan");
		GameObject.Find("page1").GetComponent<tk2dSprite>().color=Color.black;
		// Rows at y 40, 0 and -40 times columns at x -50, -15 and 20 give tiles 1 to 9 of page
		// one, numbered row by row from the top left.
		for(float i=40;i>=-40;i-=40){
			for(float j=-50;j<=25;j+=35){
				wall=(GameObject) Instantiate(brick);
				wall.name=++count+"";
				// The new tile's children still carry the prefab names text, lock and xing1 to
				// xing3. Renaming them at once with the tile number keeps the next GameObject.Find
				// for a plain name from returning this tile again.
				GameObject.Find("text").name="text"+count;
				GameObject.Find("text"+count).GetComponent<tk2dTextMesh>().text=wall.name;
				GameObject.Find("text"+count).GetComponent<tk2dTextMesh>().maxChars=2;
				GameObject.Find("text"+count).GetComponent<tk2dTextMesh>().Commit();
				GameObject.Find("lock").name="lock"+count;
				GameObject.Find("xing1").name="xing"+count+"_1";
				GameObject.Find("xing2").name="xing"+count+"_2";
				GameObject.Find("xing3").name="xing"+count+"_3";
				if(xing.Length>count){
					// Stars 1 up to the stored count are shifted by -1 on z. For a stored 2, stars
					// _1 and _2 move and _3 stays.
					for(int z=1;z<=int.Parse(xing[count]);z++){
						GameObject.Find("xing"+count+"_"+z).transform.localPosition+=new Vector3(0,0,-1);
					}
				}
				wall.GetComponent<tk2dUIItem>().sendMessageTarget=GameObject.Find("xiaoguan");
				wall.transform.parent=target.transform;
				wall.transform.localPosition=new Vector3(j,i,0);
			}
		}
		for(float i=40;i>=-40;i-=40){
			// These columns are the first page's columns plus 120, the distance Update slides per
			// page; this block makes tiles 10 to 18.
			for(float j=70;j<=145;j+=35){
				wall=(GameObject) Instantiate(brick);
				wall.name=++count+"";
				
				GameObject.Find("text").name="text"+count;
				GameObject.Find("text"+count).GetComponent<tk2dTextMesh>().text=wall.name;
				GameObject.Find("text"+count).GetComponent<tk2dTextMesh>().maxChars=2;
				GameObject.Find("text"+count).GetComponent<tk2dTextMesh>().Commit();
				GameObject.Find("lock").name="lock"+count;
				GameObject.Find("xing1").name="xing"+count+"_1";
				GameObject.Find("xing2").name="xing"+count+"_2";
				GameObject.Find("xing3").name="xing"+count+"_3";
				if(xing.Length>count)
				{			
					for(int z=1;z<=int.Parse(xing[count]);z++){
						GameObject.Find("xing"+count+"_"+z).transform.localPosition+=new Vector3(0,0,-1);
					}
				}
				wall.GetComponent<tk2dUIItem>().sendMessageTarget=GameObject.Find("xiaoguan");
				wall.transform.parent=target.transform;
				wall.transform.localPosition=new Vector3(j,i,0);
			}
		}
		for(float i=40;i>=-40;i-=40){
			// Columns 190, 225 and 260 make tiles 19 to 27. Tiles 26 and 27 are destroyed after
			// being set up, leaving 25.
			for(float j=190;j<=260;j+=35){
				wall=(GameObject) Instantiate(brick);
				wall.name=++count+"";
				GameObject.Find("text").name="text"+count;
				GameObject.Find("text"+count).GetComponent<tk2dTextMesh>().text=wall.name;
				GameObject.Find("text"+count).GetComponent<tk2dTextMesh>().maxChars=2;
				GameObject.Find("text"+count).GetComponent<tk2dTextMesh>().Commit();
				GameObject.Find("lock").name="lock"+count;
				GameObject.Find("xing1").name="xing"+count+"_1";
				GameObject.Find("xing2").name="xing"+count+"_2";
				GameObject.Find("xing3").name="xing"+count+"_3";
				if(xing.Length>count)
				{			
					for(int z=1;z<=int.Parse(xing[count]);z++){
						GameObject.Find("xing"+count+"_"+z).transform.localPosition+=new Vector3(0,0,-1);
					}
				}
				wall.GetComponent<tk2dUIItem>().sendMessageTarget=GameObject.Find("xiaoguan");
				wall.transform.parent=target.transform;
				wall.transform.localPosition=new Vector3(j,i,0);
				if(count>25)Destroy(wall);
			}
		}
		// Levels 1 up to the number of star entries, capped at 25, get their lock pushed 10 units
		// along z. With 4 entries, locks 1 to 4 move.
		for(int c=1;c<=xing.Length;c++){
			if(c==26)break;
			GameObject.Find("lock"+c).transform.localPosition+=new Vector3(0,0,10);
		}
		
		// Depends on the loops above having named the tiles 1 to 25 under xiaoguan.
		for(int i=1;i<=25;i++){
			GameObject.Find("xiaoguan/"+i).GetComponent<tk2dUIItem>().OnClickUIItem+=MyDelegateFunc;
		}
		
	}
	void OnGUI() {
		if (rightOff == 0) {
			if (Event.current.type == EventType.mouseDown)
				first = Event.current.mousePosition;
			if (Event.current.type == EventType.mouseDrag) {
				div = 1;
				second = Event.current.mousePosition;
				// Drags are acted on only at or left of page one's -200. A left swipe at -440, the
				// last page, and a right swipe at -200 are ignored.
				if (moveDiv.transform.localPosition.x <= -200) {
					// A move of more than 10 pixels picks the direction. first is then reset to
					// second, so each drag event is compared only with the previous one.
					if (second.x - first.x < -10) {
						if (moveDiv.transform.localPosition.x != -440) {
							rightOff = 1;
							speed = 5f;
						}
					} else if (second.x - first.x > 10) {
						if (moveDiv.transform.localPosition.x != -200) {
							rightOff = 2;
							speed = 5f;
						}
					}
					first = second;
				}
			}
		}
	}
	// Update is called once per frame
	void Update () {
		
		if (rightOff == 1) {
			if (rollCount <= 2) {
				moveDiv.transform.localPosition += Vector3.left * speed;
			}
			// Target is the next page: from rollCount 1 the container stops at -320. The position
			// is snapped exactly there to absorb overshoot, and the page indicators swap colour.
			if (moveDiv.transform.localPosition.x <= -200 - 120 * rollCount) {
				moveDiv.transform.localPosition = new Vector3 (-200 - 120 * rollCount, 0, 0);
				speed = 0;
				rightOff = 0;
				div = 0;
				rollCount += 1;
				GameObject.Find ("page" + (rollCount - 1)).GetComponent<tk2dSprite> ().color = Color.white;
				GameObject.Find ("page" + rollCount).GetComponent<tk2dSprite> ().color = Color.black;
			}
		} else if (rightOff == 2) {
			if(rollCount-1>=0){
			moveDiv.transform.localPosition += Vector3.right* speed;
			}
			// Target is the previous page: from rollCount 3 it is -200 - 120 * 1 = -320.
			if (moveDiv.transform.localPosition.x >= -200 - 120 * (rollCount-2)) {
				
				moveDiv.transform.localPosition = new Vector3 (-200 - 120 * (rollCount-2), 0, 0);
				speed = 0;
				rightOff = 0;
				div = 0;
				rollCount -= 1;
				GameObject.Find ("page" + (rollCount + 1)).GetComponent<tk2dSprite> ().color = Color.white;
				GameObject.Find ("page" + rollCount).GetComponent<tk2dSprite> ().color = Color.black;
			}
		}
		// The flags are polled every frame, and each branch clears its own flag, so a re-skin runs
		// once per set flag. If several are set, cz2 runs first, then cz1, then cz3 on later
		// frames.
		cz1=GameObject.Find("arrow").GetComponent<shopScript>().chongzhi1;
		cz2=GameObject.Find("arrow").GetComponent<shopScript>().chongzhi2;
		cz3=GameObject.Find("arrow").GetComponent<shopScript>().chongzhi3;
		int m=0;
		// Re-skins the 25 existing tiles for daguan 2, giving tile m the number m from 26 to 50.
		// Each tile's lock child (index 0) is reset to z -1 and its star children (indices 2 to 4)
		// to z 0.1. The stored stars and locks are then applied again.
		if(cz2){
			m=25;
			finishGuan = int.Parse(arr[6]);
			xing = ToolXML.ReadXing("2");
			foreach(Transform t in GameObject.Find("xiaoguan").transform){
				m++;
				t.GetComponent<tk2dSprite>().SetSprite("xiao1-2");
				t.GetChild(0).name="lock"+m;
				t.GetChild(0).transform.localPosition=new Vector3(t.GetChild(0).transform.localPosition.x,t.GetChild(0).transform.localPosition.y,-1);
				
				t.GetChild(2).name="xing"+m+"_1";
				t.GetChild(3).name="xing"+m+"_2";
				t.GetChild(4).name="xing"+m+"_3";
				t.GetChild(2).transform.localPosition=new Vector3(t.GetChild(2).transform.localPosition.x,t.GetChild(2).transform.localPosition.y,0.1f);
				t.GetChild(3).transform.localPosition=new Vector3(t.GetChild(3).transform.localPosition.x,t.GetChild(3).transform.localPosition.y,0.1f);
				t.GetChild(4).transform.localPosition=new Vector3(t.GetChild(4).transform.localPosition.x,t.GetChild(4).transform.localPosition.y,0.1f);
				// Star data is indexed by level within the daguan, so tile 30 reads entry 5.
				count=m-25;
				if(xing.Length>count)
				{			
					for(int z=1;z<=int.Parse(xing[count]);z++){
						GameObject.Find("xing"+m+"_"+z).transform.localPosition+=new Vector3(0,0,-1);
					}
				}
			}
			// Lock numbers run 26 to 50 here. With 3 star entries, locks 26 to 28 move.
			for(int c=26;c<=xing.Length+25;c++){
				if(c==51)break;
				GameObject.Find("lock"+c).transform.localPosition+=new Vector3(0,0,10);
			}
			GameObject.Find("arrow").GetComponent<shopScript>().chongzhi2=false;
		}else if(cz1){//第一次点击选关是值为FALSE
			m=0;
			finishGuan = int.Parse(arr[6]);
			xing = ToolXML.ReadXing("1");
			foreach(Transform t in GameObject.Find("xiaoguan").transform){
				m++;
				t.GetComponent<tk2dSprite>().SetSprite("xiao1-1");
				t.GetChild(0).name="lock"+m;
				t.GetChild(0).transform.localPosition=new Vector3(t.GetChild(0).transform.localPosition.x,t.GetChild(0).transform.localPosition.y,-1);
				
				t.GetChild(2).name="xing"+m+"_1";
				t.GetChild(3).name="xing"+m+"_2";
				t.GetChild(4).name="xing"+m+"_3";
				t.GetChild(2).transform.localPosition=new Vector3(t.GetChild(2).transform.localPosition.x,t.GetChild(2).transform.localPosition.y,0.1f);
				t.GetChild(3).transform.localPosition=new Vector3(t.GetChild(3).transform.localPosition.x,t.GetChild(3).transform.localPosition.y,0.1f);
				t.GetChild(4).transform.localPosition=new Vector3(t.GetChild(4).transform.localPosition.x,t.GetChild(4).transform.localPosition.y,0.1f);
				
				// m is the index itself here, since daguan 1 numbers start at 1.
				if(xing.Length>m)
				{			
					for(int z=1;z<=int.Parse(xing[m]);z++){
						GameObject.Find("xing"+m+"_"+z).transform.localPosition+=new Vector3(0,0,-1);
					}
				}
			}
			for(int c=1;c<=xing.Length;c++){
				if(c==26)break;
				GameObject.Find("lock"+c).transform.localPosition+=new Vector3(0,0,10);
			}
			GameObject.Find("arrow").GetComponent<shopScript>().chongzhi1=false;
		}else if(cz3){
			m=50;
			finishGuan = int.Parse(arr[6]);
			xing = ToolXML.ReadXing("3");
			foreach(Transform t in GameObject.Find("xiaoguan").transform){
				m++;
				t.GetComponent<tk2dSprite>().SetSprite("xiao1-3");
				t.GetChild(0).name="lock"+m;
				t.GetChild(0).transform.localPosition=new Vector3(t.GetChild(0).transform.localPosition.x,t.GetChild(0).transform.localPosition.y,-1);
				
				t.GetChild(2).name="xing"+m+"_1";
				t.GetChild(3).name="xing"+m+"_2";
				t.GetChild(4).name="xing"+m+"_3";
				t.GetChild(2).transform.localPosition=new Vector3(t.GetChild(2).transform.localPosition.x,t.GetChild(2).transform.localPosition.y,0.1f);
				t.GetChild(3).transform.localPosition=new Vector3(t.GetChild(3).transform.localPosition.x,t.GetChild(3).transform.localPosition.y,0.1f);
				t.GetChild(4).transform.localPosition=new Vector3(t.GetChild(4).transform.localPosition.x,t.GetChild(4).transform.localPosition.y,0.1f);
				// Tile 55 reads entry 5 of the daguan 3 star data.
				count=m-50;
				if(xing.Length>count)
				{			
					for(int z=1;z<=int.Parse(xing[count]);z++){
						GameObject.Find("xing"+m+"_"+z).transform.localPosition+=new Vector3(0,0,-1);
					}
				}
			}
			for(int c=51;c<=xing.Length+50;c++){
				if(c==76)break;
				GameObject.Find("lock"+c).transform.localPosition+=new Vector3(0,0,10);
			}
			GameObject.Find("arrow").GetComponent<shopScript>().chongzhi3=false;
		}
		// The loaded scene is held until timeCube, moved by 1 on each axis per frame, passes x
		// 150. Only then may the scene activate.
		if(jump==3){
			GameObject.Find("timeCube").transform.localPosition+=Vector3.one;
			if(GameObject.Find("timeCube").transform.localPosition.x>150){
				asyncOperation.allowSceneActivation = true;
			}
		}
	}
	//小关选择点击
	private void MyDelegateFunc(tk2dUIItem obj){
		daguan = ToolXML.ReadXml("daguan");
		// Level 5 of daguan 1 depends on fufei1. When fufei1 reads "0", the shop's poin and black
		// objects are shown and a WinStyle component is added by name instead of loading the
		// level.
		if(obj.name.Equals("5")&&daguan.Equals("1")&&ToolXML.ReadXml("fufei1").Equals("0")){
			GameObject po=GameObject.Find("arrow").GetComponent<shopScript>().poin;
			GameObject bl=GameObject.Find("arrow").GetComponent<shopScript>().black;
			po.SetActive(true);
			bl.SetActive(true);
			po.AddComponent("WinStyle");
		}else{
			jump=1;//非动画场景
			// The clicked tile's name, its level number 1 to 25, is stored as xuanguan before
			// loading starts.
			ToolXML.UpdateFreeXml("xuanguan", int.Parse(obj.name));
			Loading.SetActive(true);
			// FadeScene reads jump only after its wait loop, so the jump = 2 set below is the
			// value it sees.
			StartCoroutine("FadeScene");
			GameObject target = GameObject.Find("g");
			if(int.Parse(obj.name)>1&&int.Parse (obj.name)<7){
				jump=2;//动画场景
				// Rows are daguan 1 to 3 and columns are levels 2 to 6. For daguan 2, level 6 the
				// prefab is ardict[1, 4], dianliu, which is placed at x -150 instead of 0.
				string[,] ardict=new string[3,5]{{"lieban", "piaoyi", "piaoban","fanban1", "jianban1"},{"fanban2", "jianban2","tanban","youban","dianliu"},{"chuansong", "yunduo","hide","duanmu","xianjing"}};
				target.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite("g"+daguan+"-"+int.Parse (obj.name));
				GameObject go=(GameObject) Instantiate(Resources.Load(ardict[int.Parse (daguan)-1,int.Parse (obj.name)-2]));
				go.transform.parent=target.transform;
				go.transform.localScale=Vector3.one;
				if(ardict[int.Parse (daguan)-1,int.Parse (obj.name)-2]=="dianliu"){
					go.transform.localPosition=new Vector3(-150, -150, 0);
				}else{
					go.transform.localPosition=new Vector3(0, -150, 0);
				}
				go.AddComponent<FloorEff>();
			}else{
				// Level 1 and levels 7 and up hide the g preview and keep jump at 1.
				target.SetActive(false);
			}
		}
		
	}
	/// <summary>
	/// Loads SuperAge in the background with activation held back. Unity then stops progress at 0.9
	/// and keeps isDone false, so the loop waits for that point. A jump of 2 becomes 3 and leaves
	/// activation to Update; any other jump activates the scene at once.
	/// </summary>
	public IEnumerator FadeScene(){
		asyncOperation =Application.LoadLevelAsync("SuperAge");
		asyncOperation.allowSceneActivation = false;
		print(asyncOperation.progress);
		while (!asyncOperation.isDone && asyncOperation.progress<0.9f) {
			Debug.Log("Loading " + asyncOperation.progress);
			yield return null;//等待
		}
		if(jump==2){
			jump=3;
		}else{
			asyncOperation.allowSceneActivation = true;
		}
	}
	
}
