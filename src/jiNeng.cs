/*
 * Reads and writes userinfo.xml in persistentDataPath, whose userinfo root holds one child element
 * per counter. ReadXml copies each value onto the scene: jinbi into userGold; for the five level
 * items it raises indicators 1..level to z=-2 and shows the next price from shopMoney; for the
 * other four items it shows their counts in the Text meshes. It returns the five levels. UpdateXml
 * adds to one element and saves the file; buttonEvent calls both after each purchase.
 */
using UnityEngine;
using System.Xml;

public class jiNeng : MonoBehaviour {

	void Start () {
		ReadXml();
	}
	
	void Update () {
	
	}
	string filepath;
	XmlNodeList nodeList;
	XmlDocument xmlDoc;
	/// <summary>
	/// One row per level item in the order hudun, citie, xingyun, shalou, minjie. Columns are the
	/// current level 0–5 and hold the next upgrade's price, "0" at level 5. For example, xingyun at
	/// level 2 shows "105".
	/// </summary>
	string[,] shopMoney = new string[,]{
		{"30","50","75","105","150","0"},
		{"30","50","75","105","150","0"},
		{"42","70","105","147","210","0"},
		{"51","95","127","178","255","0"},
		{"60","100","150","210","300","0"}
	};
	/// <summary>
	/// Loads the scene named "index".
	/// </summary>
	void backIndex(){
		Application.LoadLevel("index");
	}
	private string[] ReadArr;
	public string[] ReadXml(){
		// Entries stay null for items missing from the file, and the level-5 check below just
		// skips them.
		string[] shopLv = new string[5];
		filepath = Application.persistentDataPath + "/userinfo.xml";
		// With no file, nothing on screen changes and all five levels come back null.
		if(System.IO.File.Exists(filepath)){
			xmlDoc = new XmlDocument ();
			xmlDoc.Load (filepath);
			nodeList = xmlDoc.SelectSingleNode ("userinfo").ChildNodes;
			foreach (XmlElement xl in nodeList) {
				if(xl.Name=="jinbi"){
					string jb=xl.InnerText;
					GameObject myJb = GameObject.Find("userGold");
					myJb.GetComponent<tk2dTextMesh>().text=jb;
					myJb.GetComponent<tk2dTextMesh>().maxChars=jb.Length;
					myJb.GetComponent<tk2dTextMesh>().Commit();
				}else if(xl.Name=="hudun"){
					string hudunNum=xl.InnerText;
					// Raises the indicators hudun1..hudunN. The level must stay within 0–5, the
					// column range of shopMoney.
					for(int i=1;i<=int.Parse(hudunNum);i++){
						GameObject myJb = GameObject.Find("hudun"+i);
						myJb.transform.localPosition=new Vector3(myJb.transform.localPosition.x,myJb.transform.localPosition.y,-2);
					}
					GameObject.Find("gold_1").GetComponent<tk2dTextMesh>().text=shopMoney[0,int.Parse(hudunNum)];
					GameObject.Find("gold_1").GetComponent<tk2dTextMesh>().maxChars=shopMoney[0,int.Parse(hudunNum)].Length;
					GameObject.Find("gold_1").GetComponent<tk2dTextMesh>().Commit();
					shopLv[0] = hudunNum;
				}else if(xl.Name=="citie"){
					string cit=xl.InnerText;
					for(int i=1;i<=int.Parse(cit);i++){
						GameObject myJb = GameObject.Find("citie"+i);
						myJb.transform.localPosition=new Vector3(myJb.transform.localPosition.x,myJb.transform.localPosition.y,-2);
					}
					GameObject.Find("gold_2").GetComponent<tk2dTextMesh>().text=shopMoney[1,int.Parse(cit)];
					GameObject.Find("gold_2").GetComponent<tk2dTextMesh>().maxChars=shopMoney[1,int.Parse(cit)].Length;
					GameObject.Find("gold_2").GetComponent<tk2dTextMesh>().Commit();
					shopLv[1]=cit;
				}else if(xl.Name=="xingyun"){
					string xnum=xl.InnerText;
					for(int i=1;i<=int.Parse(xnum);i++){
						GameObject myJb = GameObject.Find("xingyun"+i);
						myJb.transform.localPosition=new Vector3(myJb.transform.localPosition.x,myJb.transform.localPosition.y,-2);
					}
					GameObject.Find("gold_3").GetComponent<tk2dTextMesh>().text=shopMoney[2,int.Parse(xnum)];
					GameObject.Find("gold_3").GetComponent<tk2dTextMesh>().maxChars=shopMoney[2,int.Parse(xnum)].Length;
					GameObject.Find("gold_3").GetComponent<tk2dTextMesh>().Commit();
					shopLv[2]=xnum;
				}else if(xl.Name=="shalou"){
					string snum=xl.InnerText;
					for(int i=1;i<=int.Parse(snum);i++){
						GameObject myJb = GameObject.Find("shalou"+i);
						myJb.transform.localPosition=new Vector3(myJb.transform.localPosition.x,myJb.transform.localPosition.y,-2);
					}
					GameObject.Find("gold_4").GetComponent<tk2dTextMesh>().text=shopMoney[3,int.Parse(snum)];
					GameObject.Find("gold_4").GetComponent<tk2dTextMesh>().maxChars=shopMoney[3,int.Parse(snum)].Length;
					GameObject.Find("gold_4").GetComponent<tk2dTextMesh>().Commit();
					shopLv[3]=snum;
				}else if(xl.Name=="minjie"){
					string mnum=xl.InnerText;
					for(int i=1;i<=int.Parse(mnum);i++){
						GameObject myJb = GameObject.Find("minjie"+i);
						myJb.transform.localPosition=new Vector3(myJb.transform.localPosition.x,myJb.transform.localPosition.y,-2);
					}
					GameObject.Find("gold_5").GetComponent<tk2dTextMesh>().text=shopMoney[4,int.Parse(mnum)];
					GameObject.Find("gold_5").GetComponent<tk2dTextMesh>().maxChars=shopMoney[4,int.Parse(mnum)].Length;
					GameObject.Find("gold_5").GetComponent<tk2dTextMesh>().Commit();
					shopLv[4]=mnum;
				}else if(xl.Name=="guanka"){
					string guk=xl.InnerText;
				}else if(xl.Name=="huoju"){
				    // These four items have no levels; their raw count is shown as it is.
				    string dwx=xl.InnerText;
					
					GameObject.Find("huojuText").GetComponent<tk2dTextMesh>().text=dwx;
					GameObject.Find("huojuText").GetComponent<tk2dTextMesh>().maxChars=dwx.Length;
					GameObject.Find("huojuText").GetComponent<tk2dTextMesh>().Commit();
				}else if(xl.Name=="shijian"){
					string shijian=xl.InnerText;
					
					GameObject.Find("shijianText").GetComponent<tk2dTextMesh>().text=shijian;
					GameObject.Find("shijianText").GetComponent<tk2dTextMesh>().maxChars=shijian.Length;
					GameObject.Find("shijianText").GetComponent<tk2dTextMesh>().Commit();
				}else if(xl.Name=="huoyan"){
					string huoy=xl.InnerText;
					
					GameObject.Find("huoyanText").GetComponent<tk2dTextMesh>().text=huoy;
					GameObject.Find("huoyanText").GetComponent<tk2dTextMesh>().maxChars=huoy.Length;
					GameObject.Find("huoyanText").GetComponent<tk2dTextMesh>().Commit();
				}else if(xl.Name=="daliwan"){
					string dali=xl.InnerText;
					
					GameObject.Find("daliwanText").GetComponent<tk2dTextMesh>().text=dali;
					GameObject.Find("daliwanText").GetComponent<tk2dTextMesh>().maxChars=dali.Length;
					GameObject.Find("daliwanText").GetComponent<tk2dTextMesh>().Commit();
				}
				
			}	
			}
		// Only the five level items; index i pairs with the button onekey(i+1).
		string[] shopArr = new string[]{"hudun","citie","xingyun","shalou","minjie"};
		for(int i=0;i<5;i++){
			// A maxed item gets its price and onekey colliders disabled, so it can't be bought
			// again.
			if(shopLv[i]=="5"){
				GameObject.Find(shopArr[i]).transform.FindChild("price").GetComponent<BoxCollider>().enabled=false;
				GameObject.Find(shopArr[i]).transform.FindChild("onekey"+(i+1)).GetComponent<BoxCollider>().enabled=false;
			}
		}
		return shopLv;
	}
	/// <summary>
	/// Adds num to the element named name. jinbi always takes it, and a negative num spends. Other
	/// elements change only while below 5, e.g. hudun 4 plus 1 becomes 5, then stays. The file is
	/// saved even when no element matches.
	/// </summary>
	public void UpdateXml(string name,int num){
		filepath = Application.persistentDataPath + "/userinfo.xml";
		xmlDoc = new XmlDocument ();
		xmlDoc.Load (filepath);
		nodeList = xmlDoc.SelectSingleNode ("userinfo").ChildNodes;
		foreach (XmlElement xl in nodeList) {
			Debug.Log (xl.Name);
			if (xl.Name == name) {
				Debug.Log ("UpdateXml OK!");
				if (name != "jinbi") {
					if (int.Parse (xl.InnerText) < 5) {
						xl.InnerText = (int.Parse (xl.InnerText) + num) + string.Empty;
					}
				} else {
					xl.InnerText = (int.Parse (xl.InnerText) + num) + string.Empty;
				}
			}
		}
		xmlDoc.Save (filepath);
	}
}
