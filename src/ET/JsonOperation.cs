/*
 * Wraps LitJson parsing of server replies. Every method parses the raw text with
 * JsonMapper.ToObject and indexes one or two levels down: a top-level key, data.key or
 * data.user.key. Some methods catch lookup failures and return null, "-1" or "" instead. The
 * others let any parse or lookup exception reach the caller.
 */
using System.Collections.Generic;
using LitJson;

namespace ET
{
    public class JsonOperation
    {

        public static JsonData GetJson(string strJson,string key)
        {
            return JsonMapper.ToObject(strJson)[key];
        }
        /// <summary>
        /// Network reads the hex ciphertext from a reply's param field through this method. It does
        /// no decryption itself and only returns the value's text.
        /// </summary>
        public static string GetStringByAes(string strJson,string key)
        {
            return JsonMapper.ToObject(strJson)[key].ToString();
        }
        public static JsonData GetJsonForUser(string strJson)
        {
            // Parsing happens outside the try, so malformed text still throws. Only a failing data
            // or user lookup returns null.
            JsonData ve = JsonMapper.ToObject(strJson);
            try
            {
                return ve["data"]["user"];
            }
            catch (System.Exception)
            {

                return null;
            }
           
        }
        //errcode
        public static string GetJsonData(string strJson,string key)
        {
            // Every occurrence of errocde, in keys or values, is rewritten to errcode before
            // parsing, so a key spelled either way is found as errcode.
            strJson = strJson.Replace("errocde", "errcode");
            JsonData ve = JsonMapper.ToObject(strJson);
        
            try
            {
                return ve[key].ToString();
            }
            catch (System.Exception)
            {

                // "-1" is the fallback for a missing key or any other lookup failure, so a caller
                // comparing codes cannot tell it apart from a real -1 value.
                return "-1";
            }
        
        }
        public static JsonData GetJsonDataByKey(string strJson, string key)
        {
            try
            {
                JsonData ve = JsonMapper.ToObject(strJson);
                return ve[key];
            }
            catch (System.Exception)
            {
                return null;
            }

        }
        public static string GetJsonDataForJwt(string strJson, string key)
        {
            return JsonMapper.ToObject(strJson)["data"][key].ToString();
        }
        public static string GetJsonDataForDataKey(string strJson, string key)
        {
            try
            {
                return JsonMapper.ToObject(strJson)["data"][key].ToString();
            }
            catch
            {
                return "";
            }
            
        }
        /// <summary>
        /// 使用方法
        /// string[] colname = new string[] { "id", "title", "start_time", "id1" };
        /// List<Dictionary<string, string>> data = null;
        /// data = JsonOperation.GetJsonDataForArray(info, "data", colname);
        /// </summary>
        /// <param name="strJson"></param>
        /// <param name="key"></param>
        /// <param name="colName"></param>
        /// <returns></returns>
        public static List<Dictionary<string, string>> GetJsonDataForArray(string strJson, string key, string[] colName)
        {
            List<Dictionary<string, string>> dataList = new List<Dictionary<string, string>>();
            // The value under key must be an array of objects. An empty array gives an empty list.
            foreach (JsonData j in JsonMapper.ToObject(strJson)[key])
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                for (int i = 0; i < colName.Length; i++)
                {
                    // Missing or null columns are skipped, so a row can end up with fewer entries
                    // or none. The dictionary is still added, which keeps one list entry per array
                    // element.
                    if (j.ContainsKey(colName[i]) && j[colName[i]] != null)
                    {
                        // The JSON is read with the column name as given, but a $ is dropped from
                        // the stored key; for example, column "$id" is saved as id. Two columns
                        // that collapse to the same key, such as "id" and "$id", make Add throw.
                        dic.Add(colName[i].Replace("$",""), j[colName[i]].ToString());
                    }
                }
                dataList.Add(dic);
            }
            return dataList;
        }
        public static string GetJsonDataForUser(string strJson, string key)
        {
           return JsonMapper.ToObject(strJson)["data"]["user"][key].ToString();
        }
        public static string GetJsonData(JsonData strJson, string key)
        {
            return strJson[key].ToString();
        }
    }
}
