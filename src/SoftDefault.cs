/*
 * Holds fallback textures and placeholder records in static fields, all filled by Init. Init loads
 * eleven textures from Resources and then builds one object for each default field through the
 * private Make methods. The Get methods only return the loaded textures, so they return null until
 * Init has run. The user comic and user club defaults are built by calling the plain comic and
 * club makers and then overriding a few fields, so a change to a base maker carries over to them.
 * Each default is one shared instance, so a caller that edits it changes it for every reader.
 */
using UnityEngine;

public class SoftDefault
{
	/// <summary>
	/// Set to true at the very start of Init, before any texture or record is built, so it is
	/// already true even if a later step throws.
	/// </summary>
	public static bool inited = false;
	public static UserConnect defaultConnect;
	public static UserAuth defaultAuth;
	public static UserInfo defaultUser;
	public static RoleInfo defaultRole;
	public static ComicData defaultComic;
	public static ComicData defaultUserComic;
	public static AssociationData defaultClub;
	public static AssociationData defaultUserClub;
	public static GoodsData defaultGoods;
	public static MessageData defaultMessage;
	public static MessageData sysMessage;
	public static AlbumData defaultAlbum;
	public static long conversationID = 1634469094;
	private static Texture defaultComicImage;
	private static Texture defaultComicPoster;
	private static Texture defaultGuestFace;
	private static Texture defaultFace;
	private static Texture defaultClubImage;
	private static Texture defaultBoard;
	private static Texture defaultBlack;
	private static Texture defaultWhite;
	private static Texture defaultGoodsImage;
	private static Texture defaultThumb;
	private static Texture defaultLock;

	public static Texture GetBoard()
	{
		return defaultBoard;
	}

	public static Texture GetComicImage()
	{
		return defaultComicImage;
	}

	public static Texture GetComicPoster()
	{
		return defaultComicPoster;
	}

	public static Texture GetClubImage()
	{
		return defaultClubImage;
	}

	public static Texture GetGoodsImage()
	{
		return defaultGoodsImage;
	}

	public static Texture GetGuestFace()
	{
		return defaultGuestFace;
	}

	public static Texture GetDefaultFace()
	{
		return defaultFace;
	}

	public static Texture GetThumb()
	{
		return defaultThumb;
	}

	public static Texture GetBlack()
	{
		return defaultBlack;
	}

	public static Texture GetWhite()
	{
		return defaultWhite;
	}

	public static Texture GetLock()
	{
		return defaultLock;
	}

	/// <summary>
	/// Must run before any getter or default field is read. Calling it again reloads every texture
	/// and replaces every default with a new object. The "as Texture" casts leave a field null when
	/// the asset is absent or is not a texture, and nothing here checks for that.
	/// </summary>
	public static void Init()
	{
		inited = true;
		defaultBoard = Resources.Load("Arts/board") as Texture;
		defaultComicImage = Resources.Load("Arts/Comic/comicImage") as Texture;
		defaultComicPoster = Resources.Load("Arts/Comic/comicPoster") as Texture;
		defaultClubImage = Resources.Load("Arts/Club/clubImage") as Texture;
		defaultGoodsImage = Resources.Load("Arts/Goods/goodsImage") as Texture;
		defaultGuestFace = Resources.Load("Arts/Face/null") as Texture;
		defaultFace = Resources.Load("Arts/Face/default") as Texture;
		defaultThumb = Resources.Load("Arts/thumb") as Texture;
		defaultBlack = Resources.Load("Arts/black") as Texture;
		defaultWhite = Resources.Load("Arts/white") as Texture;
		defaultLock = Resources.Load("Arts/lock") as Texture;
		// The records below do not reference the loaded textures. Their picture fields, such as
		// cover, poster, face and image, hold the four-letter text "null" rather than a null
		// reference.
		defaultConnect = MakeDefaultConnect();
		defaultAuth = MakeDefaultAuth();
		defaultUser = MakeDefaultUser();
		defaultRole = MakeDefaultRole();
		defaultComic = MakeDefaultComic();
		defaultUserComic = MakeDefaultUserComic();
		defaultClub = MakeDefaultClub();
		defaultUserClub = MakeDefaultUserClub();
		defaultGoods = MakeDefaultGoods();
		defaultMessage = MakeDefaultMessage();
		sysMessage = MakeSysMessage();
		defaultAlbum = MakeAlbumData();
	}

