/*
 * Holds the app's display text as public static fields: UI labels, prompts, error messages and
 * String.Format templates, grouped into nested classes by screen. Several arrays are read by
 * index, so their order is part of the contract, and some run parallel to others of equal length.
 * Every field is static and writable, so a change is seen by every reader, and static initializers
 * run top to bottom, which the button arrays depend on.
 */
using UnityEngine;

public class SoftString
{
	public static string Nothing = "无";
	
	/// <summary>
	/// Index 0 is a "null" placeholder, so the three real notice kinds sit at 1 to 3.
	/// </summary>
	public static string[] NoticeInfo = {"null", "版本更新", "小贴士", "提示" };
	
	/// <summary>
	/// Template with one argument, filled by String.Format.
	/// </summary>
	public static string FormatFoucs  = "关注:{0}";
	public static string Comic = "展会";
	public static string Club  = "社团";
	public static string Distance = "距离";
	public static string Liveness = "活跃度";
	public static string Level = "等级";
	/// <summary>
	/// Runs parallel to Gender: the same index, 0 to 2, picks a sprite name and its label.
	/// </summary>
	public static string[] GenderSprite  = { "gender_3" ,"gender_1" , "gender_2" };
	public static string[] Gender   = { "秀吉" ,"基佬", "百合"};
	//退出
	public static string QuitRequest = "再次点击,退出软件";
	public static string QuitTitle   = "是否要退出?";
	public static string QuitOK    = "确定";
	public static string QuitCancel = "取消";
	//登录
	public static string LinkStringLogin = "登陆";
	public static string LinkStringRegister = "注册";
	
    /// <summary>
    /// One-element arrays, so only index 0 is valid.
    /// </summary>
    public static string[] LinkStringPublishType ={
		"选择活动类型:"
	};
    public static string[] LinkStringPublishDetail  ={
		"活动发布"
	};
	
	#region PlayerProperty
	//游客信息
	public static string GuestFace  = string.Empty;
	/// <summary>
	/// Guest profile defaults; the face path above is empty.
	/// </summary>
	public static string GuestName  = "guest";
	public static string GuestGrage = "初心者";
	public static string GuestCareer= "酱油侠";
	public static string GuestDeclare = "这个人很懒，什么都没有留下。";
	public static string MasterFace  = string.Empty;
	public static string MasterName  = "elmenex";
	public static string MasterGrage = "殿堂武士";
	public static string MasterCareer= "无";
	public static string MasterDeclare = "制裁一切的卡米sama。";
	#endregion
	
	//post
	public static string PostOK   = "操作成功.";
	public static string CodeError= "验证码错误.";
	public static string CodeNull = "验证码不正确.";
	public static string PasswordNull = "密码不正确.";
	public static string MobileNull = "手机号码不正确.";
	public static string CodeReceive = "你收到个狂霸酷叼拽的验证码,请安心食用:";
	public static string GuestLogin = "请先登录你的账户";
	public static string DevelopIng = "敬请期待...";
	public static string AskCheck = "是否通过审核??";
	public static string AskUnlike = "是否取消关注??";
	public static string AskClubExit = "是否退出??";
	public static string AskDel = "是否删除??";
	public static string AskURL = "是否打开以下链接？";
	
	public static string PassOrReject  ="是否通过?";
	public static string SummonFail = "施法材料不足  请等下一个版本~";
	
	public static string Advise = "请联系:\n官方微博:睡熊动漫 \n Comipaw交流群:100000001" ;
	
	/// <summary>
	/// Indexed by result code, with the trailing comments giving each index: 0 is a connection
	/// failure and 1 success. The last entry, index 27, has no number comment, and an index past 27
	/// is out of range.
	/// </summary>
	public static string[] NetError = {
		"链接服务器失败,请确认网络正常.",			//0
		"操作成功.",	//1
		"账号或密码错误.",	//2
		"出现敏感词.",	//3
		"添加活动失败.",	//4
		"用户注册失败.",	//5
		"已注册用户.",	//6
		"用户信息更新失败",	//7
		"社团查询失败",	//8
		"社团添加失败",	//9
		"社团动态添加失败",	//10
		"用户加入社团失败",	//11
		"社团公告板信息添加失败",	//12
		"社团公告板信息查询失败",	//13
		"社团申请消息添加失败",	//14
		"社团申请被拒绝",	//15
		"用户关注活动信息失败",	//16
		"用户名修改失败",	//17
		"活动名称重复",	//18
		"已关注该信息",	//19
		"鉴权失败",	//20
		"账号已在其他地方登陆,请重新登陆" ,//21
		"地址无法查找" ,//22
		"加入申请审核中" ,//23
		"删除内容失败" ,//24
		"商品操作权限错误" ,//25
		"已申请,请等待管理员回复" ,//26
		"错误已达零界状态"
	};
	
