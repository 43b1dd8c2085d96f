/*
 * Drives a fresh Player through the tutorial into the Character scene, runs tap, press, release,
 * wait and screen commands there, and asserts on the returned text: object paths, bracketed sprite
 * names and quoted label values. Play builds each script from Player.ThroughTutorial plus the menu
 * tap, checks that the scene was reached and disposes the player. Open adds the steps that enter
 * one top button and close its first-visit guide. Every test but one goes through Play; the return
 * test keeps its own Player because it must win stages 1 and 2 first.
 */
using System.Linq;
using Xunit;

/// <summary>The Character scene (jobs C1-C7) with its team editor, accessory editor and box extension.</summary>
public class CharacterTests
{
	/// <summary>
	/// This is the leader icon in table row 0001, which C1, C2 and C6 tap once their editor is
	/// open.
	/// </summary>
	const string LEADER = "table/0001/01_leader/pos_leader/Unit_element_CLL(Clone)/Unit/Button_Unit";
	/// <summary>
	/// This is the support in row 0002, which sits in a team, so C5 is refused its return.
	/// </summary>
	const string SUPPORT = "table/0002/02_support/pos_support/Unit_element_CLS(Clone)/Unit/Button_Unit";

	/// <summary>A fresh player goes through the tutorial, opens the Character scene from the menu and types the commands.</summary>
	static string Play(params string[] commands)
	{
		using (Player player = new Player())
		{
			// A single Run call plays the tutorial, the menu's 03_Button and a five-second wait,
			// then the test's commands.
			string output = player.Run(Player.ThroughTutorial.Concat(new[] { "tap 03_Button", "wait 5" }).Concat(commands).ToArray());
			Assert.Contains("scene: Character", output);
			return output;
		}
	}

	/// <summary>Opens one of the six top buttons and closes its first-visit guide.</summary>
	static string[] Open(int button)
	{
		// For example, Open(5) yields "tap Buttons/05/Button", "wait 3", "tap
		// confirm_first/Button_OK", "wait 2". The single 0 prefix fits the one-digit buttons only.
		return new[] { $"tap Buttons/0{button}/Button", "wait 3", "tap confirm_first/Button_OK", "wait 2" };
	}

	[Fact]
	public void C1_TeamEditorPutsALeaderIntoTeamTwo()
	{
		string output = Play("tap Buttons/01/Button", "wait 3", "tap Grid/2/03_leader/pos_leader/BG1", "wait 3", "tap " + LEADER, "wait 3",
			"tap Button_decision", "wait 3", "tap Buttons/01/Button", "wait 3", "screen");
		Assert.Contains("Grid/2/03_leader/pos_leader/Unit_element_CLL(Clone)/Unit/Button_Unit [character_frame_leader_01]", output);
	}

	[Fact]
	public void C2_HoldingGrowLevelsTheLeaderUp()
	{
		// Button_Grow is held for four seconds. Later the editor is reopened with its button
		// alone, because Open already closed the guide.
		string output = Play(Open(2).Concat(new[] { "tap " + LEADER, "wait 3", "press Button_Grow", "wait 4", "release Button_Grow", "wait 2", "screen",
			"tap Details/Buttons/Button_OK", "wait 2", "tap Grow/Buttons/Button_Close", "wait 3", "tap Button_back", "wait 2", "tap Buttons/02/Button", "wait 3", "screen" }).ToArray());
		Assert.Contains("Label_Lv_beforevalue \"Lv 1\"", output);
		// Lv 1 was the grow window's before value, and the reopened table shows Lv 2.
		Assert.Contains("table/0001/01_leader/pos_status_01_leader/Unit_status_01(Clone)/Level/Label_value \"Lv 2\"", output);
	}

	[Fact]
	public void C3_CharacterInformationOpensItsSkillCombos()
	{
		string output = Play(Open(3).Concat(new[] { "screen", "tap " + SUPPORT, "wait 3", "screen", "tap Button_Skillcombo", "wait 3", "screen" }).ToArray());
		Assert.Contains("window02_Support_Details/04_supportSkill/supportSkill_Name", output);
		// The list's active sort key (the first, by turn).
		Assert.Contains("Buttons/Button_sort1/Label_list/1", output);
		Assert.Contains("logo [subtitle_skillcombo]", output);
		Assert.Contains("Panel_CharaInfo_SkillcomboList(Clone)/BG_Info/Content/Panel_SkillList_Base", output);
	}

	[Fact]
	public void C4_SkillComboCatalogueListsTheCombos()
	{
		string output = Play(Open(4).Append("screen").ToArray());
		Assert.Contains("Panel_SkillcomboList_new(Clone)/BG_Info/Content1/Panel_SkillList_Base/Grid/SkillList_form_01(Clone)/Panel_SkillList/Grid/0001/Label_skillname", output);
	}

