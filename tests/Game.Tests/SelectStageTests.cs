using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The home screen, SelectStage (S1-S18), and the shared menu between scenes, played after the tutorial.</summary>
public class SelectStageTests
{
	private static string Home(params string[] commands)
	{
		using (Player player = new Player())
		{
			return player.Run(Player.ThroughTutorial.Concat(commands).ToArray());
		}
	}

	/// <summary>S1: a log-in on each day of a week, Monday to Sunday: Sunday's bonus comes with the week's completion reward, and the next Monday starts a new week.</summary>
	[Fact]
	public void WeekOfLoginsPaysTheCompletionRewardOnItsLastDay()
	{
		using (Player player = new Player())
		{
			player.ServerDate = "2026-12-14 10:00:00";
			player.Run(Player.ThroughTutorial);
			string output = "";
			for (int day = 15; day <= 21; day++)
			{
				player.ServerDate = $"2026-12-{day} 10:00:00";
				output += player.Run("wait 15", "tap", "wait 5", "screen");
			}
			Assert.Equal(new[] { "get_01", "get_01", "get_01", "get_01", "get_01", "get_02", "get_01" }, Regex.Matches(output, "GetItem/(get_0\\d)/label_getitem").Select(m => m.Groups[1].Value));
			Assert.Contains("Coins/Label_num \"11\"", output.Substring(output.IndexOf("get_02")));
		}
	}

	[Fact]
	public void StageDialogTakesAHelperAndStartsTheBattle()
	{
		string output = Home("tap piece@1", "wait 3", "tap Friend/Button_selectFriend", "wait 3", "screen", "tap Grid/0000/Buttons_01/Button", "wait 3", "screen",
			"tap Start/Button_Start", "wait 5");
		Assert.Contains("Start/subtitle/logo \"Stage 1\"", output);
		Assert.Contains("Grid/0000/Username \"Mika\"", output);
		Assert.Contains("Selected/Username \"Mika\"", output);
		Assert.Contains("scene: Battle", output.Split("scene: SelectStage").Last());
	}

	[Fact]
	public void MenuMovesBetweenScenesButTheClosedDanceHallOnlySaysSo()
	{
		string output = Home("tap 06_Button", "wait 2", "screen", "tap Panel_Dialog_Notice(Clone)/BG_fade", "wait 2", "tap 03_Button", "wait 5",
			"tap Button_menu", "wait 2", "tap 01_Button", "wait 5");
		Assert.Contains("notice/Label \"The dance hall opens after area 1 is cleared.\"", output);
		Assert.EndsWith("scene: Character\nscene: SelectStage\n", output);
	}

	/// <summary>The menu's dance-hall event tag goes when the event hall's week ends (Sunday 23:59:59) while the player stays home.</summary>
	[Fact]
	public void MenuHidesTheHallEventTagWhenTheEventEnds()
	{
		using (Player player = new Player { ServerDate = "2026-12-20 23:50:00" })
		{
			string[] screens = player.Run(Player.ThroughTutorial.Concat(new[] { "screen", "wait 120", "screen" }).ToArray()).Split("menus/Buttons/06_Button (button)");
			Assert.Contains("06_Button/popup_Event/Label", screens[1]);
			Assert.DoesNotContain("06_Button/popup_Event/Label", screens[2]);
		}
	}

	private const string Button = "/Unit_element_BTS(Clone)/Unit/Button_Unit";

	/// <summary>Wins a stage as BattleTests does (a harder rival takes two more phrases), closes the result and the friend requests.</summary>
	private static string[] Win(int stage, bool more = false)
	{
		string[] phrases = { "wait 8.5", "tap 1" + Button, "wait 1", "tap 2" + Button, "wait 1", "tap 1" + Button, "wait 22.4", "tap 1" + Button, "tap 2" + Button, "wait 1", "tap 3" + Button, "wait 1", "tap 2" + Button };
		return new[] { $"tap pos_Stage0{stage}/BossStage(Clone)/piece", "wait 3", "tap Start/Button_Start", "wait 8", "tap" }.Concat(phrases)
			.Concat(more ? new[] { "wait 21.45" }.Concat(phrases.Skip(1)) : new string[0]).Concat(new[] { "wait 100", "tap Button_OK", "wait 2", "tap Button_OK", "wait 2", "tap Panel_Result(Clone)/BG_fade", "wait 3", "tap Panel_CharacterInformation_new(Clone)/BG/BG_fade", "wait 2", "tap Buttons/Button_Growpower", "wait 3" })
			.Concat(Enumerable.Repeat(new[] { "tap Buttons/Button_Berry", "wait 3" }, 10).SelectMany(c => c)).Concat(new[] { "tap Button_Next", "wait 8", "tap buddy/Button_OK", "wait 8" }).ToArray();
	}

	[Fact]
	public void ThreeStagesWonOpenTheNextStagesTheNextAreaAndTheDanceHall()
	{
		string output = Home(Win(1).Concat(Win(2)).Concat(Win(3, true)).Concat(new[] { "screen", "tap Panel_Dialog_Notice(Clone)/BG_fade", "wait 5", "screen",
			"tap Panel_Dialog_Notice(Clone)/BG_fade", "wait 5", "screen", "tap 06_Button", "wait 5" }).ToArray());
		Assert.Contains("notice/Label \"A new world is open!\"", output);
		Assert.Contains("notice/Label \"The dance hall is now open!\"", output);
		Assert.Contains("area02/pos_Stage01/BossStage(Clone)/piece/stage_num \"Stage 4\"", output);
		Assert.EndsWith("scene: DanceHall\n", output);
	}

