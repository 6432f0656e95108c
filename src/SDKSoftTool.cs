/*
 * Static wrapper that forwards location, web view, photo picking, IM and shutdown requests to
 * methods on the current Android activity. InitSDK must run first: it caches the UnityPlayer class
 * and its currentActivity, and every other method uses that cached activity. Each method passes
 * its arguments straight through to the Java method it names. Results come back elsewhere, e.g. to
 * GeoCodeReceiver or PhotoReceiver.
 */
using System;
using UnityEngine;

public class SDKSoftTool
{
    static AndroidJavaObject mainActivity;
    static AndroidJavaObject dialogClass;
    /// <summary>
    /// Becomes true once InitSDK has run; nothing in this class resets it.
    /// </summary>
    public static bool isOpenPlatform;
    public static void InitSDK()
    {
        isOpenPlatform = true;
        mainPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mainActivity = mainPlayer.GetStatic<AndroidJavaObject>("currentActivity"); 
    }

    static AndroidJavaClass mainPlayer = null;

    public static void Test()
    {
        // The dialog object exists only for this call, and using disposes its Java reference
        // afterwards.
        using (dialogClass = new AndroidJavaObject("com.Unity.Date.DateActivity", mainActivity))
        {
            dialogClass.Call("ShowYearDialog");
        }
    }

    #region   地理位置查询接口
    /// <summary>
    /// 请求当前位置坐标
    /// </summary>
    public static void StartLocation()
    {
        mainActivity.Call("RequestLocation");
    }

    /// <summary>
    /// 查询坐标. (城市, 区域)
    /// </summary>
    public static void StartGeocode(string city, string area)
    {
        mainActivity.Call("SearchLatLng", city, area);
    }

    public static void StartReverseGeocode(float latitude, float longitude)
    {
        // Latitude and longitude reach the Java method as float values.
        mainActivity.Call("SearchAdress", latitude, longitude);
    }
    #endregion

    #region WebView网页跳转;
    public static void OpenWWW(string url)
    {
        mainActivity.Call("StartWebView",url);
    }
    #endregion

    #region   TakePhoto 相册和相机拍照接口
    /// <summary>
    /// 开启相册选取照片
    /// </summary>
    public static void OpenAlbums()
    {
        // The picker methods differ only in the mode string and integer arguments they pass;
        // PhotoReceiver pairs each mode with the file it then expects, e.g. takePoster with
        // Poster.png.
        mainActivity.Call("TakePhoto", "takePoster", 100, 920, 488, 460, 244);
    }

    /// <summary>
    /// 开启相册选取Icon
    /// </summary>
    public static void OpenIcon()
    {
        mainActivity.Call("TakePhoto", "takeIcon", 100, 240, 300, 160, 200);       
    }

    /// <summary>
    /// 开启相册选取Face 1:1
    /// </summary>
    public static void OpenFace(Action<int> callback = null)
    {
        mainActivity.Call("TakePhoto", "takeFace", 100, 1, 1, 160, 160);
    }

    /// <summary>
    /// 开启相册选取Image 直接选择发布显示
    /// </summary>
    public static void OpenImage()
    {
        mainActivity.Call("TakePhoto", "takeImage", 100, 1, 1, 192, 192);
    }

    public static void PostPhoto()
    {
        mainActivity.Call("TakePhoto", "postPhoto", 100,0,0,460, 783);
    }

    public static void ViewPhoto(string path)
    {
        mainActivity.Call("ViewPhoto",path);
    }
    #endregion

    #region 2.7 集成淘宝IM
    #region 2.服务器调用原生登录 传入Login参数-------OpenIM SDK login
    /// <summary>
    /// Called by TaoBaoOpenIM.Login, which may pass the literal string "null" for both values when
    /// no user ID is set.
    /// </summary>
    public static void OpenIMLogin(string userID,string password)
    {       
        mainActivity.Call("OpenIMLogin",userID,password);      
    }
    #endregion 

    #region 2 ---OpenIM SDK LogOut
    public static void OpenIMLogOut()
    {
        mainActivity.Call("OpenIMLogOut");
    }
    #endregion

    #region 3.1 会话对话-------OpenIM SDK
    public static void OpenChatting(string target)
    {
        mainActivity.Call("OpenChatting",target);
    }
    #endregion

    #region 3.2 打开淘宝部落会话---------OpenIM SDK
    public static void OpenConversation(long tribeID)
    {
        // The tribe ID goes to Java as a long value, as do the conversation IDs below.
        mainActivity.Call("OpenConversation",tribeID);
    }
    #endregion

    #region 4.1 部落列表界面-------OpenIM SDK
    public static void OpenConversationList()
    {
        mainActivity.Call("OpenConversationList");
    }
    #endregion

    #region 3.3 加入部落会话--------OpenIM SDK
    public static void JoinConversation(long conversationID)
    {
        mainActivity.Call("JoinConversation", conversationID);
    }
    #endregion

    #region  3.4 退出部落 -------OpenIM SDK
    public static void ExitConversation(long conversationID)
    {
        mainActivity.Call("ExitConversation", conversationID);
    }
    #endregion

    #region 关闭SDK
    public static void CloseSDK()
    {
        // Calls the activity's SDKClose; mainActivity and isOpenPlatform are left as they are
        // afterwards.
        mainActivity.Call("SDKClose");
    }
    #endregion

    #endregion
}
