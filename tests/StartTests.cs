/*
 * End-to-end tests that start the app against a server process, feed it a newline-separated
 * command script and check its output, its error stream and the server's request log.
 */
using System.IO;
using System.Linq;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartUpReachesTheMainWindowAndEscapeTwiceQuits()
	{
		using var server = new ServerProcess();
		var app = new AppRun(server);
		// Takes the last line of Data/Notice.txt and cuts off the "notText=" prefix, leaving only
		// the text the tip should show.
		string notice = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Data", "Notice.txt")).Last().Substring("notText=".Length);
		string o = app.Run("wait 2\nshow\nwait 2\nshow\nesc\nesc\nesc\nshow\n");
		Assert.Contains("Version: 1.6.13", o);
		// Piece 0 is output before the first show, piece 1 is output up to the second show, and
		// piece 2 is output after it.
		string[] shows = o.Split("> show");
		Assert.DoesNotContain("[scene Main]", shows[0]);
		Assert.Contains("[scene Main]", shows[1]);
		Assert.Contains("[window] Main (PanelMain, page 1)", shows[2]);
		Assert.Contains("向导君，点我咯", shows[2]);
		Assert.Contains("[tip] 小贴士: " + notice, o);
		Assert.DoesNotContain("[loading]", shows[2]);
		Assert.Contains("[toast] " + SoftString.QuitRequest, o);
		// The first Escape closes the notice; the quit ends the run before the last show is read.
		Assert.EndsWith("[phone] SDK closed", o.TrimEnd());
		Assert.Equal(3, shows.Length);
		Assert.DoesNotContain("Exception", app.Err);
		foreach (string call in new[] { "noticeCurrentGet", "adAllGet", "getAllRoleType" })
			Assert.Contains(server.Log, l => l.Contains("/sns/" + call));
	}

	[Fact]
	public void NullScenePrintsItsValuesAndOpensTheYearDialog()
	{
		using var server = new ServerProcess();
		var app = new AppRun(server);
		string o = app.Run("wait 2\n", "NullScene");
		// 7^1 is 6 and 7^2 is 5 under XOR.
		Assert.Contains("(7^1) = 6", app.Err);
		Assert.Contains("(7^2) = 5", app.Err);
		Assert.Contains("[phone] year dialog:", o);
	}
}
