/*
 * Handles HTTP requests and their encryption. Post sorts the key=value query, signs it with MD5,
 * appends a timestamp, AES-CBC encrypts the whole string to hex and posts it. The reply's param
 * field is then decrypted and passed to EventMsgMgr.SendEvent under the name given as the first
 * extra argument. Get and GetChanelInfo send without encrypting the request. Get, Post and
 * GetChanelInfo are IEnumerator coroutines and do nothing until run, for example through
 * StartCoroutine.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace ET
{
    public class Network : MonoBehaviour
    {
        public static string KEY = "";//加密用
        public static string IV = "";//加密用
        public static string chanl_id = "";
        public static string appversion = "";//后台用
        void Start()
        {

        }
        /// <summary>
        /// Removes spaces, then parses two characters per byte in base 16; for example, "0A FF"
        /// becomes {0x0A, 0xFF}. A non-hex pair makes Convert.ToByte throw.
        /// </summary>
        public static byte[] StrToHexByte(string hexString)
        {
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }
        /// <summary>
        /// Writes each byte as two uppercase hex digits; for example, {10, 255} gives "0AFF". Null
        /// gives an empty string. StrToHexByte parses this back and accepts either case.
        /// </summary>
        public static string ToHexString(byte[] bytes)
        {
            string hexString = string.Empty;
            if (bytes != null)
            {
                StringBuilder strB = new StringBuilder();

                for (int i = 0; i < bytes.Length; i++)
                {
                    strB.Append(bytes[i].ToString("X2"));
                }
                hexString = strB.ToString();
            }
            return hexString;
        }
        /// <summary>
        /// These fixed strings feed only StringDecryptByAES and StringEncryptByAES, never the
        /// request encryption.
        /// </summary>
        private static string k = "YOUR_AES_KEY_16B";
        private static string v = "YOUR_AES_IV_16BY";
        public static string DecryptByAES(string input)
        {
            // The key material is read before the empty-input check, so the AndroidUnity.au calls
            // run even when the method returns null.
            int time_h = AndroidUnity.au.GetDateTimeNowH();
            byte[] bKey = null;
            byte[] bIV = null;
            // When GetIsPut is true, the key and IV strings are used whole. Otherwise the value
            // from GetDateTimeNowH selects them, and they are cut to 32 and 16 characters. For
            // ASCII text that gives a 32-byte AES-256 key and the 16-byte IV that CBC needs.
            // Substring throws if either string is shorter.
            if (AndroidUnity.au.GetIsPut())
            {
                bKey = System.Text.Encoding.UTF8.GetBytes(AndroidUnity.au.GetNetK());//加密密钥key
                bIV = System.Text.Encoding.UTF8.GetBytes(AndroidUnity.au.GetNetV());//加密密钥iv
            }
            else
            {
                bKey = System.Text.Encoding.UTF8.GetBytes((AndroidUnity.au.GetNetWorkKey(time_h)).Substring(0, 32));//加密密钥key
                bIV = System.Text.Encoding.UTF8.GetBytes((AndroidUnity.au.GetNetWorkIV(time_h)).Substring(0, 16));//加密密钥iv
            }
            if (string.IsNullOrEmpty(input))
            {
                return null;
            }
            // A wrong key or damaged data typically fails the PKCS7 padding check, and
            // TransformFinalBlock then throws.
            byte[] bInput = StrToHexByte(input);
            using AesCryptoServiceProvider csp = new AesCryptoServiceProvider();
            csp.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            csp.Mode = System.Security.Cryptography.CipherMode.CBC;
            csp.Key = bKey;
            csp.IV = bIV;
            using ICryptoTransform de = csp.CreateDecryptor();
            byte[] output = de.TransformFinalBlock(bInput, 0, bInput.Length);
            return System.Text.Encoding.UTF8.GetString(output);
        }
        public static string EncryptByAES(string input)
        {
            // Chooses the key and IV exactly as DecryptByAES does, so a value encrypted here
            // decrypts there as long as the AndroidUnity.au sources return the same strings
            // between the two calls.
            int time_h = AndroidUnity.au.GetDateTimeNowH();
            byte[] k2;
            byte[] v2;
            if (AndroidUnity.au.GetIsPut())
            {
                k2 = System.Text.Encoding.UTF8.GetBytes(AndroidUnity.au.GetNetK());//加密密钥key
                v2 = System.Text.Encoding.UTF8.GetBytes(AndroidUnity.au.GetNetV());//加密密钥iv
            }
            else
            {
                k2 = System.Text.Encoding.UTF8.GetBytes((AndroidUnity.au.GetNetWorkKey(time_h)).Substring(0, 32));//加密密钥key
                v2 = System.Text.Encoding.UTF8.GetBytes((AndroidUnity.au.GetNetWorkIV(time_h)).Substring(0, 16));//加密密钥iv
            }

            using (System.Security.Cryptography.AesCryptoServiceProvider csp = new System.Security.Cryptography.AesCryptoServiceProvider())
            {
                csp.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
                csp.Mode = System.Security.Cryptography.CipherMode.CBC;

                csp.Key = k2;
                csp.IV = v2;
                System.Security.Cryptography.ICryptoTransform ct = csp.CreateEncryptor(csp.Key, csp.IV);

                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, ct, System.Security.Cryptography.CryptoStreamMode.Write))
                    {
                        // Disposing the StreamWriter flushes it and closes the CryptoStream, which
                        // writes the final padded block. ms.ToArray must come after this inner
                        // block, or the last block would be missing; ToArray still works on the
                        // closed MemoryStream. StreamWriter writes UTF-8 without a byte order
                        // mark.
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(cs))
                        {
                            sw.Write(input);
                        }

                        string result = ToHexString(ms.ToArray());
                        Debug.Log("ddc：" + result);
                        return result;
                    }
                }
            }
        }

        /// <summary>
        /// 发送Get请求
        /// </summary>
        /// <param name="url">链接</param>
        /// <param name="sbParm">参数</param>
        /// <param name="messageName">返回时发送的消息名</param>
        /// <returns></returns>
        public static IEnumerator Get(string url, System.Text.StringBuilder sbParm, string messageName)
        {
            // ConvertDateTimeInt gives whole seconds. The caller's StringBuilder is changed in
            // place, so reusing it for a second call appends a second timestamp.
            long timestamp = ConvertDateTimeInt(System.DateTime.Now);
            sbParm.Append("&");
            sbParm.Append("timestamp=" + timestamp.ToString());
            url = url + "?" + sbParm.ToString();
            using UnityWebRequest webRequest = UnityWebRequest.Get(url);
            yield return webRequest.SendWebRequest();
            string returnText = string.Empty;
            // On an HTTP or network error the error is only logged and returnText stays empty. The
            // event below is still sent, so listeners must handle an empty string.
            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                Debug.Log(webRequest.error);
            }
            else
            {
                returnText = webRequest.downloadHandler.text;
            }

            if (string.IsNullOrEmpty(returnText))
            {
                Debug.Log("没有返回内容");
            }

            // The payload is a one-element array holding the raw reply text, which is not
            // decrypted.
            EventMsgMgr.SendEvent(messageName, new object[] { returnText });
        }
        /// <summary>
        /// Returns the 32-character lowercase hex MD5 of the input. Encoding.ASCII turns each
        /// non-ASCII character into '?', so such text hashes as if it held question marks.
        /// </summary>
        public static string GetMd5(string input)
        {
            using (System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create())
            {
                byte[] data = System.Text.Encoding.ASCII.GetBytes(input);
                byte[] hashData = md5Hash.ComputeHash(data);
                System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
                for (int i = 0; i < hashData.Length; i++)
                {
                    sBuilder.Append(hashData[i].ToString("x2"));
                }
                return sBuilder.ToString();
            }
        }
        /// <summary>
        /// 发送Post请求
        /// </summary>
        /// <param name="url">链接</param>
        /// <param name="sbParm">参数</param>
        /// <param name="p">传递的参数0为消息的name，1为request传入的值</param>
        /// <returns></returns>
        public static IEnumerator Post(string url, System.Text.StringBuilder sbParm, params string[] p)
        {
            //发送请求前，按字母顺序排序，将排序后的结果保存并发送请求
            sbParm = new System.Text.StringBuilder(sbParm.ToString().Replace("&&", "&"));
            // When p[0] is given it names the event. The whole p array is also passed back with
            // the reply, so listeners can read any extra values the caller attached.
            string msgName = "";
            if (p.Length != 0)
            {
                msgName = p[0];
            }

            // Sorting compares whole key=value pieces by character code, so uppercase keys sort
            // before lowercase ones. For example, "b=2&&a=1" is collapsed to "b=2&a=1" and then
            // sorted to "a=1&b=2".
            string[] arr = sbParm.ToString().Split('&');
            Array.Sort(arr, string.CompareOrdinal);
            //按字母顺序排序生成的数组
            System.Text.StringBuilder sbA = new System.Text.StringBuilder();
            for (int i = 0; i < arr.Length; i++)
            {
                if (i < arr.Length - 1)
                {
                    sbA.Append(arr[i] + "&");
                }
                else
                {
                    sbA.Append(arr[i]);
                }
            }
            //重新生成的参数
            string enCodeMd5 = sbA.ToString();
            Debug.Log("enCodeMd5:" + enCodeMd5);
            System.Text.StringBuilder sbMd5 = new System.Text.StringBuilder();
            // The signature string splits the sorted pairs again and URL-encodes only the values
            // through GetUrlEnCode, leaving keys unchanged.
            string[] arrMd5 = enCodeMd5.Split('&');
            for (int i = 0; i < arrMd5.Length; i++)
            {
                string[] temp = arrMd5[i].Split('=');
                // A piece without '=' gets an empty value, so "flag" is signed as "flag=".
                if (temp.Length < 2)
                {
                    temp = new string[] { temp[0], "" };
                }
                // A value that itself contains '=' was split apart, and this loop rejoins it; for
                // example, "sig=a=b" gives key "sig" and value "a=b".
                if (temp.Length > 2)
                {
                    System.Text.StringBuilder stb = new System.Text.StringBuilder();
                    for (int j = 1; j < temp.Length; j++)
                    {
                        if (j > 1)
                        {
                            stb.Append("=" + temp[j]);
                        }
                        else
                        {
                            stb.Append(temp[j]);
                        }
                    }
                    temp[1] = stb.ToString();
                }
                sbMd5.Append(temp[0] + "=" + AndroidUnity.au.GetUrlEnCode(temp[1], true));
                if (i < arrMd5.Length - 1)
                {
                    sbMd5.Append("&");
                }
            }
            // The MD5 input is the encoded pairs, then ':', then the GetMSGKey string; for
            // example, "a=1&b=2:" followed by that key.
            string md5key = ":" + AndroidUnity.au.GetMSGKey();
            string valueStrMd5 = (sbMd5.ToString() + md5key);
            string signature = GetMd5(valueStrMd5);
            Debug.Log("验证参数signatur：" + signature);

            // The body is rebuilt from the sorted pairs before URL-encoding, not from sbMd5, so
            // the server receives the raw values.
            sbParm = new System.Text.StringBuilder(sbA.ToString());
            Debug.Log(msgName);
            long timestamp = ConvertDateTimeInt(System.DateTime.Now);
            // The signature is added only when GetIsPut is false. The timestamp is appended after
            // signing, so the MD5 never covers it.
            if (!AndroidUnity.au.GetIsPut())
            {
                sbParm.Append("&");
                sbParm.Append("signature=" + signature);
            }
            sbParm.Append("&");
            sbParm.Append("timestamp=" + timestamp.ToString());
            Debug.Log("验证最终全部参数：" + sbParm.ToString());
            // The whole parameter string, signature and timestamp included, is encrypted and sent
            // as hex in the param field, while the a and c fields travel unencrypted.
            string parms = EncryptByAES(sbParm.ToString());
            Debug.Log("加密后的参数parms--->" + parms);
            Debug.Log(url);
            WWWForm wwwform = new WWWForm();
            wwwform.AddField("a", 1);
            if (!string.IsNullOrEmpty(AndroidUnity.au.GetChanl()))
            {
                wwwform.AddField("c", AndroidUnity.au.GetChanl());
                Debug.Log("渠道号不为空");
            }
            wwwform.AddField("param", parms);
            Debug.Log("c====" + AndroidUnity.au.GetChanl());
            using UnityWebRequest webRequest = UnityWebRequest.Post(url, wwwform);
            webRequest.useHttpContinue = true;
            // Post requests get a 60-second timeout, while Get and GetChanelInfo set none.
            webRequest.timeout = 60;
            yield return webRequest.SendWebRequest();
            string returnText = string.Empty;
            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                Debug.Log(webRequest.error);
            }
            else
            {
                returnText = webRequest.downloadHandler.text;
            }

            // On an empty reply no event is sent, so a listener waiting for msgName receives
            // nothing. For named requests the login panel's mask is switched off instead, which
            // requires GlobalOperate.UILoginPanel to hold a UILoginPanel component.
            if (string.IsNullOrEmpty(returnText))
            {
                Debug.Log("没有返回内容，" + url);
                Debug.Log("没有返回内容s--->" + parms);
                if (!string.IsNullOrEmpty(msgName))
                {
                    GlobalOperate.UILoginPanel.GetComponent<UILoginPanel>().SetMaskUI(false);
                }
                yield return null;
            }
            else
            {
                #region
                //判断是否有用户发起的请求消息
                Debug.Log("解密前：" + returnText);
                // The reply must be JSON whose param field holds hex ciphertext. If it does not,
                // GetStringByAes or DecryptByAES throws and the coroutine stops without sending an
                // event.
                returnText = JsonOperation.GetStringByAes(returnText, "param");
                Debug.Log("解密后：" + returnText);
                returnText = DecryptByAES(returnText);
                Debug.Log(returnText);
                Debug.Log("是否有传递登陆消息," + p?.ToString());
                if (msgName != "")
                {
                    if(msgName=="QWERTYUIOP")
                    {
                        Debug.Log("QWERTYUIOP," + returnText);
                    }
                    // Listeners receive the decrypted text and the caller's p array.
                    EventMsgMgr.SendEvent(msgName, new object[] { returnText, p });
                }
                #endregion
            }
        }
        /// <summary>
        /// Posts channel_id with no signing or encryption. The reply's param value is passed on as
        /// plain text without decryption, and the event payload is the reply, p and Parm.
        /// </summary>
        public static  IEnumerator GetChanelInfo(string url, string Parm, params string[] p)
        {

            string msgName = "";
            if (p.Length != 0)
            {
                msgName = p[0];
            }
            // An empty Parm skips the request and sends the event at once with an empty reply.
            // Unlike the request branch below, this happens even when msgName is empty.
            if (string.IsNullOrEmpty(Parm))
            {
                EventMsgMgr.SendEvent(msgName, new object[] { "", p, Parm });
            }
            else
            {
                WWWForm wwwform = new WWWForm();
                wwwform.AddField("channel_id", Parm);
                using UnityWebRequest webRequest = UnityWebRequest.Post(url, wwwform);
                webRequest.useHttpContinue = true;
                yield return webRequest.SendWebRequest();
                string returnText = string.Empty;
                if (webRequest.isHttpError || webRequest.isNetworkError)
                {
                    Debug.Log(webRequest.error);
                }
                else
                {
                    returnText = webRequest.downloadHandler.text;
                    Debug.Log("没有返回内容");
                }

                // An error leaves returnText empty, and the event below still fires with that
                // empty text.
                if (string.IsNullOrEmpty(returnText))
                {
                    Debug.Log("没有返回内容");
                }
                else
                {
                    returnText = JsonOperation.GetStringByAes(returnText, "param");
                    Debug.Log(returnText);
                    Debug.Log(returnText);
                }
                Debug.Log(returnText);
                Debug.Log("是否有传递登陆消息," + p?.ToString());
                if (msgName != "")
                {
                    EventMsgMgr.SendEvent(msgName, new object[] { returnText, p, Parm });
                }
            }


        }


        public static long ConvertDateTimeLong(System.DateTime time)
        {
            // The 1970 epoch is shifted into local time so that subtracting it from a local
            // DateTime.Now gives milliseconds since the Unix epoch. In UTC+8, for example, the
            // start becomes 1970-01-01 08:00.
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            double t = (time - startTime).TotalMilliseconds;
            return (long)t;
        }
        public static long ConvertDateTimeInt(System.DateTime time)
        {
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            // Works like ConvertDateTimeLong but in seconds, and the cast truncates, so 1.9
            // seconds gives 1.
            double t = (time - startTime).TotalSeconds;
            return (long)t;
        }
        /// <summary>
        /// 获取日期时间
        /// 传入秒级时间
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static System.DateTime GetTime(string timeStamp)
        {
            System.DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
            // Appending seven zeros multiplies the seconds by 10,000,000, turning them into
            // TimeSpan ticks; for example, "5" gives 50,000,000 ticks, which is five seconds. The
            // result is local time. Non-numeric input makes long.Parse throw.
            long lTime = long.Parse(timeStamp + "0000000");
            System.TimeSpan toNow = new System.TimeSpan(lTime);
            return dateTimeStart.Add(toNow);
        }
        public static string StringDecryptByAES(string input)
        {
            // Unlike DecryptByAES, this uses the fixed k and v and never consults AndroidUnity.au.
            // StringEncryptByAES takes the first 16 characters of each while this side uses them
            // whole, so the two match only when both strings are exactly 16 characters.
            byte[] bKey = System.Text.Encoding.UTF8.GetBytes(k);//加密密钥key
            byte[] bIV = System.Text.Encoding.UTF8.GetBytes(v);//加密密钥iv


            if (string.IsNullOrEmpty(input)) { return null; }
            byte[] bInput = StringStrToHexByte(input);
            // RijndaelManaged keeps its default 128-bit block here, so it acts as AES and reads
            // the output of StringEncryptByAES.
            System.Security.Cryptography.RijndaelManaged sr = new System.Security.Cryptography.RijndaelManaged();
            sr.Key = bKey;
            sr.Mode = System.Security.Cryptography.CipherMode.CBC;
            sr.IV = bIV;
            sr.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            System.Security.Cryptography.ICryptoTransform de = sr.CreateDecryptor();
            byte[] output = de.TransformFinalBlock(bInput, 0, bInput.Length);
            return System.Text.Encoding.UTF8.GetString(output);
        }
        public static string StringEncryptByAES(string input)
        {
            // Only the first 16 characters are used, giving a 16-byte AES-128 key for ASCII text.
            // Shorter strings make Substring throw.
            byte[] k2 = System.Text.Encoding.UTF8.GetBytes(k.Substring(0, 16));//加密密钥key
            byte[] v2 = System.Text.Encoding.UTF8.GetBytes(v.Substring(0, 16));//加密密钥iv

            using (System.Security.Cryptography.AesCryptoServiceProvider csp = new System.Security.Cryptography.AesCryptoServiceProvider())
            {
                csp.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
                csp.Mode = System.Security.Cryptography.CipherMode.CBC;
                csp.Key = k2;
                csp.IV = v2;
                System.Security.Cryptography.ICryptoTransform ct = csp.CreateEncryptor(csp.Key, csp.IV);

                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, ct, System.Security.Cryptography.CryptoStreamMode.Write))
                    {
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(cs))
                        {
                            sw.Write(input);
                        }
                        return StringToHexString(ms.ToArray());
                    }
                }
            }
        }
        /// <summary>
        /// Parses hex the same way as StrToHexByte and serves the String* pair.
        /// </summary>
        public static byte[] StringStrToHexByte(string hexString)
        {
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = System.Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }
        /// <summary>
        /// Produces the same uppercase hex as ToHexString.
        /// </summary>
        public static string StringToHexString(byte[] bytes)
        {
            string hexString = string.Empty;
            if (bytes != null)
            {
                StringBuilder strB = new StringBuilder();

                for (int i = 0; i < bytes.Length; i++)
                {
                    strB.Append(bytes[i].ToString("X2"));
                }
                hexString = strB.ToString();
            }
            return hexString;
        }

    }
}
