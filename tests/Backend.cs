using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The backend replacement run as its own program on a free loopback port.
public sealed class ServerProcess : IDisposable
{
	public readonly int Port;
	readonly Process proc;
	public readonly System.Collections.Concurrent.ConcurrentQueue<string> Log = new();

	public ServerProcess()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		Port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Server.dll") + " " + Port)
		{ RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		proc = Process.Start(psi);
		proc.ErrorDataReceived += (s, e) => { if (e.Data != null) Log.Enqueue(e.Data); };
		proc.BeginErrorReadLine();
		string line = proc.StandardOutput.ReadLine();
		Assert.Contains("listening", line);
	}

	public string Base => "http://127.0.0.1:" + Port + "/sns/";
	public string WtBase => "http://127.0.0.1:" + Port + "/wt/";

	// Test setup only: a form POST made to the server directly, fields given as name, value pairs.
	public string Call(string call, params string[] fields)
	{
		var form = new System.Collections.Generic.Dictionary<string, string>();
		for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
		using var http = new System.Net.Http.HttpClient();
		return http.PostAsync(Base + call, new System.Net.Http.FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
	}

	// Test setup only: an account made on the server directly (the sign-in jobs make theirs through the start).
	public string Register(string mobile, string password) => Call("register", "userMobile", mobile, "userPassword", password, "userProvince", "");

	public void Dispose()
	{
		try { proc.Kill(true); } catch { }
	}
}

// In-process tests share the client's static state and one server: they run one at a time.
[CollectionDefinition("client")]
public class ClientCollection : ICollectionFixture<ClientFixture> { }

public sealed class ClientFixture : IDisposable
{
	public readonly ServerProcess Server = new ServerProcess();
	public readonly NetWorkInterface Net;

	public ClientFixture()
	{
		Environment.SetEnvironmentVariable("SOFT_URL_BASE", Server.Base);
		Environment.SetEnvironmentVariable("SOFT_URL_WT_BASE", Server.WtBase);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("client").FullName);
		SoftGlobal.config = new SoftConfig();
		SoftDefault.Init();
		SoftGlobal.fliterProvince = SoftString.DefaultAddress.China;
		var go = new GameObject("Net");
		LoadingManager.SetNetInterface(Net = go.AddComponent<NetWorkInterface>());
	}

	// Runs frames until the request's callback gives its code.
	public int Run(Action<Action<int>> request)
	{
		int? code = null;
		request(c => code = c);
		Until(() => code != null);
		return code.Value;
	}

	public void Until(Func<bool> done)
	{
		for (int i = 0; i < 200 && !done(); i++) Player.Frame();
		Assert.True(done(), "no reply");
	}

	public int Register(string mobile, string password)
	{
		SoftGlobal.config.connect.Mobile = mobile;
		SoftGlobal.config.connect.Password = password;
		return Run(LoadingManager.UserRegister);
	}

	public void Dispose() => Server.Dispose();
}

[Collection("client")]
public class BackendTests
{
	readonly ClientFixture f;
	public BackendTests(ClientFixture f) { this.f = f; }

	[Fact]
	public void LoginServerParsesTheReplyIntoTheUser()
	{
		Assert.Equal(1, f.Register("13900000001", "secret1"));
		int id = SoftGlobal.userInfo.ID;
		SoftGlobal.userInfo = new UserInfo();
		Assert.Equal(1, f.Run(LoadingManager.LoginServer));
		Assert.Equal(id, SoftGlobal.userInfo.ID);
		Assert.True(id > 0);
		Assert.False(string.IsNullOrEmpty(SoftGlobal.config.Auth.token));
	}

	[Fact]
	public void WrongPasswordGetsCode2()
	{
		f.Register("13900000002", "secret2");
		Assert.Equal(6, f.Register("13900000002", "wrong"));
		Assert.Equal(2, f.Run(LoadingManager.LoginServer));
		Assert.Equal("账号或密码错误", SoftString.NetError[2].TrimEnd('.'));
		Assert.Equal(SoftDefault.defaultUser.ID, SoftGlobal.userInfo.ID);
	}

	[Fact]
	public void PostedEventIsListedAndFollowedThroughLoadComicData()
	{
		f.Register("13900000003", "secret3");
		var comic = new ComicData { name = "Expo3", province = "浙江省", city = "杭州", startDate = "2024-05-01", endDate = "2024-05-02", coordinate = new[] { 30.2, 120.1 } };
		Assert.Equal(1, f.Run(a => LoadingManager.PostComicInfo(a, comic)));
		int id = SoftGlobal.curComic.ID;
		Assert.True(id > 0);
		Assert.Equal(SoftGlobal.userInfo.name, SoftGlobal.comicData[id].hosterName);
		f.Run(LoadingManager.LoadComicData);
		Assert.Contains(id, SoftGlobal.comicListID);
		Assert.Contains(id, SoftGlobal.comicTopID);
		Assert.Equal("Expo3", SoftGlobal.comicData[id].name);
		Assert.Equal(30.2, SoftGlobal.comicData[id].coordinate[0]);
		// Following nothing is answered "null": the client's "no followed events" card, not an error.
		Assert.Equal(new[] { SoftDefault.defaultUserComic.ID }, SoftGlobal.comicUserID);
		Assert.Equal(1, f.Run(a => LoadingManager.UpdateUserHobby(a, EInfoType.ComicMember, 1, "hi3")));
		f.Run(LoadingManager.LoadComicData);
		Assert.Equal(new[] { id }, SoftGlobal.comicUserID);
		Assert.Equal(1, f.Run(a => LoadingManager.LoadUserExList(a, SoftGlobal.userInfo.ID, id, 1, 0, 0)));
		var member = Assert.Single(SoftGlobal.userInfoExList);
		Assert.Equal(SoftGlobal.userInfo.name, member.userInfo.name);
		Assert.Equal("hi3", Assert.Single(member.userHobbies).words);
	}

