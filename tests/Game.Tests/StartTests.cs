using System.IO;
using System.Text.RegularExpressions;
using System.Linq;
using Xunit;

/// <summary>Start-up and title jobs (L1-L4, T1-T13), played from the start command.</summary>
public class StartTests
{
	/// <summary>L1, L2, T1, T2, T3: the logo, then the title asks a new player to accept the terms, whose page opens.</summary>
	[Fact]
	public void NewPlayerReachesTheTitleAndReadsTheTerms()
	{
		using (Player player = new Player())
		{
			string output = player.Run("wait 15", "tap Agreement/Button_Agreement", "screen");
			Assert.True(output.IndexOf("scene: Logo") < output.IndexOf("scene: Title"));
			Assert.Contains("agreement_android.html\">", output);
		}
	}

	/// <summary>T4, L4: after a pause and resume, the terms lead to the choice, and new game opens the tutorial.</summary>
	[Fact]
	public void NewGameStartsTheTutorial()
	{
		using (Player player = new Player())
		{
			string output = player.Run("wait 15", "pause", "resume", "tap Agreement/Button_OK", "screen", "tap Button_Newgame", "wait 3");
			Assert.Contains("confirm/Button02/Button_Transfer (button)", output);
			Assert.Contains("scene: Tutorial", output);
		}
	}

	/// <summary>T5: a later start on the same device offers to resume the tutorial, which goes on after the starter draw.</summary>
	[Fact]
	public void UnfinishedTutorialResumes()
	{
		using (Player player = new Player())
		{
			player.Run("wait 15", "tap Agreement/Button_OK", "tap Button_Newgame", "wait 5", "tap BG_fade", "tap BG_fade", "tap BG_fade", "wait 3",
				"tap BG/BG_fade", "wait 2", "tap CardResult/Button_OK", "wait 3");
			string output = player.Run("wait 15", "tap Button_Continuation", "wait 10", "screen");
			Assert.Contains("scene: Tutorial", output);
			Assert.Contains("Chara_Name \"", output);
			Assert.DoesNotContain("Welcome! Let us show you how to play.", output);
		}
	}

	/// <summary>T7, T10, T11, T12, T13: back at the title the player sees version and ID, opens the banner, declines to quit, clears the cache, and taps to play on the reloaded title.</summary>
	[Fact]
	public void ReturningPlayerStartsFromTheTitle()
	{
		using (Player player = new Player())
		{
			string output = player.Run(Player.ThroughTutorial.Concat(new[] { "key Escape", "wait 5", "screen", "tap Trans/Button_banner",
				"key Escape", "screen", "tap Button_No", "tap Button_cache", "screen", "tap Button_Yes", "wait 15", "tap", "wait 5" }).ToArray());
			Assert.Contains("scene: SelectStage\nscene: Title", output);
			output = output.Substring(output.LastIndexOf("scene: Title"));
			Assert.Contains("ApplicationVersion \"Version:1.0.0\"", output);
			Assert.Matches("identification \"ID:1\\d{8}\"", output);
			Assert.Matches("open url: http://127.0.0.1:\\d+/web/ad.html", output);
			Assert.Contains("\"Quit the game?\"", output);
			Assert.Contains("\"Clear the downloaded data and download again?\"", output);
			Assert.EndsWith("scene: SelectStage\n", output);
		}
	}

	/// <summary>T9: a code issued on one device (Sy8) moves the account to a second device on the same server.</summary>
	[Fact]
	public void IssuedTransferCodeMovesTheAccountToAnotherDevice()
	{
		using (Player first = new Player())
		using (Player second = new Player())
		{
			string issued = first.Run(Player.ThroughTutorial.Concat(new[] { "tap Anchor_TopRight/System/Button_System", "wait 5", "tap confirm_first/Button_OK",
				"wait 2", "tap 07/Button", "wait 2", "tap Button_issue", "wait 2", "screen", "tap Button02/Button_Yes", "wait 3", "screen" }).ToArray());
			Assert.Contains("\"Issue a data-transfer code?\"", issued);
			string id = Regex.Match(issued, "userID/Input/Label \"(\\d+)\"").Groups[1].Value;
			string code = Regex.Match(issued, "code/Input/Label \"(\\d+)\"").Groups[1].Value;
			File.Copy(first.DataPath + ".server.json", second.DataPath + ".server.json");
			string output = second.Run("wait 15", "tap Agreement/Button_OK", "tap Button_Transfer", "type Input/userID/Input " + id,
				"type Input/code/Input " + code, "tap Button_Send", "wait 3", "screen", "tap Button_Yes", "wait 3", "screen");
			Assert.Contains("\"Transfer the data to this device? The data on this device will be lost.\"", output);
			Assert.Contains("\"The data transfer is complete.\"", output);
		}
	}

	/// <summary>T9: a transfer code the server never issued is refused.</summary>
	[Fact]
	public void WrongTransferCodeIsRefused()
	{
		using (Player player = new Player())
		{
			string output = player.Run("wait 15", "tap Agreement/Button_OK", "tap Button_Transfer", "type Input/userID/Input 100000001",
				"type Input/code/Input 00000000", "tap Button_Send", "wait 2", "screen");
			Assert.Contains("\"The transfer code is wrong.\"", output);
		}
	}
}