	private static UserConnect MakeDefaultConnect()
	{
		// Guest connection with an empty ID, while Password and Mobile are a single space rather
		// than empty.
		UserConnect temp = new UserConnect()
        {
			ID = string.Empty,
            Name = "guest",
            Password = " ",
            Mobile = " "};
		return temp;
	}

	private static UserAuth MakeDefaultAuth()
	{
		UserAuth temp = new UserAuth();
		temp.userAuthID=0;
		temp.name = "guest";
		temp.role = " ";
		temp.token = string.Empty;
		return temp;
	}

	private static UserInfo MakeDefaultUser()
	{
		// Guest profile with ID 0. SoftGlobal.IsComicMember and IsClubMember return false for a
		// user ID of 0, so this user belongs to nothing.
		UserInfo temp = new UserInfo();
		temp.ID = 0;
		temp.nameModify = 0;
		temp.face = " ";
		temp.name = "guest";
		temp.grade = "战五渣";
		temp.career = "酱油侠";
		temp.declare = "这个人很懒，什么都没有留下。";
		temp.BP = 5;
		temp.ATK = 5;
		temp.HP = 100;
		temp.mobile = string.Empty;
		// -1,-1 is the same starting value SoftGlobal.locationCoordinate holds.
		temp.coordinate = new float[2]{-1,-1};
		return temp;
	}

	private static RoleInfo MakeDefaultRole()
	{
		RoleInfo temp = new RoleInfo();
		temp.userID = 0;
		temp.userName = "guest";
		temp.roleID = 0;
		temp.roleName = string.Empty;
		temp.roleType = 0;
		temp.roleTypeName = string.Empty;
		temp.roleLevel = 0;
		temp.levelName = string.Empty;
		temp.roleATK = 0;
		temp.roleHP = 0;
		temp.roleBP = 0;
		temp.experience = 0;
		temp.extraNum = string.Empty;
		temp.extraString = string.Empty;
		return temp;
	}

	private static ComicData MakeDefaultComic()
	{
		// Comic placeholder with ID 0, status 1 and type 1. Its intro is a verbatim string, so the
		// line breaks inside it are part of the value.
		ComicData temp = new ComicData();
		temp.ID = 0;
		temp.status = 1;
		temp.type = 1;
		temp.province = "斯密码撒~";
		temp.city = string.Empty;
		temp.location = " 没有找到本地的活动";
		temp.name = "向导君，点我咯~(●'◡'●)ﾉ";
		temp.cover = "null";
        temp.poster = "null";
		temp.endDate = string.Empty;
		temp.startDate = string.Empty;
		temp.hosterName = "无";
		temp.intro = @"果咩呢┑(￣Д ￣)┍，贵省份还没有活动登陆在漫掌之中哦~你可以：
1：创建一个活动，这样贵省的用户就可以第一眼看到你的活动了，活动可以是各种类型哦，招募类的也可以哦，快找一群小伙伴干一票大事吧~(*￣(エ)￣) ~
<(▰˘◡˘▰)>点击熊掌 创建按钮，创建属于你自己的活动~
2：看看其他省份有哪些动漫活动哦(/▽＼) ，推荐 上海，广州，四川，这几个是动漫活动最活跃的区域哟~
<(▰˘◡˘▰)>点击熊掌 导航按钮，选择跨省去看别地的活动~
3：也可以在个人中心 提交意见给弥熊君~
(=￣ω￣=)期待您的意见哦~

槑槑槑槑槑槑槑槑槑槑槑槑……";
		temp.contact = " ";
		temp.tag = string.Empty;
		temp.recruit = " ";
		temp.attention = 0;
		temp.coordinate = new double[2]{0,0};
		temp.distance = 0;
		return temp;
	}
	
	private static ComicData MakeDefaultUserComic()
	{
		// Starts from a full comic placeholder and changes only the ID, which becomes -2, and
		// three text fields. Cover, intro, coordinates and every other field stay as
		// MakeDefaultComic set them.
		ComicData temp = MakeDefaultComic();
		temp.ID = -2;
		temp.province = "关注展会";
		temp.location = "和小伙伴一起玩";
		temp.name = "还没有关注的展会";
		return temp;
	}

