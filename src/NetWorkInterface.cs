using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using cn.sharesdk.unity3d;

/// <summary>
/// The component must sit on an active GameObject. Every request runs as a coroutine started on it,
/// so deactivating or destroying the object stops pending requests, and their callbacks then never
/// fire.
/// </summary>
public class NetWorkInterface : MonoBehaviour
{
    /// <summary>
    /// Read once at type initialisation from the SOFT_URL_BASE environment variable, with the
    /// literal used when the variable is unset. Every endpoint below is concatenated from it at
    /// that same moment, so assigning URL_Base later does not change them. The error logs in POST
    /// also cut URL_Base.Length characters off the front of a URL.
    /// </summary>
    public static string URL_Base = System.Environment.GetEnvironmentVariable("SOFT_URL_BASE") ?? "http://203.0.113.17:8080/sns/";
    /// <summary>
    /// Read once at type initialisation from SOFT_URL_WT_BASE, falling back to the literal when the
    /// variable is unset.
    /// </summary>
    public static string URL_WT_Base = System.Environment.GetEnvironmentVariable("SOFT_URL_WT_BASE") ?? "http://images.example/";
    /// <summary>
    /// Static field initialisers run in declaration order, so these endpoint strings see URL_Base
    /// already set. Each is the base followed by the server's action name, e.g. URL_Notice is
    /// URL_Base plus "noticeCurrentGet".
    /// </summary>
    public static string URL_Notice = URL_Base + "noticeCurrentGet";
    public static string URL_Notice_Set = URL_Base + "noticeCurrentSet";
    public static string URL_Notice_Update = URL_Base + "noticeUpdate";
    public static string URL_Notice_Add = URL_Base + "noticeAdd";

    /// <summary>
    /// ServerConnect posts to the first of these with flag 0, and ServerConnectThird always posts
    /// to the second.
    /// </summary>
    public static string URL_Login = URL_Base + "login";
    public static string URL_LoginThird = URL_Base + "loginThird";

    public static string URL_Comic_Clear = URL_Base + "activityDeleteAll";
    public static string URL_Comic_Top = URL_Base + "activityTopAllGet";
    public static string URL_Comic_List = URL_Base + "showAllActivity";
    public static string URL_Comic_User = URL_Base + "userHobbyActShowByUserID";
    public static string URL_Comic_Add = URL_Base + "userActivityAdd";
    public static string URL_Comic_Cancel = URL_Base + "userActivityDelete";

    public static string URL_Comic_Post = URL_Base + "addActivity";
    public static string URL_Comic_Billboard = URL_Base + "infoActNoticeShowByActName";
    public static string URL_Comic_Info = URL_Base + "showActivityByActID";
    public static string URL_Comic_Update = URL_Base + "activityUpdate";
    public static string URL_Comic_Filter = URL_Base + "showActivityByProvince";
    public static string URL_Comic_Del = URL_Base + "activityDelete";
    public static string URL_Comic_Member = URL_Base + "userActivityShowAll";

    public static string URL_User_Name = URL_Base + "userNameUpdate";
    public static string URL_User_Update = URL_Base + "userInfoUpdate";
    public static string URL_User_Register = URL_Base + "register";
    public static string URL_User_Code = URL_Base + "mobileCheck";
    public static string URL_User_Face = URL_Base + "userFaceFindByUserName";
    public static string URL_User_Info = URL_Base + "userShowByUserID";
    public static string URL_User_Info_ByName = URL_Base + "userShowByUserName";
    public static string URL_User_Gender = URL_Base + "userSexGetByID";
    public static string URL_User_Gender_ByName = URL_Base + "userSexGetByName";
    public static string URL_User_Gender_Set = URL_Base + "userSexSetByID";
    public static string URL_User_Gender_Set_ByName = URL_Base + "userSexSetByName";

    public static string URL_Club_User = URL_Base + "userHobbyCorShowByUserID";
    public static string URL_Club_Top = URL_Base + "corporationTopAllGet";
    public static string URL_Club_List = URL_Base + "corporationShowAll";
    public static string URL_Club_Post = URL_Base + "corporationAdd";
    public static string URL_Club_Info = URL_Base + "corporationShowByCorID";
    public static string URL_Club_Billboard= URL_Base + "infoCorNoticeShowByCorName";
    public static string URL_Club_Update = URL_Base + "corporationUpdate";
    public static string URL_Club_Join_Check = URL_Base + "infoCorApplyAccept";
    public static string URL_Club_Exit = URL_Base + "userCorporationDelete";
    public static string URL_Club_Filter = URL_Base + "corporationShowByProvince";
    public static string URL_Club_Del = URL_Base + "corporationDelete";
    public static string URL_Club_Member = URL_Base + "userCorFormatShowAll";

    public static string URL_Alumb_Association = URL_Base + "corporationImageShowAll";
    public static string URL_Alumb_Association_Add = URL_Base + "corporationImageAdd";
    public static string URL_Alumb_Association_Del = URL_Base + "corporationImageDelete";
    public static string URL_Alumb_Comic = URL_Base + "activityImageShowAll";
    public static string URL_Alumb_Comic_Add = URL_Base + "activityImageAdd";
    public static string URL_Alumb_Comic_Del = URL_Base + "activityImageDelete";
    public static string URL_Alumb_Goods = URL_Base + "tradeImageShowAll";
    public static string URL_Alumb_Goods_Add = URL_Base + "tradeImageAdd";
    public static string URL_Alumb_Goods_Del = URL_Base + "tradeImageDelete";

    public static string URL_Message_Post = URL_Base + "infoAdd";
    public static string URL_Message_Center = URL_Base + "infoShowAllByUserName";
    public static string URL_Message_By_Type = URL_Base + "infoShowByInfoType";
    public static string URL_Message_Hot = URL_Base + "infoAttentionAdd";
    public static string URL_Message_Del = URL_Base + "infoDelete";
    public static string URL_Message_Chat = URL_Base + "infoGetUserChatList";
    public static string URL_Message_Chat_Comic = URL_Base + "infoGetUserActChatList";
    public static string URL_Message_Chat_Club = URL_Base + "infoGetUserCorChatList";

    public static string URL_AD_Info = URL_Base + "adAllGet";
    /// <summary>
    /// URL_AD_Get and URL_Comic_AD hold the same endpoint string; GetWriting posts through
    /// URL_Comic_AD.
    /// </summary>
    public static string URL_AD_Get = URL_Base + "adActivityGet";
    public static string URL_Comic_AD = URL_Base + "adActivityGet";
    public static string URL_Club_AD = URL_Base + "adCorporationGet";

