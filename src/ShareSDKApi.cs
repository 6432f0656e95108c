/*
 * Wraps the ShareSDK library for third-party login and sharing. InitShare opens the library and
 * names the object that receives its callbacks. Authorize and GetUserInfo store one caller
 * callback and route each Success, Fail or Cancel result through CheckUserIdenty. CheckUserIdenty
 * reduces the platform's JSON reply to a NetShortData of platform type and identity, or null. The
 * share methods show a menu or view with fixed content and only log the outcome.
 */
using UnityEngine;
using System;
using System.Collections;
using cn.sharesdk.unity3d;

public class ShareSDKApi : MonoBehaviour
{
    /// <summary>
    /// Set true by InitShare; nothing here resets it, even after the library is closed on quit.
    /// </summary>
    public static bool inited = false;

    /// <summary>
    /// One shared callback: a second Authorize or GetUserInfo before the first finishes replaces
    /// it, so only the latest caller gets a result.
    /// </summary>
    static Action<object> ShareCallBack;

    #region 单例
    static ShareSDKApi m_instance;
    public static ShareSDKApi Singleton()
    {
        return m_instance;
    }
    #endregion
    
    void Start()
    {
        // Each started instance overwrites the reference, so the last one to start wins and
        // Singleton returns null before any Start.
        m_instance = this;
    }

    /// <summary>
    /// ShareSDK 初始化
    /// </summary>
    public void InitShare()
    {
        inited = true;
        // Native results are delivered to the scene object with this name, so that object has to
        // exist under exactly this name.
        ShareSDK.setCallbackObjectName("ShareSDK");
        ShareSDK.open(null);
    }

    /// <summary>
    /// ShareSDK 退出
    /// </summary>
    void OnApplicationQuit()
    {
        Debuger.Log("~~~~~~~~~~~~~~~~ShareSDK  Close.~~~~~~~~~~~~~~~~~");
        ShareSDK.close();
    }

    /// <summary>
    /// 平台授权
    /// </summary>
    public void Authorize(Action<object> act, PlatformType platform)
    {
        Debuger.Log("~~~~~~~~~~~~~~~~Authorize : "+platform);
        ShareCallBack = act;
        AuthResultEvent authHandler = new AuthResultEvent(AuthResultHandler);
        // The result arrives later in AuthResultHandler, which passes it on to CheckUserIdenty.
        ShareSDK.authorize(platform, authHandler);
    }

    /// <summary>
    /// 获取用户信息
    /// </summary>
    public void GetUserInfo(Action<object> act, PlatformType platform)
    {
        Debuger.Log("~~~~~~~~~~~~~~~~UserInfo  :" + platform +" Authorized - "+ ShareSDK.hasAuthorized(platform));
        ShareCallBack = act;
        // Without prior authorisation no request is made, and the callback receives null at once
        // through CheckUserIdenty.
        if (ShareSDK.hasAuthorized(platform))
        {
            GetUserInfoResultEvent userinfoHandler = new GetUserInfoResultEvent(GetUserInfoResultHandler);
            ShareSDK.getUserInfo(platform, userinfoHandler);
        }
        else
        {
            CheckUserIdenty(platform, null);
        }
       
    }

    /// <summary>
    /// 自定义分享菜单
    /// </summary>
    public void ShareMenu()
    {
        Hashtable content = new Hashtable();
        content["content"] = "this is a test string.";
        content["image"] = @"http://img.baidu.com/img/image/zhenrenmeinv0207.jpg";
        content["title"] = "test title";
        content["description"] = "test description";
        content["url"] = "http://www.mob.com";
        content["type"] = Convert.ToString(2);
        content["siteUrl"] = @"http://www.mob.com";
        content["site"] = "ShareSDK";
        content["musicUrl"] = "http://mp3.mwap8.com/destdir/Music/2009/20090601/ZuiXuanMinZuFeng20090601119.mp3";

        ShareResultEvent shareHandler = new ShareResultEvent(ShareResultHandler);
        // Results go to ShareResultHandler, which only logs them; the caller gets no callback from
        // either share method.
        ShareSDK.showShareMenu(null, content, 100,100, MenuArrowDirection.Up, shareHandler);
    }

