// Stand-in for the share SDK (cn.sharesdk.unity3d): platform configs and the share view, which answers
// through the result handler; MiniJSON hands on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { Any = 0, SinaWeibo = 1, TencentWeibo = 2, QZone = 6, WeChatSession = 22, WeChatTimeline = 23, Copy = 21 }
    public enum ResponseState { Begin = 0, Success = 1, Fail = 2, Cancel = 3 }

    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    public static class ShareSDK
    {
        static readonly List<PlatformType> configured = new List<PlatformType>();
        static ResponseState nextAnswer = ResponseState.Success;
        public static string callbackObjectName;
        public static string appKey;

        public static void setCallbackObjectName(string name) { callbackObjectName = name; }
        public static void open(string key) { appKey = key; }
        /// <summary>
        /// The config hashtable is ignored; only the platform is remembered. The real SDK uses
        /// these keys to reach the platform, but in this stub they have no effect.
        /// </summary>
        public static void setPlatformConfig(PlatformType type, Hashtable config)
        {
            if (!configured.Contains(type)) configured.Add(type);
        }

        /// <summary>For a test: the next share answers with this state (Fail or Cancel).</summary>
        public static void AnswerNext(ResponseState state) { nextAnswer = state; }

        public static void showShareView(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
        {
            ResponseState state = nextAnswer;
            nextAnswer = ResponseState.Success;
            PlatformType platform = type != PlatformType.Any ? type : configured.FirstOrDefault();
            if (state == ResponseState.Success) resultHandler(state, platform, content, null, true);
            else if (state == ResponseState.Fail)
                resultHandler(state, platform, null, new Hashtable { { "error_code", -1 }, { "error_msg", "share failed" } }, true);
            else resultHandler(state, platform, null, null, true);
        }
    }

    public static class MiniJSON
    {
        static readonly System.Text.Json.JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions
        {
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };
        public static string jsonEncode(object json) { return System.Text.Json.JsonSerializer.Serialize(json, options); }
    }
}