    /// <summary>
    /// GetPostBar picks one of these two by EInfoType.AD or EInfoType.GoodsInfo.
    /// </summary>
    public static string URL_PostBar_AD = URL_Base + "infoADDisShowByADName";
    public static string URL_PostBar_Goods = URL_Base + "InfoTradeDisShowByTraID";

    /// <summary>
    /// GetMarketList picks the first for an empty club name and the second for any other name.
    /// </summary>
    public static string URL_Market_Black = URL_Base + "tradeShowByBlackMarket";
    public static string URL_Market_White = URL_Base + "tradeShowInWBByCorName";
    public static string URL_Goods_Post = URL_Base + "tradeAdd";
    public static string URL_Goods_Edit = URL_Base + "tradeUpdate";
    public static string URL_Goods_Status = URL_Base + "tradeStatusUpdate";
    public static string URL_Goods_Hot = URL_Base + "tradeAttentionAdd";
    public static string URL_Goods_Del = URL_Base + "tradeDelete";
	public static string URL_Goods_Info = URL_Base + "tradeShowByTradeID";

    public static string URL_Role_Type = URL_Base + "getAllRoleType";
    public static string URL_Role_By_Type = URL_Base + "getRoleByType";
    public static string URL_Role_Info_ByID = URL_Base + "getUserRoleByID";
    public static string URL_Role_Info_ByName = URL_Base + "getUserRoleByName";

    public static string URL_UserExList = URL_Base + "userDateFindByType";
    public static string URL_UpdateUserHobby = URL_Base + "userHobbyUpdate";

    /// <summary>
    /// Used by GetConversationID.
    /// </summary>
    public static string URL_GetConversation = URL_Base + "getGroupChatID";

    /// <summary>
    /// Reads CityJson.txt from SoftPath.LocalPathURL through a fresh TxtLoader, which receives act
    /// as its onLoadAction; no request reaches the server.
    /// </summary>
    public void GetCityLocal(System.Action<string> act)
    {
        Debuger.Log("Load City Json.");
        TxtLoader loader = new TxtLoader();
        loader.onLoadAction = act;
        StartCoroutine(loader.LoadFile("CityJson", SoftPath.LocalPathURL + "CityJson.txt"));
    }

    /// <summary>
    /// Same local-file route as GetCityLocal, for SoftConfig.txt.
    /// </summary>
    public void GetLoginLocal(System.Action<string> act)
    {
        Debuger.Log("Load Local config.");
        TxtLoader loader = new TxtLoader();
        loader.onLoadAction = act;
        StartCoroutine(loader.LoadFile("SoftConfig", SoftPath.LocalPathURL + "SoftConfig.txt"));
    }

    /// <summary>
    /// With flag 0, posts the mobile number, the password and the current location province to the
    /// login endpoint. Any other flag skips the network and reads UserInfo.txt locally. The form
    /// carries no userName key, so POST adds SoftGlobal.config.Auth.name along with the token.
    /// </summary>
    public void ServerConnect(System.Action<string> act, UserConnect user, int flag = 0)
    {
        Debuger.Log("ServerConnect:      userMobile: " + user.Mobile + "    flag: " + flag);
        if (flag == 0)
        {
            Dictionary<string, string> requestData = new Dictionary<string, string>();
            requestData.Add("userMobile", user.Mobile);
            requestData.Add("userPassword", user.Password);
            requestData.Add("userProvince", SoftGlobal.locationProvince);
            StartCoroutine(POST(URL_Login, requestData, act));
        }
        else
        {
            TxtLoader loader = new TxtLoader();
            loader.onLoadAction = act;
            StartCoroutine(loader.LoadFile("UserInfo", SoftPath.LocalPathURL + "UserInfo.txt"));
        }
    }

    /// <summary>
    /// The third-party type is sent as its integer text and cast to PlatformType only for the log
    /// line, e.g. type 1 is posted as "1". identyID and the current province go along unchanged.
    /// </summary>
    public void ServerConnectThird(System.Action<string> act, int type, string identyID)
    {
        Debuger.Log("Server Connect Third    type: " + (PlatformType)type + "   identyID:  " + identyID);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("platformType", type.ToString());
        requestData.Add("userIdenty", identyID);
        requestData.Add("userProvince", SoftGlobal.locationProvince);
        StartCoroutine(POST(URL_LoginThird, requestData, act));
    }

    /// <summary>
    /// Asks for the current notice for this build by sending SoftGlobal.versionName; POST also
    /// appends the numeric versionCode.
    /// </summary>
    public void GetSoftNotice(System.Action<string> act)
    {
        Debuger.Log("Load Soft Notice.");
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("versionName", SoftGlobal.versionName);
        StartCoroutine(POST(URL_Notice, requestData, act));
    }

    /// <summary>
    /// comparatorType is fixed at 1 here, while FilterClub sends 3 to its own endpoint. The
    /// province is passed through exactly as given.
    /// </summary>
    public void FilterComic(string province, System.Action<string> act)
    {
        Debuger.Log("Filter Comic Info:       province: " + province);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("comparatorType", "" + 1);
        requestData.Add("actProvince", province);
        StartCoroutine(POST(URL_Comic_Filter, requestData, act));
    }

    /// <summary>
    /// url chooses which activity list is requested, and file names the local text used when flag
    /// is not 0. The server route uses the int-and-string POST overload: userID and isFirst go as
    /// integer fields (isFirst is 0 here and 1 in GetClubInfo), and the user's name goes as text.
    /// SoftGlobal.userInfo must be set before a flag-0 call, since its name and ID are read
    /// directly.
    /// </summary>
    public void GetComicInfo(string url, string file, System.Action<string> act, int flag = 0)
    {
        Debuger.Log("Load Comic Info:     url: " + url);
        if (flag == 0)
        {
            Dictionary<string, string> requestDataString = new Dictionary<string, string>();
            requestDataString.Add("userByName", SoftGlobal.userInfo.name);
            Dictionary<string, int> requestDataInt = new Dictionary<string, int>();
            requestDataInt.Add("userID", SoftGlobal.userInfo.ID);
            requestDataInt.Add("isFirst", 0);
            StartCoroutine(POST(url, requestDataInt, requestDataString, act));
        }
        else
        {
            TxtLoader loader = new TxtLoader();
            loader.onLoadAction = act;
            // Local mode maps file to SoftPath.LocalPathURL + file + ".txt", so a file value of
            // "ComicTop" reads LocalPathURL + "ComicTop.txt".
            StartCoroutine(loader.LoadFile(file, SoftPath.LocalPathURL + file + ".txt"));
        }
    }

    /// <summary>
    /// Overload by ID: the integer is sent as text under actID to the single-activity endpoint.
    /// </summary>
    public void GetComicInfo(System.Action<string> act, int comicID)
    {
        Debuger.Log("Load Comic Info by ID. " + comicID);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("actID", comicID.ToString());
        StartCoroutine(POST(URL_Comic_Info, requestData, act));
    }

