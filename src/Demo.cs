/*
 * Sets up ShareSDK sharing and handles its results. Start names the callback object, opens the SDK
 * and configures three platforms. share hides two panels and opens the share view with fixed
 * content, sending results to ShareResultHandler. On success the handler finds the platform name,
 * may update jinbi through ToolXML once per platform, and shows the shareOk panel over the black
 * backdrop. The auth and user-info handlers only print what they receive.
 */
using UnityEngine;
using System.Collections;

using cn.sharesdk.unity3d;

public class Demo : MonoBehaviour
{
    public GUISkin demoSkin;
    string bl;
    int shareState;
    public GameObject black;
    public GameObject sharePint;
    public GameObject shareOk;
    string platName;
    void message(string b)
    {
        bl = b;
        print("b:"+ b);
    }
	
    void Start()
    {
        // Names the GameObject that ShareSDK's callbacks are sent to.
        ShareSDK.setCallbackObjectName("Main Camera");
        ShareSDK.open("YOUR_SHARESDK_APP_KEY");
		
        Hashtable qqConf = new Hashtable();
        qqConf.Add("app_key", "YOUR_TENCENT_WEIBO_APP_KEY");
        qqConf.Add("app_secret", "YOUR_TENCENT_WEIBO_APP_SECRET");
        qqConf.Add("redirect_uri", "http://downloads.example/app/android/game.apk");
        ShareSDK.setPlatformConfig(PlatformType.TencentWeibo, qqConf);
		
        Hashtable configNew = new Hashtable();
        configNew.Add("app_id", "YOUR_QZONE_APP_ID");
        configNew.Add("app_key", "YOUR_QZONE_APP_KEY");
        ShareSDK.setPlatformConfig(PlatformType.QZone, configNew);
		
        // The copy platform is registered with no config table at all.
        ShareSDK.setPlatformConfig(PlatformType.Copy, null);
	
    }

    void share()
    {
        // Both panels are hidden before the share view opens; a successful result turns black back
        // on.
        black.SetActive(false);
        sharePint.SetActive(false);
        Destroy(sharePint.GetComponent<WinStyle>());
        Hashtable content = new Hashtable();
        content["content"] = "我最近在玩《超极蛋蛋》，挺有意思，一起来玩吧！下载链接";
        content["title"] = "SuperAge";
        content["description"] = "Game";
        content["url"] = "http://downloads.example/app/android/game.apk";
        // The type field is sent as the string "2", not as an integer.
        content["type"] = System.Convert.ToString(2);
        content["siteUrl"] = "http://www.sharesdk.cn";
        content["site"] = "超级蛋蛋";

        // Wraps ShareResultHandler as the callback, so the result for whichever platform the user
        // picks in the view arrives there.
        ShareResultEvent rne = new ShareResultEvent(ShareResultHandler);

        ShareSDK.showShareView(PlatformType.Any, content, rne);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void AuthResultHandler(ResponseState state, PlatformType type, Hashtable error)
    {
        if (state == ResponseState.Success)
        {
            print("success !");
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! error code = " + error ["error_code"] + "; error msg = " + error ["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    void GetUserInfoResultHandler(ResponseState state, PlatformType type, 
                                  Hashtable user, Hashtable error)
    {
        if (state == ResponseState.Success)
        {
            print("get user result :");
            print(MiniJSON.jsonEncode(user));
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! error code = " + error ["error_code"] + "; error msg = " + error ["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end) {
			
        if (state == ResponseState.Success)
        {   
            shareState = 1;
            // Only four platform types set platName. For any other platform a success leaves
            // platName as it was, which is null before the first success.
            switch(type)
                {
                case PlatformType.SinaWeibo:platName = "Sina";break;
                case PlatformType.TencentWeibo:platName = "Tencent";break;
                case PlatformType.QZone:platName = "QZone";break;
                case PlatformType.WeChatTimeline:platName = "WeChat";break;
                }
            // Only when the platform's stored value reads "0" is it set to 1 and jinbi updated by
            // 100. Later shares on the same platform then skip this branch.
            if(ToolXML.ReadXml(platName) == "0")
            {
                ToolXML.UpdateFreeXml(platName,1);
                ToolXML.UpdateXml("jinbi",100);
            }  
            shareOk.SetActive(true);

            black.SetActive(true);
            // Each success grows shareOk with a new WinStyle, in place of the one before.
            Destroy(shareOk.GetComponent<WinStyle>());
            shareOk.AddComponent("WinStyle");
            print("share result :");
            print(MiniJSON.jsonEncode(shareInfo));
        }
        else if (state == ResponseState.Fail)
        {
            // shareState records the outcome: 1 for success, 2 for fail, 3 for cancel.
            shareState = 2;
            print("fail! error code = " + error ["error_code"] + "; error msg = " + error ["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            shareState = 3;
            print("cancel !");
        }
    }
}