	[Fact]
	public void PostedMessageIsReadBackOnItsBoardAndInTheCentre()
	{
		f.Register("13900000004", "secret4");
		var m = new MessageData { type = EMessageType.NoticeComic, infoFrom = "Expo4", title = "t4", content = "hello4", sender = SoftGlobal.userInfo.name, extraNum = "", extraStr = "" };
		Assert.Equal(1, f.Run(a => LoadingManager.PostMessage(a, m)));
		int id = SoftGlobal.messagePost.ID;
		Assert.True(SoftGlobal.messageComic.ContainsKey(id));
		SoftGlobal.messageComic.Clear();
		f.Run(a => LoadingManager.LoadMessageData(a, "Expo4", EInfoType.ComicBillboard));
		Assert.Equal("hello4", SoftGlobal.messageComic[id].content);
		Assert.Equal(SoftGlobal.userInfo.name, SoftGlobal.messageComic[id].sender);
		f.Run(a => LoadingManager.LoadMessageData(a, SoftGlobal.userInfo.name, EInfoType.MessageCenter));
		Assert.Equal(EMessageType.NoticeComic, SoftGlobal.messageList[id].type);
		// An empty board is "[]": an empty board, and the centre's cache is kept.
		f.Run(a => LoadingManager.LoadMessageData(a, "NoSuchBoard", EInfoType.ComicBillboard));
		Assert.Empty(SoftGlobal.messageComic);
		Assert.True(SoftGlobal.messageList.ContainsKey(id));
	}

	[Fact]
	public void GoodsPostedInAClubAreInItsMarketList()
	{
		f.Register("13900000005", "secret5");
		var g = new GoodsData { type = EGoodsType.Goods, title = "Fan5", describe = "d", price = "12", contacts = "qq", owner = SoftGlobal.userInfo.name, address = "Club5" };
		Assert.Equal(1, f.Run(a => LoadingManager.PostGoodsInfo(a, g)));
		f.Run(a => LoadingManager.LoadMarketList(a, "Club5"));
		var got = Assert.Single(SoftGlobal.goodsData);
		Assert.Equal(("Fan5", "12", "Club5", EGoodsStatus.CHECK), (got.title, got.price, got.address, got.status));
		Assert.Equal(SoftGlobal.userInfo.name, got.owner);
		f.Run(a => LoadingManager.LoadMarketList(a, "Club5x"));
		Assert.Empty(SoftGlobal.goodsData);
	}

	[Fact]
	public void RoleTypesAndRolesComeFromTheServer()
	{
		Assert.Equal(1, f.Run(LoadingManager.LoadRoleType));
		Assert.Equal(new[] { 1, 2, 3 }, SoftGlobal.roleTypeList.ConvertAll(t => t.index));
		foreach (var t in SoftGlobal.roleTypeList) Assert.Equal(1, f.Run(a => LoadingManager.LoadRoleByType(a, t.index)));
		Assert.Equal(3, SoftGlobal.GetRoleID("Coser"));
		Assert.Equal(2, SoftGlobal.GetRoleType("Coser"));
		f.Register("13900000006", "secret6");
		Assert.Equal(1, f.Run(a => LoadingManager.LoadUserExList(a, 0, 0, 0, SoftGlobal.GetRoleID(SoftGlobal.userInfo.career), 3)));
		Assert.Contains(SoftGlobal.userInfoExList, u => u.userInfo.ID == SoftGlobal.userInfo.ID);
		Assert.All(SoftGlobal.userInfoExList, u => Assert.Equal(SoftGlobal.userInfo.career, u.userInfo.career));
	}

	[Fact]
	public void StaleTokenSetsNetError21()
	{
		f.Register("13900000007", "secret7");
		string old = SoftGlobal.config.Auth.token;
		Assert.Equal(1, f.Run(LoadingManager.LoginServer));
		SoftGlobal.config.Auth.token = old;
		LoadingManager.LoadMessageData(c => { }, SoftGlobal.userInfo.name, EInfoType.MessageCenter);
		f.Until(() => SoftGlobal.netError == 21);
		SoftGlobal.netError = 0;
	}

	[Fact]
	public void SummonListIsNearestFirstWithoutTheAsker()
	{
		int Place(string mobile, float lat, float lon)
		{
			f.Register(mobile, "secret8");
			SoftGlobal.userInfo.coordinate = new[] { lat, lon };
			string reply = null;
			f.Net.PostUserUpdate(t => reply = t, SoftGlobal.userInfo);
			f.Until(() => reply != null);
			Assert.Equal("1", reply);
			return SoftGlobal.userInfo.ID;
		}
		int far = Place("13900000081", 39.9f, 116.4f), near = Place("13900000082", 30.3f, 120.2f), me = Place("13900000083", 30.2f, 120.1f);
		Assert.Equal(1, f.Run(a => LoadingManager.LoadUserExList(a, me, 0, 0, 0, 1)));
		var ids = SoftGlobal.userInfoExList.ConvertAll(u => u.userInfo.ID);
		Assert.DoesNotContain(me, ids);
		Assert.True(ids.IndexOf(near) >= 0 && ids.IndexOf(near) < ids.IndexOf(far));
	}
}
