/*
 * Wraps a Java DataHandle singleton, obtained through Unity's Android bridge, for network checks,
 * leaderboard queries and payment records. The constructor stores the handle in a static field
 * shared by all instances, so the query methods rely on one instance having been constructed
 * first. Each query catches exceptions, asks the handle for its receive code, logs whether it
 * equals EMPTYDATA, and then returns a default value.
 */
using UnityEngine;
using System;

public class netUntils {
	public static AndroidJavaObject dataHandle;

	public netUntils() {
		try{
			// The current Android activity comes from UnityPlayer and is passed to getInstance.
			// The result of AppStart is only logged.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			Debug.Log("jc获取完成");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			Debug.Log("jo:获取完成");
			dataHandle = new AndroidJavaClass("com.httpservices.service.DataHandle").CallStatic<AndroidJavaObject>("getInstance", jo);
			Debug.Log("dataHandle是否为空"+(dataHandle==null));
			bool isSucessed = dataHandle.Call<bool>("AppStart");
			Debug.Log("dataHandle信息初始完成"+isSucessed);
		}catch(Exception e){
			Debug.Log("初始化异常:");
			// If the handle was never obtained there is nothing to ask for an error code, so only
			// the message is logged.
			if(dataHandle == null){
				Debug.Log("Exception:"+e.Message);
				return;
			}
			int code = dataHandle.Call<int>("getReceiveCode");
			Debug.Log ("ReceiveCode: " + code);
			if (code == dataHandle.GetStatic<int>("EMPTYDATA")) {
				Debug.Log("Empty Data");
			}else{
				Debug.Log("Exception:"+e.Message);
				String errStr = dataHandle.Call<string>("getReceiveString");
				Debug.Log ("Receive String: " + errStr);
			}
		}
	}



	/**
	 * 网络是否可用
	 */
	public bool isConnect(){
		bool isConnect=false;
		try{
			isConnect = dataHandle.Call<bool>("isConnect");
			Debug.Log("网络可用！"+isConnect);
		}catch(Exception e){
			Debug.Log("获取网络是否可用失败！");
			if(dataHandle == null){
				Debug.Log("Exception:"+e.Message);
				return isConnect;
			}
			int code = dataHandle.Call<int>("getReceiveCode");
			Debug.Log ("ReceiveCode: " + code);
			if (code == dataHandle.GetStatic<int>("EMPTYDATA")) {
				Debug.Log("Empty Data");
			}else{
				Debug.Log("Exception:"+e.Message);
				String errStr = dataHandle.Call<string>("getReceiveString");
				Debug.Log ("Receive String: " + errStr);
			}
		}
		return isConnect;
	}




	/**
	 * 获取排行榜数据 
	 */
	public string[,] GetScoreListForUnity(int type,int number){
		// Always at least 50 rows: number 20 gives 50 rows, number 80 gives 80. Rows past the
		// returned entries stay null.
		string[,] list = new string[Math.Max(50,number),2];
		try{
			// Each Java object yields a two-element array, copied as the ID into column 0 and the
			// score into column 1.
			AndroidJavaObject[] dataList = dataHandle.Call<AndroidJavaObject[]>("GetScoreListForUnity",type,number);
			int i = 0;
			foreach(AndroidJavaObject obj in dataList) {  
				string[] data = obj.Call<string[]>("getArray");   
				list[i,0] = data[0];
				list[i,1] = data[1];
				Debug.Log("ID: "+list[i,0]+", score: "+list[i,1]);  
				i++;
			} 
			Debug.Log("i: "+i);
		}catch(Exception e){
			if(dataHandle == null){
				Debug.Log("Exception:"+e.Message);
				return list;
			}
			int code = dataHandle.Call<int>("getReceiveCode");
			Debug.Log ("ReceiveCode: " + code);
			if (code == dataHandle.GetStatic<int>("EMPTYDATA")) {
				Debug.Log("Empty Data");
			}else{
				Debug.Log("Exception:"+e.Message);
				String errStr = dataHandle.Call<string>("getReceiveString");
				Debug.Log ("Receive String: " + errStr);
			}
		}
		return list;
	}

	/**
	 * 获取排行榜数据
	 * 返回：0 = 排名， 1 = 分数
	 */
	public string[] GetRankAndScore(int type){
		// On failure the result is this array of two nulls.
		string[] data = new string[2];
		try{
			data = dataHandle.Call<string[]>("GetRankAndScore",type);
		}catch(Exception e){
			if(dataHandle == null){
				Debug.Log("Exception:"+e.Message);
				return data;
			}
			int code = dataHandle.Call<int>("getReceiveCode");
			Debug.Log ("ReceiveCode: " + code);
			if (code == dataHandle.GetStatic<int>("EMPTYDATA")) {
				Debug.Log("Empty Data");
			}else{
				Debug.Log("Exception:"+e.Message);
				String errStr = dataHandle.Call<string>("getReceiveString");
				Debug.Log ("Receive String: " + errStr);
			}
		}
		return data;
	}

	/**
	 * 记录支付信息
	 */
	public bool RecordPayInfo(int fee){
		
		bool isOk=false;
		// Unlike the other calls, this one has no catch, so a Java exception reaches the caller.
		isOk = dataHandle.Call<bool>("RecordPayInfo",fee);
		return isOk;
	}
	
}