    /// <summary>
    /// Both names go as text. Because the form already has a userName key, POST does not add the
    /// signed-in name, so the server sees the userName passed here.
    /// </summary>
    public void ComicFocus(System.Action<string> act, string comicName, string userName)
    {
        Debuger.Log(userName + " Add Focus on " + comicName);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("userName", userName);
        requestData.Add("actName", comicName);
        StartCoroutine(POST(URL_Comic_Add, requestData, act));
    }

    /// <summary>
    /// Mirror of ComicFocus, posting the same two fields to the cancel endpoint.
    /// </summary>
    public void ComicCancelFocus(System.Action<string> act, string comicName, string userName)
    {
        Debuger.Log(userName + " Cancel Focus on " + comicName);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("userName", userName);
        requestData.Add("actName", comicName);
        StartCoroutine(POST(URL_Comic_Cancel, requestData, act));
    }

    /// <summary>
    /// Billboard entries are messages. With flag 0, it asks the message-by-type endpoint for those
    /// whose infoFrom is name and whose type is EMessageType.NoticeComic, after
    /// NetConvert.ToNetMessageType maps that type to the server's numbering. Any other flag reads
    /// ComicBillboard.txt locally.
    /// </summary>
    public void GetComicBillboard(System.Action<string> act, string name, int flag = 0)
    {
        Debuger.Log("Load Comic Billboard:   name: " + name + "     infoType: " + EMessageType.NoticeComic);
        if (flag == 0)
        {
            Dictionary<string, string> requestData = new Dictionary<string, string>();
            requestData.Add("infoFrom", name);
            requestData.Add("infoType", "" + NetConvert.ToNetMessageType(EMessageType.NoticeComic));
            StartCoroutine(POST(URL_Message_By_Type, requestData, act));
        }
        else
        {
            TxtLoader loader = new TxtLoader();
            loader.onLoadAction = act;
            StartCoroutine(loader.LoadFile("ComicBillboard", SoftPath.LocalPathURL + "ComicBillboard.txt"));
        }
    }

    /// <summary>
    /// Sends every field of an activity in one form. modifyType 0 posts it as new and 1 as an
    /// update. Any other value builds the form but starts no request, so act is never called. Null
    /// string fields are allowed and become empty fields in POST. coordinate must hold at least two
    /// entries, or indexing throws before anything is sent.
    /// </summary>
    public void PostComicData(System.Action<string> act, ComicData data, int modifyType)
    {
        Debuger.Log("Post  Comic  Data:   actID: " + data.ID + "  name: " + data.name + "  modifyType: " + modifyType);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("actID", "" + data.ID);
        requestData.Add("actAttention", "" + data.attention);
        requestData.Add("actCover", data.cover);
        requestData.Add("actPoster", data.poster);
        requestData.Add("actStatus", "" + data.status);
        requestData.Add("actType", "" + data.type);
        requestData.Add("actName", data.name);
        requestData.Add("actStartDate", data.startDate);
        requestData.Add("actEndDate", data.endDate);
        requestData.Add("actProvince", data.province);
        requestData.Add("actCity", data.city);
        requestData.Add("actLocation", data.location);
        requestData.Add("actHosterName", data.hosterName);
        requestData.Add("actTag", data.tag);
        requestData.Add("actIntro", data.intro);
        requestData.Add("actRecruit", data.recruit);
        requestData.Add("actContact", data.contact);
        // The two coordinates are joined with a comma, e.g. entries 31.2 and 121.5 give
        // "31.2,121.5".
        requestData.Add("actCoordinate", data.coordinate[0] + "," + data.coordinate[1]);
        if (modifyType == 0)
        {
            StartCoroutine(POST(URL_Comic_Post, requestData, act));
            return;
        }
        if (modifyType == 1)
        {
            StartCoroutine(POST(URL_Comic_Update, requestData, act));
        }
    }

    /// <summary>
    /// Deletes an activity by ID. The current user's name is sent as userName, which also stops
    /// POST from adding the signed-in name, so SoftGlobal.userInfo must be set.
    /// </summary>
    public void DelComic(System.Action<string> act, int comicID)
    {
        Debuger.Log("Del   Comic :   ID: " + comicID);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("actID", "" + comicID);
        requestData.Add("userName", SoftGlobal.userInfo.name);
        StartCoroutine(POST(URL_Comic_Del, requestData, act));
    }

    /// <summary>
    /// Lists an activity's members by its name. The form has no userName, so POST supplies the
    /// signed-in name.
    /// </summary>
    public void GetComicMember(System.Action<string> act, string comicName)
    {
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("actName", comicName);
        StartCoroutine(POST(URL_Comic_Member, requestData, act));
    }

    /// <summary>
    /// Club counterpart of FilterComic, with comparatorType 3 and the corProvince key.
    /// </summary>
    public void FilterClub(string province, System.Action<string> act)
    {
        Debuger.Log("Filter Club Info:       province: " + province);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("comparatorType", "" + 3);
        requestData.Add("corProvince", province);
        StartCoroutine(POST(URL_Club_Filter, requestData, act));
    }

    /// <summary>
    /// Same shape as the list overload of GetComicInfo, but isFirst is sent as 1. url picks the
    /// endpoint, and file names the local fallback read when flag is not 0.
    /// </summary>
    public void GetClubInfo(string url, string file, System.Action<string> act, int flag = 0)
    {
        Debuger.Log("Load Association Info:     flag: " + flag);
        if (flag == 0)
        {
            Dictionary<string, string> requestDataString = new Dictionary<string, string>();
            requestDataString.Add("userByName", SoftGlobal.userInfo.name);
            Dictionary<string, int> requestDataInt = new Dictionary<string, int>();
            requestDataInt.Add("userID", SoftGlobal.userInfo.ID);
            requestDataInt.Add("isFirst", 1);
            StartCoroutine(POST(url, requestDataInt, requestDataString, act));
        }
        else
        {
            TxtLoader loader = new TxtLoader();
            loader.onLoadAction = act;
            StartCoroutine(loader.LoadFile(file, SoftPath.LocalPathURL + file + ".txt"));
        }
    }

    /// <summary>
    /// Fetches one club by ID, sent as text under corID.
    /// </summary>
    public void GetClubInfo(System.Action<string> act, int clubID)
    {
        Debuger.Log("Load Association Info by ID. " + clubID);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("corID", clubID.ToString());
        StartCoroutine(POST(URL_Club_Info, requestData, act));
    }

