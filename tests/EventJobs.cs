/*
 * Drives the app's event screens through AppRun scripts and checks both the printed output and
 * what the server then holds. Setup goes straight to the server through Call and Event, using a
 * token from server.Register. The app signs in on its own. Each script's output is split on ">
 * show", so every chunk after the first is one screen dump. After then reads a section from the
 * last place its heading appears.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The event ("comic") jobs through the start: list, publish, view, edit/delete, follow, members tab.
public class EventJobs : IDisposable
{
	/// <summary>
	/// xUnit builds one instance of the class per test method, so every test starts on its own
	/// empty backend, and Dispose kills it afterwards.
	/// </summary>
	readonly ServerProcess server = new ServerProcess();
	public void Dispose() => server.Dispose();

	// Setup only: a call made to the server directly, with the token of an account from server.Register.
	string Call(string path, string token, params string[] kv) => server.Call(path, new[] { "userToken", token }.Concat(kv).ToArray());

	/// <summary>
	/// Posts an event and returns the actID from the JSON reply. The dates, intro and status are
	/// fixed, and any pairs in more are appended after them, as the view test does with actRecruit
	/// and actContact.
	/// </summary>
	int Event(string token, string name, string province, string city, int type, string coord, params string[] more) =>
		(int)LitJson.JsonMapper.ToObject(Call("addActivity", token, new[] { "actName", name, "actProvince", province, "actCity", city, "actType", type + "",
			"actCoordinate", coord, "actStartDate", "2026-12-20", "actEndDate", "2026-12-22", "actIntro", "活动介绍文字活动介绍", "actStatus", "3" }.Concat(more).ToArray()))["actID"];

	/// <summary>
	/// Reads an event's member list without a token. Callers cut the reply at a user's name and
	/// search only the text that follows it.
	/// </summary>
	string Members(int actID) => Call("userDateFindByType", "", "userID", "0", "hobbyID", actID + "", "hobbyType", "1", "roleID", "0", "dataType", "0");

	/// <summary>
	/// Returns the text from the last occurrence of mark to the end. If mark is missing,
	/// LastIndexOf gives -1 and Substring throws, which fails the test.
	/// </summary>
	static string After(string o, string mark) => o.Substring(o.LastIndexOf(mark));

	/// <summary>
	/// Signed out, the first paw tap only gives the guest toast. After sign-in the form is sent
	/// three times: first with the default name, then with a short intro, and finally complete,
	/// with a poster and an icon picked from the temporary picture.
	/// </summary>
	[Fact]
	public void PublishFromThePawPostsTheEventAndListsIt()
	{
		server.Register("13800000201");
		string png = ServerProcess.Png();
		string o = new AppRun(server).Run("wait 4\ntap 1_Tab\ntap 创建\n" + AppRun.Login("13800000201").Substring(7) + "tap 1_Tab\ntap 创建\ntap 0_Type\ntap 1_State\ntap 发布\ntype Name 成都漫展P\n" +
			"tap 开始时间\ntap 结束时间\ntap Province\ntap 四川省\ntap City\ntap 成都市\ntype Content 短介绍\ntap 发布\nwait 1\n" +
			"type Content 这是一个足够长的活动介绍\npicture " + png + "\ntap Poster\npicture " + png + "\ntap Icon\ntype MainInfo 0755-1234\ntap 发布\nwait 3\nshow\n");
		// A guest's paw does nothing; the placeholder name and a short intro are refused before anything is sent.
		Assert.Contains("[toast] " + SoftString.GuestLogin, o);
		Assert.Contains("[toast] " + SoftString.DefaultComic.ErrorNameNull, o);
		Assert.Contains("[toast] " + SoftString.DefaultComic.ErrorInfoNull, o);
		// Only the third, complete attempt may produce an addActivity request, so exactly one must
		// appear in the server log.
		Assert.Single(server.Log, l => l.Contains("/sns/addActivity"));
		Assert.Contains("[toast] " + SoftString.NetError[1], o);
		string list = After(o, "> show");
		Assert.Contains("[window] Main (PanelMain, page 1)", list);
		Assert.Contains("Title: 成都漫展P", After(list, "最新动态"));
		Assert.Contains("Address: 成都市-", list);
		// Reads the stored record back without a token. Besides the typed fields, it must hold
		// status 1, type 1, Upload/ paths for both pictures, and a coordinate, even though the
		// form never typed one.
		string held = Call("showAllActivity", "");
		foreach (string s in new[] { "\"actName\":\"成都漫展P\"", "\"actProvince\":\"四川省\"", "\"actCity\":\"成都市\"", "\"actIntro\":\"这是一个足够长的活动介绍\"", "0755-1234", "\"actStatus\":1", "\"actType\":1", ".png\",\"actPoster\":\"Upload/", "\"actCoordinate\":\"30.66,104.07\"" })
			Assert.Contains(s, held);
	}

	/// <summary>
	/// A second user with no province browses eleven events. One of them, the type-3 tea party, is
	/// followed by its creator.
	/// </summary>
	[Fact]
	public void ListShowsTopAndProvinceAndFiltersAndFollowed()
	{
		var (t, _, _) = server.Register("13800000202");
		Event(t, "天河展", "广东省", "广州市", 1, "23.1291,113.2644"); // 广东省 holds 10, the nearest not in the top three
		// These seven, together with 天河展, 广州漫展 and 深圳茶会, make the ten 广东省 events.
		for (int i = 0; i < 7; i++) Event(t, "粤展" + i, "广东省", "汕头市", 1, "23.35,116.68");
		Event(t, "广州漫展", "广东省", "广州市", 1, "23.13,113.26");
		int tea = Event(t, "深圳茶会", "广东省", "深圳市", 3, "22.54,114.05");
		// The creator follows the tea party, which is why the hot ordering later shows a follow
		// count of 1.
		Call("userHobbyUpdate", t, "hobbyType", "1", "hobbyID", tea + "", "infoStatus", "2");
		Event(t, "成都漫展", "四川省", "成都市", 1, "30.66,104.06");
		server.Register("13800000203");
		// s[1] is the default list, s[2] the list after choosing 广东省, s[3] after OnComicFliter3,
		// s[4] the near ordering, s[5] the hot ordering, and s[6] the followed view. s[7] and s[8]
		// come from the watcher's script. The watcher fires on the line showing ListLabel[2].
		// Because of &&, Event runs only on that line, and the > 0 check simply turns the call
		// into part of the condition.
		string[] s = new AppRun(server).Run(AppRun.Login("13800000203") + "tap 1_Tab\nshow\ntap 导航\ntap OnComicFliter1\ntap 广东省\nwait 1\nshow\n" +
			"tap 导航\ntap OnComicFliter3\nshow\ntap ChangeNear\nshow\ntap ChangeHot\nshow\ntap 我的\ntap 所有\nshow\n",
			// An event posted meanwhile appears after a pull on the list (back from the followed view).
			l => l.Contains("Title: " + SoftString.DefaultComic.ListLabel[2]) && Event(t, "东莞漫展", "广东省", "东莞市", 1, "23.02,113.75") > 0 ? "tap 我的\npull 最新动态\nwait 1\nshow\ntap 导航\nesc\ntap 导航\nesc\nwait 1\nshow\n" : null).Split("> show");
		// The province filter starts on 四川省 for a user without a province; top holds every province.
		Assert.Contains("Title: 广州漫展", After(s[1], "热点推荐"));
		Assert.Contains("Distance: 0.5km", s[1]);
		// The first title under 最新动态 in the default list must be the only 四川省 event.
		Assert.Equal("成都漫展", After(s[1], "最新动态").Split("Title: ")[1].Split('\n')[0]);
		// Keeps only the 热点推荐 section by cutting it off before 最新动态.
		string top = After(s[2], "热点推荐").Split("最新动态")[0];
		Assert.True(top.Split("Title: ")[1].StartsWith("天河展") && top.Contains("广州漫展"), top);
		string all = After(s[2], "最新动态");
		// Once 广东省 is chosen, the list holds the tea party and 广州漫展 but not the 四川省 event.
		Assert.True(all.Contains("深圳茶会") && all.Contains("广州漫展") && !all.Contains("成都漫展"), all);
		Assert.Contains("State: 茶会", all);
		Assert.Contains("Date: 2026-12-20 持续3天", all);
		Assert.Contains("Focus: 关注:0", all);
		// OnComicFliter3 keeps the type-3 tea party and drops the type-1 广州漫展.
		Assert.True(s[3].Contains("深圳茶会") && !s[3].Contains("广州漫展"), s[3]);
		// In the near ordering, 广州漫展 comes before the tea party, and the second title is 天河展.
		Assert.True(s[4].IndexOf("广州漫展") < s[4].IndexOf("深圳茶会") && s[4].Split("Title: ")[2].StartsWith("天河展"), s[4]);
		// In the hot ordering, the followed tea party comes first.
		Assert.True(s[5].IndexOf("深圳茶会") < s[5].IndexOf("广州漫展") && s[5].Contains("Focus: 关注:1"), s[5]);
		Assert.Contains("Title: " + SoftString.DefaultComic.ListLabel[2], s[6]);
		Assert.Contains("Claw1Button: 我的", s[6]);
		Assert.Contains("Title: 东莞漫展", After(s[7], "最新动态"));
		// The navigation closed and at once opened again closes on Escape.
		Assert.DoesNotContain("[pop-up", s[8]);
		Assert.DoesNotContain("[toast] " + SoftString.QuitRequest, s[8]);
		// Checks that the province filter was actually fetched from the server.
		Assert.Contains(server.Log, l => l.Contains("/sns/showActivityByProvince"));
	}

	/// <summary>
	/// The contact string uses the form [label]value[-]. The view shows the first label under
	/// Tickets and the QQ value in row 1_Info.
	/// </summary>
	[Fact]
	public void ViewShowsTheEventAndCopiesAndOpensContacts()
	{
		var (t, name, _) = server.Register("13800000204");
		int id = Event(t, "佛山展", "四川省", "绵阳市", 2, "23.02,113.12", "actRecruit", "招募志愿者", "actContact", "[预售票]http://tix.test/fs[-][QQ]55667788[-]");
		// Call sends a byte[] value as a file part, so this adds one image to the event.
		server.Call("activityImageAdd", "userToken", t, "actID", id, "actImagePath", new byte[] { 137, 80, 78, 71 });
		// The creator follows with words, which appear after the creator's name in the 0_Item
		// line.
		Call("userHobbyUpdate", t, "hobbyType", "1", "hobbyID", id + "", "infoStatus", "1", "userWords", "一起去吧");
		// A type-3 message from the event, which the view loads through infoShowByInfoType.
		Call("infoAdd", t, "infoType", "3", "infoFrom", "佛山展", "infoTitle", "集合时间", "infoContent", "九点集合");
		server.Register("13800000205");
		// The script copies row 1's contact, taps Tickets and confirms the tip with 是, then opens
		// the first thumbnail.
		string o = new AppRun(server).Run(AppRun.Login("13800000205") + "tap 1_Tab\ntap 佛山展\nwait 2\nshow\n" +
			"tap 1_Row/1_Info SaveContactToClipboard\ntap Tickets OnTickets\ntap 是\ntap 0_Thumb\nwait 1\nshow\n");
		string[] s = o.Split("> show");
		foreach (string l in new[] { "Title: 佛山展", "DateS: 2026-12-20", "DateE: 2026-12-22", "Host: " + name, "Tickets: 预售票", "Content: 活动介绍文字活动介绍", "Recruit: 招募志愿者", "1_Info: 55667788", "0_Item: " + name + "  画师  一起去吧", "Claw1Button: 关注" })
			Assert.Contains(l, s[1]);
		Assert.Contains("[phone] clipboard: 55667788", o);
		// Before 是 opens the web view, the tip's text must contain the ticket address.
		Assert.Contains("http://tix.test/fs", o.Split("[tip] 提示: ")[1].Split('\n')[0]);
		Assert.Contains("[phone] web view: http://tix.test/fs", o);
		Assert.Contains("[window] ViewImage", s[2]);
		Assert.Contains(server.Log, l => l.Contains("/sns/activityImageShowAll -> [{\"actImagePath\":\"Upload/act/"));
		Assert.Contains(server.Log, l => l.Contains("/sns/infoShowByInfoType -> [{\"infoID\""));
	}

	[Fact]
	public void OrganiserEditsThenDeletesTheEvent()
	{
		var (t, _, _) = server.Register("13800000206");
		int id = Event(t, "我的展会E", "四川省", "成都市", 1, "30.66,104.06");
		// Edits the intro and reopens the event to check the change, then deletes it through the
		// editor and confirms the AskDel tip.
		string o = new AppRun(server).Run(AppRun.Login("13800000206") + "tap 1_Tab\ntap 我的展会E\nwait 2\ntap Editor\nwait 1\n" +
			"type Content 修改后的介绍文字内容\ntap 修改\nwait 2\ntap 我的展会E\nwait 2\nshow\ntap Editor\nwait 1\ntap 删除\ntap 是\nwait 2\nshow\n");
		string[] s = o.Split("> show");
		Assert.Contains("Content: 修改后的介绍文字内容", s[1]);
		Assert.Contains("[tip] 提示: " + SoftString.AskDel, o);
		Assert.Contains("[window] Main (PanelMain, page 1)", s[2]);
		// After deletion, no text past the window header may name the event.
		Assert.DoesNotContain("我的展会E", After(s[2], "[window]"));
		Assert.Contains(server.Log, l => l.Contains("/sns/activityUpdate -> {"));
		// The server answers the literal null for an actID it no longer holds.
		Assert.Equal("null", Call("showActivityByActID", "", "actID", id + ""));
	}

	/// <summary>
	/// A silent follow adds the user with no words. Unfollowing needs the AskUnlike tip. Following
	/// with words leaves the panel on page 0, with 不约 on the palm button.
	/// </summary>
	[Fact]
	public void FollowSilentlyUnfollowAndFollowWithWords()
	{
		var (t, _, _) = server.Register("13800000207");
		int id = Event(t, "关注展F", "四川省", "成都市", 1, "30.66,104.06");
		var (_, me, _) = server.Register("13800000208");
		string o = new AppRun(server).Run(AppRun.Login("13800000208") + "tap 1_Tab\ntap 关注展F\nwait 2\ntap 关注\ntap OnPostSlient\nwait 2\nshow\n" +
			"tap 无视\ntap 是\nwait 2\nshow\ntap 关注\ntype Words 我也想去 profile\ntap OnPostYue\nwait 2\nshow\n");
		string[] s = o.Split("> show");
		// The newline right after 画师 shows that no words were stored with the silent follow.
		Assert.Contains("0_Item: " + me + "  画师\n", s[1]);
		Assert.Contains("Claw1Button: 无视", s[1]);
		Assert.Contains("[tip] 提示: " + SoftString.AskUnlike, o);
		// Only the text before the [paw] line is searched for the name.
		Assert.DoesNotContain(me, s[2].Split("[paw]")[0]);
		Assert.Contains("Claw1Button: 关注", s[2]);
		Assert.Contains("[window] ComicInfo (PanelComicInfo, page 0)", s[3]);
		Assert.Contains("0_Item: " + me + "  画师  我也想去 profile", s[3]);
		Assert.Contains("PlamButton: 不约", s[3]);
		// The substring starts at this user's name, so the asserted fields belong to that user's
		// entry or to a later one.
		string held = Members(id).Substring(Members(id).IndexOf(me));
		Assert.Contains("\"infoStatus\":1", held);
		Assert.Contains("\"userWords\":\"我也想去 profile\"", held);
	}

	/// <summary>
	/// The host joins with words, and the second user starts at infoStatus 2, so that user's palm
	/// button first offers 约.
	/// </summary>
	[Fact]
	public void MembersTabDateAndUndateChangeTheState()
	{
		var (t, _, _) = server.Register("13800000209");
		int id = Event(t, "成员展M", "四川省", "成都市", 1, "30.66,104.06");
		Call("userHobbyUpdate", t, "hobbyType", "1", "hobbyID", id + "", "infoStatus", "1", "userWords", "主办在此");
		var (mt, me, _) = server.Register("13800000210");
		Call("userHobbyUpdate", mt, "hobbyType", "1", "hobbyID", id + "", "infoStatus", "2", "userWords", "");
		// The string "121020" expands into six swipe-and-show pairs, moving to pages 1, 2, 1, 0, 2
		// and 0 in turn.
		string[] s = new AppRun(server).Run(AppRun.Login("13800000210") + "tap 1_Tab\ntap 成员展M\nwait 2\nswipe 0\nwait 1\nshow\n" +
			"tap 约\ntype Words 约起来\ntap OnPostYue\nwait 2\nshow\ntap 不约\ntap 是\nwait 2\nshow\n" + string.Concat("121020".Select(n => "swipe " + n + "\nshow\n"))).Split("> show");
		Assert.Contains("[window] ComicInfo (PanelComicInfo, page 0)", s[1]);
		Assert.Contains("主办在此", s[1]);
		Assert.Contains("PlamButton: 约\n", s[1]);
		Assert.Contains(me + "  画师  约起来", s[2]);
		Assert.Contains("PlamButton: 不约", s[2]);
		Assert.Contains("PlamButton: 约\n", s[3]);
		Assert.Contains("\"infoStatus\":2", Members(id).Substring(Members(id).IndexOf(me)));
		// s[4] onward are those six dumps. Starting from page 0, the moves are 0→1, 1→2, 2→1, 1→0,
		// 0→2 and 2→0.
		Assert.Equal("121020", string.Concat(s.Skip(4).Select(x => x.Split("page ")[1][0]))); // from every page to every other
	}
}
