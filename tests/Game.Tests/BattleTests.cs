using System.Linq;
using Xunit;

/// <summary>The stage battle (B1-B6) and its result (R1-R3), played from SelectStage after the tutorial.</summary>
public class BattleTests
{
	private const string Button = "/Unit_element_BTS(Clone)/Unit/Button_Unit";

	/// <summary>Starts stage 1 from SelectStage and taps the VS intro away; the rival's first phrase follows at once.</summary>
	private static string Battle(Player player, params string[] commands)
	{
		return player.Run(Player.ThroughTutorial.Concat(new[] { "tap piece@1", "wait 3", "tap Start/Button_Start", "wait 8", "tap" }).Concat(commands).ToArray());
	}

	[Fact]
	public void DancedBattleIsJudgedWonSubmittedAndLeft()
	{
		using (Player player = new Player())
		{
			// The player's phrases (bgm001_01) start 9.4 s and 36.9 s after the VS tap, steps half a second apart:
			// buttons 1, 2, 1 (4 is an empty slot), then 1, 2, 3, 2. Then nothing: the turns go on until the rival falls.
			string output = Battle(player, "wait 8.5", "tap 1" + Button, "wait 1", "tap 2" + Button, "wait 1", "tap 1" + Button,
				"wait 22.4", "tap 1" + Button, "tap 2" + Button, "wait 1", "tap 3" + Button, "wait 1", "tap 2" + Button, "wait 100",
				"tap Panel_Result(Clone)/BG_fade", "wait 3", "screen", "tap Panel_CharacterInformation_new(Clone)/BG/BG_fade", "wait 2", "screen", "tap Buttons/Button_Berry", "wait 3", "tap Buttons/Button_Berry", "wait 3",
				"tap Buttons/Button_Berry", "wait 3", "tap Button_Next", "wait 5", "tap buddy/Button_OK", "wait 5", "screen");
			string result = output.Split("scene: BattleResult").Last();
			// The miss on the empty fourth slot resets the combo: the longest run is the second phrase's four.
			Assert.Contains("05_Combo/Label_Combo_value \"4\"", result);
			Assert.Contains("06_Perfect/Label_Parfect_value \"7\"", result);
			Assert.Contains("10_Score/Label_Score_value \"3080\"", result);
			Assert.Matches("02_Chara/Chara_Name \"\\w+\"", result);
			// R2: the rival leader, won by the score (1000 in stage 1), is new: its information window opens first.
			Assert.Contains("Panel_CharacterInformation_new(Clone)/Information/window01_trans/window01_Leader_Details/01_Chara/Chara_Name \"Marina\"", result);
			// The server took the win: stage 2 is open on the map.
			Assert.Contains("pos_Stage02/BossStage(Clone)/piece/stage_num \"Stage 2\"", result.Split("scene: SelectStage").Last());
		}
	}

	/// <summary>B1: a hold of half a second, let go in time, has its release judged Perfect.</summary>
	[Fact]
	public void ShortHoldIsReleasedPerfectly()
	{
		using (Player player = new Player())
		{
			// With nothing tapped before, the fifth player phrase (bgm001_02's third) starts 119.6 s after the VS tap;
			// its hold on button 1 runs from step 2 to step 3, 1 s to 1.5 s in.
			string output = Battle(player, "wait 119.6", "press 1" + Button, "wait 0.5", "release 1" + Button, "screen");
			Assert.Contains("Units_position_Player/pos_support/1/pos_eff/Eff_judgement_new(Clone)/judge [eff_judg_000]", output);
		}
	}

	[Fact]
	public void PauseResumesOrGivesUpToSelectStage()
	{
		using (Player player = new Player())
		{
			string output = Battle(player, "wait 3", "tap Button_pause", "wait 2", "screen", "tap Button_restart", "wait 5",
				"tap Button_pause", "wait 2", "tap Button_main", "wait 2", "screen", "tap Button_Yes", "wait 5");
			Assert.Contains("pause_menu/Button_restart (button)", output);
			Assert.Contains("Label_contents \"Give up the battle?\"", output);
			Assert.Contains("scene: SelectStage", output.Split("scene: Battle").Last());
		}
	}

	[Fact]
	public void LostBattleContinuesForACoin()
	{
		using (Player player = new Player())
		{
			// Doing nothing, the player falls first.
			string output = Battle(player, "wait 440", "screen", "tap Button_Yes", "wait 8", "screen");
			Assert.Contains("Label_contents \"Continue for 1 coins? (You have 5)\"", output);
			Assert.Contains("Leader_gauge/Label_value \"[1cdaf1]２９００[-]/[1cdaf1]２９００[-]\"", output.Split("Continue for 1 coins?").Last());
		}
	}

