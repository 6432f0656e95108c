using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

// Runs the start (both scenes in the engine stand-in) as a user does: typed commands on its standard input,
// pointed at a backend replacement, with a persistent-data folder of its own.
public sealed class AppRun
{
	public readonly string DataPath = Directory.CreateTempSubdirectory("app").FullName;
	readonly ServerProcess server;

	public string Err;

	public AppRun(ServerProcess server) { this.server = server; }

	// Typed commands that sign in from the user centre once Main is up.
	public static string Login(string mobile, string password = "pw123") =>
		"wait 4\ntap 0_Tab\ntap OnUserLogin\ntype ID " + mobile + "\ntype PW " + password + "\ntap OnLogin\nwait 1\n";

	public string Run(string script, params string[] args) => Run(script, null, args);

	// then: given each screen line once the script is typed, the commands to type next (a code the phone printed), or null.
	public string Run(string script, Func<string, string> then, params string[] args)
	{
		var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Start.dll"));
		foreach (var a in args) psi.ArgumentList.Add(a);
		psi.Environment["SOFT_URL_BASE"] = server.Base;
		psi.Environment["SOFT_URL_WT_BASE"] = server.WtBase;
		psi.Environment["UNITY_PERSISTENT_DATA_PATH"] = DataPath;
		psi.StandardOutputEncoding = System.Text.Encoding.UTF8;
		using var p = Process.Start(psi);
		var err = p.StandardError.ReadToEndAsync();
		var output = new System.Text.StringBuilder();
		var fed = new System.Threading.ManualResetEventSlim(then == null);
		p.OutputDataReceived += (s, e) =>
		{
			if (e.Data == null) return;
			lock (output)
			{
				output.AppendLine(e.Data);
				string more = fed.IsSet ? null : then(e.Data);
				if (more != null) { p.StandardInput.Write(more.Replace("\r", "")); fed.Set(); }
			}
		};
		p.BeginOutputReadLine();
		p.StandardInput.Write(script.Replace("\r", ""));
		p.StandardInput.Flush();
		fed.Wait(60000);
		lock (output) { fed.Set(); p.StandardInput.Close(); }
		Assert.True(p.WaitForExit(120000), "the start did not end");
		p.WaitForExit();
		Err = err.Result;
		lock (output) return output.ToString();
	}
}