    /// <summary>
    /// Club counterpart of GetComicBillboard, filtering by EMessageType.NoticeClub; the local
    /// fallback is AssociationBillboard.txt.
    /// </summary>
    public void GetClubBillboard(System.Action<string> act, string name, int flag = 0)
    {
        Debuger.Log("Load Association Billboard:   name: " + name + "     infoType: " + EMessageType.NoticeClub);
        if (flag == 0)
        {
            Dictionary<string, string> requestData = new Dictionary<string, string>();
            requestData.Add("infoFrom", name);
            requestData.Add("infoType", "" + NetConvert.ToNetMessageType(EMessageType.NoticeClub));
            StartCoroutine(POST(URL_Message_By_Type, requestData, act));
        }
        else
        {
            TxtLoader loader = new TxtLoader();
            loader.onLoadAction = act;
            StartCoroutine(loader.LoadFile("AssociationBillboard", SoftPath.LocalPathURL + "AssociationBillboard.txt"));
        }
    }

    /// <summary>
    /// Club counterpart of PostComicData with the same modifyType rule: 0 adds, 1 updates, and
    /// anything else sends nothing and never calls act. Fields converted with ToString must not be
    /// null references, while plain string fields may be null. coordinate needs two entries.
    /// </summary>
    public void PostClubData(System.Action<string> act, AssociationData data, int modifyType)
    {
        Debuger.Log("Post  Association  Data:   corID: " + data.ID + "  modifyType: " + modifyType);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("corID", data.ID.ToString());
        requestData.Add("corName", data.name.ToString());
        requestData.Add("corCreater", data.creater.ToString());
        requestData.Add("corFace", data.face);
        requestData.Add("corArea", data.area);
        requestData.Add("corProvince", data.province);
        requestData.Add("corCity", data.city);
        requestData.Add("corLocation", data.location);
        requestData.Add("corTag", data.tag);
        requestData.Add("corDeclare", data.declare);
        requestData.Add("corIntro", data.intro);
        requestData.Add("corCommander", data.commander);
        requestData.Add("corAssistant", data.assistant);
        requestData.Add("corMinister", data.minister);
        requestData.Add("corType", data.type.ToString());
        requestData.Add("corMemberNum", data.memberNum.ToString());
        requestData.Add("corATK", data.ATK.ToString());
        requestData.Add("corAuthentication", data.authentication.ToString());
        requestData.Add("corContact", data.contact);
        requestData.Add("corCoordinate", data.coordinate[0] + "," + data.coordinate[1]);
        Debuger.Log("province        " + data.province + "        city        " + data.city);
        if (modifyType == 0)
        {
            StartCoroutine(POST(URL_Club_Post, requestData, act));
            return;
        }
        if (modifyType == 1)
        {
            StartCoroutine(POST(URL_Club_Update, requestData, act));
        }
    }

    /// <summary>
    /// Like DelComic but for clubs, keyed by corID and sending the current user's name as userName.
    /// </summary>
    public void DelClub(System.Action<string> act, int clubID)
    {
        Debuger.Log("Del   Club :   ID: " + clubID);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("corID", "" + clubID);
        requestData.Add("userName", SoftGlobal.userInfo.name);
        StartCoroutine(POST(URL_Club_Del, requestData, act));
    }
    /// <summary>
    /// Lists a club's members by club name; POST adds the signed-in name because no userName key is
    /// set.
    /// </summary>
    public void GetClubMemberEx(System.Action<string> act, string clubName)
    {
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("corName", clubName);
        StartCoroutine(POST(URL_Club_Member, requestData, act));
    }

    /// <summary>
    /// Sends a single empty Name field; everything else in the form (signed-in name, token,
    /// version) comes from POST.
    /// </summary>
    public void GetADInfo(System.Action<string> act)
    {
        Debuger.Log("Get AD Info.   ");
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("Name", string.Empty);
        StartCoroutine(POST(URL_AD_Info, requestData, act));
    }

    /// <summary>
    /// With flag 0, posts only a placeholder field named "null" to the activity or club advert
    /// endpoint chosen by type. name plays no part in that request, and any type other than Comic
    /// or Club sends nothing, so act is never called. Any other flag reads name + ".txt" from
    /// SoftPath.DownLoadDataPath, not from LocalPathURL as the other local fallbacks do.
    /// </summary>
    public void GetWriting(System.Action<string> act, string name, EInfoType type, int flag = 0)
    {
        Debuger.Log("Get Writing by name: " + name + "   type: " + type + "   flag: " + flag);
        if (flag == 0)
        {
            Dictionary<string, string> requestData = new Dictionary<string, string>();
            requestData.Add("null", string.Empty);
            if (type == EInfoType.Comic)
            {
                StartCoroutine(POST(URL_Comic_AD, requestData, act));
            }
            else if (type == EInfoType.Club)
            {
                StartCoroutine(POST(URL_Club_AD, requestData, act));
            }
        }
        else
        {
            TxtLoader loader = new TxtLoader();
            loader.onLoadAction = act;
            StartCoroutine(loader.LoadFile(name, SoftPath.DownLoadDataPath + name + ".txt"));
        }
    }

    /// <summary>
    /// Answers a join request. The message's ID and the decision go as integer text, while
    /// infoSender is the current user's name rather than info.sender, so SoftGlobal.userInfo must
    /// be set.
    /// </summary>
    public void JoinCheck(System.Action<string> act, MessageData info, int decision)
    {
        Debuger.Log("Association Join  Check:  " + info.sender);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("infoID", "" + info.ID);
        requestData.Add("infoSender", SoftGlobal.userInfo.name);
        requestData.Add("infoCorApplyDecision", "" + decision);
        StartCoroutine(POST(URL_Club_Join_Check, requestData, act));
    }

    /// <summary>
    /// Removes userName from clubName. Both values come from the arguments, not from SoftGlobal,
    /// and the userName key keeps POST from adding the signed-in name.
    /// </summary>
    public void ExitClub(System.Action<string> act, string clubName, string userName)
    {
        Debuger.Log("Club exit:  " + SoftGlobal.userInfo.name + "  --  " + base.name);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("userName", userName);
        requestData.Add("corName", clubName);
        StartCoroutine(POST(URL_Club_Exit, requestData, act));
    }

    /// <summary>
    /// Looks up a user's face by name; the userName key means POST adds no signed-in name.
    /// </summary>
    public void GetUserFace(System.Action<string> act, string name)
    {
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("userName", name);
        StartCoroutine(POST(URL_User_Face, requestData, act));
    }

    /// <summary>
    /// Renames user id to newName. The form has no userName key, so POST adds the signed-in name
    /// alongside.
    /// </summary>
    public void PostUserName(System.Action<string> act, int id, string newName)
    {
        Debuger.Log("Post   User   Name:  " + id + "  to  " + newName);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("userID", "" + id);
        requestData.Add("newUserName", newName);
        StartCoroutine(POST(URL_User_Name, requestData, act));
    }

