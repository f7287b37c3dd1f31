using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using LitJson;
using UnityEngine;

namespace ET.AndroidUnity
{
    /// <summary>
    /// The bridge to the Android side. Its values come from the settings file
    /// StreamingAssets/AndroidUnity.json.
    /// </summary>
    public static class au
    {
        public static bool isPut;
        public static string netK, netV, msgKey, chanl, server;

        static au()
        {
            JsonData settings = JsonMapper.ToObject(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "AndroidUnity.json")));
            isPut = (bool)settings["isPut"];
            netK = (string)settings["netK"];
            netV = (string)settings["netV"];
            msgKey = (string)settings["msgKey"];
            chanl = (string)settings["chanl"];
            server = (string)settings["server"];
        }

        public static bool GetIsPut() => isPut;
        public static string GetNetK() => netK;
        public static string GetNetV() => netV;
        public static string GetMSGKey() => msgKey;
        public static string GetChanl() => chanl;
        public static int GetDateTimeNowH() => DateTime.Now.Hour;
        public static string GetNetWorkKey(int h) => Network.GetMd5(msgKey + h);
        public static string GetNetWorkIV(int h) => Network.GetMd5(h + msgKey);

        /// <summary>URL-encodes the UTF-8 of value, a space as '+'; upper-case escapes when upper.</summary>
        public static string GetUrlEnCode(string value, bool upper) =>
            upper ? WebUtility.UrlEncode(value) : HttpUtility.UrlEncode(value, Encoding.UTF8);

        /// <summary>
        /// Sends user_id and param to the server's api, as a coroutine on the scene's Network; the
        /// reply comes back as the event msgName.
        /// </summary>
        public static void RequestServer(string api, string msgName, string param, bool isPost)
        {
            StringBuilder sbParm = new StringBuilder("user_id=" + GlobalOperate.GetUserData("id"));
            if (!string.IsNullOrEmpty(param))
            {
                sbParm.Append("&" + param);
            }
            Network network = GameObject.Find("UI Root").transform.Find("Global").GetComponent<Network>();
            network.StartCoroutine(isPost ? Network.Post(server + api, sbParm, msgName) : Network.Get(server + api, sbParm, msgName));
        }
    }
}
