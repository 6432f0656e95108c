using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The account and shell jobs as a user runs them through the start, against one backend replacement.
public class AccountJobs : IClassFixture<ServerProcess>
{
	readonly ServerProcess server;
	public AccountJobs(ServerProcess server) { this.server = server; }

	string SignIn(string mobile, string pw) => server.Call("login", "userMobile", mobile, "userPassword", pw, "userProvince", "");
	static string Field(string json, string name)
	{
		Match m = Regex.Match(json, "\"" + name + "\":(?:\"([^\"]*)\"|([^,}]*))");
		return m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
	}
	static string[] Windows(string o) => o.Split('\n').Where(l => l.StartsWith("[window]")).Select(l => l.Substring(9)).ToArray();
	const string Centre = "wait 4\ntap 0_Tab\n";

	[Fact]
	public void RegisterWithTheCodeTheSmsCarries()
	{
		string o = new AppRun(server).Run(Centre + "tap OnUserLogin\ntap OnRegister\ntype ID 12\ntap OnGetCode\ntype ID 13700000001\ntap OnGetCode\n",
			line => line.StartsWith("[phone] SMS to 13700000001: " + SoftString.CodeReceive)
				? "type PW pw1\ntype Code 000\ntap OnSubmit\ntype Code " + line.Substring(line.LastIndexOf(':') + 1) + "\ntap OnSubmit\nwait 1\nshow\ntap 2_Tab\nwait 1\nshow\n" : null);
		Assert.Contains("[toast] " + SoftString.MobileNull, o);
		Assert.Contains("[toast] " + SoftString.CodeError, o);
		string[] shows = o.Split("> show");
		Assert.Equal("Main (PanelMain, page 0)", Windows(shows[1]).Last());
		Assert.Contains("Name: " + Field(SignIn("13700000001", "pw1"), "userName"), shows[1]);
		Assert.Contains("Title: " + SoftString.DefaultClub.ListLabel[2], shows[2]);
	}

	// A guest kept out of the profile page; a taken mobile; a second code only after the countdown; short code and password.
	[Fact]
	public void GuestAndRegisterChecks()
	{
		server.Register("13700000011", "pw11");
		string o = new AppRun(server).Run(Centre + "tap OnUserEdit\ntap OnUserLogin\ntap OnRegister\ntype ID 13700000011\ntap OnGetCode\nwait 1\n"
			+ "type ID 13700000012\ntap OnGetCode\nwait 1\ntap OnGetCode\ntype Code 12\ntap OnSubmit\ntype Code 123\ntype PW 12\ntap OnSubmit\nwait 11\ntap OnGetCode\nshow\n");
		Assert.Equal(new[] { SoftString.GuestLogin, SoftString.NetError[6], SoftString.CodeNull, SoftString.PasswordNull },
			Regex.Matches(o, @"\[toast\] (.*)").Select(m => m.Groups[1].Value).Distinct());
		Assert.Equal(2, Regex.Matches(o, @"\[phone\] SMS to 13700000012").Count);
		Assert.Contains("[window] UserRegister", o);
	}

	[Fact]
	public void LoginFromTheUserCentre()
	{
		string name = server.Register("13700000002", "pw2").Name;
		string o = new AppRun(server).Run(Centre + "show\ntap OnUserLogin\ntype ID 12\ntap OnLogin\ntype ID 13700000002\ntype PW bad\ntap OnLogin\nwait 1\ntype PW pw2\ntap OnLogin\nwait 1\nshow\n");
		Assert.Contains("[toast] " + SoftString.MobileNull, o);
		Assert.Contains("[toast] " + SoftString.NetError[2], o);
		string[] shows = o.Split("> show");
		Assert.DoesNotContain("Name: " + name, shows[1]);
		Assert.Contains("[window] Main (PanelMain, page 0)", shows[2]);
		Assert.Contains("Name: " + name, shows[2]);
	}

	[Fact]
	public void ThirdPartyLoginAndACancel()
	{
		string o = new AppRun(server).Run(Centre + "tap OnUserLogin\ncancel\ntap OnSinaAuth\nwait 1\nshow\ntap OnTencentAuth\nwait 1\nshow\n");
		string[] shows = o.Split("> show");
		Assert.Contains("[window] UserLogin", shows[1]);
		Assert.DoesNotContain("[loading]", shows[1]);
		Assert.Contains("[window] Main (PanelMain, page 0)", shows[2]);
		Assert.Contains("Name: " + Field(server.Call("loginThird", "platformType", "6", "userIdenty", "10001", "userProvince", ""), "userName"), shows[2]);
	}

	[Fact]
	public void LaunchAgainSignsInWithTheSavedConfig()
	{
		string name = server.Register("13700000004", "pw4").Name;
		var app = new AppRun(server);
		app.Run(AppRun.Login("13700000004", "pw4"));
		int logins = server.Log.Count(l => l.Contains("/sns/login ->"));
		string o = app.Run(Centre + "show\n");
		Assert.Equal(logins + 1, server.Log.Count(l => l.Contains("/sns/login ->")));
		Assert.Contains("Name: " + name, o);
	}