	/// <summary>
	/// Index 0 is a "Null" placeholder, and the last entry at index 4 repeats NetError's final
	/// message.
	/// </summary>
	public static string[] LocalTips = { "Null" ,
		"内容不能为空." ,
		"先关注展会,才能发言哦~" ,
		"先加入社团,才能发言哦~",
		"错误已达零界状态",
		};
	public static string Billboard = "公告板";
	
	/// <summary>
	/// Two states: index 0 certified, index 1 not.
	/// </summary>
	public static string[] AssociationState = { "已认证" , "未认证" };
	
	/// <summary>
	/// Needs five arguments; String.Format throws FormatException when given fewer.
	/// </summary>
	public static string FormatAssociationTag = "社团TAG ： {0} {1} {2} {3} {4}";
	public static string FormatAssociationInfo = "宣言：{0} \n简介：{1}";
	/// <summary>
	/// Three arguments, leader, deputy and department head, with two line breaks before the third.
	/// </summary>
	public static string FormatAssociationOfficial = "团长  ： {0}  副团长   : {1}\n\n部长 ： {2}";
	public static string FormatAssociationNew = "{0}  :  {1}";
	
	public static string FormatUserName = "名称: {0}";
	public static string FormatUserGrade = "位阶: {0}";
	public static string FormatUserCareer = "职业: {0}";
	public static string FormatUserDeclare = "宣言: {0}";
	
	/// <summary>
	/// Formats to its single argument alone.
	/// </summary>
	public static string FormatComicHost    = "{0}";
	public static string FormatAssociationMaster = "团长:{0}";
	public static string FormatComicTag = " T A G  :  {0}";
	public static string FormatClipboard = "已复制到剪贴板:\n {0}";
	/// <summary>
	/// Underscore run used where a tag is empty.
	/// </summary>
	public static string DefaultTag = "____________";
	
	//测试用联系方式
	public static string TestContact = "[QQ]124124[-][微博]===[-][Q群]+++[-][邮箱]2[-][电话] [-]";

	/// <summary>
	/// The order gives each contact type its index, seven in all.
	/// </summary>
	public static string[] OrderContact = {"预售票", "微博", "QQ", "邮箱", "网址", "电话", "Q群"};
	
	/// <summary>
	/// Index 0 is the selection prompt, real types run 1 to 8, and "End" sits at 9.
	/// </summary>
	public static string[] OrderComicType = {"点击选择活动类型",
		 "Comic" ,
		"Cosplay" ,
		"茶会",
		"舞蹈" , 
		"Vocal" ,
		"绘画" ,
		"游戏" ,
		"其他" ,
		"End" , 
	};
		
	public static string FocusRepeat = "已关注";
	public static string FocusCannelRepeat = "已取消关注";
	public static string ClubQuitOK = "成功退出社团";

	public static string ReplyOK = "回复成功";
	
	/// <summary>
	/// Ten kinds with index 0 empty; MessageColor below has ten entries in the same order.
	/// </summary>
	public static string[] MessageKind = {string.Empty, "会话","展会","社团","文章","商品","展板","社板","申请","系统"};
	/// <summary>
	/// Index 0 is white; kinds 1 to 4 share one tint, 5 to 7 another, 8 has its own and 9 is grey,
	/// all fully opaque.
	/// </summary>
	public static Color[] MessageColor = {
		new Color(1.000f,1.000f,1.000f,1.000f)  ,
		new Color(0.54901963f,0.9372549f,0.9137255f,1.000f) ,  
		new Color(0.54901963f,0.9372549f,0.9137255f,1.000f) ,  
		new Color(0.54901963f,0.9372549f,0.9137255f,1.000f) ,  
		new Color(0.54901963f,0.9372549f,0.9137255f,1.000f) ,  
		new Color(0.5019608f,0.78431374f,0.49411765f,1.000f) ,  
		new Color(0.5019608f,0.78431374f,0.49411765f,1.000f) , 
		new Color(0.5019608f,0.78431374f,0.49411765f,1.000f) , 
		new Color(0.65882355f,0.3137255f,0.49019608f,1.000f) , 
		new Color(0.48235294f,0.48235294f,0.48235294f,1.000f) , 

	};
	
