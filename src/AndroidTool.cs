/*
 * Holds one lazily created AndroidTool and forwards purchases to the Android side.
 */
using UnityEngine;

public class AndroidTool    {

    private static AndroidTool _instance;

    public static AndroidTool GetInstance
    {
        get
        {

            if (_instance == null)
            {

                _instance = new AndroidTool();
            }
            return _instance;
        }
    }


    public void pay(string paycode, string name, string function)
    {  
        // Fetches UnityPlayer's static currentActivity and calls its Java order method with the
        // code, name and function strings unchanged.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("order", paycode, name, function);
    }
}