    /// <summary>
    /// 分享视图
    /// </summary>
    public void ShareView()
    {
        Hashtable content = new Hashtable();
        content["content"] = "this is a test string.";
        content["image"] = @"http://img.baidu.com/img/image/zhenrenmeinv0207.jpg";
        content["title"] = "test title";
        content["description"] = "test description";
        content["url"] = "http://www.mob.com";
        content["type"] = Convert.ToString(2);
        content["siteUrl"] = @"http://www.mob.com";
        content["site"] = "ShareSDK";
        content["musicUrl"] = "http://mp3.mwap8.com/destdir/Music/2009/20090601/ZuiXuanMinZuFeng20090601119.mp3";

        ShareResultEvent shareHandler = new ShareResultEvent(ShareResultHandler);
        ShareSDK.showShareView(PlatformType.Any, content, shareHandler);
    }

    #region DelegateMothed
    void AuthResultHandler(ResponseState state, PlatformType type, Hashtable error, string getDB)
    {
        Debuger.Log("-----------AuthResultHandler !------------");
        // Only Success passes the returned data on; Fail and Cancel pass null, which ends in a
        // null callback, and any other state never invokes the callback.
        if (state == ResponseState.Success)
        {
            Debuger.Log("success !\n"+ getDB);
            CheckUserIdenty(type, getDB);
        }
        else if (state == ResponseState.Fail)
        {
            // Missing error_code or error_msg keys read as null from the Hashtable and simply
            // print as empty.
            Debuger.Log("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
            CheckUserIdenty(type, null);
        }
        else if (state == ResponseState.Cancel)
        {
            Debuger.Log("cancel !");
            CheckUserIdenty(type, null);
        }
    }

    void GetUserInfoResultHandler(ResponseState state, PlatformType type, Hashtable user, Hashtable error, string getDB)
    {
        Debuger.Log(" -------------   GetUserInfoResultHandler    ---------- ");
        if (state == ResponseState.Success)
        {
            Debuger.Log("get user result :");
            // The identity is read from the raw JSON string getDB, the same way as in the
            // authorise path.
            CheckUserIdenty(type, getDB);            
        }
        else if (state == ResponseState.Fail)
        {
            Debuger.Log("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
            CheckUserIdenty(type, null);
        }
        else if (state == ResponseState.Cancel)
        {
            Debuger.Log("cancel !");
            CheckUserIdenty(type, null);
        }
    }
	
	
	/// <summary>
	/// Only logs: it changes no state and calls no callback.
	/// </summary>
	void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
	{
		if (state == ResponseState.Success)
		{
			Debuger.Log("share result :");	
			Debuger.Log(MiniJSON.jsonEncode(shareInfo));               				
		}
		else if (state == ResponseState.Fail)
		{
		    Debuger.Log ("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
		}
		else if (state == ResponseState.Cancel) 
		{
			Debuger.Log ("cancel !");
		}
	}
    #endregion

    /// <summary>
    /// Turns the platform's raw JSON reply into the value handed to ShareCallBack.
    /// </summary>
    void CheckUserIdenty(PlatformType type, string getDB)
    {
        string ident = null;
        // Null or empty data skips parsing, so ident stays null.
        if (!string.IsNullOrEmpty(getDB))
        {
            System.Collections.Hashtable result =MiniJSON.jsonDecode(getDB) as System.Collections.Hashtable;
            // For QZone and SinaWeibo the identity is the "weibo" field; any other platform leaves
            // ident null, and Convert.ToString of a missing key yields an empty string.
            if (type == PlatformType.QZone)
            {
                ident = Convert.ToString(result["weibo"]);
            }
            else if (type == PlatformType.SinaWeibo)
            {
                ident = Convert.ToString(result["weibo"]);
            }
        }
        // Every failure to get an identity reports null to the caller, e.g. a Cancel or a reply
        // without a weibo field.
        if (string.IsNullOrEmpty(ident))
        {
            if (ShareCallBack != null)
            {
                ShareCallBack(null);
            }
            return;
        }
        // type holds the PlatformType cast to int, and data holds the identity string.
        NetShortData data = new NetShortData();
        data.type = (int)type;
        data.data = ident;
        if (ShareCallBack != null)
        {
            ShareCallBack(data);
        }
    }
}