	public static string ErrorContact = "联系类型不正确" ; 
	
	public static string SelectorLink = "点击选择";
	#region
	/// <summary>
	/// Unit suffixes for building day and month text.
	/// </summary>
	public class DefaultDate
	{
		public static string Days = "天";
		public static string Month = "月";
		public static string Day  = "日";
	}
	
	/// <summary>
	/// Label sets for a four-slot button bar: each plam array has four entries, and Null or Share,
	/// both empty strings, leave a slot without text.
	/// </summary>
	public class plamButton
	{
		
		public static string Null = string.Empty ;
		public static string Create = "创建";

		public static string Home     = "导航";
		public static string UserList = "我的";
		public static string AllList  = "所有";
		public static string Talk = "群聊";
		public static string Join = "加入";
		public static string  Quit= "退出";
		public static string Like = "关注";
		public static string UnLike = "无视";
		public static string Share  = string.Empty;
		public static string Modify = "修改";
		public static string Post  = "发布";
		public static string Member = "交友";
		public static string Add    = "添加";
		public static string Del    = "删除";

		public static string Billboard = "公告";
		public static string Black  = "黑市";
		public static string White  = "白市";
		public static string Date   = "约";
		public static string UnDate = "不约";
		public static string Buy    = "购买";
		public static string Report = "举报";
		public static string Check  = "审核";
		public static string Authority = "权限";
		
		public static string Summon = "召唤";
		
		/// <summary>
		/// These arrays copy label values when the static initializer runs. They are declared after
		/// the strings they use; moving one above them would store null, and reassigning a label
		/// later leaves built arrays unchanged.
		/// </summary>
		public static string[] plamComic = { Summon, AllList , Create, Home};
		public static string[] plamComic1 = { Summon, UserList , Create, Home};
		
		public static string[] plamClub	 = {  Summon, AllList , Create, Home};
		public static string[] plamClub1 = { Summon, UserList , Create, Home};
		
		/// <summary>
		/// Paired variants differ in the second slot: the plain one offers the action, the one
		/// ending in 1 its reverse, and Master leaves the slot empty.
		/// </summary>
		public static string[] plamComicUser = {   Talk, Like, Null, Share};
		public static string[] plamComicUser1 = {  Talk, UnLike, Null, Share};
		public static string[] plamComicMaster = {   Talk, Null, Null, Share};
		
		public static string[] plamClubUser  = {  Talk  , Join, Null, White	};
		public static string[] plamClubUser1 = {	Talk   , Quit, Null, White};
		public static string[] plamClubMaster= {    Talk  , Null, Null, White};
		
		public static string[] plamFoucsMember = { Like,Null,Null,Null};
		public static string[] plamJoinMember   = { Join,Null,Null,Null};
		
		public static string[] plamDateMember = { Date,Null,Null,Null};
		public static string[] plamUnDateMember = { UnDate,Null,Null,Null};

		public static string[] plamBillboard  = { Post, Null, Null, Null};
		/// <summary>
		/// The first slot holds a single space, not Null, so it is not an empty string.
		/// </summary>
		public static string[] plamImageView  = {" ", Add, Null    , Del};
		public static string[] plamMarketWhite  = { Post, Null, Null, Null};
		public static string[] plamMarketBlack  = { Null, Null, Null, Null};
		public static string[] plamGoodsInfo  = { Null, Null, Null, Null};
		public static string[] plamNull  = { Null, Null, Null, Null};
		public static string[] plamPost  = { Post, Null, Null, Null};
		public static string[] plamEditor  = { Modify, Null, Null, Del};
		public static string[] plamMasterEditor  = { Modify,Authority, Null, Del};
		public static string[] plamCheckEditor  = { Modify,Check, Null, Del};
		/// <summary>
		/// Only the first slot has text.
		/// </summary>
		public static string[] plamSummon  = { Summon, Null, Null, Null};
	}
	
