using System.Linq;
using Xunit;

/// <summary>Tutorial jobs (Tu1-Tu5), played from the start command.</summary>
public class TutorialTests
{
	static readonly string[] NewGame = { "wait 15", "tap Agreement/Button_OK", "tap Button_Newgame", "wait 5" };

	/// <summary>From the first message through the starter draw to the name dialog.</summary>
	static readonly string[] ToName = NewGame.Concat(new[] { "tap BG_fade", "tap BG_fade", "tap BG_fade", "wait 3", "tap BG/BG_fade", "wait 2",
		"tap CardResult/Button_OK", "wait 3", "tap Panel_Tutorials(Clone)/BG_fade", "wait 2" }).ToArray();

	[Fact]
	public void SkipPassesTheSkippableMessages()
	{
		using (Player player = new Player())
		{
			string output = player.Run(NewGame.Concat(new[] { "screen", "tap Anchor_Bottom/Button_skip", "wait 2", "screen" }).ToArray());
			Assert.Contains("Tutorial/Label \"Welcome! Let us show you how to play.\"", output);
			Assert.Contains("Tutorial/Label \"Let us find you a partner. Draw a support dancer!\"", output);
			Assert.DoesNotContain("stamina drinks", output);
		}
	}

	[Fact]
	public void StarterDrawShowsTheCardAndItsDetails()
	{
		using (Player player = new Player())
		{
			string output = player.Run(NewGame.Concat(new[] { "tap BG_fade", "tap BG_fade", "tap BG_fade", "wait 3", "screen", "tap BG/BG_fade", "wait 2", "screen" }).ToArray());
			string[] screens = output.Split("scene: Tutorial")[1].Split("CardResult/Button_OK");
			Assert.StartsWith(" (button, disabled)", screens[1]);
			Assert.Matches("Chara_Name \"(Bolt|Stella|Shade|Rocky)\"", screens[1]);
			Assert.StartsWith(" (button)", screens[2]);
		}
	}

	[Fact]
	public void NameAndInviteCodeAreRegistered()
	{
		using (Player player = new Player())
		{
			// An unknown code is refused as the Player scene's invite input refuses it; the name dialog opens again. Mika's code is taken.
			string output = player.Run(ToName.Concat(new[] { "type username/username/Input Alice", "type username/invitesID/Input NOSUCHCODE", "tap username/Button_OK", "wait 2",
				"screen", "tap confirm/Button01/Button_OK", "wait 3", "type username/username/Input Alice", "type username/invitesID/Input I100000001", "tap username/Button_OK", "wait 2",
				"screen", "tap confirm/Button01/Button_OK", "wait 2", "screen", "tap confirm/Button01/Button_OK", "wait 3", "screen" }).ToArray());
			Assert.Contains("Label_contents \"No matching data was found.\"", output);
			Assert.Contains("Label_contents \"Your name is registered.\"", output);
			Assert.Contains("Label_contents \"The invite code was accepted.\"", output);
			Assert.Contains("scene: SelectStage", output);
			Assert.Contains("Label_Username \"Alice\"", output);
		}
	}

	[Fact]
	public void TheEndLeadsToTheTitleAndATapStartsPlaying()
	{
		using (Player player = new Player())
		{
			// The tutorial path up to the tap on the title that follows its last message.
			string[] toTitle = Player.ThroughTutorial.Take(System.Array.LastIndexOf(Player.ThroughTutorial, "tap")).ToArray();
			string output = player.Run(toTitle.Concat(new[] { "screen", "tap", "wait 5", "screen" }).ToArray());
			string[] scenes = output.Split('\n').Where(l => l.StartsWith("scene: ")).ToArray();
			Assert.Equal(new[] { "scene: Tutorial", "scene: Title", "scene: SelectStage" }, scenes.Skip(scenes.Length - 3));
			Assert.Contains("Panel_Title(Clone)/Button_transfer (button)", output.Split("scene: Title").Last());
			// Out of the tutorial: the login bonus opens and the menu is enabled.
			Assert.Contains("Panel_LoginBonus(Clone)/loginbonus/Button_OK (button)", output);
			Assert.Contains("menus/Buttons/03_Button (button)", output);
		}
	}
}
