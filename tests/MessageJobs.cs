/*
 * Shares one backend across the message tests. MessageServer registers host H, creates event ExpoM
 * and club ClubM, and posts a thread on each board. Tests add their own users alongside these.
 * Follower registers an account and follows ExpoM, Info posts a message of a given type, and Board
 * reads ExpoM's type-3 list. MessageJobs runs scripts as a signed-in user, or as a guest when
 * mobile is null, and taps message rows by joining a row prefix with Block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Xunit;

// One backend for the message jobs: the event "ExpoM" of the host H, whose thread "TopicH" is on its board.
public sealed class MessageServer : IDisposable
{
	public readonly ServerProcess S = new ServerProcess();
	/// <summary>
	/// The host account. Tests read its name for card and reply text, and its ID for the chat
	/// target.
	/// </summary>
	public readonly (string Token, string Name, int ID) H;
	/// <summary>
	/// Used later to look up the event's group chat room.
	/// </summary>
	public int ActID;

	public MessageServer()
	{
		H = S.Register("13700000001");
		ActID = Call("addActivity", H.Token, "actID", "0", "actName", "ExpoM", "actStatus", "0", "actType", "1", "actStartDate", "2026-12-20",
			"actEndDate", "2026-12-21", "actProvince", "广东省", "actCity", "广州市", "actLocation", "x", "actIntro", "abcdefghij").GetProperty("actID").GetInt32();
		Call("userInfoUpdate", H.Token, "userDeclare", "HostSign");
		// Type 3 is the board type that Board reads.
		Info(H.Token, 3, "TopicH", "by host");
		Call("corporationAdd", H.Token, "corID", "0", "corName", "ClubM", "corType", "1", "corProvince", "广东省", "corIntro", "abcdefghij");
		// A thread on ClubM's board, so the guest test can reach a club thread.
		Info(H.Token, 1, "ClubTopicH", "club host", "", "ClubM");
	}

	// An account (a later sign-in through the start makes its token stale) that follows the event.
	public (string Token, string Name, int ID) Follower(string mobile)
	{
		var u = S.Register(mobile);
		// Follows the event by its name, not by its ID.
		Call("userActivityAdd", u.Token, "actName", "ExpoM");
		return u;
	}

	/// <summary>
	/// Defaults to an empty receiver and to ExpoM as the source, with topic and reply IDs of 0.
	/// </summary>
	public JsonElement Info(string token, int type, string title, string content, string to = "", string from = "ExpoM") =>
		Call("infoAdd", token, "infoType", type.ToString(), "infoTitle", title, "infoContent", content, "infoReceiver", to, "infoFrom", from, "infoTopicID", "0", "infoReplyID", "0");

	public List<JsonElement> Board() => Call("infoShowByInfoType", null, "infoFrom", "ExpoM", "infoType", "3").EnumerateArray().ToList();

	public JsonElement Call(string call, string token, params string[] kv)
	{
		// A null token sends kv as given; otherwise userToken is appended after the pairs. Clone
		// copies the element so that it no longer depends on the parsed document.
		return JsonDocument.Parse(S.Call(call, token == null ? kv : kv.Concat(new[] { "userToken", token }).ToArray())).RootElement.Clone();
	}

	public void Dispose() => S.Dispose();
}

public class MessageJobs : IClassFixture<MessageServer>
{
	readonly MessageServer m;
	public MessageJobs(MessageServer m) { this.m = m; }

	/// <summary>
	/// A null mobile runs as a guest after a plain wait.
	/// </summary>
	string Run(string mobile, string script) => new AppRun(m.S).Run((mobile == null ? "wait 4\n" : AppRun.Login(mobile)) + script);

	const string Board = "tap 1_Tab\nwait 1\ntap ExpoM\nwait 1\ntap OnGetBillboard\nwait 1\n";
	/// <summary>
	/// Path inside a message row. A three-digit prefix such as 002 names the row, and a button name
	/// follows.
	/// </summary>
	const string Block = "_MessageBlock(Clone)/Root/TableBlock/";

	[Fact]
	public void BoardPostOpenReplyAndDelete()
	{
		var a = m.Follower("13700000011");
		var b = m.Follower("13700000012");
		// User a posts with empty content, then with a title that is too short, then as TopicA1.
		// In TopicA1 a replies r1 and r2 and deletes row 002, removing r2. Back on the board, a
		// posts TopicA2 and deletes it from inside.
		string o = Run("13700000011", Board + "tap PlamButton\ntype Info \ntap OnPost\ntype Info hello board\ntype Tween/Title abc\ntap OnPost\n" +
			"type Tween/Title TopicA1\ntap OnPost\nwait 1\nshow\ntap TopicA1\nwait 1\ntap OnDoReply\ntype Reply r1\ntap OnDoReply\nwait 1\ntype Reply r2\ntap OnDoReply\nwait 1\n" +
			"tap 002" + Block + "OnDel\nwait 1\nshow\nesc\nwait 1\ntap PlamButton\ntype Tween/Title TopicA2\ntype Info second\ntap OnPost\nwait 1\n" +
			"tap TopicA2\nwait 1\ntap TableBlock/OnDel\nwait 1\nshow\n");
		foreach (string toast in new[] { SoftString.DefaultMessage.ContentTooShort, SoftString.DefaultMessage.TitleTooShort, SoftString.LocalTips[1] })
			Assert.Contains("[toast] " + toast, o);
		string[] s = o.Split("> show");
		Assert.Contains("Title: TopicA1", s[1]);
		Assert.Contains("Content: r1", s[2]);
		Assert.DoesNotContain("Content: r2", s[2]);
		Assert.Contains("[window] ComicInfo (PanelComicInfo, page 2)", s[3]);
		Assert.Contains("Title: TopicA1", s[3]);
		Assert.DoesNotContain("TopicA2", s[3]);
		// Keeps r1's ID so b's reply to it can be checked.
		int r1 = m.Board().Single(i => i.GetProperty("infoContent").GetString() == "r1").GetProperty("infoID").GetInt32();

		// User b answers row 001 (r1) with rr, answers their own reply with rrr, deletes 1_reply,
		// and then answers again with r4.
		o = Run("13700000012", Board + "tap TopicA1\nwait 1\ntap 001" + Block + "OnReply\ntype Reply rr\ntap OnDoReply\nwait 1\n" +
			"tap 0_reply\ntype Reply rrr\ntap OnDoReply\nwait 1\nshow\ntap 1_reply/OnDelReply\nwait 1\nshow\ntap 0_reply\ntype Reply r4\ntap OnDoReply\nwait 1\n");
		s = o.Split("> show");
		Assert.Contains($"Text: {b.Name} 回复 {a.Name}: rr", s[1]);
		Assert.Contains($"Text: {b.Name} 回复 {b.Name}: rrr", s[1]);
		Assert.DoesNotContain("rrr", s[2]);
		var board = m.Board().ToDictionary(i => i.GetProperty("infoContent").GetString());
		// Of the six texts, only these three remain on the board; r2, second and rrr were deleted.
		Assert.Equal(new[] { "hello board", "r1", $"{b.Name} 回复 {a.Name}: rr" }, board.Keys.Intersect(new[] { "hello board", "r1", "r2", "second", $"{b.Name} 回复 {a.Name}: rr", $"{b.Name} 回复 {b.Name}: rrr" }));
		Assert.Equal(r1, board[$"{b.Name} 回复 {a.Name}: rr"].GetProperty("infoReplyID").GetInt32());
		// r4 answers b's own reply, so its receiver is b.
		Assert.Equal(b.Name, board[$"{b.Name} 回复 {b.Name}: r4"].GetProperty("infoReceiver").GetString());
	}

	[Fact]
	public void MessageCentreFiltersOpensAndMasterDeletes()
	{
		var c = m.Follower("13700000021");
		var d = m.S.Register("13700000022");
		m.Info(c.Token, 3, "NoticeC", "my notice");
		m.Call("corporationAdd", c.Token, "corID", "0", "corName", "ClubC", "corType", "1", "corProvince", "广东省", "corIntro", "abcdefghij");
		// Type 8 is a chat sent to c. Type 2 is a join request to ClubC.
		m.Info(d.Token, 8, "", "hi C", c.Name, "");
		m.Info(d.Token, 2, "JoinD", "let me in", "", "ClubC");
		string o = Run("13700000021", "tap OnMessageCenter\nwait 1\nshow\ntap OnFilterChat\nwait 1\nshow\ntap 0_MessageBriefChat(Clone)\nwait 1\nshow\n" +
			"esc\nwait 1\ntap OnFilterNotice\nwait 1\ntap JoinD\nwait 1\nshow\nesc\nwait 1\ntap NoticeC\nwait 1\nshow\n");
		string[] s = o.Split("> show");
		// The default centre lists notices and join requests but not chats.
		Assert.True(s[1].Contains("Title: NoticeC") && s[1].Contains("Title: JoinD") && !s[1].Contains("hi C"), s[1]);
		Assert.True(s[2].Contains("Content: 会话:hi C") && !s[2].Contains("NoticeC"), s[2]);
		Assert.True(s[3].Contains($"Title: 与{d.Name}的对话") && s[3].Contains("Content: hi C"), s[3]);
		Assert.True(s[4].Contains("Content: let me in") && s[4].Contains("agree"), s[4]);
		Assert.True(s[5].Contains("[window] ComicInfo (PanelComicInfo, page 2)") && s[5].Contains("Title: NoticeC"), s[5]);

		// An account renamed to MasterName deletes from the message centre, here its own MasterT.
		var master = m.S.Register("13700000023");
		m.Call("userNameUpdate", master.Token, "newUserName", SoftString.MasterName);
		m.Info(master.Token, 3, "MasterT", "to delete");
		o = Run("13700000023", "tap OnMessageCenter\nwait 1\ntap OnDel\nwait 1\n");
		Assert.Contains("[toast] " + SoftString.PostOK, o);
		Assert.DoesNotContain(m.Board(), i => i.GetProperty("infoTitle").GetString() == "MasterT");
	}

	[Fact]
	public void AnotherUsersPageShowsTheirCard()
	{
		m.S.Register("13700000041");
		// Row 000 is the host's thread, so Face opens the host's card.
		string o = Run("13700000041", Board + "tap TopicH\nwait 1\ntap 000" + Block + "Face\nwait 1\nshow\n");
		string s = o.Split("> show")[1];
		Assert.Contains("[window] UserView", s);
		Assert.Contains("Name: " + m.H.Name, s);
		Assert.Contains("Sign: HostSign", s);
		Assert.Contains(m.S.Log, l => l.Contains("/sns/userShowByUserName"));
	}

	[Fact]
	public void OneToOneChatOpensOnThePhone()
	{
		m.S.Register("13700000051");
		string o = Run("13700000051", Board + "tap TopicH\nwait 1\ntap 000" + Block + "Face\nwait 1\ntap OnTalk\nwait 1\n");
		// The chat target is taobao followed by the host's ID.
		Assert.Contains("[phone] chat with taobao" + m.H.ID, o);
	}

	[Fact]
	public void GroupChatOpensTheServersChatRoom()
	{
		m.Follower("13700000061");
		string o = Run("13700000061", "tap 1_Tab\nwait 1\ntap ExpoM\nwait 1\ntap PlamButton\nwait 1\n");
		// The room is the chatID of the server's first group chat entry for the event, looked up
		// with hobbyType 1.
		string room = m.Call("getGroupChatID", null, "hobbyID", m.ActID.ToString(), "hobbyType", "1")[0].GetProperty("chatID").GetString();
		Assert.Contains("[phone] conversation " + room, o);
	}

	[Fact]
	public void SummonListsNearbyUsersNearestFirst()
	{
		var me = m.S.Register("13700000071");
		var near = m.S.Register("13700000072");
		var far = m.S.Register("13700000073");
		// Near is close to this user and far is much further away.
		m.Call("userInfoUpdate", me.Token, "userCoordinate", "23.13,113.26");
		m.Call("userInfoUpdate", near.Token, "userCoordinate", "23.02,113.12");
		m.Call("userInfoUpdate", far.Token, "userCoordinate", "39.9,116.4");
		string o = Run("13700000071", "tap 1_Tab\nwait 1\ntap PlamButton\nwait 1\nshow\ntap SortLiveness\ntap SortLv\ntap SortNear\nwait 1\nshow\ntap FindbyLv\nwait 1\n");
		foreach (string s in o.Split("> show").Skip(1))
		{
			Assert.Contains("[window] Summon", s);
			int n = s.IndexOf(near.Name + "  "), f = s.IndexOf(far.Name + "  ");
			// n > 0 also requires near to be listed at all.
			Assert.True(n > 0 && n < f, s);
			Assert.DoesNotContain(me.Name + "  ", s);
		}
		Assert.Contains(m.S.Log, l => l.Contains("/sns/userDateFindByType"));
	}

	[Fact]
	public void GuestsAndNonFollowersAreStopped()
	{
		// The guest tries to reply and to chat on ExpoM's thread, then backs out and tries to
		// reply on the ClubM thread.
		string o = Run(null, Board + "tap TopicH\nwait 1\ntype Reply x\ntap OnDoReply\nwait 1\ntap 000" + Block + "Face\nwait 1\ntap OnTalk\nwait 1\n" +
			"tap Back\nwait 1\ntap Back\nwait 1\ntap Back\nwait 1\ntap 2_Tab\nwait 1\ntap ClubM\nwait 1\ntap OnGetBillboard\nwait 1\ntap ClubTopicH\nwait 1\ntype Reply y\ntap OnDoReply\nwait 1\n");
		Assert.Contains("[toast] " + SoftString.LocalTips[2], o);
		Assert.Contains("[toast] " + SoftString.LocalTips[3], o);
		Assert.Contains("[toast] " + SoftString.GuestLogin, o);
		Assert.DoesNotContain("[phone] chat", o);
		// The guest's reply never reaches the board.
		Assert.DoesNotContain(m.Board(), i => i.GetProperty("infoContent").GetString() == "x");
	}
}