	public class DefaultTips
	{
		public static string OK = "是";
		public static string Cancel = "否";
		public static string Update = "更新";
		public static string Detail = "详情";
		public static string Go = "路过";
	}

	public class DefaultMessage
	{
		public static string View = "信息浏览";
		public static string Post = "发布信息";

		public static string PostNoticeTitle = "发布新内容" ;
		public static string PostTitle     = "点击编辑标题";
		public static string PostContent   = "点击编辑内容";
		
		public static string PostTitleError   = "请输入标题" ;
		public static string PostContentError = "请输入内容";
		public static string TitleTooShort  = "发布失败:标题字数不足.";
		public static string ContentTooShort= "发布失败:内容字数不足.";
		
		public static string ChatTitle = "说些什么...";
		/// <summary>
		/// One argument, the subject's name.
		/// </summary>
		public static string ChatPostBar= "{0} 的相关留言";
		
		public static string ChatTopic  ="与{0}的对话   " ;
		public static string Chat = "回复{0}的话题 ";
		public static string ReplyChat= "{0}: ";
		/// <summary>
		/// Two arguments: the replier, then the one replied to.
		/// </summary>
		public static string ReplyChatReply = "{0} 回复 {1}: " ;
		public static string Meeting = "{0} 的会议 ";
		public static string Notice   = "{0} 公告板   " ;
		
		/// <summary>
		/// Two arguments: the applicant, then what is applied to.
		/// </summary>
		public static string Join = "{0} 申请加入 {1}";
		public static string JoinReply = "来自 {0} 的申请结果 ";
		public static string Reply = "回复:";
	}

	public class DefaultClub
	{
		/// <summary>
		/// Four list labels in fixed order.
		/// </summary>
		public static string[] ListLabel={"热点推荐" , "最新动态","关注社团","社团列表"};
		
		public static string ClubEditor = "社团属性";
		public static string  Name = "请输入社团名称";
		
		public static string Area    = "填写社团活动范围";
		public static string Address = "填写社团所在位置";

		public static string Declare = "填写社团宣言,大于8字";
		public static string Introduction = "填写社团简介";
		//社团类型
		public static string [] KindDetail = {"校园社团" ,"一般社团" ,"店家","动漫组织"};
		/// <summary>
		/// Short forms in the same order as KindDetail, four each.
		/// </summary>
		public static string [] Kinds = {"校园社" ,"同好会" ,"店家","组织"};
		
		public static string ErrorNameNull = "发布失败:请填写社团名称.";
		public static string ErrorDeclareNull = "发布失败:请填写社团宣言.";
		public static string ErrorDeclareShort= "发布失败:宣言不足8字.";
		
		public static string  Province = "选择省份";
		public static string  City = "选择城市";
		
		public static string ConversationNull = "聊天室ID获取失败";
		
	}
	
	public class DefaultComic
	{
		public static string[] ListLabel={"热点推荐" , "最新动态","关注展会","展会列表"};
		
		public static string ComicEditor = "活动属性";
		
		/// <summary>
		/// Five stage labels ordered from recruiting to finished, each led by a text emoticon.
		/// </summary>
		public static string[] state ={
			">ω<σ 招募中",
			"(´•ω•`)つ 安利中",
			"(≧∀≦)ゞ不知道",
			"(<ゝω•) 进行中",
			"_(:3」∠)_完结啦"
		} ;
		
		public static string  Name = "请输入活动名称";
		
		public static string  TimeStart = "开始时间";
		public static string  TimeEnd    = "结束时间";
		/// <summary>
		/// Placeholder date with month and day left unfilled.
		/// </summary>
		public static string  TimeNull     = "2014.xx.xx";
		/// <summary>
		/// Two arguments: a start text and a day count.
		/// </summary>
		public static string TimeLoop        = "{0} 持续{1}天" ;
		
		public static string  Province = "选择省份";
		public static string  City = "选择城市";
		public static string  Address = "请输入详细地址";
			
