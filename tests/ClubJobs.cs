using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

// The club jobs run from the start against the backend replacement; each test has a server of its own.
public class ClubJobs
{
	static int Club(ServerProcess s, string token, string name, int type, int atk, string contact = "[QQ]12345[-]") =>
		int.Parse(Regex.Match(s.Call("corporationAdd", "userToken", token, "corName", name, "corType", type, "corATK", atk, "corProvince", "四川省",
			"corCity", "成都市", "corDeclare", name + "的宣言八个字以上", "corIntro", "简介" + name, "corArea", "成都", "corTag", "动漫 游戏",
			"corContact", contact, "corCoordinate", "30.6,104.0"), "\"corID\":(\\d+)").Groups[1].Value);

	static string Clubs(ServerProcess s) => s.Call("corporationShowAll");

	// The screen from the nth "> show" up to the next command.
	static string Shown(string o, int n) => o.Split("> show")[n].Split("\n> ")[0];

	[Fact]
	public void CreateAClubFromThePaw()
	{
		using var s = new ServerProcess();
		s.Register("13600000001");
		string o = new AppRun(s).Run(AppRun.Login("13600000001") + "tap 2_Tab\ntap 创建\nwait 1\nshow\ntype Name 新星社\ntype Declare 六个字的宣言\ntap 发布\n"
			+ "type Declare 我们是最棒的动漫社团\ntype Type 店家\ntap Province\ntap 四川省\ntap City\ntap 成都市\ntype Address 春熙路1号\n"
			+ "picture " + ServerProcess.Png() + "\ntap Image\ntype ContactInfo0 12345\ntap 发布\nwait 2\nshow\n");
		Assert.Contains("[window] ClubPost", Shown(o, 1));
		Assert.Contains("[toast] " + SoftString.DefaultClub.ErrorDeclareShort, o);
		Assert.Contains("[toast] " + SoftString.NetError[1], o);
		Assert.Contains("Title: 新星社", Shown(o, 2));
		string club = Clubs(s);
		foreach (string v in new[] { "\"corName\":\"新星社\"", "\"corType\":2", "\"corProvince\":\"四川省\"", "\"corCity\":\"成都市\"", "\"corLocation\":\"春熙路1号\"", "\"corDeclare\":\"我们是最棒的动漫社团\"", "12345[-]" })
			Assert.Contains(v, club);
		Assert.Matches("\"corFace\":\"[^\"]+\\.png\"", club);
		Assert.Single(s.Log, l => l.Contains("/sns/corporationAdd"));
	}

	[Fact]
	public void BrowseTheClubList()
	{
		using var s = new ServerProcess();
		string a = s.Register("13600000002").Token, b = s.Register("13600000003").Token;
		Club(s, a, "校园甲", 0, 5);
		int joined = Club(s, a, "一般乙", 1, 50);
		Club(s, a, "店家丙", 2, 20);
		s.Call("userHobbyUpdate", "userToken", b, "hobbyType", 2, "hobbyID", joined, "infoStatus", 2);
		var app = new AppRun(s);
		// Pulling the list down reloads it: a club made meanwhile shows.
		string guest = app.Run("wait 4\ntap 2_Tab\nshow\n", l => l.StartsWith("  Title: 最新动态") && Club(s, a, "新开社", 1, 1) > 0
			? "pull Tip0\nwait 1\nshow\n" + AppRun.Login("13600000003").Substring(7) + "tap 2_Tab\nwait 1\nshow\nesc\nesc\n" : null);
		string o = app.Run("wait 4\ntap 2_Tab\nshow\ntap 所有\nshow\ntap 导航\ntap OnClubFliter3\nshow\ntap ChangeHot\nshow\n");
		Assert.Contains("Title: 热点推荐", Shown(guest, 1));
		foreach (string n in new[] { "校园甲", "一般乙", "店家丙" }) Assert.Contains("Title: " + n, Shown(guest, 1));
		Assert.DoesNotContain("新开社", Shown(guest, 1));
		Assert.Contains("Title: 新开社", Shown(guest, 2));
		Assert.Equal(new[] { "一般乙" }, Names(Shown(guest, 3)));
		Assert.Contains("Title: " + SoftString.DefaultClub.ListLabel[2], Shown(o, 1));
		Assert.Equal(new[] { "一般乙" }, Names(Shown(o, 1)));
		Assert.Contains("Tip0: 50\n  Tip1: 2\n  Tip2: >99km", Shown(o, 1));
		Assert.Contains("Title: 热点推荐", Shown(o, 2));
		Assert.Equal(new[] { "校园甲" }, Names(Shown(o, 3)));
		Assert.Equal(new[] { "一般乙", "店家丙", "校园甲", "新开社" }, Names(Shown(o, 4)));
	}

