using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using Xunit;

// The backend replacement run as its own program on a free loopback port, and the tests' setup calls made to it directly.
public sealed class ServerProcess : IDisposable
{
	public readonly int Port;
	readonly Process proc;
	public readonly System.Collections.Concurrent.ConcurrentQueue<string> Log = new();
	static readonly HttpClient http = new HttpClient();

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

	// Test setup only: a form POST made to the server directly, fields given as name, value pairs (a byte[] value goes as a file).
	public string Call(string call, params object[] fields)
	{
		var form = new MultipartFormDataContent();
		for (int i = 0; i < fields.Length; i += 2)
			if (fields[i + 1] is byte[] b) form.Add(new ByteArrayContent(b), (string)fields[i], "a.png");
			else form.Add(new StringContent(fields[i + 1].ToString()), (string)fields[i]);
		return http.PostAsync(Base + call, form).Result.Content.ReadAsStringAsync().Result;
	}

	// Test setup only: an account made on the server directly (the sign-in jobs make theirs through the start), with its token.
	public (string Token, string Name, int ID) Register(string mobile, string password = "pw123")
	{
		JsonElement j = JsonDocument.Parse(Call("register", "userMobile", mobile, "userPassword", password, "userProvince", "")).RootElement;
		return (j.GetProperty("userAuth").GetProperty("userToken").GetString(), j.GetProperty("user").GetProperty("userName").GetString(), j.GetProperty("user").GetProperty("userID").GetInt32());
	}

	// A 1x1 picture in a file of its own, as the phone's picker would return it.
	public static string Png()
	{
		string p = Path.Combine(Directory.CreateTempSubdirectory("pic").FullName, "pic.png");
		File.WriteAllBytes(p, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
		return p;
	}

	public void Dispose()
	{
		try { proc.Kill(true); } catch { }
	}
}