		public static string MainContactTitle = "主要联系方式";
		public static string  MainContactInfo = "...";
		public static string Introduction = "简介内容";
		public static string Recruit      = "招募信息";
		
		public static string ErrorNameNull = "发布失败:请填写展会名称.";
		public static string ErrorInfoNull = "发布失败:简介不足8字.";
		
		public static string SignTicket    = "门票售卖中...";
		public static string SignNull = "什么也没发现";
		public static string Tickets    = "门票售卖中...";
		public static string TicketsOver    = "暂时没有售票哦";
		
		public static string ConversationNull = "聊天室ID获取失败";
	}
	
	public class DefaultEx
	{
		public static string FormatRole = "当前职业:{0}·{1}";
		/// <summary>
		/// FlagRole through FlagGender are plain ASCII identifiers rather than display text.
		/// </summary>
		public static string FlagRole = "role";
		public static string FlagLevel = "roleLevel";
		
		public static string FlagYue  = "comicYue";
		public static string FlagDate = "date";
		
		public static string FlagFloor ="floor";
		public static string FlagGender  = "gender";
		
		public static string Test = "欢乐多";
		public static string Role = "小伙伴";
		public static string RoleLevel = "初心者";
		public static string Yue = "飒爽登场 ~Kira☆~ (<ゝω·)";		
		/// <summary>
		/// One argument, the floor number.
		/// </summary>
		public static string Floor = "{0}楼";
	}
	
	public class DefaultView
	{
		public static string ImageInfo = "展板图片预览" ;
		public static string ImageList = "展板图片列表" ;
	}
	
	public class DefaultAddress
	{
		public static string Other = "其他" ;
		public static string Province = "选择省份";
		public static string City = "选择城市";
		public static string IgnoreCity ="选择";
		public static string China = "全国";
		public static string SiChuan = "四川省";
		public static string ChengDu = "成都市";
		public static string test = "北京";
		public static string Sheng = "省";
	}
	
	public class DefaultMarket
	{
		public static string HeadLine = "市场浏览"	;
		/// <summary>
		/// NGUI label markup: a bracketed value opens a color and [-] restores the previous one, so
		/// {0} lands in the color tag, {1} is the colored text and {2} follows uncolored.
		/// </summary>
		public static string Description = "[{0}]{1}[-]{2}"	;
		public static string Address = "※{0}"	;
		public static string Price = "￥{0}" ;
		/// <summary>
		/// Each line break adds two more spaces of indent, so the characters step diagonally when
		/// shown.
		/// </summary>
		public static string Checking = "审\n  核\n    中\n      ..." ;
		public static string Reject   = "未\n  通\n    过\n      ..." ;
		public static string Obsolete = "已\n  过\n    期\n      ..." ;
	}
	
	public class DefaultGoods
	{
		public static string HeadLine = "商品信息" ;
		public static string Kind = "类别:{0}" ;
		/// <summary>
		/// Index 0 is empty, so the four kinds sit at 1 to 4; DefaultGoodsEditor.Kind_selector has
		/// the same layout with longer wording.
		/// </summary>
		public static string[] Kind_selector = {string.Empty, "物品", "服务", "店惠", "其他"	};
		
		public static string Price = "￥{0}" ;
		
		public static string Contact = "{0} : {1}";
	}
	
	public class DefaultGoodsEditor
	{
		public static string  HeadLine = "商品修改";
		public static string  Title = "标题:{0}";
		public static string  Title_default = "一句话描述";
		
		public static string  Kind = "类别:{0}";
		public static string[]  Kind_selector = {string.Empty,  "物品道具", "服务接单", "店铺优惠", "其他"};
		
		public static string  Price = "价格:{0}";
		
		public static string  Describe = "详细: {0}";
		public static string  Describe_default = "填写商品具体信息";
		/// <summary>
		/// Two arguments, a contact type and its value, the same template as DefaultGoods.Contact.
		/// </summary>
		public static string Contact = "{0} : {1}";
		
		public static string ErrorTitle = "提交失败:请填写标题." ;
		public static string ErrorDescribe = "提交失败:请填写商品简介." ; 
		
	}
	
	public class DefaultUserEdit
	{
		public static string  HeadLine = "修改用户信息";
	}
	#endregion
}
