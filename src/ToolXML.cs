/*
 * Persists player data in userinfo.xml under the persistent data path. Every method loads the
 * whole file, scans the direct children of the userinfo root by element name, and reads or edits
 * their inner text. Writers save the entire document again, so each update is a full read and a
 * full rewrite. Star lists are comma-separated values in xing elements, told apart by an id
 * attribute.
 */
using UnityEngine;
using System;
using System.Xml;

public class ToolXML  {

	static string filepath=Application.persistentDataPath+"/userinfo.xml";
	public static string[] ReadFreeXml() {
		// Has 13 fixed slots filled by element name. An element missing from the file leaves its
		// slot null.
		string[] strs = new string[13];
		XmlDocument xmlDoc=new XmlDocument(); 
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(filepath);//读取该xml文档 
		XmlNodeList elemList=xmlDoc.SelectSingleNode("userinfo").ChildNodes;
		foreach(XmlElement xe in elemList){
			if(xe.Name=="jinbi"){
				strs[0] = xe.InnerText;
			}else if(xe.Name=="hudun"){
				strs[1] = xe.InnerText;
			}else if(xe.Name=="citie"){
				strs[2] = xe.InnerText;
			}else if(xe.Name=="xingyun"){
				strs[3] = xe.InnerText;
			}else if(xe.Name=="shalou"){
				strs[4] = xe.InnerText;
			}else if(xe.Name=="minjie"){
				strs[5] = xe.InnerText;
			}else if(xe.Name=="guanka"){
				strs[6] = xe.InnerText;
			}else if(xe.Name=="xuanguan"){
				strs[7] = xe.InnerText;
			}else if(xe.Name=="daguan"){
				strs[8] = xe.InnerText;
			}else if(xe.Name=="huoju"){
				strs[9] = xe.InnerText;
			}else if(xe.Name=="shijian"){
				strs[10] = xe.InnerText;
			}else if(xe.Name=="huoyan"){
				strs[11] = xe.InnerText;
			}else if(xe.Name=="daliwan"){
				strs[12] = xe.InnerText;
			}
		}
		return strs;
	}
	public static string ReadXml(string name) {
		// Returns null when no element matches. With duplicate names, the last match wins.
		string str = null;
		XmlDocument xmlDoc=new XmlDocument(); 
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(filepath);//读取该xml文档 
		XmlNodeList elemList=xmlDoc.SelectSingleNode("userinfo").ChildNodes;
		foreach(XmlElement xe in elemList){
			if(xe.Name == name){
				str = xe.InnerText;
			}
		}
		return str;
	}

	// 修改XML
	public static void UpdateXml(string name,int num) {
		XmlDocument xmlDoc=new XmlDocument(); 
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(filepath);//读取该xml文档 
		XmlNodeList elemList=xmlDoc.SelectSingleNode("userinfo").ChildNodes;
		foreach(XmlElement xe in elemList){
			if(xe.Name == name){

				Debug.Log("UpdateXml OK!");
				// The listed counters change freely. Any other item only increases while its
				// current value is below 5, but decreases always apply: hudun 4 plus 3 gives 7,
				// while hudun 5 plus 1 stays 5.
				if(name != "jinbi" && name != "guanka" && name != "xuanguan"
				   && name != "daliwan" && name != "shijian" && name != "huoju"
				   && name != "huoyan"
				   ){
					if( num < 0 || int.Parse(xe.InnerText) < 5 ){
						xe.InnerText = ((int.Parse(xe.InnerText)) + num) +string.Empty;
					}
				}else{
					xe.InnerText = ((int.Parse(xe.InnerText)) + num)+string.Empty;
				}
			}
		}
		xmlDoc.Save(filepath);
	}

	public static void UpdateFreeXml(string name,int num) {
		XmlDocument xmlDoc=new XmlDocument(); 
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(filepath);//读取该xml文档 
		XmlNodeList elemList=xmlDoc.SelectSingleNode("userinfo").ChildNodes;
		foreach(XmlElement xe in elemList){
			if(xe.Name == name){
					// Sets the value outright rather than adding to it.
					xe.InnerText = num +string.Empty;
			}
		}
		xmlDoc.Save(filepath);
	}

	public static string[] ReadXing(string num){
		// When no xing has that id, a one-element array holding null is returned.
		string[] pass = new string[1];
		XmlDocument xmlDoc=new XmlDocument(); 
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(filepath);//读取该xml文档 
		XmlNodeList elemList=xmlDoc.SelectSingleNode("userinfo").ChildNodes;
		foreach(XmlElement xe in elemList){
			if(xe.Name == "xing" && xe.GetAttribute("id").Equals(num)){
			pass =	new string[xe.InnerText.Split(',',' ').Length];
						pass =	xe.InnerText.Split(',',' ');
			}
		}
		return pass;
	}


	// 修改星星成绩
	public static void UpdateXing(string id,int num,string flag,int xuanguan) {
		XmlDocument xmlDoc=new XmlDocument(); 
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(filepath);//读取该xml文档 
		XmlNodeList elemList=xmlDoc.SelectSingleNode("userinfo").ChildNodes;
		foreach(XmlElement xe in elemList){
			if(xe.GetAttribute("id").Equals(id)  && xe.Name =="xing"){


				// "add" appends a new entry; "update" raises one entry in place.
				if(flag == "add"){
					xe.InnerText = xe.InnerText + "," + num;
				}else if(flag == "update"){
					string[] pass;
					// The list read here comes from the xing whose id equals the daguan value.
					// Entry xuanguan is replaced only by a higher num: with ",1,2,1", xuanguan 2
					// and num 3, the text becomes ",1,3,1".
					pass = ReadXing(ReadXml("daguan"));
					if(num > int.Parse(pass[xuanguan])){
						pass[xuanguan] = num.ToString();
						
					}
					xe.InnerText = string.Empty;
					for(int i =1;i< pass.Length;i++){
						xe.InnerText = xe.InnerText + "," + pass[i];
					}

				}

			}
		}

		xmlDoc.Save(filepath);
	}

}
