/*
 * Bootstraps the game at startup. Start makes sure the persistent user data XML exists and has the
 * expected version, resets the time scale, keeps the GameSound object alive across scene loads and
 * then loads the "index" scene. createXml runs before that load, so later readers of userinfo.xml
 * find every element. Move and MoveAdd ease a transform's y scale. JumpUrl is a coroutine that
 * loads "index" after a delay.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;
public class FontTransform : MonoBehaviour {
	// Use this for initialization
	void Start () {
		createXml();
		// Time scale persists across scene loads, so it is set back to 1 here to run the next
		// scenes at normal speed.
		Time.timeScale = 1;

		// GameSound is found in this scene and marked to persist, so it is not destroyed when
		// "index" replaces this scene below.
		DontDestroyOnLoad(GameObject.Find("GameSound"));
		Application.LoadLevel("index");
	}

	
	/// <summary>
	/// Lerps from a fixed 0.5 toward the current y scale, not from the previous value, so the new y
	/// is 0.5 + t * (y - 0.5). With t = 20 * 0.0167 ≈ 0.33 at 60 fps and y = 1, the result is ≈
	/// 0.67. Repeated calls settle toward 0.5. Mathf.Lerp clamps t at 1, so at frame times of 0.05
	/// s or more y is left unchanged.
	/// </summary>
	private void Move(Transform target){
		float bili=target.localScale.y;
		float input=0.5f;
		input = Mathf.Lerp(input, bili, 20 * Time.deltaTime);
		Vector3 aa=target.localScale;
		aa.y=input;
		target.localScale=aa;
	}
	/// <summary>
	/// Eases the y scale toward 1 by the fraction 20 * deltaTime of the remaining gap on each call.
	/// Because Lerp clamps the fraction at 1, frame times of 0.05 s or more snap straight to 1.
	/// </summary>
	private void MoveAdd(Transform target){
		float tubei=1f;
		float bili=target.localScale.y;
		bili = Mathf.Lerp(bili, tubei, 20 * Time.deltaTime);
		Vector3 aa=target.localScale;
		aa.y=bili;
		target.localScale=aa;
	}
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Runs only when started with StartCoroutine. It waits waitTime seconds of scaled time, then
	/// loads "index" and logs the current time.
	/// </summary>
	IEnumerator JumpUrl(float waitTime){
		yield return new WaitForSeconds(waitTime);
		Application.LoadLevel("index");
		print("WaitAndPrint:" + Time.time); 
	}


	/** 创建XML文件
	 */
	public void createXml(){
		// Kept under persistentDataPath, which Unity keeps writable between runs.
		string file = Application.persistentDataPath+"/userinfo.xml";
		// ToolXML.ReadXml is only called when the file exists, because || short-circuits. The file
		// is rebuilt when it is missing or its version does not read "1.0.1". A rebuild replaces
		// every stored value with the defaults below.
		if(!File.Exists(file)||ToolXML.ReadXml("version")!="1.0.1"){
			XmlDocument xmldoc=new XmlDocument();
			XmlElement userinfo=xmldoc.CreateElement("userinfo");

			XmlElement jinbi=xmldoc.CreateElement("jinbi");
			XmlElement hudun=xmldoc.CreateElement("hudun");
			XmlElement citie=xmldoc.CreateElement("citie");
			XmlElement xingyun=xmldoc.CreateElement("xingyun");
			XmlElement shalou=xmldoc.CreateElement("shalou");
			XmlElement minjie=xmldoc.CreateElement("minjie");
			XmlElement guanka=xmldoc.CreateElement("guanka");
			XmlElement xuanguan=xmldoc.CreateElement("xuanguan");
			XmlElement daguan=xmldoc.CreateElement("daguan");
			XmlElement huoju=xmldoc.CreateElement("huoju");
			XmlElement shijian=xmldoc.CreateElement("shijian");
			XmlElement huoyan=xmldoc.CreateElement("huoyan");
			XmlElement daliwan=xmldoc.CreateElement("daliwan");
			XmlElement sound=xmldoc.CreateElement("sound");

			// Four elements share the name xing and are told apart only by their id attribute, 1
			// to 4.
			XmlElement xing1=xmldoc.CreateElement("xing");
			xing1.SetAttribute("id","1");
			XmlElement xing2=xmldoc.CreateElement("xing");
			xing2.SetAttribute("id","2");
			XmlElement xing3=xmldoc.CreateElement("xing");
			xing3.SetAttribute("id","3");
			XmlElement xing4=xmldoc.CreateElement("xing");
			xing4.SetAttribute("id","4");

			XmlElement fufei1=xmldoc.CreateElement("fufei1");
			XmlElement fufei2=xmldoc.CreateElement("fufei2");
			XmlElement fufei3=xmldoc.CreateElement("fufei3");

			XmlElement pass=xmldoc.CreateElement("pass");

			XmlElement version=xmldoc.CreateElement("version");
			XmlElement Sina=xmldoc.CreateElement("Sina");
			XmlElement Tencent=xmldoc.CreateElement("Tencent");
			XmlElement WeChat=xmldoc.CreateElement("WeChat");
			XmlElement QZone=xmldoc.CreateElement("QZone");
			// Defaults: jinbi 150; daguan, sound and fufei1 1; huoju, shijian, huoyan and daliwan
			// 2; every other element 0.
			jinbi.InnerText="150";
			hudun.InnerText="0";
			citie.InnerText="0";
			xingyun.InnerText="0";
			shalou.InnerText="0";
			minjie.InnerText="0";
			guanka.InnerText="0";
			xuanguan.InnerText="0";
			daguan.InnerText="1";
			huoju.InnerText="2";
			shijian.InnerText="2";
			huoyan.InnerText="2";
			daliwan.InnerText="2";
			sound.InnerText="1";
			
			xing1.InnerText="0";
			xing2.InnerText="0";
			xing3.InnerText="0";
			xing4.InnerText="0";
			
			fufei1.InnerText="1";
			fufei2.InnerText="0";
			fufei3.InnerText="0";
			pass.InnerText="0";


			// Must equal the string compared in the check above, or every start rebuilds the file.
			version.InnerText="1.0.1";
			Sina.InnerText="0";
			Tencent.InnerText="0";
			WeChat.InnerText="0";
			QZone.InnerText="0";

			userinfo.AppendChild(jinbi);
			userinfo.AppendChild(hudun);
			userinfo.AppendChild(citie);
			userinfo.AppendChild(xingyun);
			userinfo.AppendChild(shalou);
			userinfo.AppendChild(minjie);
			userinfo.AppendChild(guanka);
			userinfo.AppendChild(xuanguan);
			userinfo.AppendChild(daguan);
			userinfo.AppendChild(huoju);
			userinfo.AppendChild(shijian);
			userinfo.AppendChild(huoyan);
			userinfo.AppendChild(daliwan);
			userinfo.AppendChild(sound);
			userinfo.AppendChild(xing1);
			userinfo.AppendChild(xing2);
			userinfo.AppendChild(xing3);
			userinfo.AppendChild(xing4);
			userinfo.AppendChild(fufei1);
			userinfo.AppendChild(fufei2);
			userinfo.AppendChild(fufei3);
			userinfo.AppendChild(pass);
			userinfo.AppendChild(version);
			// Tencent is appended before Sina, the reverse of their creation order, so this is the
			// order written to the file.
			userinfo.AppendChild(Tencent);
			userinfo.AppendChild(Sina);
			userinfo.AppendChild(WeChat);
			userinfo.AppendChild(QZone);


			xmldoc.AppendChild(userinfo);
			// Save overwrites any existing file at this path.
			xmldoc.Save(file);
			Debug.Log("createXml OK!");
		}
	}
}
