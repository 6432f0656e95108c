/*
 * Builds signed GET requests to an IM service's REST router and runs them as coroutines. Each
 * public call clears the shared parameter dictionary, adds the method name, the common fields and
 * its own arguments. MakeHttpURL then writes them as escaped key=value pairs and appends a sign
 * from MakeSign. The callback receives the response text, or an empty string on a network error.
 * The URL is built synchronously as the StartCoroutine argument, before a later call can clear
 * paramList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using System;

public class TaoBaoOpenIMHTTP : MonoBehaviour
{
    /// <summary>
    /// 应用key
    /// </summary>
    #region 常量
    private string appKey             = "YOUR_APP_KEY";

    /// <summary>
    /// 用于签名的appsecret
    /// </summary>
    private string appSecret          = "YOUR_APP_SECRET";

    /// <summary>
    /// Reused by every request and cleared at the start of each public call.
    /// </summary>
    private Dictionary<string, string> paramList = new Dictionary<string, string>();
    #endregion

    /// <summary>
    /// 添加属性
    /// </summary>
    void AddParam(string _key,string _value)
    {
        // Dictionary.Add throws on a duplicate key, so each name can be added only once per
        // request.
        paramList.Add(_key,_value);
    }

    /// <summary>
    /// 签名
    /// </summary>
    #region 签名和URL合成
    string MakeSign()
    {
        // The hashed text is appSecret, then each key and value with no separators, then appSecret
        // again, all after TextPrase.SortDictionary is applied to the list; e.g. pairs a=1 and b=2
        // in that order give appSecret + "a1b2" + appSecret.
        StringBuilder sb = new StringBuilder();
        sb.Append(appSecret);
        TextPrase.SortDictionary(paramList, true,true);
        foreach (KeyValuePair<string, string> keyValue in paramList)
        {
            sb.Append(keyValue.Key);
            sb.Append(keyValue.Value);
        }
        sb.Append(appSecret);
        return TextPrase.MD5Sum(sb.ToString());
    }

    string MakeHttpURL()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("https://eco.taobao.com/router/rest?");
        // Values are escaped here but signed unescaped in MakeSign; every pair ends with "&", so
        // sign follows directly.
        foreach (KeyValuePair<string, string> keyValue in paramList)
        {
            sb.Append(keyValue.Key);
            sb.Append("=");
            sb.Append(EncodeUTF8(keyValue.Value));
            sb.Append("&");
        }

        //应加入签名的参数   
        sb.Append("sign" + "=");
        // The sign is appended last and is not part of its own input.
        sb.Append(EncodeUTF8(MakeSign()));
        return sb.ToString();
    }

    public string EncodeUTF8(string input)
    {
        // Percent-encodes a value as UTF-8 so that JSON text and the timestamp can travel in the
        // query string.
        return WWW.EscapeURL(input, System.Text.Encoding.UTF8);
    }
    #endregion

    #region Unity StartUp
    void Start()
    {
    }

    void Update()
    {

    }
    #endregion

    #region 协程发送URL请求
    IEnumerator RunUrl(string url, Action<string> callback)
    {
        yield return new WaitForSeconds(0);
        WWW www = new WWW(url);
        yield return www;
        // Network errors are logged and reported as an empty string; a null callback is allowed in
        // both branches.
        if (www.error != null)
        {
            Debuger.Log("Post OpenIM Error: " + www.error);
            if (callback != null)
            {
                callback(string.Empty);
            }
        }
        else
        {
            if (callback != null)
            {
                callback(www.text);
            }
        }
    }
    #endregion

    /// <summary>
    /// 添加请求通用参数
    /// </summary>
    void AddCommonParam()
    {
        // Uses local time, not UTC, in the yyyy-MM-dd HH:mm:ss form.
        AddParam("timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        AddParam("format", "json");
        AddParam("app_key", appKey);
        AddParam("v", "2.0");
        AddParam("sign_method", "md5");
    }

    /// <summary>
    /// 查询用户
    /// </summary>
    public void GetUserInfo(string IMUsersID, Action<string> callback)
    {
        paramList.Clear();              // 清除参数
        AddParam("method", "taobao.openim.users.get");
        AddCommonParam();                // 添加请求通用参数
        AddParam("userids", IMUsersID);
        StartCoroutine(RunUrl(MakeHttpURL(), callback));
    }

    /// <summary>
    /// 删除用户
    /// </summary>
    public void DelUser(string IMUsersID, Action<string> callback)
    {
        paramList.Clear();          // 清除参数
        AddParam("method", "taobao.openim.users.delete");// 方法
        AddCommonParam();               // 添加请求通用参数
        AddParam("userids", IMUsersID); // 添加请求参数     
        StartCoroutine(RunUrl(MakeHttpURL(), callback));
    }

    /// <summary>
    /// 添加OpenIM账户 
    /// </summary>
	public void AddUser(OpenIMUser IMUser, Action<string> callback)
    {
        paramList.Clear();              // 清除参数
        AddParam("method", "taobao.openim.users.add"); // 方法
        AddCommonParam();               // 添加请求通用参数
        // LitJson serialises the user object to JSON, and it is sent as one escaped userinfos
        // value.
        string userInfo = JsonMapper.ToJson(IMUser);
        AddParam("userinfos", userInfo);// 添加请求参数        
        StartCoroutine(RunUrl(MakeHttpURL(), callback));
    }

    /// <summary>
    /// 更新OpenIM账户userinfo json格式的请求体
    /// </summary>
	public void UpdateUser(OpenIMUser IMUser, Action<string> callback)
    {
        paramList.Clear();              // 清除参数
        AddParam("method", "taobao.openim.users.update");// 方法
        AddCommonParam();               // 添加请求通用参数
        string userInfo = JsonMapper.ToJson(IMUser);
        AddParam("userinfos", userInfo);// 添加请求参数        
        StartCoroutine(RunUrl(MakeHttpURL(), callback));
    }
}