	/// <summary>B5: a lost battle posts the tutorial battle's drops again (the client reuses its result); the server grants none, only the loss's berry.</summary>
	[Fact]
	public void LostBattleGrantsNoDrops()
	{
		using (Player player = new Player())
		{
			string output = Battle(player, "wait 440", "tap Button_No", "wait 3", "tap Button_Yes", "wait 8", "tap Panel_Result(Clone)/BG_fade", "wait 3", "tap Button_Next", "wait 8", "screen");
			string home = output.Split("scene: BattleResult").Last();
			Assert.DoesNotContain("Panel_Result_Return", home);
			Assert.Contains("Berry/Label_berry \"2100\"", home.Split("scene: SelectStage").Last());
		}
	}

	/// <summary>R: a second loss in a row on the same stage is followed by advice; with more Bad and Miss than Perfect and Good, on the timing.</summary>
	[Fact]
	public void SecondLossOnAStageGivesAdvice()
	{
		using (Player player = new Player())
		{
			string[] lose = { "wait 440", "tap Button_No", "wait 3", "tap Button_Yes", "wait 8", "tap Panel_Result(Clone)/BG_fade", "wait 3" };
			string output = Battle(player, lose.Concat(new[] { "tap Button_Next", "wait 8", "tap buddy/Button_OK", "wait 3", "tap piece@1", "wait 3", "tap Start/Button_Start", "wait 8", "tap" })
				.Concat(lose).Concat(new[] { "screen" }).ToArray());
			Assert.Contains("Label_subtitle \"Advice\"", output);
			Assert.Contains("Label_contents \"More notes were Bad or Miss than Perfect or Good. Tap in time with the notes to deal more damage.\"", output);
		}
	}

	/// <summary>B2: the tenth Perfect (the third player phrase: 1, 2, 1 again) fills the gauge; the leader's move then ends the rival.</summary>
	[Fact]
	public void FullGaugeFiresTheLeadersSpecialMove()
	{
		using (Player player = new Player())
		{
			string output = Battle(player, "wait 8.5", "tap 1" + Button, "wait 1", "tap 2" + Button, "wait 1", "tap 1" + Button,
				"wait 22.4", "tap 1" + Button, "tap 2" + Button, "wait 1", "tap 3" + Button, "wait 1", "tap 2" + Button,
				"wait 21.45", "tap 1" + Button, "wait 1", "tap 2" + Button, "wait 1", "tap 1" + Button, "tap pos_leader/Unit_element_BTL(Clone)/Unit/Button_Unit", "screen", "wait 8");
			Assert.Contains("Label_01_SPM_name \"Flame Spin\"", output);
			Assert.Contains("scene: BattleResult", output.Split("Flame Spin").Last());
		}
	}

	/// <summary>R1: stage 1 won twice (50 exp each; rank 2 and the leader's level 2 need 100) shows the rank-up, then after OK the level-up.</summary>
	[Fact]
	public void SecondWinShowsRankUpAndLevelUp()
	{
		using (Player player = new Player())
		{
			string[] dance = { "wait 8.5", "tap 1" + Button, "wait 1", "tap 2" + Button, "wait 1", "tap 1" + Button, "wait 22.4", "tap 1" + Button, "tap 2" + Button, "wait 1", "tap 3" + Button, "wait 1", "tap 2" + Button, "wait 100" };
			string output = Battle(player, dance.Concat(new[] { "tap Panel_Result(Clone)/BG_fade", "wait 3", "tap Panel_CharacterInformation_new(Clone)/BG/BG_fade", "wait 2", "tap Buttons/Button_Berry", "wait 3", "tap Buttons/Button_Berry", "wait 3", "tap Buttons/Button_Berry", "wait 3",
				"tap Button_Next", "wait 8", "tap buddy/Button_OK", "wait 5", "tap piece@1", "wait 3", "tap Start/Button_Start", "wait 8", "tap" }).Concat(dance).Concat(new[] { "screen", "tap Button_OK", "wait 2", "screen" }).ToArray());
			Assert.Contains("Label_Rank_aftervalue \"2\"", output);
			Assert.Contains("Label_Stamina_aftervalue \"24\"", output);
			Assert.Contains("Label_Lv_aftervalue \"Lv 2\"", output);
		}
	}
}