	[Fact]
	public void HelperOfAGivenUpBattleIsAskedToBeAFriend()
	{
		string output = Home("tap piece@1", "wait 3", "tap Friend/Button_selectFriend", "wait 3", "tap Grid/0000/Buttons_01/Button", "wait 3", "tap Start/Button_Start", "wait 8",
			"tap", "wait 3", "tap Button_pause", "wait 2", "tap Button_main", "wait 2", "tap Button_Yes", "wait 5", "screen", "tap buddy/Button_Apply", "wait 3", "screen");
		Assert.Contains("buddy/Label \"Send a friend request to Mika?\"", output);
		Assert.Contains("notice/Label \"The friend request was sent.\"", output);
	}

	[Fact]
	public void StaminaDrinkKeptFromTheShopIsUsedFromTheTopBar()
	{
		string output = Home("tap piece@1", "wait 3", "tap Start/Button_Start", "wait 8", "tap", "wait 3", "tap Button_pause", "wait 2", "tap Button_main", "wait 2",
			"tap Button_Yes", "wait 5", "tap buddy/Button_OK", "wait 3", "tap 05_Button", "wait 5", "tap confirm_first/Button_OK", "wait 2", "tap Tab2",
			"tap Item_form_01(Clone)/Button_Buy@2", "wait 2", "tap Button02/Button_Yes", "wait 3", "tap BG_fade", "wait 2", "tap Button02/Button_No", "wait 2",
			"tap Button_menu", "wait 2", "tap 01_Button", "wait 5", "tap buddy/Button_OK", "wait 3", "tap Time/Button_plus", "wait 3", "tap Button_Use", "wait 2", "screen",
			"tap Button02/Button_Yes", "wait 3", "screen");
		Assert.Contains("Label_contents \"Use Stamina Drink M to recover 11 stamina?\"", output);
		Assert.Contains("notice/Label \"Stamina recovered.\"", output);
		Assert.Contains("Item_form_02(Clone)/numbers/Label_value \"2\"", output);
	}

	/// <summary>S15 and B3: a stage given up costs 5 of rank 1's 22 stamina and books no reward; one comes back every 300 s, on the top bar and, after a scene change, from the server alike.</summary>
	[Fact]
	public void StaminaComesBackOverTimeOnBothSides()
	{
		string output = Home("tap piece@1", "wait 3", "tap Start/Button_Start", "wait 8", "tap", "wait 3", "tap Button_pause", "wait 2", "tap Button_main", "wait 2", "tap Button_Yes", "wait 5",
			"tap buddy/Button_OK", "wait 3", "screen", "wait 1300", "screen", "tap 03_Button", "wait 5", "tap Button_menu", "wait 2", "tap 01_Button", "wait 5", "screen");
		Assert.Equal(new[] { "17/22", "21/22", "21/22" }, Regex.Matches(output, "Time/Label_value \"(.*)\"").Select(m => m.Groups[1].Value).TakeLast(3));
		Assert.Equal(new[] { "2000", "2000", "2000" }, Regex.Matches(output, "Label_berry \"(.*)\"").Select(m => m.Groups[1].Value).TakeLast(3));
	}

	[Fact]
	public void EventMapShowsItsGuideOnceAndGoesBackToTheAreaMap()
	{
		string output = Home("tap Button_gotoeventMap", "wait 3", "screen", "tap Button_OK", "wait 3", "tap Button_gotoworldMap", "wait 3", "screen");
		Assert.Contains("Label_subtitle \"Guide 1\"", output);
		Assert.Contains("Panel_EventTitle(Clone)/Trans/Group/Label_day \"Day stage\"", output);
		string back = output.Substring(output.LastIndexOf("Label_contents"));
		Assert.Contains("Button_gotoeventMap (button)", back);
		Assert.DoesNotContain("EventStage_01(Clone)/piece", back);
	}

	[Fact]
	public void TeamEditedFromTheStageDialogShowsInIt()
	{
		string output = Home("tap piece@1", "wait 3", "tap Button_editTeam", "wait 3", "tap Grid/2/03_leader/pos_leader/BG1", "wait 3",
			"tap table/0001/01_leader/pos_leader/Unit_element_CLL(Clone)/Unit/Button_Unit", "wait 3", "tap Button_decision", "wait 3", "screen");
		Assert.Contains("Panel_player_teams/Group/2/01_HP/Label_HP_value \"1400\"", output);
	}

	/// <summary>S9: today's guerrilla is announced once; announced again, it would send the player back from the event map.</summary>
	[Fact]
	public void GuerrillaIsAnnouncedOnceAndWaitsOnTheEventMap()
	{
		string output = Home("tap Button_gotoeventMap", "wait 3", "tap Button_OK", "wait 3", "tap 03_Button", "wait 5", "tap Button_menu", "wait 2", "tap 01_Button", "wait 5",
			"screen");
		Assert.Contains("GuerrillaStage(Clone)/Label_subtitle \"Guerrilla stage\"", output.Split("scene: SelectStage").Last());
	}

	/// <summary>S11: the rotating banner opens the serial tab of the present box, and later the event draw (the banners take turns every 5 s of game time, from a first one drawn with the tests' fixed seed).</summary>
	[Fact]
	public void EventBannersOpenTheSerialTabAndTheEventDraw()
	{
		string output = Home("wait 8", "tap Trans/Button_banner", "wait 5", "screen", "tap Button_menu", "wait 2", "tap 01_Button", "wait 5", "tap buddy/Button_OK", "wait 11",
			"tap Trans/Button_banner", "wait 5");
		Assert.Contains("Panel_Presents_new(Clone)/BG_Info/Content3/window1/Input", output);
		Assert.EndsWith("scene: SelectStage\nscene: GalmetroCard\n", output);
	}
}
