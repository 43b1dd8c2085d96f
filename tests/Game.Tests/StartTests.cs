using Xunit;

/// <summary>Start-up and title jobs (L1-L4, T1-T13), played from the start command.</summary>
public class StartTests
{
	[Fact]
	public void NewPlayerReachesTheTitleAndSeesTheTerms()
	{
		using (Player player = new Player())
		{
			string output = player.Run("wait 20", "screen");
			Assert.Contains("scene: Title", output);
			Assert.Contains("Agreement/Button_OK (button)", output);
		}
	}
}