	[Fact]
	public void SignedOutElsewhereTurnsToGuestAtTheLogin()
	{
		string name = server.Register("13700000005", "pw5").Name;
		string o = new AppRun(server).Run(AppRun.Login("13700000005", "pw5") + "show\n",
			line => line.StartsWith("[window]") && SignIn("13700000005", "pw5") != null ? "tap OnMessageCenter\nwait 1\nshow\nesc\nwait 1\nshow\ntap 2_Tab\nwait 1\nshow\n" : null);
		Assert.Contains("[toast] " + SoftString.NetError[21], o);
		Assert.Equal(new[] { "Main (PanelMain, page 0)", "UserLogin (PanelUserLogin, page 0)", "Main (PanelMain, page 0)", "Main (PanelMain, page 2)" }, Windows(o));
		Assert.DoesNotContain("Name: " + name, o.Split("> show")[3]);
		Assert.Contains("Title: 热点推荐", o.Split("> show")[4]);
	}

	[Fact]
	public void NavigateByTabsBackUserIconAndPaw()
	{
		server.Register("13700000006", "pw6");
		string o = new AppRun(server).Run("wait 4\ntap 召唤\n" + AppRun.Login("13700000006", "pw6").Substring(7)
			+ "tap 2_Tab\nshow\ntap UserIcon\nshow\ntap 1_Tab\ntap 我的\nshow\ntap 召唤\nwait 1\nshow\ntap Back\nshow\ntap 0_Tab\nwait 1\ntap OnUserEdit\nwait 1\nshow\nesc\nwait 1\nshow\nesc\nwait 1\nshow\n");
		Assert.Equal(SoftString.GuestLogin, Regex.Match(o, @"\[toast\] (.*)").Groups[1].Value);
		Assert.Equal(new[] { "Main (PanelMain, page 2)", "Main (PanelMain, page 0)", "Main (PanelMain, page 1)", "Summon (CustomPanel1, page 0)",
			"Main (PanelMain, page 1)", "UserInfoEdit (CustomPanel1, page 0)", "Main (PanelMain, page 0)", "Main (PanelMain, page 1)" }, Windows(o));
		Assert.Contains("Claw1Button: " + SoftString.plamButton.AllList, o.Split("> show")[3]);
	}

	[Fact]
	public void LocationReachesTheServerAndGivesDistances()
	{
		string t = server.Register("13700000007", "pw7").Token;
		server.Call("addActivity", "userToken", t, "actName", "Expo7", "actCoordinate", "23.2,113.3");
		server.Call("corporationAdd", "userToken", t, "corName", "Club7", "corCoordinate", "23.2,113.3");
		string o = new AppRun(server).Run(AppRun.Login("13700000007", "pw7") + "wait 121\ntap 1_Tab\nwait 1\nshow\ntap 2_Tab\nwait 1\nshow\n");
		foreach (string page in o.Split("> show").Skip(1))
			Assert.Matches(@": \d+(\.\d)?km\n", page);
		Assert.Equal("23.1291,113.2644", Field(SignIn("13700000007", "pw7"), "userCoordinate"));
	}

	[Fact]
	public void ProfileEditIsSentWhenLeavingThePage()
	{
		server.Register("13700000008", "pw8");
		string o = new AppRun(server).Run(AppRun.Login("13700000008", "pw8") + "tap OnUserEdit\nwait 1\npicture " + ServerProcess.Png() + "\ntap Icon\nwait 1\n"
			+ "tap OnEditGender\ntap 百合\ntap OnEditCareer\ntap 表演\ntap Coser\ntap 确定\nwait 1\ntype Sign hi8 profile\ntype Name 八号\ntap Back\nwait 1\nshow\n");
		Assert.Contains("Name: 八号", o);
		string u = SignIn("13700000008", "pw8");
		Assert.Equal(("八号", "2", "Coser", "hi8 profile"), (Field(u, "userName"), Field(u, "userSex"), Field(u, "userCareer"), Field(u, "userDeclare")));
		Assert.EndsWith(".png", Field(u, "userFace"));
		Assert.Equal("8", Field(u, "userBP")); // Coser's BP in Roles.txt
		Assert.Contains("Career: 当前职业:初心者·Coser", new AppRun(server).Run(AppRun.Login("13700000008", "pw8") + "tap OnUserEdit\nwait 1\ntype Sign hi9\ntap Back\nwait 1\nshow\n"));
		// A name taken by another user is refused; the gender still goes to this user's account.
		server.Register("13700000018", "pw18");
		new AppRun(server).Run(AppRun.Login("13700000018", "pw18") + "tap OnUserEdit\nwait 1\ntap OnEditGender\ntap 百合\ntype Name 八号\ntap Back\nwait 1\n");
		Assert.Equal("2", Field(SignIn("13700000018", "pw18"), "userSex"));
	}

	[Fact]
	public void FeedbackShowsTheContactText()
	{
		string o = new AppRun(server).Run(Centre + "tap OnAdvise\nshow\n");
		Assert.Contains("[pop-up FliterPostAdvise]", o);
		Assert.Contains(SoftString.Advise.Replace("\n", " / "), o);
	}
}