    public void PostUserUpdate(System.Action<string> act, UserInfo user)
    {
        Debuger.Log("Post  User   Update:  " + user.name + "   province - " + user.province);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("userID", string.Empty + user.ID);
        requestData.Add("userFace", user.face);
        requestData.Add("userName", user.name);
        requestData.Add("userGrade", user.grade);
        requestData.Add("userCareer", user.career);
        requestData.Add("userDeclare", user.declare);
        requestData.Add("userBp", "" + user.BP);
        requestData.Add("userHp", "" + user.HP);
        requestData.Add("userAtk", "" + user.ATK);
        requestData.Add("userProvince", user.province);
        requestData.Add("userCoordinate", "" + user.coordinate[0] + "," + user.coordinate[1]);
        requestData.Add("extraString", user.extra);
        StartCoroutine(POST(URL_User_Update, requestData, act));
    }

    /// <summary>
    /// Registration posts the same three fields as the password login in ServerConnect, but to the
    /// register endpoint.
    /// </summary>
    public void UserRegister(System.Action<string> act, UserConnect user)
    {
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("userMobile", user.Mobile);
        requestData.Add("userPassword", user.Password);
        requestData.Add("userProvince", SoftGlobal.locationProvince);
        StartCoroutine(POST(URL_User_Register, requestData, act));
    }

    /// <summary>
    /// Posts only the mobile number to the mobile-check endpoint, plus POST's own fields.
    /// </summary>
    public void UserRegisterCode(System.Action<string> act, string mobile)
    {
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("userMobile", mobile);
        StartCoroutine(POST(URL_User_Code, requestData, act));
    }

    /// <summary>
    /// Both the ID and the name are always sent, and the ID decides the endpoint. userID 12 goes to
    /// the by-ID lookup, while 0 or any negative value goes to the by-name lookup, so callers that
    /// only know a name pass 0.
    /// </summary>
    public void GetUserInfo(System.Action<string> act, int userID, string name)
    {
        Debuger.Log("Get User Info:   " + userID + "     " + name);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("userID", userID.ToString());
        requestData.Add("userByName", name);
        if (userID > 0)
        {
            StartCoroutine(POST(URL_User_Info, requestData, act));
        }
        else
        {
            StartCoroutine(POST(URL_User_Info_ByName, requestData, act));
        }
    }

    /// <summary>
    /// Same ID-or-name routing as GetUserInfo, on the gender lookup endpoints.
    /// </summary>
    public void GetUserGender(System.Action<string> act, int userID, string name)
    {
        Debuger.Log("Get User Gender:   " + userID + "     " + name);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("userID", userID.ToString());
        requestData.Add("userByName", name);
        if (userID > 0)
        {
            StartCoroutine(POST(URL_User_Gender, requestData, act));
        }
        else
        {
            StartCoroutine(POST(URL_User_Gender_ByName, requestData, act));
        }
    }

    /// <summary>
    /// Same routing again for writing; gender is sent as its integer text under userSex.
    /// </summary>
    public void SetUserGender(System.Action<string> act, int userID, string name, int gender)
    {
        Debuger.Log("Set User Gender:   " + userID + "     " + name + "    " + gender);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("userID", userID.ToString());
        requestData.Add("userByName", name);
        requestData.Add("userSex", gender.ToString());
        if (userID > 0)
        {
            StartCoroutine(POST(URL_User_Gender_Set, requestData, act));
        }
        else
        {
            StartCoroutine(POST(URL_User_Gender_Set_ByName, requestData, act));
        }
    }

    /// <summary>
    /// Picks the album by type: Comic uses actID, Club uses corID, and both GoodsEditor and
    /// GoodsPost share the trade album under traID. Any other type sends nothing, and act is never
    /// called.
    /// </summary>
    public void AlbumGetImage(System.Action<string> act, int id, EInfoType type)
    {
        Debuger.Log("Get Album Pic :  " + id + "   " + type);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        if (type == EInfoType.Comic)
        {
            requestData.Add("actID", string.Empty + id);
            StartCoroutine(POST(URL_Alumb_Comic, requestData, act));
        }
        else if (type == EInfoType.Club)
        {
            requestData.Add("corID", string.Empty + id);
            StartCoroutine(POST(URL_Alumb_Association, requestData, act));
        }
        else if (type == EInfoType.GoodsEditor || type == EInfoType.GoodsPost)
        {
            requestData.Add("traID", string.Empty + id);
            StartCoroutine(POST(URL_Alumb_Goods, requestData, act));
        }
    }

    public void AlbumAddImage(System.Action<string> act, int id, string file, EInfoType type)
    {
        Debuger.Log("Add Album Pic :  " + id + "   " + type);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        if (type == EInfoType.Comic)
        {
            requestData.Add("actID", string.Empty + id);
            requestData.Add("actImagePath", file);
            StartCoroutine(POST(URL_Alumb_Comic_Add, requestData, act));
        }
        else if (type == EInfoType.Club)
        {
            requestData.Add("corID", string.Empty + id);
            requestData.Add("corImagePath", file);
            StartCoroutine(POST(URL_Alumb_Association_Add, requestData, act));
        }
        else if (type == EInfoType.GoodsEditor || type == EInfoType.GoodsPost)
        {
            requestData.Add("traID", string.Empty + id);
            requestData.Add("traImagePath", file);
            StartCoroutine(POST(URL_Alumb_Goods_Add, requestData, act));
        }
        else
        {
            Debuger.LogWarning("Unknow Type.  " + type);
        }
    }

    /// <summary>
    /// Removes an image from the album chosen by type, sending the same id and path keys as
    /// AlbumAddImage. Unknown types send nothing and log nothing.
    /// </summary>
    public void AlbumDelImage(System.Action<string> act, int id, string file, EInfoType type)
    {
        Debuger.Log("Del Album Pic :  " + id);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        if (type == EInfoType.Comic)
        {
            requestData.Add("actID", string.Empty + id);
            requestData.Add("actImagePath", file);
            StartCoroutine(POST(URL_Alumb_Comic_Del, requestData, act));
        }
        else if (type == EInfoType.Club)
        {
            requestData.Add("corID", string.Empty + id);
            requestData.Add("corImagePath", file);
            StartCoroutine(POST(URL_Alumb_Association_Del, requestData, act));
        }
        else if (type == EInfoType.GoodsEditor || type == EInfoType.GoodsPost)
        {
            requestData.Add("traID", string.Empty + id);
            requestData.Add("traImagePath", file);
            StartCoroutine(POST(URL_Alumb_Goods_Del, requestData, act));
        }
    }

