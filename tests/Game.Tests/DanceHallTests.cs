using System.Linq;
using Xunit;

/// <summary>Card draw jobs (G1-G6) and dance hall jobs (D1-D7), played from the start command.</summary>
public class DanceHallTests
{
	/// <summary>G1: the daily free berry draw, its tap mini-game, the drawn card, and the free draw used up afterwards.</summary>
	[Fact]
	public void FreeBerryDrawGivesACardOncePerDay()
	{
		using (Player player = new Player())
		{
			string output = player.Run(Player.ThroughTutorial.Concat(new[] { "tap 04_Button", "wait 5", "tap confirm_first/Button_OK",
				"tap Button_normal_01", "wait 2", "tap window_Berry/Buttons/Button_Free", "wait 4",
				"tap TimingButton/pos_1st/Unit_element_00/Unit/Button_Unit", "tap TimingButton/pos_1st/Unit_element_00/Unit/Button_Unit", "wait 20",
				"screen", "tap CardResult/Button_OK", "wait 3", "tap Button_normal_01", "wait 2", "screen" }).ToArray());
			Assert.Contains("scene: GalmetroCard", output);
			string after = output.Substring(output.IndexOf("Panel_GalmetroCardResult(Clone)/CardResult/Button_OK (button)"));
			Assert.Contains("GetChara_one/pos/pos_GetChara01", after);
			Assert.DoesNotMatch(@"Button_Free \(button\)", after);
		}
	}
}
