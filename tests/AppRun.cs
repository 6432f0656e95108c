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
	public static string Login(string mobile, string password) =>
		"wait 4\ntap 0_Tab\ntap OnUserLogin\ntype ID " + mobile + "\ntype PW " + password + "\ntap OnLogin\nwait 1\n";

	public string Run(string script, params string[] args)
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
		var output = p.StandardOutput.ReadToEndAsync();
		p.StandardInput.Write(script.Replace("\r", ""));
		p.StandardInput.Close();
		Assert.True(p.WaitForExit(120000), "the start did not end");
		Err = err.Result;
		return output.Result;
	}
}