    /// <summary>
    /// With flag 0, fetches all messages for name; any other flag reads MessageCenter.txt locally.
    /// </summary>
    public void GetMessageCenter(System.Action<string> act, string name, int flag = 0)
    {
        Debuger.Log("Load Message Center:  name: " + name + "     flag: " + flag);
        if (flag == 0)
        {
            Dictionary<string, string> requestData = new Dictionary<string, string>();
            requestData.Add("userName", name);
            StartCoroutine(POST(URL_Message_Center, requestData, act));
        }
        else
        {
            TxtLoader loader = new TxtLoader();
            loader.onLoadAction = act;
            StartCoroutine(loader.LoadFile("MessageCenter", SoftPath.LocalPathURL + "MessageCenter.txt"));
        }
    }

    /// <summary>
    /// Always sends the "null" placeholder, then adds ADName or GoodsName according to postBarType
    /// and posts to the matching endpoint. Any other type sends nothing.
    /// </summary>
    public void GetPostBar(System.Action<string> act, string name, EInfoType postBarType)
    {
        Debuger.Log("GetPost Bar Message:  name: " + name + "     type: " + postBarType);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("null", string.Empty);
        if (postBarType == EInfoType.AD)
        {
            requestData.Add("ADName", name);
            StartCoroutine(POST(URL_PostBar_AD, requestData, act));
        }
        else if (postBarType == EInfoType.GoodsInfo)
        {
            requestData.Add("GoodsName", name);
            StartCoroutine(POST(URL_PostBar_Goods, requestData, act));
        }
    }

    public void MessagePost(System.Action<string> act, MessageData info)
    {
        Debuger.Log("Post  Message Data:   info.sender: " + info.sender + "  type: " + info.type);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("infoTopicID", string.Empty + info.topicID);
        requestData.Add("infoReplyID", string.Empty + info.replyID);
        requestData.Add("infoTitle", info.title);
        requestData.Add("infoContent", info.content);
        requestData.Add("infoReceiver", info.receiver);
        requestData.Add("infoSender", info.sender);
        requestData.Add("infoSenderFace", info.image);
        requestData.Add("infoFrom", info.infoFrom);
        requestData.Add("infoDate", info.time);
        requestData.Add("infoAttention", "" + info.hotNum);
        requestData.Add("infoType", "" + NetConvert.ToNetMessageType(info.type));
        requestData.Add("extraNum", info.extraNum);
        requestData.Add("extraString", info.extraStr);
        StartCoroutine(POST(URL_Message_Post, requestData, act));
    }

    /// <summary>
    /// Deletes message id on behalf of name, which is sent as userName.
    /// </summary>
    public void DelMessage(System.Action<string> act, int id, string name)
    {
        Debuger.Log("Del  Message Data:   info ID - " + id + "  name - " + name);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("infoID", string.Empty + id);
        requestData.Add("userName", name);
        StartCoroutine(POST(URL_Message_Del, requestData, act));
    }

    /// <summary>
    /// Only infoID is specific to this request; the name, token and version come from POST.
    /// </summary>
    public void UpdateMessageHot(int id, System.Action<string> act)
    {
        Debuger.Log("Update Message Attention:  " + id);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("infoID", string.Empty + id);
        StartCoroutine(POST(URL_Message_Hot, requestData, act));
    }

    /// <summary>
    /// The four text fields are the same for every chat kind. infoType picks the endpoint for
    /// direct, club or activity chat, and any other type sends nothing.
    /// </summary>
    public void GetChatList(System.Action<string> act, string sender, string receiver, string infoFrom, string date, EInfoType infoType)
    {
        Debuger.Log("Get Chat List:  " + infoFrom + "     " + date + "    " + infoType);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("infoSender", sender);
        requestData.Add("infoReceiver", receiver);
        requestData.Add("infoFrom", infoFrom);
        requestData.Add("chatDate", date);
        if (infoType == EInfoType.Chat)
        {
            StartCoroutine(POST(URL_Message_Chat, requestData, act));
        }
        else if (infoType == EInfoType.ChatClub)
        {
            StartCoroutine(POST(URL_Message_Chat_Club, requestData, act));
        }
        else if (infoType == EInfoType.ChatComic)
        {
            StartCoroutine(POST(URL_Message_Chat_Comic, requestData, act));
        }
    }

    /// <summary>
    /// An empty clubName means the open market: the server route sends a "null"="null" placeholder
    /// to the black-market endpoint, while any other name filters the club market by corName. A
    /// null clubName throws on Equals. The local route mirrors the same choice with
    /// MarketListBlack.txt or MarketListWhite.txt.
    /// </summary>
    public void GetMarketList(System.Action<string> act, string clubName, int flag = 0)
    {
        Debuger.Log("            GetMarketList:            " + clubName);
        if (flag == 0)
        {
            Dictionary<string, string> requestData = new Dictionary<string, string>();
            if (clubName.Equals(string.Empty))
            {
                requestData.Add("null", "null");
                StartCoroutine(POST(URL_Market_Black, requestData, act));
            }
            else
            {
                requestData.Add("corName", string.Empty + clubName);
                StartCoroutine(POST(URL_Market_White, requestData, act));
            }
        }
        else
        {
            TxtLoader loader = new TxtLoader();
            loader.onLoadAction = act;
            if (clubName.Equals(string.Empty))
            {
                StartCoroutine(loader.LoadFile("MarketListBlack", SoftPath.LocalPathURL + "MarketListBlack.txt"));
            }
            else
            {
                StartCoroutine(loader.LoadFile("MarketListWhite", SoftPath.LocalPathURL + "MarketListWhite.txt"));
            }
        }
    }

    /// <summary>
    /// Fetches one goods entry by ID, sent as text under traID.
    /// </summary>
    public void GetGoodsInfo(System.Action<string> act, int goodsID)
    {
        Debuger.Log("Load Goods Info by ID. " + goodsID);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("traID", goodsID.ToString());
        StartCoroutine(POST(URL_Goods_Info, requestData, act));
    }

    /// <summary>
    /// traUser and traCor go only with a new post (modifyType 0), so edits send the other fields
    /// without them. traStatus is always EGoodsStatus.CHECK as an integer, so every post or edit
    /// goes out in that status. A modifyType other than 0 or 1 builds the form but sends nothing.
    /// </summary>
    public void PostGoodsData(System.Action<string> act, GoodsData data, int modifyType)
    {
        Debuger.Log("Post  Goods  Data :    modifyType: " + modifyType);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("traID", data.ID.ToString());
        if (modifyType == 0)
        {
            requestData.Add("traUser", data.owner);
            requestData.Add("traCor", data.address);
        }
        // type is an enum sent as its integer value, e.g. a member whose value is 2 goes as "2".
        requestData.Add("traType", ((int)data.type).ToString());
        requestData.Add("traTitle", data.title);
        requestData.Add("traContent", data.describe);
        requestData.Add("traPrice", data.price);
        requestData.Add("traContact", data.contacts);
        requestData.Add("traCover", data.image);
        requestData.Add("traStatus", ((int)EGoodsStatus.CHECK).ToString());
        if (modifyType == 0)
        {
            StartCoroutine(POST(URL_Goods_Post, requestData, act));
            return;
        }
        if (modifyType == 1)
        {
            StartCoroutine(POST(URL_Goods_Edit, requestData, act));
        }
    }

