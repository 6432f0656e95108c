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

	public ServerProcess()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		Port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Server.dll") + " " + Port)
		{ RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		proc = Process.Start(psi);
		proc.ErrorDataReceived += (s, e) => { };
		proc.BeginErrorReadLine();
		string line = proc.StandardOutput.ReadLine();
		Assert.Contains("listening", line);
	}

	public string Base => "http://127.0.0.1:" + Port + "/sns/";
	public string WtBase => "http://127.0.0.1:" + Port + "/wt/";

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

	public ClientFixture()
	{
		Environment.SetEnvironmentVariable("SOFT_URL_BASE", Server.Base);
		Environment.SetEnvironmentVariable("SOFT_URL_WT_BASE", Server.WtBase);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("client").FullName);
		SoftGlobal.config = new SoftConfig();
		SoftDefault.Init();
		var go = new GameObject("Net");
		LoadingManager.SetNetInterface(go.AddComponent<NetWorkInterface>());
	}

	// Runs frames until the request's callback gives its code.
	public int Run(Action<Action<int>> request)
	{
		int? code = null;
		request(c => code = c);
		for (int i = 0; i < 200 && code == null; i++) Player.Frame();
		Assert.True(code.HasValue, "no callback");
		return code.Value;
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
		SoftGlobal.config.connect.Password = "wrong";
		Assert.Equal(2, f.Run(LoadingManager.LoginServer));
		Assert.Equal("账号或密码错误", SoftString.NetError[2].TrimEnd('.'));
		Assert.Equal(SoftDefault.defaultUser.ID, SoftGlobal.userInfo.ID);
	}
}
