/*
 * Runs a shop for five upgradeable items whose levels and gold balance ("jinbi") are stored in XML
 * through ToolXML. ReadXml loads userinfo.xml, moves each item's level markers forward, shows the
 * next price from shopMoney and locks items at level 5. Start then copies the shown prices into
 * goldArr and turns the unaffordable ones red. The handlers hudunDown to minjieDown only set
 * comand, and the next Update carries out that purchase. A separate paid route records PayIndex in
 * ShowPrice, calls AndroidTool from OneKeyUp and applies the reply in payResult.
 */
using UnityEngine;
using System.Xml;


public class Brush : MonoBehaviour {

	private string filepath;
	private XmlNodeList nodeList;
	private XmlDocument xmlDoc;

	private string[] ReadArr;
	
	//keys
	private int comand = 0;
	private bool state;
	private GameObject targ;
	private Color cor;

	/// <summary>
	/// Holds the shown price of each item in slots 0 to 4. The values are read back from the
	/// gold_1..gold_5 texts, not from shopMoney, so they only match after ReadXml has written those
	/// texts.
	/// </summary>
	private int[] goldArr = new int[9];
	/// <summary>
	/// Indexed by comand-1 and PayIndex-1; the first five names also prefix the marker objects (for
	/// example "hudun3") and match the XML node names in ReadXml.
	/// </summary>
	private string[] shopArr = new string[]{"hudun","citie","xingyun","shalou","minjie","huoju","shijian","huoyan","daliwan"};
	
	public GameObject onkeyUp;

	public GameObject pop;
	private int popState = 0;

	/// <summary>
	/// Column 5 holds "0" for a maxed item; citie at level 2 shows shopMoney[1,2], which is "75".
	/// </summary>
	private string[,] shopMoney = new string[,]  //第一个位置为商品的序列号， 第二个为商品的等级
	{
		{"30","50","75","105","150","0"},
		{"30","50","75","105","150","0"},
		{"42","70","105","147","210","0"},
		{"51","95","127","178","255","0"},
		{"60","100","150","210","300","0"},
	};

	public GameObject lackGold;

	/// <summary>
	/// Set from the clicked one-key button's digit, 1 to 5, and used as a 1-based index in OneKeyUp
	/// and payResult.
	/// </summary>
	private int PayIndex = 0;

	void Start () {
	
		// Must run before the goldArr loop below, because that loop reads the price texts ReadXml
		// writes.
		ReadXml();
		cor = GameObject.Find("gold_1").GetComponent<tk2dTextMesh>().color;

		for(int i = 1; i <=5; i++)
		{
			// All five one-key buttons share ShowPrice, which tells them apart by name.
			GameObject.Find("onekey"+i).GetComponent<tk2dUIItem>().OnClickUIItem += ShowPrice;
		}

		for(int i=1;i<=5;i++)
		{
			goldArr[i-1] = int.Parse(GameObject.Find("gold_"+i).GetComponent<tk2dTextMesh>().text);
		}

		int Gold = int.Parse(ToolXML.ReadXml("jinbi"));
		for(int i=1;i<=5;i++)
		{
			// With 50 gold and prices 30, 30, 42, 51, 60, only the last two turn red.
			if(goldArr[i-1]>Gold)
			{
				GameObject.Find("gold_"+i).GetComponent<tk2dTextMesh>().color = Color.red;
				GameObject.Find("gold_"+i).GetComponent<tk2dTextMesh>().Commit();
			}
		}

	}
	