    /// <summary>
    /// Deletes goods entry goodsID for the current user, whose name is sent as userName.
    /// </summary>
    public void DelGoods(System.Action<string> act, int goodsID)
    {
        Debuger.Log("Del   Goods :  " + goodsID+ "  Name: " + SoftGlobal.userInfo.name);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("traID", goodsID.ToString());
        requestData.Add("userName", SoftGlobal.userInfo.name);
        StartCoroutine(POST(URL_Goods_Del, requestData, act));
    }

    /// <summary>
    /// Sets a goods entry's status to the given EGoodsStatus as integer text, sending the owner as
    /// traUser.
    /// </summary>
    public void CheckGoods(GoodsData data, EGoodsStatus status, System.Action<string> act)
    {
        Debuger.Log("Check  Goods  Status. " + status);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("traID", data.ID.ToString());
        requestData.Add("traUser", data.owner);
        requestData.Add("traStatus", ((int)status).ToString());
        StartCoroutine(POST(URL_Goods_Status, requestData, act));
    }

    /// <summary>
    /// Sends only the goods ID under traID to the attention endpoint.
    /// </summary>
    public void UpdateGoodsHot(int id, System.Action<string> act)
    {
        Debuger.Log("Update Goods Attention:  " + id);
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("traID", id.ToString());
        StartCoroutine(POST(URL_Goods_Hot, requestData, act));
    }

    /// <summary>
    /// The endpoint takes no arguments, so only the "null" placeholder and POST's own fields go
    /// out.
    /// </summary>
    public void LoadRoleType(System.Action<string> act)
    {
        Debuger.Log("Load   Role   Type.  ");
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("null", string.Empty);
        StartCoroutine(POST(URL_Role_Type, requestData, act));
    }

    /// <summary>
    /// The "d2" format affects only the log: 5 is logged as "05" but sent as "5".
    /// </summary>
    public void LoadRoleByType(System.Action<string> act, int roleTypeID)
    {
        Debuger.Log("Load   Role  By   Type:  "+roleTypeID.ToString("d2"));
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("roleType", roleTypeID.ToString());
        StartCoroutine(POST(URL_Role_By_Type, requestData, act));
    }

    /// <summary>
    /// Values of zero or below for roleType and roleID are raised to 1 before sending, e.g.
    /// roleType 0 and roleID -3 both go out as "1". As in GetUserInfo, a userID above 0 uses the
    /// by-ID endpoint and anything else uses the by-name endpoint.
    /// </summary>
    public void LoadRoleInfo(System.Action<string> act, int userID, string name, int roleType, int roleID)
    {
        Debuger.Log("Load   Role  Info:  " + userID +" - "+ name + "    " + roleType.ToString("d2") + "  RoleID  " + roleID.ToString("d2"));
        if (roleType <= 0) roleType = 1;
        if (roleID <= 0) roleID = 1;
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("UserID", userID.ToString());
        requestData.Add("userByName", name);
        requestData.Add("roleType", roleType.ToString());
        requestData.Add("RoleID", roleID.ToString());
        if (userID > 0)
        {
            StartCoroutine(POST(URL_Role_Info_ByID, requestData, act));
        }
        else
        {
            StartCoroutine(POST(URL_Role_Info_ByName, requestData, act));
        }
    }

    /// <summary>
    /// Sends five integers through the int overload of POST. The string dictionary holds only the
    /// "null" placeholder, so POST adds the signed-in name.
    /// </summary>
    public void GetUserExList(System.Action<string> act, int userID, int hobbyID, int hobbyType, int roleID, int dataType)
    {
        Debuger.Log("Get UserEx List.  user - " + userID + " roleID - " + roleID  + " Type - " + dataType);
        Dictionary<string, int> requestDataInt = new Dictionary<string, int>();
        requestDataInt.Add("userID", userID);
        requestDataInt.Add("hobbyID", hobbyID);
        requestDataInt.Add("hobbyType", hobbyType);
        requestDataInt.Add("roleID", roleID);
        requestDataInt.Add("dataType", dataType);

        Dictionary<string, string> requestDataString = new Dictionary<string, string>();
        requestDataString.Add("null", string.Empty);
        StartCoroutine(POST(URL_UserExList, requestDataInt, requestDataString, act));
    }

    /// <summary>
    /// Splits the hobby into integer fields and text fields. lat and lon are turned to text with
    /// ToString, and hobbyExtra always goes empty. The name travels as userByName, not userName, so
    /// POST still appends the signed-in name.
    /// </summary>
    public void UpdateHobby(System.Action<string> act, UserHobby hobby)
    {
        Debuger.Log("Update  Hobby.  "+hobby.hobbyName+"  -  "+hobby.infoState);
        Dictionary<string, int> requestDataInt = new Dictionary<string, int>();
        requestDataInt.Add("userID", hobby.userID);
        requestDataInt.Add("hobbyID", hobby.hobbyID);
        requestDataInt.Add("hobbyType", hobby.hobbyType);
        requestDataInt.Add("userRoleID", hobby.roleID);
        requestDataInt.Add("infoStatus", hobby.infoState);

        Dictionary<string, string> requestDataString = new Dictionary<string, string>();
        requestDataString.Add("userByName", hobby.userName);
        requestDataString.Add("hobbyName", hobby.hobbyName);
        requestDataString.Add("userWords", hobby.words);
        requestDataString.Add("userLat", hobby.lat.ToString());
        requestDataString.Add("userLon", hobby.lon.ToString());
        requestDataString.Add("hobbyExtra", string.Empty);
        StartCoroutine(POST(URL_UpdateUserHobby, requestDataInt, requestDataString, act));
    }

    /// <summary>
    /// hobbyType goes as an integer field and hobbyID as text, e.g. hobbyID 7 with hobbyType 2
    /// posts hobbyType=2 and hobbyID="7".
    /// </summary>
    public void GetConversationID(System.Action<string> act, int hobbyID, int hobbyType, int chatIndex)
    {
        Dictionary<string, int> requestDataInt = new Dictionary<string, int>();
        requestDataInt.Add("hobbyType", hobbyType);
        Dictionary<string, string> requestDataString = new Dictionary<string, string>();
        requestDataString.Add("hobbyID", hobbyID.ToString());
        StartCoroutine(POST(URL_GetConversation, requestDataInt, requestDataString, act));
    }

