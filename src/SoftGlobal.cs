/*
 * Holds the app's shared runtime state in static fields: layout constants, colours, the signed-in
 * user, cached comic, club, message and goods records, and role lookup tables, along with helpers
 * over that state. Cached comics and clubs live in dictionaries keyed by ID. SetComicData and
 * SetClubData fill them, and they can be searched by ID or by name. Membership checks read the ID
 * lists comicUserID and clubUserID. LoadLocalPre starts a callback chain that loads the user
 * config, the city list and the message data in turn, then logs in according to config.loginType,
 * and ends in LoadOver, which fires the stored callback. The role helpers need roleTypeList and
 * roleDic to be filled before they are called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using LitJson;

public class SoftGlobal
{
    public static int SoftHeader = 185;
    public static int SoftHeight = 1566;
    /// <summary>
    /// Layout width. ResetFrame sizes frames from it, and ScreenOutLeft and ScreenOutRight lie
    /// exactly one width to either side.
    /// </summary>
    public static int SoftWidth = 920;
    public static Vector3 ScreenOut = new Vector3(1700, -1000, 0);
    /// <summary>
    /// ObjectShow moves hidden roots to this position instead of deactivating them.
    /// </summary>
    public static Vector3 ScreenRight = new Vector3(1700, 0, 0);
    public static Vector3 ScreenOutLeft = new Vector3(-920, 0, 0);
    public static Vector3 ScreenOutRight = new Vector3(920, 0, 0);
    public static Vector3 DragPanelPos = new Vector3(0, -91.0f, 0);
    public static int versionCode = 38;
    public static string versionName = "1.6.13";
    public static bool wraping = false;

    //Config
    public static SoftConfig config;
    public static NoticeInfo noticeInfo;
    public static WritingHead writingHead;
    
    //常量
    public static float MaxDistance = 9999999;
    public static float MinDistance = 0.01f;
    public static Vector3 TextTipPos = new Vector3(0, -300.0f, 0);
    
    public static Color ColorDisable = new Color(0.9f, 0.9f, 0.9f, 1.0f);
    /// <summary>
    /// Channels are given as 0-255 values divided by 255. Entries 0 and 1 are the same colour.
    /// </summary>
    public static Color[] StateColor = new Color[5]
    {
        new Color(48.0f/255.0f, 188.0f/255.0f, 76.0f/255.0f, 1.0f),
        new Color(48.0f/255.0f, 188.0f/255.0f, 76.0f/255.0f, 1.0f),
        new Color(254.0f/255.0f, 76.0f/255.0f, 77.0f/255.0f, 1.0f),
        new Color(69.0f/255.0f, 155.0f/255.0f, 248.0f/255.0f, 1.0f),
        new Color(50.0f/255.0f, 255.0f/255.0f, 50.0f/255.0f, 1.0f)
    };

    public static Color[] LinkColor = new Color[2]
    {
        new Color(235.0f/255.0f, 235.0f/255.0f, 235.0f/255.0f, 1.0f),
	    new Color(1f, 1f, 1f, 1.0f),
    };

    /// <summary>
    /// Seven six-digit hex strings, with no leading '#'.
    /// </summary>
    public static string[] MarketTypeColor = new string[7]
	{
		"112233",
		"113344",
		"FFBBCC",
		"AA22CC",
		"9944AA",
		"789421",
		"15AC67"
	};

    public static int userGender = 0;
	
	//系统配置
    public static int Month = 0;
    public static int Day = 0;
    public static int curADID = 0;
	
	//定位
	public static float[] locationCoordinate = new float[2] { -1, -1 };
	public static string locationAddress = SoftString.DefaultAddress.Other;
	public static string locationProvince = SoftString.DefaultAddress.Province;
    public static string locationCity = SoftString.DefaultAddress.City;
    /// <summary>
    /// Set by LoadOver to the user's province, or to the SiChuan default address when the user has
    /// none.
    /// </summary>
    public static string fliterProvince = string.Empty;
    public static string targetProvince = string.Empty;

    //UI状态
    public static bool initFirst = true;

    //用户
    public static UserInfo userInfo = new UserInfo();
    public static UserInfo otherUser = new UserInfo();
    public static RoleInfo roleInfo = new RoleInfo();
    public static int netError = 0;

    //广告
    public static string curADName = string.Empty;
	public static EInfoType curADType = EInfoType.Null;

    //漫展
    public static ComicData curComic;
    public static int curComicID = 0;
    public static ComicType postComicType = ComicType.Null;
    public static int postComicTag = 0;
    public static List<int> comicListID = new List<int>();
    public static List<int> comicTopID = new List<int>();
    /// <summary>
    /// The only list IsComicMember consults. comicListID and comicTopID are not read in this class.
    /// </summary>
    public static List<int> comicUserID = new List<int>();
    /// <summary>
    /// Keyed by ComicData.ID through SetComicData, so each ID maps to one record.
    /// </summary>
    public static Dictionary<int, ComicData> comicData = new Dictionary<int, ComicData>();
    
    public static ComicData GetComicData(int id)
    {
        // The indexer throws KeyNotFoundException when the ID was never stored.
        return comicData[id];
    }

    public static ComicData GetComicData(string comicName)
    {
        // Linear scan with exact, case-sensitive name equality. With duplicate names, the first
        // one in dictionary enumeration order wins. Returns null when no record matches.
        foreach (KeyValuePair<int, ComicData> kvp in comicData)
        {
            if(kvp.Value.name.Equals(comicName))
            {
                return kvp.Value;
            }
        }
        return null;
    }

	public static void SetComicData(ComicData data)
	{
		// Inserts a new record or replaces the existing one, so a later record with the same ID
		// overwrites the earlier one.
		comicData[data.ID] = data;
	}

    public static bool IsComicMember(int id)
    {
        // A user ID of 0 means no signed-in account, so the result is false whatever the list
        // holds.
        if (userInfo.ID == 0)
        {
            return false;
        }

        for (int i = 0; i < comicUserID.Count; i++)
        {
            if (comicUserID[i] == id)
            {
                return  true;
            }
        }
        return false;
    }

    public static bool IsComicMaster()
    {
        // The user named SoftString.MasterName counts as master of every comic. Otherwise the
        // result compares curComic.hosterName, so curComic must already be set.
        if (userInfo.name.Equals(SoftString.MasterName))
        {
            return true;
        }
        if (curComic.hosterName.Equals(userInfo.name))
        {
            return true;
        }
        return false;
    }

    public static bool IsComicMaster(string userName, string comicName)
    {
        if (userName.Equals(SoftString.MasterName))
        {
            return true;
        }

        // Same rule without curComic: any cached comic whose name and hosterName both match is
        // enough.
        foreach (KeyValuePair<int, ComicData> kvp in comicData)
        {
            if (kvp.Value.name.Equals(comicName) && kvp.Value.hosterName.Equals(userName))
            {
                return true;
            }
        }
        return false;
    }

    //社团
    public static AssociationData curClub;
    public static int curClubID = 0;
    public static List<int> clubListID = new List<int>();
    public static List<int> clubTopID = new List<int>();
    public static List<int> clubUserID = new List<int>();
	public static Dictionary<int, AssociationData> clubData = new Dictionary<int, AssociationData>();

    public static AssociationData GetClubData(int id)
    {
        // Throws KeyNotFoundException for an ID that SetClubData never stored.
        return clubData[id];
    }

	public static AssociationData GetClubData(string clubName)
	{
		// Returns the first club whose name matches exactly, in dictionary order, or null when
		// none matches.
		foreach (KeyValuePair<int,AssociationData> kvp in clubData)
		{
			if(kvp.Value.name.Equals(clubName))
			{
				return kvp.Value;
			}
		}
		return null;
	}

	public static void SetClubData(AssociationData data)
	{
		clubData[data.ID] = data;
	}

	public static bool IsClubMember(int id)
	{
		// Same guard as IsComicMember: user ID 0 is never a member. Otherwise it does a linear
		// search of clubUserID.
		if (userInfo.ID == 0)
		{
			return false;
		}
		
		for (int i = 0; i < clubUserID.Count; i++)
		{
			if (clubUserID[i] == id)
			{
				return  true;
			}
		}
		return false;
	}
	
	public static bool IsClubMaster()
	{
		// Master name first, then the creater field of curClub, which must be set.
		if (userInfo.name.Equals(SoftString.MasterName))
		{
			return true;
		}
		if (curClub.creater.Equals(userInfo.name))
		{
			return true;
		}
		return false;
	}

	public static bool IsClubMaster(string userName, string clubName)
	{
		if (userName.Equals(SoftString.MasterName))
		{
			return true;
		}

		// True when any cached club matches both the club name and the creater name.
		foreach (KeyValuePair<int,AssociationData> kvp in clubData)
		{
			if (kvp.Value.name.Equals(clubName) && kvp.Value.creater.Equals(userName))
			{
				return true;
			}
		}
		return false;
	}

    //Micro
    public static bool needInitSummon = false;
    public static MicroData curSummon = new MicroData();
    public static MessageData curMessage = new MessageData();
    public static MessageData messagePost = new MessageData();
    public static Dictionary<EMessageType, int> messageTips = new Dictionary<EMessageType, int>();
    public static Dictionary<int, MessageData> messageList = new Dictionary<int, MessageData>();
    public static Dictionary<int, MessageData> messageComic = new Dictionary<int, MessageData>();
	public static Dictionary<int, MessageData> messageClub = new Dictionary<int, MessageData>();
    public static Dictionary<int, MessageData> messageChat = new Dictionary<int, MessageData>();
	public static Dictionary<int, MessageData> messagePostBar = new Dictionary<int, MessageData>();
	public static Dictionary<EInfoType, bool> updataList = new Dictionary<EInfoType, bool>();
    public static EInfoType curMarketType = EInfoType.Null;
    public static EInfoType curAlbumType = EInfoType.Null;
	public static EInfoType userListType = EInfoType.Null;
	
    //商品集市
    public static GoodsData curGoods;
    public static int curGoodsID = 0;
    public static List<GoodsData> goodsData = new List<GoodsData>();

	
    public static GoodsData GetGoodsData(int id)
    {
        // Returns the first goods entry with the ID, or null when there is none.
        for (int i = 0; i < goodsData.Count; i++)
        {
            if(id == goodsData[i].ID)
            {
                return goodsData[i];
            }
        }
        return null;
    }

    public static void SetGoodsData(GoodsData data)
    {
        // Replaces every entry with a matching ID. When no entry matches, the list is left
        // unchanged; the record is not appended.
        for (int i = 0; i < goodsData.Count; i++)
        {
            if (goodsData[i].ID == data.ID)
            {
                goodsData[i]=data;
            }
        }
    }

    //地址
    public static List<JsonCity> cityList = new List<JsonCity>();

    //玩家列表
    public static List<UserInfoEx> userInfoExList = new List<UserInfoEx>();
    public static List<MicroData> roleTypeList = new List<MicroData>();
    public static Dictionary<int, List<MicroData>> roleDic = new Dictionary<int, List<MicroData>>();

    public static UserInfoEx GetUserInfoEx(int id)
    {
        // Matches on the nested userInfo.ID and returns null when no entry matches.
        for (int i = 0; i < userInfoExList.Count; i++)
        {
            if (id == userInfoExList[i].userInfo.ID)
            {
                return userInfoExList[i];
            }
        }
        return null;
    }

	public static void SaveToLocal<T>(string fileName, T t)
	{
        // For a fileName of "user", the file is SaveDataPath + "user.txt". The path must contain a
        // '/', because otherwise LastIndexOf returns -1 and Substring throws.
        string path = SoftPath.SaveDataPath + fileName + ".txt";
        string dirPath = path.Substring(0, path.LastIndexOf("/"));
		if (!Directory.Exists(dirPath))
		{
			Directory.CreateDirectory(dirPath);
		}
		// Serialised with LitJson; WriteAllText replaces any existing file.
		string fileContent = JsonMapper.ToJson(t);
		File.WriteAllText(path, fileContent);
	}
    
    public static void SaveArrayToLocal<T>(string fileName, T[] t)
    {
        // Same path, directory creation and overwrite rules as SaveToLocal, but for an array.
        string path = SoftPath.SaveDataPath + fileName + ".txt";
        string dirPath = path.Substring(0, path.LastIndexOf("/"));
        if (!Directory.Exists(dirPath))
        {
            Directory.CreateDirectory(dirPath);
        }
        string fileContent = JsonMapper.ToJson(t);
        File.WriteAllText(SoftPath.SaveDataPath + fileName + ".txt", fileContent);
    }

    /// <summary>
    /// Sizes a frame sprite to wrap everything under root and returns the new height, or -1 when
    /// the frame has no UISprite. Example: bounds 600x400, offsetY 20 and min 300 give a height of
    /// 420, and with offsetX 40 the width is 920 - 40 = 880.
    /// </summary>
    public static int ResetFrame(Transform frame, Transform root, int offsetY = 0, int min = 0, int offsetX = 0)
    {
        UISprite frameSprite = frame.GetComponent<UISprite>();
        if (frameSprite == null) return -1;

        // Shrinking the sprite to 1x1 first means that, if the frame sits under root, its old size
        // cannot widen the bounds it is measured against.
        frameSprite.width = 1;
        frameSprite.height = 1;
        Vector2 vec = NGUIMath.CalculateRelativeWidgetBounds(root).size; //Get the boundary
        vec.y += offsetY; //Enlarge the vector
        // The min value is a floor: a measured height of 100 with min 300 becomes 300.
        vec.y = vec.y > min ? vec.y : min;
        vec.x = SoftWidth - offsetX;
        frameSprite.width = (int)vec.x;
        frameSprite.height = (int)vec.y;
        return (int)frameSprite.localSize.y;
    }

    /// <summary>
    /// Works like ResetFrame, except the width follows the measured content, namely the bounds
    /// width plus offsetX, instead of SoftWidth.
    /// </summary>
    public static int ResetBlock(Transform frame, Transform root, int offsetX, int offsetY, int min)
    {
        UISprite frameSprite = frame.GetComponent<UISprite>();
        if (frameSprite == null) return -1;

        frameSprite.width = 1;
        frameSprite.height = 1;
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(root);
        Vector2 vec = b.size; //Get the boundary
        vec.y += offsetY; //Enlarge the vector
        vec.y = vec.y > min ? vec.y : min;
        vec.x = b.size.x + offsetX;
        frameSprite.width = (int)vec.x;
        frameSprite.height = (int)vec.y;
        return (int)frameSprite.localSize.y;
    }

    // A row is shown while it lies in its scroll view's clip region.
    public static bool InClip(GameObject row)
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(row);
        // A row with no UIPanel above it is treated as visible.
        return panel == null || panel.IsVisible(row.transform.position);
    }

    public static bool IsDateTime(string str)
    {
        try
        {
            // Parsing uses the current culture. An empty or unparsable string throws, and the
            // exception's message is logged before false is returned.
            System.Convert.ToDateTime(str);
        }
        catch(System.Exception e)
        {
            Debuger.Log(e.Message);
            return false;
        }
        return true;
    }

    public static bool IsUrl(string str)
    {
        if (str.ToLower().Contains("http://") || str.ToLower().Contains("https://"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private static double ToRadians(double degrees)
    {
        return degrees * System.Math.PI / 180.0;
    }
    
    /// <summary>
    /// Haversine great-circle distance in kilometres, using EARTH_RADIUS. Example: from (0,0) to
    /// (0,1), b is 0.0174533 rad, the central angle is about 0.0174533, and 0.0174533 times
    /// 6378.137 gives 111.3195 km.
    /// </summary>
    public static double GetDistance(double lat1,double lng1,double lat2,double lng2)
    {
        double radLat1 = ToRadians(lat1);
        double radLat2 = ToRadians(lat2);
        double a = radLat1 - radLat2;
        double b = ToRadians(lng1) - ToRadians(lng2);

        double result = 2 * System.Math.Asin(
            System.Math.Sqrt(
                System.Math.Pow(System.Math.Sin(a / 2), 2) + 
                System.Math.Cos(radLat1) * System.Math.Cos(radLat2) * System.Math.Pow(System.Math.Sin(b / 2), 2)));
        result = result * EARTH_RADIUS;
        // Rounds to four decimal places, that is, tenths of a metre.
        result = System.Math.Round(result * 10000.0) / 10000.0;
        return result;
    }

    private const double EARTH_RADIUS = 6378.137;

    /// <summary>
    /// An instance method, unlike the rest of the class. It returns true when any character's code
    /// is above 128. "abc" gives false, "a中" gives true, and character 128 itself does not count.
    /// </summary>
    public bool IsChina(string CString)
    {
        bool hasChinese = false;
        for (int i = 0; i < CString.Length; i++)
        {
            if (System.Convert.ToInt32(System.Convert.ToChar(CString.Substring(i, 1))) > System.Convert.ToInt32(System.Convert.ToChar(128)))
            {
                hasChinese = true;
            }
        }
        return hasChinese;
    }

    public static Vector3 WidgetSize(Transform target)
    {
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(target);
        return b.size;
    }

    public static void ObjectShow(GameObject root, bool Showing)
    {
        // Hiding moves the root off to ScreenRight and leaves it active. Showing returns it to
        // local origin.
        if (!Showing) root.transform.localPosition = ScreenRight;
        else { root.transform.localPosition = Vector3.zero; }
    }

    //角色系统
    public static int GetRoleType(string role)
    {
        // Walks the groups in roleTypeList order and returns the group index of the first entry
        // whose data contains the role, or is contained in it. The match is case-sensitive.
        // Returns 1 when nothing matches. Every listed index must be a key in roleDic, or the
        // lookup throws.
        for (int i = 0; i < roleTypeList.Count; i++)
        {
            int index = roleTypeList[i].index;
            for (int j = 0; j < roleDic[index].Count; j++)
            {
                if (roleDic[index][j].data.Contains(role) || role.Contains(roleDic[index][j].data))
                {
                    return index;
                }
            }
        }
        
        return 1;
    }

    public static int GetRoleID(string role)
    {
        // A null or empty role maps straight to 1.
        if (string.IsNullOrEmpty(role))
        {
            return 1;
        }

        for (int i = 0; i < roleTypeList.Count; i++)
        {
            int index = roleTypeList[i].index;
            for (int j = 0; j < roleDic[index].Count; j++)
            {
                // Both sides are upper-cased, so unlike GetRoleType this match ignores case. For
                // example, "abc" matches an entry "ABCD".
                role = role.ToUpper();
                string str = roleDic[index][j].data.ToUpper();
                if (str.Contains(role)
                    || role.Contains(str))
                {
                    // Returns the matched entry's own index, not the index of the group that holds
                    // it.
                    return roleDic[index][j].index;
                }
            }
        }
        return 1;
    }

    public static string RoleFliter(string role)
    {
        // First finds the group, case-sensitively, through GetRoleType. It then searches only that
        // group, ignoring case, and returns the entry's data in its stored case.
        int roleType = GetRoleType(role);
        string result =string.Empty;
        for (int i=0;i< roleDic[roleType].Count; i++)
        {
            role = role.ToUpper();
            result = roleDic[roleType][i].data.ToUpper();
            if (result.Contains(role)
                || role.Contains(result))
            {
                return roleDic[roleType][i].data;
            }
        }
        
        // The fallback is the first entry of group 1, so roleDic must hold key 1 with at least one
        // entry.
        return roleDic[1][0].data;
    }

    /// <summary>
    /// Copies field by field into the existing target. Fields not listed, such as coordinate and
    /// province, keep their old values.
    /// </summary>
    public static void SetUserInfo(ref UserInfo target, UserInfo user)
    {
        target.ID = user.ID;
        target.nameModify = user.nameModify;
        target.face = user.face;
        target.name = user.name;
        target.grade = user.grade;
        target.career = user.career;
        target.declare = user.declare;
        target.BP = user.BP;
        target.ATK = user.ATK;
        target.HP = user.HP;
        target.mobile = user.mobile;
        target.gender = user.gender;
        target.extra = user.extra;
    }
    
    public static void SetUserConnect(ref UserConnect target, UserConnect user)
    {
        target.ID = user.ID;
        target.Name = user.Name;
        target.Password = user.Password;
        target.Mobile = user.Mobile;
    }

    public static void SetUserAuth(ref UserAuth target, UserAuth user)
    {
        target.userAuthID = user.userAuthID;
        target.name = user.name;
        target.role = user.role;
        target.token = user.token;
    }

    /// <summary>
    /// The callback is kept in a static field, so a second call before the chain finishes replaces
    /// the first callback. The steps run in order: user config, city list, message data, login,
    /// LoadOver.
    /// </summary>
    public static void LoadLocalPre(System.Action<object> callback)
    {
        LoadPreOver = callback;
        LoadingManager.LoadUserConfig(LoadCity);
    }

    private static void LoadCity(int code)
    {
        // The result code from the previous step is ignored, so the chain continues even after a
        // failed load.
        LoadingManager.LoadCityList(LoadMessage);
    }

    private static void LoadMessage(int code)
    {
        LoadingManager.LoadMessageData(ConnectServer, string.Empty, EInfoType.MessageBill);
    }

    private static void ConnectServer(int code)
    {
        // loginType 0 uses the plain server login, and 6 and 1 each fetch the user from a
        // different third-party platform first. Any other value skips login and goes straight to
        // LoadOver.
        if (config.loginType == 0)
        {
            LoadingManager.LoginServer(LoadOver);
        }
        else if(config.loginType == 6)
        {
            ShareSDKApi.Singleton().GetUserInfo(GetUserInfoByThird, cn.sharesdk.unity3d.PlatformType.QZone);
        }
        else if (config.loginType == 1)
        {
            ShareSDKApi.Singleton().GetUserInfo(GetUserInfoByThird, cn.sharesdk.unity3d.PlatformType.SinaWeibo);
        }
        else
        {
            Debuger.LogWarning("Connect Server Fail....");
            LoadOver(0);
        }
    }
    
    private static void GetUserInfoByThird(object obj)
    {
        // With no third-party result, it falls back to the plain server login. Otherwise the
        // result must be a NetShortData, or the cast throws.
        if (obj != null)
        {
            NetShortData data = (NetShortData)obj;
            LoadingManager.LoginServerThird(LoadOver, data.type, data.data);
        }
        else
        {
            LoadingManager.LoginServer(LoadOver);
        }
    }

    private static System.Action<object> LoadPreOver;
    /// <summary>
    /// Final step of the chain. It marks startup done, then calls the stored callback with null.
    /// </summary>
    private static void LoadOver(int code)
    {
        initFirst = false;
        if (LoadPreOver != null)
        {
            LoadPreOver(null);
        }

        // Logging is switched off for any user ID above 60.
        if (userInfo.ID > 60)
        {
            Debuger.EnableLog = false;
        }

        TaoBaoOpenIM.Singleton().Login();

		fliterProvince = SoftString.DefaultAddress.SiChuan;
        // The user's province is used unless it is empty or equals the generic default province.
        if (!string.IsNullOrEmpty(userInfo.province) && !userInfo.province.Equals(SoftString.DefaultAddress.Province))
        {
            fliterProvince = userInfo.province;
        }
    }
    #region Tool Function
    public static void RunNull()
    {

    }

    public static void InputFormat(UIInput inputUI, string text, string defaultText, bool selectAll, System.Action submit = null, System.Action change = null)
    {
        // Each call registers its own wrappers on the onChange and onSubmit lists. The wrappers
        // check for null, so either action may be left out.
        inputUI.value = text;
        inputUI.defaultText = defaultText;
        inputUI.selectAllTextOnFocus = selectAll;
        EventDelegate.Add(inputUI.onChange, delegate()
        {
            if (change != null)
            {
                change();
            }
        });
        EventDelegate.Add(inputUI.onSubmit, delegate()
        {
            if (submit != null)
            {
                submit();
            }
        });
    }
    #endregion

}
