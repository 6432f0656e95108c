/*
 * Wraps a network interface in callback-style requests that fill the shared SoftGlobal state and
 * report an integer result to the caller. Most public methods store the caller's Action in a
 * static field, start one request on m_net with a private handler, and that handler loads the
 * reply through ConfigLoader, writes the converted data into SoftGlobal, then invokes the stored
 * Action and clears it. A code of 1 means the reply loaded; otherwise the reply text is read as an
 * integer through ParseError, giving 0 when it is not numeric. Each kind of request has a single
 * static callback slot, so a second call of the same kind before the reply replaces the earlier
 * caller. SetNetInterface has to run before any request, and the comic and club loads run as three
 * chained requests (list, top, user) before their callback fires.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingManager
{
    /// <summary>
    /// The request methods call this without a null check, so SetNetInterface has to run before the
    /// first request of any kind.
    /// </summary>
    private static NetWorkInterface m_net;

    public static void SetNetInterface(NetWorkInterface net)
    {
        m_net = net;
    }

    /// <summary>
    /// Maps a raw reply to a code and hands it to act. The texts "null" and "[]" count as success
    /// and give 1. Anything else goes through int.TryParse: "7" gives 7, and "abc" leaves code at
    /// 0. That value then indexes SoftString.NetError for the log line.
    /// </summary>
    private static void ShowError(string txt, System.Action<int> act)
    {
        // Both texts are compared exactly, so " []" with a leading space falls through to the
        // numeric branch.
        if (txt.Equals("null") || txt.Equals("[]"))
        {
            Debuger.Log("Load Show Error: " + txt);
            if (act != null)
            {
                act(1);
            }
            return;
        }

        int code = 0;
        int.TryParse(txt, out code);
        Debuger.Log(SoftString.NetError[code]);
        if (act != null)
        {
            act(code);
        }
    }

    /// <summary>
    /// Turns a failed reply into the code passed to callbacks by reading the text with int.Parse
    /// and logging its SoftString.NetError entry. Any exception is caught and logged. A non-numeric
    /// reply such as "oops" returns 0. A reply of "4" returns 4 even if the NetError lookup throws,
    /// because code is assigned before the lookup.
    /// </summary>
    private static int ParseError(string txt)
    {
        int code = 0;
        try
        {
            code = int.Parse(txt);
            Debuger.Log(SoftString.NetError[code]);
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Int Parse Error: " + e.Message);
        }
        return code;
    }

    /// <summary>
    /// Pending callback for the city request. Like the other Act fields, it holds one caller at a
    /// time and is set to null after it is invoked.
    /// </summary>
    private static System.Action<int> cityAct;

    public static void LoadCityList(System.Action<int> act)
    {
        m_net.GetCityLocal(LoadCityListOver);
        cityAct = act;
    }

    /// <summary>
    /// Merges cities from the reply into SoftGlobal.cityList without clearing it first. Repeated
    /// loads therefore only append entries that List.Contains, using JsonCity's equality, does not
    /// already find.
    /// </summary>
    private static void LoadCityListOver(string txt)
    {
        int code = 0;

        try
        {
            // code is set to 1 before loading, so success reports 1. Any throw below replaces it
            // in the catch with the integer read from the reply; the other handlers follow the
            // same pattern.
            code = 1;
            JsonCity[] citys = ConfigLoader<JsonCity>.LoadArray(txt);
            foreach (var item in citys)
            {
                if (!SoftGlobal.cityList.Contains(item))
                {
                    SoftGlobal.cityList.Add(item);
                }
            }
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("City List Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            // The finally block reports the code whether the load succeeded or not. Clearing the
            // field afterwards means a second invocation of this handler finds no caller to call.
            if (cityAct != null)
            {
                cityAct(code);
                cityAct = null;
            }
        }
    }

    private static System.Action<int> noticeAct;

    public static void LoadSoftNotice(System.Action<int> act)
    {
        m_net.GetSoftNotice(LoadNoticeOver);
        noticeAct = act;
    }

    /// <summary>
    /// Replaces SoftGlobal.noticeInfo with the converted notice. On failure the previous notice
    /// stays in place and only the reported code changes.
    /// </summary>
    private static void LoadNoticeOver(string txt)
    {
        Debuger.Log("Load Notice Over:\n  " + txt);
        int code = 0;
        try
        {
            code = 1;
            NetNoticeInfo net = ConfigLoader<NetNoticeInfo>.Load(txt);
            SoftGlobal.noticeInfo = NetConvert.ToNoticeInfo(net);
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Notice Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            if (noticeAct != null)
            {
                noticeAct(code);
                noticeAct = null;
            }
        }
    }

    private static System.Action<int> userConfigAct;

    public static void LoadUserConfig(System.Action<int> act)
    {
        m_net.GetLoginLocal(LoadUserConfigOver);
        userConfigAct = act;
    }

    /// <summary>
    /// Retry flag for the user config load. A value of 1 means the saved SoftConfig.txt was removed
    /// and GetLoginLocal should be asked again instead of reporting to the caller.
    /// </summary>
    private static int redo = 0;

    /// <summary>
    /// Loads SoftGlobal.config from the reply. When loading throws and a SoftConfig.txt exists
    /// under SoftPath.SaveDataPath, the file is deleted and the same request is sent again, with
    /// userConfigAct kept for the retried reply. A further failure retries again only if the file
    /// exists once more; otherwise it reports the code from ParseError.
    /// </summary>
    private static void LoadUserConfigOver(string txt)
    {
        Debuger.Log(txt);
        int code = 0;
        try
        {
            // Reset on every reply, so a stale 1 from an earlier pass cannot trigger another retry
            // after a successful load.
            redo = 0;
            code = 1;
            SoftGlobal.config = ConfigLoader<SoftConfig>.Load(txt);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~User Config Null: " + e.Message);
            if (System.IO.File.Exists(SoftPath.SaveDataPath + "SoftConfig.txt"))
            {
                redo = 1;
                // Deleting the file before the retry is what bounds the loop, since the next
                // failure then takes the else branch.
                System.IO.File.Delete(SoftPath.SaveDataPath + "SoftConfig.txt");
            }
            else
            {
                code = ParseError(txt);
            }
        }
        finally
        {
            // During a retry the callback is skipped and kept. It fires once the retried reply has
            // been handled.
            if (redo == 1)
            {
                redo = 0;
                m_net.GetLoginLocal(LoadUserConfigOver);
            }
            else if (userConfigAct != null)
            {
                userConfigAct(code);
                userConfigAct = null;
            }
        }
    }

    private static System.Action<int> otherUserAct;

    public static void LoadOtherUserData(System.Action<int> act, int userID, string userName = "")
    {
        // The callback is stored before the request starts, so it is in place even if the reply is
        // handled inside GetUserInfo.
        otherUserAct = act;
        m_net.GetUserInfo(LoadOtherUserOver, userID, userName);
    }

    /// <summary>
    /// Fills SoftGlobal.otherUser. It is left unchanged when the reply fails to load, and the
    /// caller only sees the code.
    /// </summary>
    private static void LoadOtherUserOver(string txt)
    {
        Debuger.Log("Load Other User Over. \n" + txt);
        int code = 0;
        try
        {
            code = 1;
            NetUserInfo net = ConfigLoader<NetUserInfo>.Load(txt);
            SoftGlobal.otherUser = NetConvert.ToUserInfo(net);
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Other User Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            if (otherUserAct != null)
            {
                otherUserAct(code);
                otherUserAct = null;
            }
        }
    }

    private static System.Action<int> userGenderAct;

    public static void LoadUserGender(System.Action<int> act, int userID, string name)
    {
        userGenderAct = act;
        m_net.GetUserGender(LoadUserGenderOver, userID, name);
    }

    /// <summary>
    /// Reads the gender as the integer in the reply's data field. If data is not numeric, int.Parse
    /// throws and the code comes from ParseError on the whole reply. For reply text that is not
    /// itself an integer, that code is 0.
    /// </summary>
    private static void LoadUserGenderOver(string txt)
    {
        Debuger.Log("Load   User   Gender   Over. \n" + txt);
        int code = 0;
        try
        {
            code = 1;
            NetStrData net = ConfigLoader<NetStrData>.Load(txt);
            SoftGlobal.userGender = int.Parse(net.data);
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Load    Role    Info   Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            // Logs whether the callback slot is empty. True means it was already consumed or never
            // set.
            Debuger.Log("       .........      " + (userGenderAct == null));
            if (userGenderAct != null)
            {
                userGenderAct(code);
                userGenderAct = null;
            }
        }
    }

    private static System.Action<int> setUserGenderAct;

    public static void SetUserGender(System.Action<int> act, int userID, string name, int gender)
    {
        setUserGenderAct = act;
        m_net.SetUserGender(SetUserGenderOver, userID, name, gender);
    }

    /// <summary>
    /// The reply is only logged; code is set to 1 without reading it. Callers therefore learn that
    /// the request returned, not what it contained.
    /// </summary>
    private static void SetUserGenderOver(string txt)
    {
        Debuger.Log("Set   User   Gender   Over. \n" + txt);
        int code = 0;
        try
        {
            code = 1;
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Load    Role    Info   Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            if (setUserGenderAct != null)
            {
                setUserGenderAct(code);
                setUserGenderAct = null;
            }
        }
    }

    private static System.Action<int> loadUserListAct;

    public static void LoadUserExList(System.Action<int> act, int userID, int hobbyID, int hobbyType, int roleID, int type)
    {
        loadUserListAct = act;
        m_net.GetUserExList(LoadUserExListOver, userID, hobbyID, hobbyType, roleID, type);
    }

    /// <summary>
    /// Rebuilds SoftGlobal.userInfoExList from the reply. The list is cleared before loading, so a
    /// failed load leaves it empty, or holding only the entries added before the failure, rather
    /// than the previous results.
    /// </summary>
    private static void LoadUserExListOver(string txt)
    {
        Debuger.Log("Load UserEx List Over. \n" + txt);
        SoftGlobal.userInfoExList.Clear();
        int code = 0;
        try
        {
            code = 1;
            NetUserInfoEx[] lists = ConfigLoader<NetUserInfoEx>.LoadArray(txt);
            foreach (var item in lists)
            {
                SoftGlobal.userInfoExList.Add(NetConvert.ToUserInfoEx(item));
            }
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("User Ex List Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            if (loadUserListAct != null)
            {
                loadUserListAct(code);
                loadUserListAct = null;
            }
        }
    }

    private static System.Action<int> userHobbyAct;

    /// <summary>
    /// Builds the hobby record from the current user and whichever club, comic or summon entry is
    /// current, then sends it. coordinate[0] goes to lat and coordinate[1] to lon, and the role ID
    /// comes from the user's career.
    /// </summary>
    public static void UpdateUserHobby(System.Action<int> act, EInfoType infoType, int hobbyState, string words = "")
    {
        UserHobby hobby = new UserHobby();
        hobby.userID = SoftGlobal.userInfo.ID;
        hobby.userName = SoftGlobal.userInfo.name;
        hobby.roleID = SoftGlobal.GetRoleID(SoftGlobal.userInfo.career);
        hobby.words = words;
        hobby.infoState = hobbyState;
        hobby.lat = SoftGlobal.userInfo.coordinate[0];
        hobby.lon = SoftGlobal.userInfo.coordinate[1];
        hobby.extra = string.Empty;

        // hobbyType is 1 for a comic and 2 for both a club and a summon. For any other infoType,
        // the hobby ID, name and type stay as a new UserHobby leaves them.
        if (infoType == EInfoType.ComicMember)
        {
            hobby.hobbyID = SoftGlobal.curComic.ID;
            hobby.hobbyName = SoftGlobal.curComic.name;
            hobby.hobbyType = 1;
        }
        else if (infoType == EInfoType.ClubMember)
        {
            hobby.hobbyID = SoftGlobal.curClub.ID;
            hobby.hobbyName = SoftGlobal.curClub.name;
            hobby.hobbyType = 2;
        }
        else if (infoType == EInfoType.Summon)
        {
            hobby.hobbyID = SoftGlobal.curSummon.index;
            hobby.hobbyName = SoftGlobal.curSummon.data;
            hobby.hobbyType = 2;
        }

        userHobbyAct = act;
        m_net.UpdateHobby(UpdateHobbyOver, hobby);
    }

    /// <summary>
    /// Judges success by length alone. A reply longer than 10 characters gives 1, while a short one
    /// such as "12" is read as an error code and gives 12, or 0 if it is not numeric.
    /// </summary>
    private static void UpdateHobbyOver(string txt)
    {
        Debuger.Log("Update  Hobby Over. \n" + txt);
        int code = 0;
        if (txt.Length > 10)
        {
            code = 1;
        }
        else
        {
            code = ParseError(txt);
        }
        if (userHobbyAct != null)
        {
            userHobbyAct(code);
            userHobbyAct = null;
        }
    }

    private static System.Action<int> userLoginAct;

    /// <summary>
    /// Logs in with the saved connect value and marks loginType 0; LoginServerThird stores the
    /// platform number and identity instead. LoginOver writes SoftGlobal.config to local storage
    /// when the login succeeds.
    /// </summary>
    public static void LoginServer(System.Action<int> act)
    {
        userLoginAct = act;
        m_net.ServerConnect(LoginOver, SoftGlobal.config.connect, 0);
        SoftGlobal.config.loginType = 0;
    }

    public static void LoginServerThird(System.Action<int> act, int platform, string identy)
    {
        userLoginAct = act;
        m_net.ServerConnectThird(LoginOver, platform, identy);
        SoftGlobal.config.loginType = platform;
        SoftGlobal.config.identy = identy;
    }

    /// <summary>
    /// Shared by both login paths. A non-null NetUser updates SoftGlobal.userInfo and the stored
    /// auth, then saves the config and the raw user record locally. A null result is turned into an
    /// exception so it takes the failure path: the user info is reset to SoftDefault.defaultUser
    /// and the code comes from ParseError.
    /// </summary>
    private static void LoginOver(string txt)
    {
        Debuger.Log("Login Over. ");
        int code = 0;
        try
        {
            code = 1;
            NetUser loginInfo = ConfigLoader<NetUser>.Load(txt);
            if (loginInfo != null)
            {
                SoftGlobal.SetUserInfo(ref SoftGlobal.userInfo, NetConvert.ToUserInfo(loginInfo.user));
                SoftGlobal.config.Auth = NetConvert.ToUserAuth(loginInfo.userAuth);
                SoftGlobal.SaveToLocal("SoftConfig", SoftGlobal.config);
                SoftGlobal.SaveToLocal("UserInfo", loginInfo.user);
            }
            else
            {
                throw new System.Exception("error Login.");
            }
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Login Null: " + e.Message);
            SoftGlobal.SetUserInfo(ref SoftGlobal.userInfo, SoftDefault.defaultUser);

            code = ParseError(txt);
        }
        finally
        {
            if (userLoginAct != null)
            {
                userLoginAct(code);
                userLoginAct = null;
            }
        }
    }

    private static System.Action<int> userRegisterAct;

    public static void UserRegister(System.Action<int> act)
    {
        userRegisterAct = act;
        m_net.UserRegister(RegisterOver, SoftGlobal.config.connect);
    }

    /// <summary>
    /// Handles registration the same way as a login reply. A null load result throws on
    /// loginInfo.user and also ends in the catch, which resets the user to the default.
    /// </summary>
    private static void RegisterOver(string txt)
    {
        Debuger.Log("Register Over. ");
        int code = 0;
        try
        {
            code = 1;
            NetUser loginInfo = ConfigLoader<NetUser>.Load(txt);
            SoftGlobal.SetUserInfo(ref SoftGlobal.userInfo, NetConvert.ToUserInfo(loginInfo.user));
            SoftGlobal.config.Auth = NetConvert.ToUserAuth(loginInfo.userAuth);
            SoftGlobal.SaveToLocal("SoftConfig", SoftGlobal.config);
            SoftGlobal.SaveToLocal("UserInfo", loginInfo.user);
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Register Null: " + e.Message);
            SoftGlobal.SetUserInfo(ref SoftGlobal.userInfo, SoftDefault.defaultUser);

            code = ParseError(txt);
        }
        finally
        {
            if (userRegisterAct != null)
            {
                userRegisterAct(code);
                userRegisterAct = null;
            }
        }
    }

    private static System.Action<int> ADAct;

    public static void LoadADInfo(System.Action<int> act)
    {
        ADAct = act;
        m_net.GetADInfo(LoadADOver);
    }

    /// <summary>
    /// Loads the writing head into SoftGlobal.writingHead. On failure it is replaced by a new one
    /// whose name array holds three empty strings, so name[0] through name[2] are non-null.
    /// </summary>
    private static void LoadADOver(string txt)
    {
        Debuger.Log("Load Start AD Over. \n" + txt);
        int code = 0;
        try
        {
            code = 1;
            NetWritingHead net = ConfigLoader<NetWritingHead>.Load(txt);
            SoftGlobal.writingHead = NetConvert.ToWritingHead(net);
        }
        catch (System.Exception e)
        {
            SoftGlobal.writingHead = new WritingHead();
            SoftGlobal.writingHead.name = new string[3];
            SoftGlobal.writingHead.name[0] = string.Empty;
            SoftGlobal.writingHead.name[1] = string.Empty;
            SoftGlobal.writingHead.name[2] = string.Empty;

            Debuger.LogWarning("Load AD Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            if (ADAct != null)
            {
                ADAct(code);
                ADAct = null;
            }
        }
    }

    private static System.Action<int> comicAct;

    /// <summary>
    /// Starts a chain of three requests: the comic list, then the top list, then the user's comics.
    /// Each step is started from the previous handler's finally block, and comicAct is invoked only
    /// at the end of the chain, always with 1.
    /// </summary>
    public static void LoadComicData(System.Action<int> act)
    {
        comicAct = act;

        // When the province filter equals the China default, the full list is requested. Otherwise
        // the province, with every occurrence of SoftString.DefaultAddress.Sheng removed, is sent
        // to FilterComic. Both routes end in LoadComicOver.
        if (SoftGlobal.fliterProvince.Equals(SoftString.DefaultAddress.China))
        {
            m_net.GetComicInfo(NetWorkInterface.URL_Comic_List, "ComicList", LoadComicOver, 0);
        }
        else
        {
            m_net.FilterComic(SoftGlobal.fliterProvince.Replace(SoftString.DefaultAddress.Sheng, string.Empty), LoadComicOver);
        }
    }

    /// <summary>
    /// First step of the chain. All four comic collections are cleared here, so the chain rebuilds
    /// them from this reply and the two that follow.
    /// </summary>
    private static void LoadComicOver(string txt)
    {
        Debuger.Log(" Load Comic Over. \n " + txt);
        SoftGlobal.comicData.Clear();
        SoftGlobal.comicListID.Clear();
        SoftGlobal.comicTopID.Clear();
        SoftGlobal.comicUserID.Clear();
        try
        {
            NetComicBrief[] net = ConfigLoader<NetComicBrief>.LoadArray(txt);
            foreach (var item in net)
            {
                SoftGlobal.comicListID.Add(item.actID);
                // comicListID keeps every ID in reply order, duplicates included, while comicData
                // keeps the first record seen for each ID.
                if (!SoftGlobal.comicData.ContainsKey(item.actID))
                {
                    SoftGlobal.comicData.Add(item.actID, NetConvert.ToComicData(item));
                }
            }
            SoftGlobal.SaveArrayToLocal<NetComicBrief>("ComicList", net);
        }
        catch
        {
            // Fallback when the list fails to load. The default comic keeps comicData non-empty,
            // which gives the top step a nearest comic and a comicListID[0].
            SoftGlobal.comicData.Add(SoftDefault.defaultComic.ID, SoftDefault.defaultComic);
            SoftGlobal.comicListID.Add(SoftDefault.defaultComic.ID);
        }
        finally
        {
            // Distances are set for every comic present after the list step, including the default
            // one. A negative first coordinate, on the comic or on SoftGlobal.locationCoordinate,
            // gives MaxDistance instead of a computed distance.
            foreach (var item in SoftGlobal.comicData.Values)
            {
                if (item.coordinate[0] < 0 || SoftGlobal.locationCoordinate[0] < 0)
                {
                    item.distance = SoftGlobal.MaxDistance;
                }
                else
                {
                    item.distance = SoftGlobal.GetDistance(item.coordinate[0], item.coordinate[1], SoftGlobal.locationCoordinate[0], SoftGlobal.locationCoordinate[1]);
                }
            }
            // Runs in finally, so the top request is made even when the list failed to load.
            LoadTopComic();
        }
    }

    private static void LoadTopComic()
    {
        m_net.GetComicInfo(NetWorkInterface.URL_Comic_Top, "ComicTop", LoadTopComicOver, 0);
    }

    /// <summary>
    /// Second step of the chain. Top comics not already in comicData are added and get their
    /// distance here, because the list step's distance loop has already run.
    /// </summary>
    private static void LoadTopComicOver(string txt)
    {
        Debuger.Log("Load Comic Top Over. \n" + txt);
        try
        {
            NetComicBrief[] net = ConfigLoader<NetComicBrief>.LoadArray(txt);
            foreach (var item in net)
            {
                SoftGlobal.comicTopID.Add(item.actID);
                if (!SoftGlobal.comicData.ContainsKey(item.actID))
                {
                    ComicData comic = NetConvert.ToComicData(item);
                    SoftGlobal.comicData.Add(item.actID, comic);
                    if (comic.coordinate[0] < 0 || SoftGlobal.locationCoordinate[0] < 0)
                    {
                        comic.distance = SoftGlobal.MaxDistance;
                    }
                    else
                    {
                        comic.distance = SoftGlobal.GetDistance(comic.coordinate[0], comic.coordinate[1], SoftGlobal.locationCoordinate[0], SoftGlobal.locationCoordinate[1]);
                    }
                }
            }
            SoftGlobal.SaveArrayToLocal<NetComicBrief>("ComicTop", net);
        }
        catch
        {
            // Falls back to the first listed comic, when the list step added one.
            if (SoftGlobal.comicListID.Count > 0)
            {
                SoftGlobal.comicTopID.Add(SoftGlobal.comicListID[0]);
            }
        }
        finally
        {
            // Picks the comic with the smallest distance. If all are at MaxDistance, the first one
            // visited is kept. With comicData empty (an empty list), nearest stays null and the
            // top list is left as it is.
            ComicData nearest = null;
            double distance = SoftGlobal.MaxDistance;
            foreach (var item in SoftGlobal.comicData.Values)
            {
                if (nearest == null)
                {
                    nearest = item;
                }
                // Strict less-than means ties keep the earlier item. With distances 2.0, 1.5 and
                // 1.5 in visiting order, the first 1.5 wins.
                if (item.distance < distance)
                {
                    distance = item.distance;
                    nearest = item;
                }
            }
            if (nearest != null)
            {
                // Remove followed by Insert(0) puts the nearest ID first. For example, top [7, 4,
                // 9] with nearest 9 becomes [9, 7, 4], and nearest 5, not yet listed, gives [5, 7,
                // 4, 9]. List.Remove drops only the first occurrence of a repeated ID.
                if (SoftGlobal.comicTopID.Contains(nearest.ID))
                {
                    SoftGlobal.comicTopID.Remove(nearest.ID);
                }
                SoftGlobal.comicTopID.Insert(0, nearest.ID);
            }

            // Runs in finally, so the user request is made even when the top list failed.
            LoadUserComic();
        }
    }

    private static void LoadUserComic()
    {
        m_net.GetComicInfo(NetWorkInterface.URL_Comic_User, "ComicUser", LoadUserComicOver, 0);
    }

    /// <summary>
    /// Last step of the chain. User comics are added to comicData without any distance being
    /// computed in this file, and on failure the default user comic stands in. comicAct then gets 1
    /// whatever happened along the chain.
    /// </summary>
    private static void LoadUserComicOver(string txt)
    {
        Debuger.Log("Load Comic User Over. \n" + txt);
        try
        {
            NetComicBrief[] net = ConfigLoader<NetComicBrief>.LoadArray(txt);
            foreach (var item in net)
            {
                SoftGlobal.comicUserID.Add(item.actID);
                if (!SoftGlobal.comicData.ContainsKey(item.actID))
                {
                    SoftGlobal.comicData.Add(item.actID, NetConvert.ToComicData(item));
                }
            }
            SoftGlobal.SaveArrayToLocal<NetComicBrief>("ComicUser", net);
        }
        catch
        {
            SoftGlobal.comicData.Add(SoftDefault.defaultUserComic.ID, SoftDefault.defaultUserComic);
            SoftGlobal.comicUserID.Add(SoftDefault.defaultUserComic.ID);
        }
        finally
        {
            if (comicAct != null)
            {
                comicAct(1);
                comicAct = null;
            }
        }
    }

    private static System.Action<int> ComicInfoAct;

    public static void LoadComicInfo(System.Action<int> act, int comicID)
    {
        ComicInfoAct = act;
        m_net.GetComicInfo(LoadComicInfoOver, comicID);
    }

    /// <summary>
    /// Replaces SoftGlobal.curComic only. Unlike PostComicOver, this handler does not touch
    /// comicData.
    /// </summary>
    private static void LoadComicInfoOver(string txt)
    {
        Debuger.Log("Load Comic by ID Over.   " + txt);
        int code = 0;
        try
        {
            code = 1;
            NetComicBrief net = ConfigLoader<NetComicBrief>.Load(txt);
            SoftGlobal.curComic = NetConvert.ToComicData(net);
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Load Comic Info Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            if (ComicInfoAct != null)
            {
                ComicInfoAct(code);
                ComicInfoAct = null;
            }
        }
    }

    private static System.Action<int> ComicPostAct;

    public static void PostComicInfo(System.Action<int> act, ComicData info)
    {
        ComicPostAct = act;
        // The last argument is 0 for an ID of zero or below and 1 for a positive ID. A comic with
        // ID 0 sends 0, and comic 42 sends 1.
        m_net.PostComicData(PostComicOver, info, info.ID <= 0 ? 0 : 1);
    }

    private static void PostComicOver(string txt)
    {
        Debuger.Log("Post Comic Over.   " + txt);
        int code = 0;
        try
        {
            code = 1;
            NetComicBrief net = ConfigLoader<NetComicBrief>.Load(txt);
            SoftGlobal.curComic = NetConvert.ToComicData(net);
            // The indexer adds the record or replaces the one with the same ID, so the posted
            // comic is in comicData either way.
            SoftGlobal.comicData[SoftGlobal.curComic.ID] = SoftGlobal.curComic;
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Load Comic Info Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            if (ComicPostAct != null)
            {
                ComicPostAct(code);
                ComicPostAct = null;
            }
        }
    }

    private static System.Action<int> ComicDelAct;
    /// <summary>
    /// ID kept across the delete request so the handler knows which entry to drop. It is reset to 0
    /// after each reply.
    /// </summary>
    private static int comicDelID = 0;

    public static void DelComicInfo(System.Action<int> act, int comicID)
    {
        ComicDelAct = act;
        comicDelID = comicID;
        m_net.DelComic(DelComicOver, comicID);
    }

    private static void DelComicOver(string txt)
    {
        Debuger.Log("Del Comic Over.   " + txt);
        int code = 0;
        try
        {
            code = 1;
            // The local entry is removed whatever the reply says. Dictionary.Remove on an ID that
            // is not present just returns false.
            SoftGlobal.comicData.Remove(comicDelID);
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Del Comic Info Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            comicDelID = 0;
            if (ComicDelAct != null)
            {
                ComicDelAct(code);
                ComicDelAct = null;
            }
        }
    }


    private static System.Action<int> associationAct;

    /// <summary>
    /// Club counterpart of LoadComicData, with the same three-step chain (list, top, user) and the
    /// same province choice. associationAct gets 1 at the end.
    /// </summary>
    public static void LoadAssociationData(System.Action<int> act)
    {
        associationAct = act;

        if (SoftGlobal.fliterProvince.Equals(SoftString.DefaultAddress.China))
        {
            m_net.GetClubInfo(NetWorkInterface.URL_Club_List, "AssociationList", LoadAssociationOver, 0);
        }
        else
        {
            m_net.FilterClub(SoftGlobal.fliterProvince.Replace(SoftString.DefaultAddress.Sheng, string.Empty), LoadAssociationOver);
        }
    }

    /// <summary>
    /// Clears all four club collections, then records IDs in reply order and keeps the first record
    /// for each ID. On failure the default club stands in for the list.
    /// </summary>
    private static void LoadAssociationOver(string txt)
    {
        Debuger.Log("Load Start Association Over. \n " + txt);
        SoftGlobal.clubListID.Clear();
        SoftGlobal.clubTopID.Clear();
        SoftGlobal.clubUserID.Clear();
        SoftGlobal.clubData.Clear();
        try
        {
            NetClubBrief[] net = ConfigLoader<NetClubBrief>.LoadArray(txt);
            foreach (var item in net)
            {
                SoftGlobal.clubListID.Add(item.corID);
                if (!SoftGlobal.clubData.ContainsKey(item.corID))
                {
                    SoftGlobal.clubData.Add(item.corID, NetConvert.ToAssociationData(item));
                }
            }
            SoftGlobal.SaveArrayToLocal<NetClubBrief>("AssociationList", net);
        }
        catch
        {
            SoftGlobal.clubListID.Add(SoftDefault.defaultClub.ID);
            SoftGlobal.clubData.Add(SoftDefault.defaultClub.ID, SoftDefault.defaultClub);
        }
        finally
        {
            // Same distance rule as for comics: a negative first coordinate on the club or on the
            // current location gives MaxDistance.
            foreach (var item in SoftGlobal.clubData.Values)
            {
                if (item.coordinate[0] < 0 || SoftGlobal.locationCoordinate[0] < 0)
                {
                    item.distance = SoftGlobal.MaxDistance;
                }
                else
                {
                    item.distance = SoftGlobal.GetDistance(item.coordinate[0], item.coordinate[1], SoftGlobal.locationCoordinate[0], SoftGlobal.locationCoordinate[1]);
                }
            }
            LoadTopAssociation();
        }
    }

    private static void LoadTopAssociation()
    {
        m_net.GetClubInfo(NetWorkInterface.URL_Club_Top, "AssociationTop", LoadTopAssociationOver, 0);
    }

    /// <summary>
    /// Top clubs that are new to clubData get their distance here, because the list step has
    /// already run its distance loop.
    /// </summary>
    private static void LoadTopAssociationOver(string txt)
    {
        Debuger.Log("Load Association Top Over. \n" + txt);
        try
        {
            NetClubBrief[] net = ConfigLoader<NetClubBrief>.LoadArray(txt);
            foreach (var item in net)
            {
                SoftGlobal.clubTopID.Add(item.corID);
                if (!SoftGlobal.clubData.ContainsKey(item.corID))
                {
                    AssociationData club = NetConvert.ToAssociationData(item);
                    SoftGlobal.clubData.Add(item.corID, club);
                    if (club.coordinate[0] < 0 || SoftGlobal.locationCoordinate[0] < 0)
                    {
                        club.distance = SoftGlobal.MaxDistance;
                    }
                    else
                    {
                        club.distance = SoftGlobal.GetDistance(club.coordinate[0], club.coordinate[1], SoftGlobal.locationCoordinate[0], SoftGlobal.locationCoordinate[1]);
                    }
                }
            }
            SoftGlobal.SaveArrayToLocal<NetClubBrief>("AssociationTop", net);
        }
        catch
        {
            // Falls back to the first listed club, real or the default, when the list step added one.
            if (SoftGlobal.clubListID.Count > 0)
            {
                SoftGlobal.clubTopID.Add(SoftGlobal.clubListID[0]);
            }
        }
        finally
        {
            // Same nearest-first ordering as for comics; with clubData empty the top list is left as it is.
            AssociationData nearest = null;
            double distance = SoftGlobal.MaxDistance;
            foreach (var item in SoftGlobal.clubData.Values)
            {
                if (nearest == null)
                {
                    nearest = item;
                }
                if (item.distance < distance)
                {
                    distance = item.distance;
                    nearest = item;
                }
            }
            if (nearest != null)
            {
                // Moves the nearest club to the front. For example, top [3, 8] with nearest 8
                // becomes [8, 3].
                if (SoftGlobal.clubTopID.Contains(nearest.ID))
                {
                    SoftGlobal.clubTopID.Remove(nearest.ID);
                }
                SoftGlobal.clubTopID.Insert(0, nearest.ID);
            }
            LoadUserAssociation();
        }
    }

    private static void LoadUserAssociation()
    {
        m_net.GetClubInfo(NetWorkInterface.URL_Club_User, "AssociationUser", LoadUserAssociationOver, 0);
    }

    /// <summary>
    /// Adds the user's clubs without computing distances and falls back to the default user club on
    /// failure. associationAct always receives 1.
    /// </summary>
    private static void LoadUserAssociationOver(string txt)
    {
        Debuger.Log("Load Association User Over. \n" + txt);
        try
        {
            NetClubBrief[] net = ConfigLoader<NetClubBrief>.LoadArray(txt);
            foreach (var item in net)
            {
                SoftGlobal.clubUserID.Add(item.corID);
                if (!SoftGlobal.clubData.ContainsKey(item.corID))
                {
                    SoftGlobal.clubData.Add(item.corID, NetConvert.ToAssociationData(item));
                }
            }
            SoftGlobal.SaveArrayToLocal<NetClubBrief>("AssociationUser", net);
        }
        catch
        {
            SoftGlobal.clubData.Add(SoftDefault.defaultUserClub.ID, SoftDefault.defaultUserClub);
            SoftGlobal.clubUserID.Add(SoftDefault.defaultUserClub.ID);
        }
        finally
        {
            if (associationAct != null)
            {
                associationAct(1);
                associationAct = null;
            }
        }
    }

    private static System.Action<int> ClubInfoAct;

    public static void LoadClubInfo(System.Action<int> act, int clubID)
    {
        ClubInfoAct = act;
        m_net.GetClubInfo(LoadClubInfoOver, clubID);
    }

    private static void LoadClubInfoOver(string txt)
    {
        Debuger.Log("Load Association by ID Over.   " + txt);
        int code = 0;
        try
        {
            code = 1;
            NetClubBrief net = ConfigLoader<NetClubBrief>.Load(txt);
            // Only SoftGlobal.curClub changes; clubData is left alone.
            SoftGlobal.curClub = NetConvert.ToAssociationData(net);
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Load Club Info Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            if (ClubInfoAct != null)
            {
                ClubInfoAct(code);
                ClubInfoAct = null;
            }
        }
    }

    private static System.Action<int> ClubPostAct;

    public static void PostClubInfo(System.Action<int> act, AssociationData info)
    {
        ClubPostAct = act;
        // Sends 0 for IDs of zero or below and 1 otherwise, as PostComicInfo does.
        m_net.PostClubData(PostClubOver, info, info.ID <= 0 ? 0 : 1);
    }

    private static void PostClubOver(string txt)
    {
        Debuger.Log("Post Club Over.   " + txt);
        int code = 0;
        try
        {
            code = 1;
            NetClubBrief net = ConfigLoader<NetClubBrief>.Load(txt);
            SoftGlobal.curClub = NetConvert.ToAssociationData(net);
            // Adds the club, or replaces the existing one, under its returned ID.
            SoftGlobal.clubData[SoftGlobal.curClub.ID] = SoftGlobal.curClub;
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Load Club Info Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            if (ClubPostAct != null)
            {
                ClubPostAct(code);
                ClubPostAct = null;
            }
        }
    }

    private static System.Action<int> ClubDelAct;
    private static int clubDelID = 0;

    public static void DelClubInfo(System.Action<int> act, int clubID)
    {
        ClubDelAct = act;
        clubDelID = clubID;
        m_net.DelClub(DelClubOver, clubID);
    }

    private static void DelClubOver(string txt)
    {
        Debuger.Log("Del Club Over.   " + txt);
        int code = 0;
        try
        {
            code = 1;
            // Removes the local club whatever the reply contains. A missing ID is not an error for
            // Dictionary.Remove.
            SoftGlobal.clubData.Remove(clubDelID);
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Del Club Info Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            clubDelID = 0;
            if (ClubDelAct != null)
            {
                ClubDelAct(code);
                ClubDelAct = null;
            }
        }
    }

    /// <summary>
    /// Kept so the handler knows which dictionary the reply belongs to. It is set on every call,
    /// even when no request is sent.
    /// </summary>
    private static EInfoType messageType;
    private static System.Action<int> messageAct;

    /// <summary>
    /// Chooses the request by type. The message bill uses GetMessageCenter with an empty name and
    /// flag 1, and the message center uses the name with flag 0. Billboards call their own
    /// endpoints, and the two bars call GetPostBar with AD or GoodsInfo. Any other type logs a
    /// warning and sends nothing, leaving messageAct stored and uninvoked.
    /// </summary>
    public static void LoadMessageData(System.Action<int> act, string name, EInfoType type)
    {
        messageType = type;
        messageAct = act;
        if (messageType == EInfoType.MessageBill)
        {
            m_net.GetMessageCenter(LoadMessageOver, string.Empty, 1);
        }
        else if (messageType == EInfoType.MessageCenter)
        {
            m_net.GetMessageCenter(LoadMessageOver, name, 0);
        }
        else if (messageType == EInfoType.ComicBillboard)
        {
            m_net.GetComicBillboard(LoadMessageOver, name, 0);
        }
        else if (messageType == EInfoType.ClubBillboard)
        {
            m_net.GetClubBillboard(LoadMessageOver, name, 0);
        }
        else if (messageType == EInfoType.ADBar)
        {
            m_net.GetPostBar(LoadMessageOver, name, EInfoType.AD);
        }
        else if (messageType == EInfoType.GoodsBar)
        {
            m_net.GetPostBar(LoadMessageOver, name, EInfoType.GoodsInfo);
        }
        else
        {
            Debuger.LogWarning("Load Info Type Error: " + type);
        }
    }

    /// <summary>
    /// Builds a fresh dictionary from the reply and swaps it into the slot that matches
    /// messageType. The callback always gets 1.
    /// </summary>
    private static void LoadMessageOver(string txt)
    {
        Debuger.Log("Load  Message Over. ");

        try
        {
            NetMessageInfo[] net = ConfigLoader<NetMessageInfo>.LoadArray(txt);

            Dictionary<int, MessageData> list = new Dictionary<int, MessageData>();
            for (int i = 0; i < net.Length; i++)
            {
                // For duplicate infoIDs, the first message is kept and later ones are only logged.
                if (!list.ContainsKey(net[i].infoID))
                {
                    list.Add(net[i].infoID, NetConvert.ToMessageData(net[i]));
                }
                else
                {
                    Debuger.Log("Message repeated.   !!!!!!!!!!!!!!!!   " + net[i].infoID);
                }
            }

            // For the message center, messageTips counts new IDs per message type. Counting is
            // skipped when messageList is empty, so the first load produces no tips. Example:
            // messageList holds IDs 1 and 2, and the reply holds 1, 2, 3 and 4, where 3 and 4 are
            // of type T; this gives messageTips {T: 2}.
            if (messageType == EInfoType.MessageCenter)
            {
                SoftGlobal.messageTips.Clear();
                if (SoftGlobal.messageList.Count > 0)
                {
                    foreach (var item in list.Values)
                    {
                        if (!SoftGlobal.messageList.ContainsKey(item.ID))
                        {
                            if (SoftGlobal.messageTips.ContainsKey(item.type))
                            {
                                ++SoftGlobal.messageTips[item.type];
                            }
                            else
                            {
                                SoftGlobal.messageTips.Add(item.type, 1);
                            }
                        }
                    }
                }
                // Only the message center reply is saved locally.
                SoftGlobal.SaveArrayToLocal<NetMessageInfo>("MessageCenter", net);
            }

            if (messageType == EInfoType.MessageBill || messageType == EInfoType.MessageCenter)
            {
                // Clear empties the old dictionary object before the field points at the new one.
                // Any other holder of the old reference therefore sees it empty.
                SoftGlobal.messageList.Clear();
                SoftGlobal.messageList = list;
            }
            else if (messageType == EInfoType.ComicBillboard)
            {
                SoftGlobal.messageComic.Clear();
                SoftGlobal.messageComic = list;
            }
            else if (messageType == EInfoType.ClubBillboard)
            {
                SoftGlobal.messageClub.Clear();
                SoftGlobal.messageClub = list;
            }
            else if (messageType == EInfoType.ADBar || messageType == EInfoType.GoodsBar)
            {
                SoftGlobal.messagePostBar.Clear();
                SoftGlobal.messagePostBar = list;
            }
        }
        catch
        {
            // messageList is cleared first for every type, billboards and bars included. Then the
            // slot for messageType is reset to hold only SoftDefault.defaultMessage.
            SoftGlobal.messageList.Clear();

            Dictionary<int, MessageData> cache = null;
            if (messageType == EInfoType.MessageBill || messageType == EInfoType.MessageCenter)
            {
                cache = SoftGlobal.messageList;
            }
            else if (messageType == EInfoType.ComicBillboard)
            {
                cache = SoftGlobal.messageComic;
            }
            else if (messageType == EInfoType.ClubBillboard)
            {
                cache = SoftGlobal.messageClub;
            }
            else if (messageType == EInfoType.ADBar || messageType == EInfoType.GoodsBar)
            {
                cache = SoftGlobal.messagePostBar;
            }
            else
            {
                // For an unexpected type the default message goes into a throwaway dictionary, so
                // no shared slot changes apart from messageList.
                cache = new Dictionary<int, MessageData>();
            }
            cache.Clear();
            cache.Add(SoftDefault.defaultMessage.ID, SoftDefault.defaultMessage);
        }
        finally
        {
            if (messageAct != null)
            {
                messageAct(1);
                messageAct = null;
            }
        }
    }

    private static System.Action<int> delAct;
    private static int DelID;

    public static void DelMessage(System.Action<int> act, int id, string name)
    {
        // DelID is set before the request so the handler knows which ID to remove.
        DelID = id;
        m_net.DelMessage(DelMessageOver, id, name);
        delAct = act;
    }

    /// <summary>
    /// Removes DelID from all five message dictionaries before looking at the reply, then reports
    /// the reply read as an integer. A reply of "1" gives 1, non-numeric text gives 0, and the
    /// local removal happens either way.
    /// </summary>
    private static void DelMessageOver(string txt)
    {
        Debuger.Log("  Del  Over   : " + DelID + "   code: " + txt);
        if (SoftGlobal.messageList.ContainsKey(DelID))
        {
            SoftGlobal.messageList.Remove(DelID);
        }
        if (SoftGlobal.messageChat.ContainsKey(DelID))
        {
            SoftGlobal.messageChat.Remove(DelID);
        }
        if (SoftGlobal.messageClub.ContainsKey(DelID))
        {
            SoftGlobal.messageClub.Remove(DelID);
        }
        if (SoftGlobal.messageComic.ContainsKey(DelID))
        {
            SoftGlobal.messageComic.Remove(DelID);
        }
        if (SoftGlobal.messagePostBar.ContainsKey(DelID))
        {
            SoftGlobal.messagePostBar.Remove(DelID);
        }
        DelID = 0;

        int code = ParseError(txt);

        if (delAct != null)
        {
            delAct(code);
            delAct = null;
        }
    }

    private static System.Action<int> postAct;

    public static void PostMessage(System.Action<int> act, MessageData info)
    {
        postAct = act;
        m_net.MessagePost(PostOver, info);
    }

    /// <summary>
    /// Stores the returned message as SoftGlobal.messagePost and files it by type. A null load
    /// result is turned into an exception so it reports through ParseError.
    /// </summary>
    private static void PostOver(string txt)
    {
        Debuger.Log("Post Message Over. ");
        int code = 0;
        try
        {
            code = 1;
            NetMessageInfo net = ConfigLoader<NetMessageInfo>.Load(txt);
            if (net == null)
            {
                throw new System.Exception(" Null netInfo Message.");
            }
            MessageData message = NetConvert.ToMessageData(net);
            SoftGlobal.messagePost = message;
            // An ID of 0 is logged and the message is not filed, but the code stays 1.
            if (message.ID == 0)
            {
                Debuger.Log("Get Error Message.");
            }
            else if (message.type == EMessageType.NoticeClub)
            {
                SoftGlobal.messageClub[message.ID] = message;
            }
            else if (message.type == EMessageType.NoticeComic)
            {
                SoftGlobal.messageComic[message.ID] = message;
            }
            else if (message.type == EMessageType.ChatGoods || message.type == EMessageType.ChatAD)
            {
                SoftGlobal.messagePostBar[message.ID] = message;
            }
            else if (MessageTool.IsChatType(message.type))
            {
                SoftGlobal.messageChat[message.ID] = message;
            }
            else
            {
                SoftGlobal.messageList[message.ID] = message;
            }
        }
        catch
        {
            Debuger.LogWarning("Post Message Null: ");
            code = ParseError(txt);
        }
        finally
        {
            if (postAct != null)
            {
                postAct(code);
                postAct = null;
            }
        }
    }

    private static System.Action<int> chatListAct;

    public static void LoadChatList(System.Action<int> act, string sender, string receiver, string chatDate, string chatAddress, EInfoType chatType)
    {
        chatListAct = act;
        m_net.GetChatList(LoadChatListOver, sender, receiver, chatAddress, chatDate, chatType);
    }

    private static void LoadChatListOver(string txt)
    {
        // Only the last 10000 characters of a long reply are logged. For example, a
        // 25000-character reply logs Substring(15000, 10000).
        Debuger.Log("Load  Chat List  Over. \n" + (txt.Length > 10000 ? txt.Substring(txt.Length - 10000, 10000) : txt));
        int code = 0;
        try
        {
            code = 1;
            NetMessageInfo[] chats = ConfigLoader<NetMessageInfo>.LoadArray(txt);
            foreach (var item in chats)
            {
                // Existing chat messages are kept as they are; only IDs not yet in messageChat are
                // added.
                if (!SoftGlobal.messageChat.ContainsKey(item.infoID))
                {
                    SoftGlobal.messageChat.Add(item.infoID, NetConvert.ToMessageData(item));
                }
            }
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Load  Chat List Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            if (chatListAct != null)
            {
                chatListAct(code);
                chatListAct = null;
            }
        }
    }

    private static System.Action<int> marketAct;
    /// <summary>
    /// Club name of the pending market request. The handler reads it to pick the cache name and to
    /// fill each goods address.
    /// </summary>
    private static string address;

    public static void LoadMarketList(System.Action<int> act, string clubName)
    {
        address = clubName;
        m_net.GetMarketList(LoadMarketOver, clubName, 0);
        marketAct = act;
    }

    /// <summary>
    /// Rebuilds SoftGlobal.goodsData from the reply. An empty club name saves the reply as
    /// MarketListBlack; any other name is copied into every goods address, and the reply is saved
    /// as MarketListWhite. On failure only SoftDefault.defaultGoods remains, and marketAct always
    /// gets 1.
    /// </summary>
    private static void LoadMarketOver(string txt)
    {
        Debuger.Log("Load  Market  Over. \n" + txt);
        SoftGlobal.goodsData.Clear();
        try
        {
            NetGoodsData[] goods = ConfigLoader<NetGoodsData>.LoadArray(txt);
            foreach (var item in goods)
            {
                SoftGlobal.goodsData.Add(NetConvert.ToGoodsData(item));
            }
            if (address.Equals(string.Empty))
            {
                SoftGlobal.SaveArrayToLocal<NetGoodsData>("MarketListBlack", goods);
            }
            else
            {
                for (int i = 0; i < SoftGlobal.goodsData.Count; i++)
                {
                    SoftGlobal.goodsData[i].address = address;
                }

                SoftGlobal.SaveArrayToLocal<NetGoodsData>("MarketListWhite", goods);
            }
        }
        catch
        {
            SoftGlobal.goodsData.Add(SoftDefault.defaultGoods);
        }
        finally
        {
            if (marketAct != null)
            {
                marketAct(1);
                marketAct = null;
            }
        }
    }

    private static System.Action<int> goodsAct;

    public static void LoadGoodsInfo(System.Action<int> act, int goodsID)
    {
        goodsAct = act;
        m_net.GetGoodsInfo(LoadGoodsOver, goodsID);
    }

    private static void LoadGoodsOver(string txt)
    {
        Debuger.Log("Load  Goods Info  Over. \n" + txt);
        int code = 0;
        try
        {
            code = 1;
            NetGoodsData goods = ConfigLoader<NetGoodsData>.Load(txt);
            // Only curGoods changes; goodsData is not updated.
            SoftGlobal.curGoods = NetConvert.ToGoodsData(goods);
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Get Goods Info Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            if (goodsAct != null)
            {
                goodsAct(code);
                goodsAct = null;
            }
        }
    }

    private static System.Action<int> postGoodsAct;

    public static void PostGoodsInfo(System.Action<int> act, GoodsData info)
    {
        postGoodsAct = act;
        // 0 for IDs of zero or below and 1 otherwise, as with comics and clubs.
        m_net.PostGoodsData(PostGoodsOver, info, info.ID <= 0 ? 0 : 1);
    }

    private static void PostGoodsOver(string txt)
    {
        Debuger.Log("Post  Goods Info  Over. \n" + txt);
        int code = 0;
        try
        {
            code = 1;
            NetGoodsData goods = ConfigLoader<NetGoodsData>.Load(txt);
            // Unlike the comic and club posts, the posted goods is not written back into
            // goodsData.
            SoftGlobal.curGoods = NetConvert.ToGoodsData(goods);
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Post Goods Info Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            if (postGoodsAct != null)
            {
                postGoodsAct(code);
                postGoodsAct = null;
            }
        }
    }

    /// <summary>
    /// Holds -1 until the first delete request and is not reset after a reply.
    /// </summary>
    private static int delGoodsID = -1;
    private static System.Action<int> delGoodsAct;

    public static void DelGoodsInfo(System.Action<int> act, int goodsID)
    {
        delGoodsID = goodsID;
        delGoodsAct = act;
        m_net.DelGoods(DelGoodsOver, goodsID);
    }

    private static void DelGoodsOver(string txt)
    {
        Debuger.Log("Del  Goods Info  Over. \n" + txt);
        int code = 0;
        try
        {
            code = 1;
            // The break right after Remove is needed, because continuing the foreach after
            // changing goodsData would make the enumerator throw. Only the first goods with a
            // matching ID is removed.
            foreach (var item in SoftGlobal.goodsData)
            {
                if (item.ID == delGoodsID)
                {
                    SoftGlobal.goodsData.Remove(item);
                    break;
                }
            }
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Del Goods Info Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            if (delGoodsAct != null)
            {
                delGoodsAct(code);
                delGoodsAct = null;
            }
        }
    }

    private static System.Action<int> roleTypeAct;

    public static void LoadRoleType(System.Action<int> act)
    {
        roleTypeAct = act;
        m_net.LoadRoleType(LoadRoleTypeOver);
    }

    /// <summary>
    /// Replaces roleTypeList with the reply's entries. On failure the list holds one placeholder
    /// with index 0 and data "null", so it is not left empty.
    /// </summary>
    private static void LoadRoleTypeOver(string txt)
    {
        Debuger.Log("Load    Role   Type   Over. \n" + txt);
        int code = 0;
        try
        {
            code = 1;
            NetStrData[] roleType = ConfigLoader<NetStrData>.LoadArray(txt);
            SoftGlobal.roleTypeList.Clear();
            foreach (var item in roleType)
            {
                SoftGlobal.roleTypeList.Add(NetConvert.ToMicroData(item));
            }
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Load    Role   Type   Null: " + e.Message);
            code = ParseError(txt);

            SoftGlobal.roleTypeList.Clear();
            MicroData placeholder = new MicroData();
            placeholder.index = 0;
            placeholder.data = "null";
            SoftGlobal.roleTypeList.Add(placeholder);
        }
        finally
        {
            if (roleTypeAct != null)
            {
                roleTypeAct(code);
                roleTypeAct = null;
            }
        }
    }

    private static System.Action<int> roleByTypeAct;
    private static int roleTypeSave = 0;
    /// <summary>
    /// True when LoadRoleByType was given the same delegate as the call before. The handler then
    /// keeps the callback stored instead of clearing it.
    /// </summary>
    private static bool roleActReused = false;

    public static void LoadRoleByType(System.Action<int> act, int roleTypeID)
    {
        // Delegate equality compares target and method, so the same method on the same object
        // counts as equal even when a new delegate instance was created.
        if (roleByTypeAct == act)
        {
            roleActReused = true;
        }
        else
        {
            roleActReused = false;
        }
        roleByTypeAct = act;
        // The handler files each reply under the roleTypeSave value that is current when that
        // reply is handled.
        roleTypeSave = roleTypeID;
        m_net.LoadRoleByType(LoadRoleByTypeOver, roleTypeID);
    }

    /// <summary>
    /// Fills roleDic for the saved type, creating its list or clearing the existing one, so the
    /// entries match the latest loaded reply for that type.
    /// </summary>
    private static void LoadRoleByTypeOver(string txt)
    {
        Debuger.Log("Load    Role    By   Type   Over.  " + roleTypeSave + "\n" + txt);
        int code = 0;
        try
        {
            code = 1;
            NetStrData[] roleByType = ConfigLoader<NetStrData>.LoadArray(txt);

            if (!SoftGlobal.roleDic.ContainsKey(roleTypeSave))
            {
                SoftGlobal.roleDic.Add(roleTypeSave, new List<MicroData>());
            }
            else
            {
                SoftGlobal.roleDic[roleTypeSave].Clear();
            }
            foreach (var item in roleByType)
            {
                SoftGlobal.roleDic[roleTypeSave].Add(NetConvert.ToMicroData(item));
            }
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Load    Role    By   Type   Null: " + e.Message);
            code = ParseError(txt);
        }
        finally
        {
            if (roleByTypeAct != null)
            {
                roleByTypeAct(code);
                // A reused callback stays in roleByTypeAct after it has run, so a later invocation
                // of this handler reaches it again.
                if (!roleActReused)
                {
                    roleByTypeAct = null;
                }
            }
        }
    }

    private static System.Action<int> roleInfoAct;

    public static void LoadRoleInfo(System.Action<int> act, int userID, string name, int roleType, int roleID)
    {
        roleInfoAct = act;
        m_net.LoadRoleInfo(LoadRoleInfoOver, userID, name, roleType, roleID);
    }

    /// <summary>
    /// On failure SoftGlobal.roleInfo becomes SoftDefault.defaultRole rather than keeping the
    /// previous role.
    /// </summary>
    private static void LoadRoleInfoOver(string txt)
    {
        Debuger.Log("Load    Role    Info  Over. \n" + txt);
        int code = 0;
        try
        {
            code = 1;
            NetRoleInfo info = ConfigLoader<NetRoleInfo>.Load(txt);
            SoftGlobal.roleInfo = NetConvert.ToRoleInfo(info);
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Load    Role    Info   Null: " + e.Message);
            SoftGlobal.roleInfo = SoftDefault.defaultRole;
            code = ParseError(txt);
        }
        finally
        {
            if (roleInfoAct != null)
            {
                roleInfoAct(code);
                roleInfoAct = null;
            }
        }
    }

    private static System.Action<string> chatRoomAct;

    /// <summary>
    /// This callback takes a string: the chat ID of the first room returned. Each reply goes to
    /// the callback of its own request, even when a later request was made meanwhile.
    /// </summary>
    public static void LoadChatRoom(System.Action<string> act, int hobbyID, int hobbyType, int chatIndex)
    {
        chatRoomAct = act;
        // The anonymous handler stores this call's act again just before running LoadChatRoomOver,
        // which is how each reply reaches its own caller.
        m_net.GetConversationID(delegate(string txt) { chatRoomAct = act; LoadChatRoomOver(txt); }, hobbyID, hobbyType, chatIndex);
    }

    /// <summary>
    /// Reports the chat ID of the first room as a string. It reports "0" when the reply holds no
    /// rooms and "-1" when the reply fails to load.
    /// </summary>
    private static void LoadChatRoomOver(string txt)
    {
        Debuger.Log("Load    ChatRoom  Over. \n" + txt);
        string code = "0";
        try
        {
            NetChatRoom[] chatRooms = ConfigLoader<NetChatRoom>.LoadArray(txt);

            if (chatRooms.Length > 0)
            {
                code = chatRooms[0].chatID;
            }
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning("Load    Chat Room  Null: " + e.Message);
            code = "-1";
        }
        finally
        {
            if (chatRoomAct != null)
            {
                chatRoomAct(code);
                // Cleared after use; the next reply's handler puts its own callback back first.
                chatRoomAct = null;
            }
        }
    }
}