    IEnumerator POST(string url, Dictionary<string, string> data, System.Action<string> act=null)
    {
        WWWForm form = new WWWForm();
        bool nameUsed = false;
        foreach (KeyValuePair<string, string> dataArg in data)
        {
            if (dataArg.Value == null)
            {
                form.AddField(dataArg.Key, string.Empty);
            }
            else
            {
                if (!dataArg.Value.StartsWith("file://"))
                {
                    form.AddField(dataArg.Key, dataArg.Value);
                }
                else
                {
                    // The file is attached as binary with the key as both field name and file name
                    // and a fixed image/png type. If reading fails, the error is logged and the
                    // field is left out, while the request still goes ahead.
                    WWW wwwFile = new WWW(dataArg.Value);
                    yield return wwwFile;
                    if (wwwFile.error != null)
                    {
                        Debuger.Log("Post File Error:   " + wwwFile.error);
                    }
                    else
                    {
                        form.AddBinaryData(dataArg.Key, wwwFile.bytes, dataArg.Key, "image/png");
                    }
                }
            }
            // Any userName key counts as present, even with a null or empty value, and blocks the
            // signed-in name below.
            if (dataArg.Key.Equals("userName"))
            {
                nameUsed = true;
            }
        }
        if (!nameUsed)
        {
            form.AddField("userName", SoftGlobal.config.Auth.name);
        }
        // The token comes from SoftGlobal.config.Auth on every request, and versionCode is sent as
        // text in this overload.
        form.AddField("userToken", SoftGlobal.config.Auth.token);
        form.AddField("versionCode", SoftGlobal.versionCode.ToString());
        // A WWW built with a form issues a POST; yielding on it waits for the response across
        // frames without blocking.
        WWW www = new WWW(url, form);
        yield return www;
        // A failed request is logged and reported to act as "0", so callers see "0" both for a
        // transport error and for a server reply of "0".
        if (www.error != null)
        {
            if (url.Contains("http"))
            {
                // The logged URL drops its first URL_Base.Length characters, leaving the action
                // name for URLs built from URL_Base.
                Debug.Log("error is :" + www.error + "   URL: " + url.Substring(NetWorkInterface.URL_Base.Length));
            }
            else
            {
                Debug.Log("URL  format error      URL: " + url.Substring(NetWorkInterface.URL_Base.Length));
            }

            if (act != null)
            {
                act("0");
            }
        }
        else
        {
            if (act != null)
            {
                // A body of exactly "21" only sets SoftGlobal.netError to 21 and skips act, so the
                // caller's callback is not invoked for that reply. Every other body, including
                // empty text, is passed through.
                if (www.text.Equals("21"))
                {
                    SoftGlobal.netError = 21;
                }
                else
                {
                    act(www.text);
                }
            }
        }
    }

    IEnumerator POST(string url, Dictionary<string, int> dataInt, Dictionary<string, string> dataString, System.Action<string> act = null)
    {
        WWWForm form = new WWWForm();
        bool nameUsed = false;
        foreach (KeyValuePair<string, int> pair in dataInt)
        {
            form.AddField(pair.Key, pair.Value);
        }
        form.AddField("versionCode", SoftGlobal.versionCode);
        foreach (KeyValuePair<string, string> pair in dataString)
        {
            if (pair.Value == null)
            {
                form.AddField(pair.Key, string.Empty);
            }
            else
            {
                if (!pair.Value.StartsWith("file://"))
                {
                    form.AddField(pair.Key, pair.Value);
                }
                else
                {
                    WWW wwwFile = new WWW(pair.Value);
                    yield return wwwFile;
                    if (wwwFile.error != null)
                    {
                        Debuger.Log("Post File Error:   " + wwwFile.error);
                    }
                    else
                    {
                        form.AddBinaryData(pair.Key, wwwFile.bytes, pair.Key, "image/png");
                    }
                }
            }
            if (pair.Key.Equals("userName")) nameUsed = true;
        }
        if (!nameUsed)
        {
            form.AddField("userName", SoftGlobal.config.Auth.name);
        }
        form.AddField("userToken", SoftGlobal.config.Auth.token);
        WWW www = new WWW(url, form);
        yield return www;
        if (www.error != null)
        {
            if (url.Contains("http"))
            {
                Debug.Log("error is :" + www.error + "   URL: " + url.Substring(NetWorkInterface.URL_Base.Length));
            }
            else
            {
                Debug.Log("URL  format error      URL: " + url.Substring(NetWorkInterface.URL_Base.Length));
            }
            if (act != null)
            {
                act("0");
            }
        }
        else
        {
            if (act != null)
            {
                if (www.text.Equals("21"))
                {
                    SoftGlobal.netError = 21;
                }
                else
                {
                    act(www.text);
                }
            }
        }
    }

    public IEnumerator LoadTxt(System.Action<string> act, string file)
    {
        string localPath = SoftPath.DownLoadDataPath + file;
        string urlPath = URL_Base + file;
        string savePath = SoftPath.SaveDataPath + file;
        // The directory part of the save path, created before writing. savePath must contain a
        // "/", because LastIndexOf returns -1 otherwise and Substring then throws; this runs
        // before the empty-name check.
        string dir = savePath.Substring(0, savePath.LastIndexOf("/"));
        if (string.IsNullOrEmpty(file) || file.Equals("null"))
        {
            if (act != null)
            {
                act(string.Empty);
            }
            Debuger.Log("request ok. Local null. ");
        }
        else if (File.Exists(savePath))
        {
            WWW www = new WWW(localPath);
            yield return www;
            // A local read failure answers with empty text, unlike the download branch, which
            // answers "0".
            if (www.error != null)
            {
                Debuger.Log("error is :" + www.error);
                if (act != null)
                {
                    act(string.Empty);
                }
            }
            else
            {
                if (act != null)
                {
                    act(www.text);
                }
                Debuger.Log("request ok. Local txt. ");
            }
        }
        else
        {
            WWW www = new WWW(urlPath);
            yield return www;
            if (www.error != null)
            {
                Debuger.Log("error is :" + www.error + "  \n" + urlPath);
                if (act != null)
                {
                    act("0");
                }
            }
            else
            {
                Debuger.Log("request ok. Load Text by Url. Pic Size: " + www.size);
                // CreateDirectory also makes any missing parent directories, and the existence
                // check before writing keeps an already saved copy from being overwritten.
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                if (!File.Exists(savePath))
                {
                    // Once this file is written, later calls for the same name take the local
                    // branch instead of the network.
                    File.WriteAllBytes(savePath, www.bytes);
                }
                if (act != null)
                {
                    act(www.text);
                }
            }
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
