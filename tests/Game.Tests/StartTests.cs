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