	[Fact]
	public void C5_ATeamMemberCannotBeReturned()
	{
		string output = Play(Open(5).Concat(new[] { "tap " + SUPPORT, "wait 2", "screen" }).ToArray());
		Assert.Contains("\"A character in a team cannot be returned.\"", output);
		Assert.DoesNotContain("Panel_Chara_Return", output);
	}

	/// <summary>Taken out of the team by the editor's remove slot, the support is still refused while only one leader is owned.</summary>
	[Fact]
	public void C5_ACharacterOutOfTeamsIsRefusedWithOneLeader()
	{
		// The team editor empties team 1's third support slot through the eject entry in row 0000.
		// The return editor then taps the support listed in row 0004.
		string output = Play(new[] { "tap Buttons/01/Button", "wait 3", "tap Grid/1/04_support/pos_support/pos_3rd/Unit_element_CLS(Clone)/Unit/Button_Unit", "wait 3",
			"tap table/0000/01_eject/pos_icon/Unit_element_00/Unit/Button_Unit", "wait 3", "tap Button_decision", "wait 3" }
			.Concat(Open(5)).Concat(new[] { "tap table/0004/02_support/pos_support/Unit_element_CLS(Clone)/Unit/Button_Unit", "wait 2", "screen" }).ToArray());
		// This is a different message from the one a team member gets.
		Assert.Contains("\"This character cannot be returned.\"", output);
	}

	/// <summary>Stages 1 and 2 won by score bring their rival leaders (2 and 3): with leaders 1 and 3 left, leader 2 (out of teams) is returned.</summary>
	[Fact]
	public void C5_ALeaderOutOfTeamsIsReturnedWithTwoOtherLeaders()
	{
		const string B = "/Unit_element_BTS(Clone)/Unit/Button_Unit";
		// Each stage is won from the map with BattleTests' winning taps and timings, then its
		// result windows are closed and four drops are traded for berry.
		System.Func<int, string[]> win = stage => new[] { $"tap pos_Stage0{stage}/BossStage(Clone)/piece", "wait 3", "tap Start/Button_Start", "wait 8", "tap", "wait 8.5", "tap 1" + B, "wait 1", "tap 2" + B,
			"wait 1", "tap 1" + B, "wait 22.4", "tap 1" + B, "tap 2" + B, "wait 1", "tap 3" + B, "wait 1", "tap 2" + B, "wait 100", "tap Button_OK", "wait 2", "tap Button_OK", "wait 2",
			"tap Panel_Result(Clone)/BG_fade", "wait 3", "tap Panel_CharacterInformation_new(Clone)/BG/BG_fade", "wait 2" }
			.Concat(Enumerable.Repeat(new[] { "tap Buttons/Button_Berry", "wait 3" }, 4).SelectMany(c => c)).Concat(new[] { "tap Button_Next", "wait 8", "tap buddy/Button_OK", "wait 8" }).ToArray();
		using (Player player = new Player())
		{
			// The tutorial and both wins come first, then the return editor, where the row 0002
			// leader is returned.
			string output = player.Run(Player.ThroughTutorial.Concat(win(1)).Concat(win(2)).Concat(new[] { "tap 03_Button", "wait 5" }).Concat(Open(5))
				.Concat(new[] { "tap table/0002/01_leader/pos_leader/Unit_element_CLL(Clone)/Unit/Button_Unit", "wait 2", "screen", "tap Button_Return", "wait 3", "screen" }).ToArray());
			Assert.Contains("Panel_Chara_Return(Clone)/Return/window01_Leader_Details/01_Chara/Chara_Name \"Marina\"", output);
			Assert.Contains("\"The character was returned.\"", output);
			// Only the text after the return message is searched. C7's 4/55 after buying five
			// slots implies a fresh 4/50; two won leaders make 6, and the returned one leaves 5.
			Assert.Contains("Button_expansion/Label_value \"5/50\"", output.Split("The character was returned.").Last());
		}
	}

	[Fact]
	public void C6_AccessoryEditorOpensForTheLeader()
	{
		string output = Play(Open(6).Concat(new[] { "tap " + LEADER, "wait 3", "screen", "tap Button_back", "wait 3", "screen" }).ToArray());
		Assert.Contains("Panel_Accessory(Clone)/BG_Info/window1/01_Chara/Chara_Name", output);
		// With nothing worn, eject is disabled; DanceHallTests sees it enabled after an equip.
		Assert.Contains("Panel_Accessory(Clone)/BG_Info/Buttons/Button_eject (button, disabled)", output);
	}

	[Fact]
	public void C7_ExpansionBuysFiveMoreSlots()
	{
		string output = Play(Open(3).Concat(new[] { "tap Button_expansion", "wait 3", "screen", "tap Button_Yes", "wait 3", "screen" }).ToArray());
		Assert.Contains("Expand the character box? You have", output);
		Assert.Contains("\"The character box was expanded.\"", output);
		Assert.Contains("Button_expansion/Label_value \"4/55\"", output);
	}
}