	[Fact]
	public void ViewAClub()
	{
		using var s = new ServerProcess();
		var (a, owner, _) = s.Register("13600000004");
		s.Register("13600000005");
		int id = Club(s, a, "视图社", 1, 77, "[JOIN]TRUE[-][QQ]12345[-][官网]http://club.example/[-]"); // the rows skip the JOIN entry
		Assert.Equal("1", s.Call("corporationImageAdd", "userToken", a, "corID", id, "corImagePath", File.ReadAllBytes(ServerProcess.Png())));
		s.Call("infoAdd", "userToken", a, "infoType", 1, "infoFrom", "视图社", "infoTitle", "欢迎新人", "infoContent", "大家好");
		string o = new AppRun(s).Run(AppRun.Login("13600000005") + "tap 2_Tab\ntap 所有\ntap 视图社\nwait 2\nshow\ntap 0_Row/1_Info\ntap 1_Row/2_Info\ntap 是\n"
			+ "tap 0_Thumb\nwait 1\nshow\nesc\nwait 1\ntap OnGetBillboard\nwait 1\nshow\nswipe 0\nwait 1\nshow\n");
		string info = Shown(o, 1);
		foreach (string v in new[] { "Title: 视图社", "Type: 一般社团", "Member: 1", "Battle: 77", "Area: 成都", "Address: 四川省成都市", "Tag: 动漫        游戏",
			"Declare: 视图社的宣言八个字以上", "Info: 简介视图社", "1_Info: 12345", "2_Info: http://club.example/" })
			Assert.Contains(v, info);
		Assert.Contains("[phone] clipboard: 12345", o);
		Assert.Contains("[tip] 提示: [0000ff]" + SoftString.AskURL, o);
		Assert.Contains("[phone] web view: http://club.example/", o);
		Assert.Contains("[window] ViewImage", Shown(o, 2));
		Assert.Contains(s.Log, l => l.Contains("/sns/corporationImageShowAll -> [{"));
		Assert.Contains("Title: 欢迎新人", Shown(o, 3));
		Assert.Contains("0_Item: " + owner, Shown(o, 4));
	}

	static int Members(ServerProcess s, int id) => int.Parse(Regex.Match(s.Call("corporationShowByCorID", "corID", id), "\"corMemberNum\":(\\d+)").Groups[1].Value);

	[Fact]
	public void EditAndDeleteYourOwnClub()
	{
		using var s = new ServerProcess();
		string t = s.Register("13600000006").Token;
		int id = Club(s, t, "改社", 3, 9, "[QQ]1[-][JOIN]TRUE[-]");
		Club(s, t, "旧社", 1, 1, "[QQ]1[-][微博]w[-][邮箱]e[-]");
		string edited = null;
		string o = new AppRun(s).Run(AppRun.Login("13600000006") + "tap 2_Tab\ntap 旧社\nwait 2\ntap Editor\nwait 1\nesc\nwait 1\nesc\nwait 1\ntap 改社\nwait 2\ntap Editor\nwait 1\nshow\ntype Declare 新的宣言足够八个字\ntap 修改\nwait 2\nshow\n",
			l => l.StartsWith("  Info: 新的宣言") && (edited = s.Call("corporationShowByCorID", "corID", id)) != null ? "tap 改社\nwait 2\nshow\ntap Editor\nwait 1\ntap 删除\ntap 是\nwait 2\nshow\n" : null);
		Assert.Contains("[window] ClubEditor", Shown(o, 1));
		Assert.Contains("Claw3Button: 删除", Shown(o, 1));
		Assert.Contains("Info: 新的宣言足够八个字", Shown(o, 2));
		// The edit keeps the type and the approval flag, and no contact of the club opened before.
		foreach (string v in new[] { "\"corDeclare\":\"新的宣言足够八个字\"", "\"corType\":3", "\"corContact\":\"[QQ]1[-][JOIN]TRUE[-]\"" })
			Assert.Contains(v, edited);
		Assert.Contains("[tip] 提示: " + SoftString.AskDel, o);
		Assert.Contains("Tag: 动漫", Shown(o, 3)); // the edit kept the tags
		Assert.DoesNotContain("改社", Shown(o, 4));
		Assert.Contains(s.Log, l => l.Contains("/sns/corporationDelete -> 1"));
		Assert.DoesNotContain("改社", Clubs(s));
	}