	private static AssociationData MakeDefaultClub()
	{
		// Club placeholder with ID 0, type 1 and authentication 1. Its intro is also a verbatim
		// string that keeps its line breaks.
		AssociationData temp = new AssociationData();
		temp.ID = 0;
		temp.type = 1;
		temp.province = string.Empty;
		temp.city = string.Empty;
		temp.location = string.Empty;
		temp.name = "向导君，点我咯~(●'◡'●)ﾉ";
		temp.face = "null";
		temp.area = "二次元";
		temp.creater = "小管家";
		temp.commander = " ";
		temp.assistant = " ";
		temp.minister = " ";
		temp.tag = string.Empty;
		temp.intro = @"果咩呢┑(￣Д ￣)┍，贵省份还没有社团登陆在漫掌之中哦~你可以：
1：创建一个社团，这样贵省的用户就可以第一眼看到你的社团了，你就是漫掌中贵省的第一大社了，快找一群小伙伴加入~(*￣(エ)￣) ~
<(▰˘◡˘▰)>点击熊掌 创建按钮，创建属于你自己的社团~
2：看看其他省份有哪些社团哟(/▽＼) ，推荐 四川，目前漫掌在四川试运营的说~
<(▰˘◡˘▰)>点击熊掌 导航按钮，选择跨省去看别地的活动~
3：也可以在个人中心 提交意见给弥熊君~
(=￣ω￣=)期待您的意见哦~

槑槑槑槑槑槑槑槑槑槑槑槑…… ";
		temp.contact = string.Empty;
		temp.declare = "斯密码撒~,没有找到本地的社团.";
		temp.memberNum = 0;
		temp.ATK = 0;
        temp.authentication = 1;
		// The list holds one default NewsData rather than being empty, so code that reads element
		// 0 finds an entry.
		temp.newsList = new NewsData[1]{new NewsData()};
		temp.coordinate = new double[2]{0,0};
		temp.distance = 0;
		return temp;
	}
	
	private static AssociationData MakeDefaultUserClub()
	{
		// Same pattern as the user comic: the club placeholder with ID set to -2 and only name and
		// declare replaced.
		AssociationData temp = MakeDefaultClub();
		temp.ID = -2;
		temp.name = "没有加入任何社团哦";
		temp.declare = "加入社团,与大家一起互动起来.";
		return temp;
	}

	private static GoodsData MakeDefaultGoods()
	{
		GoodsData temp = new GoodsData();
		temp.ID = 0;
		temp.type = EGoodsType.Server;
		temp.title = "商品使用说明";
		temp.image = "null";
		temp.address = "尽请期待";
		temp.price = string.Empty;
		temp.owner = "小管家";
		temp.time = string.Empty;
		// A verbatim string, so the leading spaces on each line and the line breaks stay in the
		// text.
		temp.describe =@"       整个市场招商中，小伙伴们赶紧登记你的商品吧~
       可以接单，可以卖二手，也可以给自家的店铺做小广告哦，只要是acgn相关的，我们都非常哒欢迎。
       为了用户的安全，所有交易品暂时需要以社团为基础提交，请到社团界面发布你的商品吧~";
		temp.contacts = " ";
		temp.status = EGoodsStatus.PASS;
		temp.hot = 0;
		return temp;
	}

	private static MessageData MakeDefaultMessage()
	{
		// Placeholder message of type NoticeComic. Its content string contains a "\n" escape, so
		// it shows as two lines.
		MessageData temp = new MessageData();
		temp.ID = 0;
		temp.topicID = 0;
		temp.replyID = 0;
		temp.type = EMessageType.NoticeComic;
		temp.title = "未收到信息";
		temp.image = "null";
		temp.content = "阿卡林~~~~~~~~~~~\n没有收到任何信息";
		temp.sender = "小管家";
		temp.receiver = string.Empty;
		temp.infoFrom = "二次元";
		temp.hotNum = 0;
		temp.extraNum = string.Empty;
		temp.extraStr = "[floor]0[-]";
		temp.time = "20xx-xx-xx";
		return temp;
	}

	private static MessageData MakeSysMessage()
	{
		// Only the fields set here differ from MessageData's defaults. Content, image, sender,
		// receiver and extraNum are left as the constructor gives them.
		MessageData temp = new MessageData();
		temp.ID = 0;
		temp.topicID = 0;
		temp.replyID = 0;
		temp.type = EMessageType.Sys;
		temp.time = "2000-00-00";
		temp.title = "系统信息";
		temp.hotNum = 0;
		temp.infoFrom = string.Empty;
		temp.extraStr = "[floor]0[-]";
		return temp;
	}

	private static AlbumData MakeAlbumData()
	{
		// An AlbumData with every field at its constructor default.
		AlbumData temp = new AlbumData();
		return temp;
	}
}
