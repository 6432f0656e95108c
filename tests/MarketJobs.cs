/*
 * Exercises the club market, the album and the ad-article screens against one ServerProcess shared
 * by every test in the class, so each test keeps its own mobiles and club names. Setup posts go
 * straight to the server through Post. ClubOf registers an owner and creates the club, Goods adds
 * items by club name, and ClubId finds a club's id. Open builds the script that signs in and opens
 * a club from the second tab. Results are read from the "> show" dumps, from the server Log and
 * from direct queries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Xunit;

// Albums, a club's market, goods, ad articles and sharing, run through the start as a user runs them.
// Clubs and goods the user only finds are set up on the server directly, with the owner's token.
public class MarketJobs : IClassFixture<ServerProcess>
{
	readonly ServerProcess server;
	public MarketJobs(ServerProcess server) { this.server = server; }

	/// <summary>
	/// Puts the userToken pair ahead of the given pairs. Public reads pass an empty token.
	/// </summary>
	string Post(string call, string token, params string[] kv) => server.Call(call, new[] { "userToken", token }.Concat(kv).ToArray());

	/// <summary>
	/// Lists every club and takes the first whose corName matches exactly. First throws when none
	/// does, which fails the test.
	/// </summary>
	int ClubId(string club) => JsonDocument.Parse(Post("corporationShowAll", "", "userID", "0", "isFirst", "1", "userByName", "")).RootElement.EnumerateArray()
		.First(c => c.GetProperty("corName").GetString() == club).GetProperty("corID").GetInt32();

	// An account and a club it created; returns the token (the start signs in after, so it gets a newer one).
	string ClubOf(string mobile, string club)
	{
		string token = server.Register(mobile).Token;
		// A reply without corID means the club was not created, and every later lookup of it would
		// fail.
		Assert.Contains("\"corID\"", Post("corporationAdd", token, "corID", "0", "corName", club, "corType", "1", "corDeclare", "一起来画画吧朋友们"));
		return token;
	}

	/// <summary>
	/// Every item is posted with traStatus 3, which the list shows as "Check: 审". The type decides
	/// the label the list shows: 1 gives [113344]物品, 2 gives [FFBBCC]服务, and 4 ends in 其他[-].
	/// </summary>
	string Goods(string token, string club, string title, string type, string price, string contact = "[QQ]1[-]") =>
		Post("tradeAdd", token, "traID", "0", "traCor", club, "traType", type, "traTitle", title, "traPrice", price, "traContent", "d", "traContact", contact, "traStatus", "3");

	/// <summary>
	/// Signs in, opens the second tab and taps the club by its name, waiting after each step.
	/// </summary>
	static string Open(string mobile, string club) => AppRun.Login(mobile) + "tap 2_Tab\nwait 1\ntap " + club + "\nwait 1\n";

	/// <summary>
	/// Another user posts 先来 first. The user then tries an empty quick reply, posts 好文章, answers 先来
	/// through OnReply with 同意, and finally posts 再看.
	/// </summary>
	[Fact]
	public void AdArticleShowsItsTextAndPicturesAndTakesComments()
	{
		server.Register("13700000001");
		Post("infoAdd", server.Register("13700000010").Token, "infoType", "9", "infoFrom", "comic01", "infoContent", "先来");
		var app = new AppRun(server);
		string o = app.Run(AppRun.Login("13700000001") + "tap 1_Tab\nwait 1\ntap AD\nwait 2\nshow\nswipe 2\nwait 1\n" +
			"tap OnQuickReply\nsubmit Reply\ntype Reply 好文章\nsubmit Reply\nwait 1\nshow\ntap OnReply\ntype Reply 同意\nsubmit Reply\nwait 1\ntype Reply 再看\nsubmit Reply\nwait 1\n");
		string[] shows = o.Split("> show");
		Assert.Contains("[window] Writing (PanelWriting, page 1)", shows[1]);
		Assert.Contains("Text: 本周漫展推荐：同人创作市集，欢迎参加。", shows[1]);
		Assert.DoesNotContain("[loading]", shows[1]);
		// The article's picture is cached under the app's data path.
		Assert.True(File.Exists(Path.Combine(app.DataPath, "File/AD/comic01/1.png")));
		Assert.Contains("[toast] " + SoftString.LocalTips[1], o);
		Assert.Contains("Title: comic01 的相关留言", shows[2]);
		Assert.Contains("Content: 好文章", shows[2]);
		Assert.Contains("1楼", shows[2]);
		// Keys the comments by their content. ToDictionary throws on duplicates, so each text used
		// here must be unique.
		var comments = JsonDocument.Parse(Post("infoADDisShowByADName", "", "ADName", "comic01")).RootElement.EnumerateArray().ToDictionary(i => i.GetProperty("infoContent").GetString());
		Assert.Equal(9, comments["好文章"].GetProperty("infoType").GetInt32());
		// 同意 answers 先来, so its infoReplyID equals that comment's infoID. 再看 is stored with 0, so
		// the reply target lasts for a single post.
		Assert.Equal(comments["先来"].GetProperty("infoID").GetInt32(), comments["同意"].GetProperty("infoReplyID").GetInt32());
		Assert.Equal(0, comments["再看"].GetProperty("infoReplyID").GetInt32());
	}

	[Fact]
	public void GuestReadsTheClubAdButCannotComment()
	{
		// A guest can read the club article, but typing a reply gives LocalTips[2] and stores
		// nothing for club01.
		string o = new AppRun(server).Run("wait 4\ntap 2_Tab\nwait 1\ntap AD\nwait 2\nshow\nswipe 2\nwait 1\ntype Reply hi\nsubmit Reply\n");
		Assert.Contains("Text: 社团招新季：找到你的伙伴。", o);
		Assert.Contains("[toast] " + SoftString.LocalTips[2], o);
		Assert.Equal("[]", Post("infoADDisShowByADName", "", "ADName", "club01"));
		// With the server gone the article fails without keeping the loading overlay, and opening it again asks again.
		using var down = new ServerProcess();
		// The watcher waits for the main window, then kills this private server and opens the ad
		// twice. The text after the second "> tap AD" must hold the NetError[0] toast.
		o = new AppRun(down).Run("wait 4\ntap 1_Tab\nshow\n", l => { if (!l.StartsWith("[window] Main")) return null; down.Dispose(); return "tap AD\nwait 2\nshow\nesc\nwait 1\ntap AD\nwait 2\n"; });
		Assert.DoesNotContain("[loading]", o.Split("> show")[2]);
		Assert.Contains("[toast] " + SoftString.NetError[0], o.Split("> tap AD")[2]);
	}

	[Fact]
	public void ClubMarketListsItsGoodsAndRefreshesOnPull()
	{
		string token = ClubOf("13700000002", "画社B");
		Goods(token, "画社B", "手办", "1", "12");
		Goods(token, "画社B", "约稿", "2", "50");
		Goods(token, "画社B", "七联系", "1", "7", "[QQ]1[-][微博]2[-][邮箱]3[-][网址]4[-][电话]5[-][Q群]6[-][预售票]7[-]"); // more contacts than rows
		// Posted to a different club, so it must never appear in 画社B's market.
		Goods(token, "别社", "外面的", "1", "1");
		// Another member posts while the market is on screen (the start's sign-in superseded the owner's token).
		string other = server.Register("13700000012").Token;
		// When MarketWhite first prints, the watcher posts 画板 as the other member. Once the reply
		// holds traID, it pulls to refresh, switches to ChangeMy and opens the item with seven
		// contacts. That is why shows[1] lacks 画板 and shows[2] has it.
		string o = new AppRun(server).Run(Open("13700000002", "画社B") + "tap 白市\nwait 1\nshow\n",
			line => line.StartsWith("[window] MarketWhite") && Goods(other, "画社B", "画板", "4", "30").Contains("traID") ? "pull AD\nwait 1\nshow\ntap AD ChangeMy\nshow\ntap [113344]物品[-]七联系\nwait 1\nshow\n" : null);
		string[] shows = o.Split("> show");
		foreach (string v in new[] { "[113344]物品[-]手办", "[FFBBCC]服务[-]约稿", "Price: ￥50", "Address: ※画社B", "Check: 审" })
			Assert.Contains(v, shows[1]);
		Assert.DoesNotContain("外面的", shows[1]);
		Assert.DoesNotContain("画板", shows[1]);
		Assert.Contains("[window] MarketWhite", shows[2]);
		Assert.Contains("其他[-]画板", shows[2]);
		Assert.True(shows[3].Contains("手办") && !shows[3].Contains("画板"), shows[3]); // the user's own goods only
		// The row named 6_Contact shows Q群, the sixth entry in the contact string.
		Assert.Contains("6_Contact: Q群 : 6", shows[4]);
	}

	[Fact]
	public void GoodsArePostedViewedEditedApprovedAndDeleted()
	{
		ClubOf("13700000003", "画社C");
		// Taps the item's list card. It is reused to reopen the item before each step.
		const string card = "tap [FFBBCC]服务[-]手办出售\nwait 1\n";
		// The first 发布 tap fails on the empty title and the second on the empty description. Only
		// the third posts the item.
		string o = new AppRun(server).Run(Open("13700000003", "画社C") + "tap 白市\nwait 1\ntap 发布\nwait 1\n" +
			"tap 发布\ntype Title 手办出售\ntap 发布\ntype Describe 全新未拆封\ntype Price 88\ntype Type 服务接单\ntype ContactInfo0 weibo_me\ntap 发布\nwait 1\nshow\n" +
			card + "show\ntap 1_Contact\ntap Editor\nwait 1\ntype Price 99\ntap 修改\nwait 1\nshow\n" +
			card + "tap Editor\nwait 1\ntap 审核\ntap 是\nwait 1\nshow\n" +
			card + "tap Editor\nwait 1\ntap 删除\ntap 是\nwait 1\nshow\n");
		string[] shows = o.Split("> show");
		Assert.Contains("[toast] " + SoftString.DefaultGoodsEditor.ErrorTitle, shows[0]);
		Assert.Contains("[toast] " + SoftString.DefaultGoodsEditor.ErrorDescribe, shows[0]);
		Assert.Contains("Price: ￥88", shows[1]);
		Assert.Contains("Check: 审", shows[1]);
		foreach (string v in new[] { "[window] GoodsInfo", "Describe: 全新未拆封", "[phone] clipboard: weibo_me" })
			Assert.Contains(v, shows[2]);
		Assert.Contains("Price: ￥99", shows[3]);
		// The AskCheck tip comes from approving, after which the card loses its Check line.
		Assert.Contains("[tip] 提示: " + SoftString.AskCheck, shows[3]);
		Assert.Contains("服务[-]手办出售", shows[4]);
		Assert.DoesNotContain("Check:", shows[4]);
		Assert.Contains("商品使用说明", shows[5]);
		Assert.Contains(server.Log, l => l.Contains("/sns/tradeStatusUpdate -> 1"));
		// After deletion, the server's market for 画社C is empty.
		Assert.Equal("[]", Post("tradeShowInWBByCorName", "", "corName", "画社C"));
	}

	[Fact]
	public void ClubMasterAddsViewsAndDeletesAlbumPictures()
	{
		ClubOf("13700000004", "画社D");
		string png = ServerProcess.Png();
		// The owner adds two pictures and opens the second thumbnail, then deletes the image in
		// the viewer after swipe 0.
		string o = new AppRun(server).Run(Open("13700000004", "画社D") + "tap 0_Thumb\nwait 1\nshow\npicture " + png + "\ntap 添加\nwait 2\n" +
			"tap 0_Thumb\nwait 1\npicture " + png + "\ntap 添加\nwait 2\ntap 1_Thumb\nwait 1\ntap 001_image\nswipe 0\nwait 1\ntap 删除\ntap 是\nwait 2\nshow\ntap 0_Thumb\nwait 1\nshow\n");
		string[] shows = o.Split("> show");
		Assert.Contains("[window] ViewImage", shows[1]);
		Assert.Contains("Claw1Button: 添加", shows[1]);
		// Captures the Upload/cor path from the first photo view line. The album must end up
		// holding exactly that one path.
		string second = System.Text.RegularExpressions.Regex.Match(shows[1], @"\[phone\] photo view: .*(Upload/cor/\S+\.png)").Groups[1].Value;
		Assert.Contains("[tip] 提示: " + SoftString.AskDel, shows[1]);
		Assert.Contains("[window] ClubInfo", shows[2]);
		// Only the 000_image button remains.
		Assert.Contains("buttons: 000_image\n", shows[3]);
		Assert.Contains(server.Log, l => l.Contains("/sns/corporationImageAdd -> 1"));
		Assert.Contains(server.Log, l => l.Contains("/sns/corporationImageDelete -> 1"));
		Assert.Equal("[{\"corImagePath\":\"" + second + "\"}]", Post("corporationImageShowAll", "", "corID", ClubId("画社D").ToString()));
	}

	[Fact]
	public void AMemberPostsAndEditsOwnGoodsButOnlyTheMasterApprovesOrAddsPictures()
	{
		ClubOf("13700000005", "画社E");
		// Joins the second account to the club with hobbyType 2 and infoStatus 2. The reply must
		// carry hobbyID.
		Assert.Contains("\"hobbyID\"", Post("userHobbyUpdate", server.Register("13700000015").Token, "hobbyType", "2", "hobbyID", ClubId("画社E").ToString(), "infoStatus", "2"));
		// The member's album view offers no 添加. A picture is picked in a form that is then left
		// with esc, and the goods are posted from a fresh form.
		string o = new AppRun(server).Run(Open("13700000015", "画社E") + "tap 0_Thumb\nwait 1\nshow\nesc\nwait 1\ntap 白市\nwait 1\ntap 发布\nwait 1\n" +
			"picture " + ServerProcess.Png() + "\ntap Image\nwait 1\nesc\nwait 1\ntap 发布\nwait 1\n" + // a picture picked in a form left
			"type Title 会员货\ntype Describe 会员的货品\ntap 发布\nwait 1\ntap [113344]物品[-]会员货\nwait 1\ntap Editor\nwait 1\nshow\n");
		string[] shows = o.Split("> show");
		Assert.Contains("[window] ViewImage", shows[1]);
		Assert.DoesNotContain("添加", shows[1]);
		foreach (string v in new[] { "[window] GoodsEditor", "PlamButton: 修改", "Claw3Button: 删除" })
			Assert.Contains(v, shows[2]);
		Assert.DoesNotContain("审核", shows[2]);
		// An empty traCover shows that the picture from the abandoned form was not carried into
		// the new post.
		Assert.Contains("\"traCover\":\"\",\"traCor\":\"画社E\",\"traTitle\":\"会员货\"", Post("tradeShowInWBByCorName", "", "corName", "画社E"));
	}

	// No button in src reaches ShareMenu/ShareView (the paw's Share slot is empty): the start calls them on the ShareSDK object.
	[Fact]
	public void ShareMenuAndShareViewHandTheContentToTheSharePlugin()
	{
		var app = new AppRun(server);
		// Both methods are invoked by name on the ShareSDK object. Each prints the share string
		// once, so splitting on it gives three pieces.
		string o = app.Run("wait 4\ntap ShareSDK ShareMenu\ntap ShareSDK ShareView\nwait 1\n");
		Assert.Equal(2, o.Split("[share] this is a test string.").Length - 1);
		// The share result is written to the app's error output.
		Assert.Contains("share result :", app.Err);
	}
}
