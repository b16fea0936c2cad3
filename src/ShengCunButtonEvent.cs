/*
 * Handles the survival scene's buttons: a restart confirmation, a return to "index", and pausing
 * through Escape or the app losing focus.
 */
using UnityEngine;

public class ShengCunButtonEvent : MonoBehaviour {

	public GameObject tishi1;//提示界面
	public GameObject stop;  //暂停界面

	bool isPause = false;  
	bool isFocus = false;  //unity3d 安卓平台弹出对话框及主页键暂停问题

	public GameObject black;
	//重新开始
	void again()
	{
		tishi1.SetActive(true);
		black.SetActive(true);
		tishi1.AddComponent<WinStyle>();
		// Clears the pause flags so the focus logic starts fresh while the dialog is open.
		OnEnable();
	}

	void backIndex()
	{
		Application.LoadLevel("index");
	}
	
	void fou()
	{
		tishi1.SetActive(false);
		black.SetActive(false);
		Destroy(tishi1.GetComponent<WinStyle>());
	}

	
	void shi()   //继续
	{	
		// A restart costs 20 gold and reloads "shengcun"; below that, the recharge panel on "role"
		// opens instead.
		if(int.Parse(ToolXML.ReadXml("jinbi"))>=20)
		{
			ToolXML.UpdateXml("jinbi",-20);
			Application.LoadLevel("shengcun");
		}
		else{
			GameObject.Find("role").GetComponent<Control1>().chongzhi.SetActive(true);
			black.SetActive(true);
			GameObject.Find("role").GetComponent<Control1>().chongzhi.AddComponent<WinStyle>();
		}
	
	}
	

	
	void begin()
	{
		Time.timeScale = 1;
		stop.SetActive(false);
		
	}
	
	//按键判断
	void LateUpdate () {

		// Checking timeScale means a held Escape pauses only once, until begin restores time.
		if (Input.GetKey(KeyCode.Escape) && Time.timeScale != 0){      //返回键退出判断
			Time.timeScale = 0;
			stop.SetActive(true);
		}


	}
	//解决弹窗问题
	void OnEnable()
	{
		isPause = false;
		isFocus = false;
	}
	
	void OnApplicationPause()
	{
		Debug.Log("OnApplicationPause  " + isPause + "  " + isFocus);
		// Marks the pause so that the next focus callback freezes the game and sets isFocus; the
		// focus callback after that clears both flags.
		isPause = true;
	}
	
	void OnApplicationFocus()
	{
		Debug.Log("OnApplicationFocus  " + isPause + "  " + isFocus);
		//获取、取消焦点
		if(isFocus == true)
		{
			isPause = false;
			isFocus = false;
						
		}
		if(isPause == true)
		{
			if(Time.timeScale != 0)
			{
				Time.timeScale = 0;
				stop.SetActive(true);
			}
			isFocus = true;
			
		}
	}


}