	// Update is called once per frame
	void Update () 
	{
		if(state)
		{
			// Shrinks by 0.016 per frame from 0.8, so the marker reaches 0.2 after about 38
			// frames.
			targ.transform.localScale -= new Vector3(0.016f,0.016f,0.016f);
			if(targ.transform.localScale.x <= 0.2f)
				state = false;
		}

		if(popState == 1)
		{
			pop.transform.Translate(Vector3.up * 0.5f);
		}

		// A nonzero comand is a pending purchase of item comand; both branches reset it to 0, so
		// each click is handled once.
		if(comand != 0)
		{
			int Gold = int.Parse(ToolXML.ReadXml("jinbi"));
			if(Gold >= goldArr[comand-1])
			{
				// Gold is spent before the level rises, and ReadXml then redraws the markers and
				// prices and returns the new levels as strings.
				ToolXML.UpdateXml("jinbi",-goldArr[comand-1]);
				ToolXML.UpdateXml(shopArr[comand-1],1);
				string[] dataArr = ReadXml();
				switch(comand)
				{
				case 1:
					// Level 3 gives hudunTime 6; citieTime uses the same doubling.
					GameObject.Find("role").GetComponent<Gold_Scrip>().hudunTime = int.Parse(dataArr[0])*2;
					break;
				case 2:
					GameObject.Find("role").GetComponent<Gold_Scrip>().citieTime = int.Parse(dataArr[1])*2;
					break;
				case 5:
						// Adds rather than assigns, so minjie purchases stack: reaching level 3
						// adds 1.0 on top of earlier gains.
						GameObject.Find("role").GetComponent<Control>().upSpeed += ( float.Parse(dataArr[4])/3.0f);
					break;
				default:
					break;
				}

				// Updates the local balance instead of re-reading it, so the red check below uses
				// the balance after payment.
				Gold -= goldArr[comand-1];
				for(int i=1;i<=5;i++)
				{
					goldArr[i-1] = int.Parse(GameObject.Find("gold_"+i).GetComponent<tk2dTextMesh>().text);
				}
				for(int i=1;i<=5;i++)
				{
					if(goldArr[i-1]>Gold)
					{
						GameObject.Find("gold_"+i).GetComponent<tk2dTextMesh>().color = Color.red;
						GameObject.Find("gold_"+i).GetComponent<tk2dTextMesh>().Commit();
					}
				}
				// Snaps the previous marker to its resting size, so an interrupted shrink does not
				// leave it large.
				if(targ)
				{
					targ.transform.localScale = new Vector3(0.2f,0.2f,1.0f);
				}
				if(comand <= 5)
				{
					// Marker for the new level: buying hudun from level 2 finds "hudun3".
					targ = GameObject.Find(shopArr[comand-1]+dataArr[comand-1]);
				}
				else
				{
					targ = GameObject.Find(shopArr[comand-1]+"Text");
				}
				targ.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
				state = true;
				comand = 0;
			}
			else
			{
				comand = 0;
				// Adds WinStyle on each shortage; userFalse removes it when the dialog closes.
				lackGold.SetActive(true);
				lackGold.AddComponent<WinStyle>();
			}
		}
	}
	
	void hudunDown()
	{
		comand = 1;
	}

	void citieDown()
	{
		comand = 2;
	}

	void xingyunDown()
	{
		comand = 3;
	}

	void shalouDown()
	{
		comand = 4;
	}
	
	void minjieDown()
	{
		comand = 5;
	}

	/// <summary>
	/// Opens the recharge panel held by Control on "role" and leaves lackGold's WinStyle in place.
	/// </summary>
	void userTrue()
	{
		lackGold.SetActive(false);
		GameObject.Find("role").GetComponent<Control>().chongzhi.SetActive(true);
	}

	private void ShowPrice(tk2dUIItem obj){
		onkeyUp.SetActive (true);
		onkeyUp.AddComponent<WinStyle> ();
		// "onekey" is six characters long, so index 6 is the digit: "onekey4" gives 4. Only single
		// digits are read.
		PayIndex = int.Parse (obj.name.Substring (6, 1));
	}

	void userFalse()
	{
		onkeyUp.SetActive (false);
		lackGold.SetActive(false);
		Destroy(lackGold.GetComponent<WinStyle>());
		Destroy(onkeyUp.GetComponent<WinStyle>());
	}

	void OneKeyUp(){
		string[] codeArr = new string[]{"YOUR_PAY_CODE_1","YOUR_PAY_CODE_2","YOUR_PAY_CODE_3","YOUR_PAY_CODE_4","YOUR_PAY_CODE_5"};
		// Passes this object's name and "payResult" so the platform reply is delivered to
		// payResult below.
		AndroidTool.GetInstance.pay(codeArr[PayIndex - 1],this.name,"payResult");
	}

	void payResult(string msg)
	{
	
		// Any reply other than "T" changes nothing and leaves the dialog open.
		if (msg.Equals("T")) {
			// Passes 5 for the item. The ReadXml call that follows then advances its markers and
			// disables its buy colliders, and userFalse closes the dialogs.
			ToolXML.UpdateFreeXml(shopArr[PayIndex -1], 5);
			string[] dataArr = ReadXml ();
			userFalse ();
		}
	}