	[Fact]
	public void JoinQuitAndApproveAJoin()
	{
		using var s = new ServerProcess();
		string a = s.Register("13600000007").Token;
		int open = Club(s, a, "开放社", 1, 1), check = Club(s, a, "审核社", 1, 1, "[QQ]1[-][JOIN]TRUE[-]");
		s.Register("13600000008");
		int joined = 0;
		string o = new AppRun(s).Run(AppRun.Login("13600000008") + "tap 2_Tab\ntap 所有\ntap 开放社\nwait 2\ntap 加入\ntype Words 你好\ntap OnPostYue\nwait 1\n",
			l => { if (!l.StartsWith("[phone] join conversation")) return null; joined = Members(s, open); return "tap Back\nwait 1\ntap 开放社\nwait 2\ntap 退出\ntap 是\nwait 1\n"
				+ "tap Back\nwait 1\ntap 审核社\nwait 2\ntap 加入\ntype Info 请让我加入\ntap OnPost\nwait 1\n"; });
		Assert.Equal(2, joined);
		Assert.Equal(1, Members(s, open));
		Assert.Contains("[tip] 提示: " + SoftString.AskClubExit, o);
		Assert.Equal(2, Regex.Matches(o, Regex.Escape("[toast] " + SoftString.PostOK)).Count);
		Assert.Contains("请让我加入", s.Call("infoShowAllByUserName", "userToken", a));
		Assert.Equal(1, Members(s, check));
		// A second applicant, refused after the first is agreed.
		string b = s.Register("13600000011").Token;
		s.Call("infoAdd", "userToken", b, "infoType", 2, "infoFrom", "审核社", "infoTitle", "申请加入审核社", "infoContent", "让我进");
		o = new AppRun(s).Run(AppRun.Login("13600000007") + "tap 0_Tab\ntap OnMessageCenter\nwait 2\ntap 0_MessageBrief(Clone)\nwait 2\nshow\n"
			+ "tap 001_MessageSys(Clone)/Root/TableBlock/Decision/agree\nwait 1\ntap 申请加入审核社\nwait 2\ntap refuse\nwait 1\n");
		Assert.Contains("Content: 请让我加入", Shown(o, 1));
		Assert.Equal(2, Regex.Matches(o, Regex.Escape("[toast] " + SoftString.ReplyOK)).Count);
		Assert.Equal(2, Members(s, check));
		Assert.Contains("\"infoContent\":\"拒绝\"", s.Call("infoShowAllByUserName", "userToken", b));
	}

	[Fact]
	public void CreateFormRefusesItsPlaceholders()
	{
		using var s = new ServerProcess();
		s.Register("13600000009");
		string o = new AppRun(s).Run(AppRun.Login("13600000009") + "tap 2_Tab\ntap 创建\nwait 1\ntap 发布\ntype Name 占位社\ntap 发布\nwait 1\n");
		Assert.Equal(new[] { SoftString.DefaultClub.ErrorNameNull, SoftString.DefaultClub.ErrorDeclareNull },
			Regex.Matches(o, @"\[toast\] (.*)").Select(m => m.Groups[1].Value).Distinct());
		Assert.DoesNotContain(s.Log, l => l.Contains("/sns/corporationAdd"));
	}

	static string[] Names(string screen) => Regex.Matches(screen, "Title: (.*)\n  Info:").Select(m => m.Groups[1].Value).ToArray();
}