	/////////////////////////////
	///读取配置文件
	////////////////////////////
	public string[] ReadXml()
	{
		// Slots stay null for items whose node is missing, or for all items when the file doesn't
		// exist, and such items are not locked below.
		string[] dataArr = new string[5];
		filepath = Application.persistentDataPath + "/userinfo.xml";
		if (System.IO.File.Exists(filepath))
		{
			xmlDoc = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while the file loads.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(filepath);
			nodeList = xmlDoc.SelectSingleNode("userinfo").ChildNodes;
			foreach (XmlElement node in nodeList)
			{
				if (node.Name == "hudun")
				{
					string ss = node.InnerText;
					// Pulls children 1 through the saved level to z -2; level 0 moves none.
					for(int i = 1; i<= int.Parse(ss); i++)
					{
						GameObject child = GameObject.Find("hudun"+i);
						child.transform.localPosition = new Vector3(child.transform.localPosition.x,child.transform.localPosition.y,-2);
					}
					// Shows the price of the next level, and maxChars is set to its length so the
					// text mesh fits it.
					GameObject.Find("gold_1").GetComponent<tk2dTextMesh>().text = shopMoney[0,int.Parse(ss)];
					GameObject.Find("gold_1").GetComponent<tk2dTextMesh>().maxChars = shopMoney[0,int.Parse(ss)].Length;
					GameObject.Find("gold_1").GetComponent<tk2dTextMesh>().Commit();
					dataArr[0] = ss;
				}
				else if (node.Name == "citie")
				{
					string ss = node.InnerText;
					for(int i = 1; i<= int.Parse(ss); i++)
					{
						GameObject child = GameObject.Find("citie"+i);
						child.transform.localPosition = new Vector3(child.transform.localPosition.x,child.transform.localPosition.y,-2);
					}
					GameObject.Find("gold_2").GetComponent<tk2dTextMesh>().text = shopMoney[1,int.Parse(ss)];
					GameObject.Find("gold_2").GetComponent<tk2dTextMesh>().maxChars = shopMoney[1,int.Parse(ss)].Length;
					GameObject.Find("gold_2").GetComponent<tk2dTextMesh>().Commit();
					dataArr[1] = ss;
				}
				else if (node.Name == "xingyun")
				{
					string ss = node.InnerText;
					for(int i = 1; i<= int.Parse(ss); i++)
					{
						GameObject child = GameObject.Find("xingyun"+i);
						child.transform.localPosition = new Vector3(child.transform.localPosition.x,child.transform.localPosition.y,-2);
					}
					GameObject.Find("gold_3").GetComponent<tk2dTextMesh>().text = shopMoney[2,int.Parse(ss)];
					GameObject.Find("gold_3").GetComponent<tk2dTextMesh>().maxChars = shopMoney[2,int.Parse(ss)].Length;
					GameObject.Find("gold_3").GetComponent<tk2dTextMesh>().Commit();
					dataArr[2] = ss;
				}
				else if (node.Name == "shalou")
				{
					string ss = node.InnerText;
					for(int i = 1; i<= int.Parse(ss); i++)
					{
						GameObject child = GameObject.Find("shalou"+i);
						child.transform.localPosition = new Vector3(child.transform.localPosition.x,child.transform.localPosition.y,-2);
					}
					GameObject.Find("gold_4").GetComponent<tk2dTextMesh>().text = shopMoney[3,int.Parse(ss)];
					GameObject.Find("gold_4").GetComponent<tk2dTextMesh>().maxChars = shopMoney[3,int.Parse(ss)].Length;
					GameObject.Find("gold_4").GetComponent<tk2dTextMesh>().Commit();
					dataArr[3] = ss;
				}
				else if (node.Name == "minjie")
				{
					string ss = node.InnerText;
					for(int i = 1; i<= int.Parse(ss); i++)
					{
						GameObject child = GameObject.Find("minjie"+i);
						child.transform.localPosition = new Vector3(child.transform.localPosition.x,child.transform.localPosition.y,-2);
					}
					GameObject.Find("gold_5").GetComponent<tk2dTextMesh>().text = shopMoney[4,int.Parse(ss)];
					GameObject.Find("gold_5").GetComponent<tk2dTextMesh>().maxChars = shopMoney[4,int.Parse(ss)].Length;
					GameObject.Find("gold_5").GetComponent<tk2dTextMesh>().Commit();
					dataArr[4] = ss;
				}
			}
		}
		string[] shopName = new string[]{"hudun","citie","xingyun","shalou","minjie"};
		for(int i=0;i<5;i++)
		{
			// Compares text, so only the exact string "5" locks an item.
			if(dataArr[i] == "5")
			{
				// Disabling both colliders stops the normal button and the one-key button from
				// being clicked for a maxed item.
				GameObject.Find(shopName[i]).transform.FindChild("price").GetComponent<BoxCollider>().enabled = false;
				GameObject.Find(shopName[i]).transform.FindChild("onekey"+(i+1)).GetComponent<BoxCollider>().enabled = false;
			}
		}
		return dataArr;
	}
}
