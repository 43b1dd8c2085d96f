using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Dance hall jobs (D1-D7), played from the start command once stages 1-3 are won and area 2 opens.</summary>
public class DanceHallTests
{
	private const string B = "/Unit_element_BTS(Clone)/Unit/Button_Unit";
	private const string LEADER = "table/0003/01_leader/pos_leader/Unit_element_CLL(Clone)/Unit/Button_Unit";

	/// <summary>The player's phrase of bgm001_01: buttons 1, 2, 1, then after the rival's turn 1, 2, 3, 2.</summary>
	private static string[] Phrase(string wait)
	{
		return new[] { "tap 1" + B, "wait 1", "tap 2" + B, "wait 1", "tap 1" + B, "wait " + wait, "tap 1" + B, "tap 2" + B, "wait 1", "tap 3" + B, "wait 1", "tap 2" + B };
	}

	/// <summary>Stage N won from the map (stage 3 lasts a second round), its drops returned for berry.</summary>
	private static IEnumerable<string> Win(int stage)
	{
		IEnumerable<string> dance = stage < 3 ? Phrase("22.4") : Phrase("22.4").Concat(new[] { "wait 21.45" }).Concat(Phrase("22.5"));
		return new[] { "tap pos_Stage0" + stage + "/BossStage(Clone)/piece", "wait 3", "tap Start/Button_Start", "wait 8", "tap", "wait 8.5" }.Concat(dance)
			.Concat(new[] { "wait 100", "tap Button_OK", "wait 2", "tap Button_OK", "wait 2", "tap Panel_Result(Clone)/BG_fade", "wait 3", "tap Panel_CharacterInformation_new(Clone)/BG/BG_fade", "wait 2", "tap Buttons/Button_Growpower", "wait 3" })
			.Concat(Enumerable.Repeat(new[] { "tap Buttons/Button_Berry", "wait 3" }, 6).SelectMany(c => c)).Concat(new[] { "tap Button_Next", "wait 8", "tap buddy/Button_OK", "wait 8" });
	}

	/// <summary>A new player through the tutorial and stages 1-3 (area 2 and the hall open: msg 122/124, msg 126), into the hall past its guide.</summary>
	private static string Hall(params string[] commands)
	{
		using (Player player = new Player())
		{
			return Hall(player, commands);
		}
	}

	private static string Hall(Player player, params string[] commands)
	{
		return player.Run(Player.ThroughTutorial.Concat(Win(1)).Concat(Win(2)).Concat(Win(3))
			.Concat(new[] { "tap Panel_Dialog_Notice(Clone)/BG_fade", "wait 5", "tap Panel_Dialog_Notice(Clone)/BG_fade", "wait 5", "tap 06_Button", "wait 5", "tap confirm_first/Button_OK" })
			.Concat(commands).ToArray());
	}

	/// <summary>A normal hall battle won against the first rival, its result skipped, back in the hall.</summary>
	private static string[] HallWin()
	{
		return new[] { "tap Size/Button_Enter", "wait 3", "tap Rival_form_01(Clone)/Button_battle", "wait 2", "tap BGM_form_01(Clone)", "tap Trans/Button_Start", "wait 8", "tap", "wait 8.5" }
			.Concat(Phrase("22.4")).Concat(new[] { "wait 21.45" }).Concat(Phrase("22.5")).Concat(new[] { "wait 100", "tap Button_OK", "wait 2", "tap Panel_Result(Clone)/BG_fade", "wait 3", "screen", "tap Button_Next", "wait 8" }).ToArray();
	}

	/// <summary>D1: a normal hall battle: rival, song, start; the ticket is spent and the battle begins. The starting rate 1000 is step 2, and rank 3's base HP 300 adds to the team's.</summary>
	[Fact]
	public void NormalHallBattleStarts()
	{
		string output = Hall("tap Size/Button_Enter", "wait 3", "screen", "tap Rival_form_01(Clone)/Button_battle", "wait 2", "tap BGM_form_01(Clone)", "tap Trans/Button_Start", "wait 5");
		Assert.Contains("Rival_form_01(Clone)/00_Username \"Ghost Ann\"", output);
		Assert.Contains("Panel_arrow/Step/Step_value \"2\"", output);
		Assert.Contains("Panel_team/Grid/1/01_HP/Label_HP_value \"3200\"", output);
		Assert.EndsWith("scene: Battle", output.Split("scene: DanceHall").Last().Trim());
	}

	/// <summary>D2: the event hall: its dialog, then a rival (the leader meets the song's limit, so no terms notice) and a song; the battle begins.</summary>
	[Fact]
	public void EventHallBattleStarts()
	{
		string output = Hall("tap EventDancehall_0001(Clone)/Size/Button_Enter", "wait 3", "screen", "tap Panel_EventDancehall_Dialog(Clone)/BG_fade", "wait 2", "screen",
			"tap Rival_form_01(Clone)/Button_battle", "wait 2", "tap BGM_form_01(Clone)", "tap Trans/Button_Start", "wait 5");
		Assert.Contains("Panel_EventDancehall_Dialog(Clone)/setTerm/Label01 \"Event Dance Hall\"", output);
		Assert.Contains("Panel_EventDancehall_Dialog(Clone)/setTerm/Label02 \"Ranking is being counted.\"", output);
		Assert.DoesNotContain("Panel_arrow/Term", output);
		Assert.EndsWith("scene: Battle", output.Split("scene: DanceHall").Last().Trim());
	}

	/// <summary>D3: the team editor opened from rival selection puts the leader into team 2; the rival screen shows that team.</summary>
	[Fact]
	public void TeamEditFromRivalSelection()
	{
		string output = Hall("tap NormalDancehall_0001(Clone)/Size/Button_Enter", "wait 3", "tap Button_editTeam", "wait 3", "tap Grid/2/03_leader/pos_leader/BG1", "wait 3",
			"tap " + LEADER, "wait 3", "tap Button_decision", "wait 3", "screen");
		Assert.Contains("Panel_SelectRival(Clone)/Panel_team/Grid/2/03_leader/pos_leader/Unit_element_CLL(Clone)/Unit/Button_Unit [character_frame_leader_01]", output);
	}

	/// <summary>D4 and D5: the normal ranking lists the players with their leaders' levels (the player's, after three stages, Lv 3); the event reward table lists its prize.</summary>
	[Fact]
	public void RankingAndRewardTableOpen()
	{
		string output = Hall("tap Buttons/01/Buttons/02/Button", "wait 3", "screen", "tap Button_back", "wait 3", "tap Buttons/02/Buttons/03/Button", "wait 3", "screen");
		Assert.Contains("Panel_Ranking(Clone)/BG_Info/Content2/Panel_RankList/Grid/Rank_form_01(Clone)/00_Username \"Mika\"", output);
		Assert.Contains("Rank_form_01(Clone)/pos_status01/Unit_status_01(Clone)/Level/Label_value \"Lv 3\"", output);
		Assert.Contains("Panel_RankingPay_Event(Clone)/RankingPay/Panel_RankingPayList/Grid/Pay_form_00(Clone)/Label_rankingpay \"Ranks 1 to 10\"", output);
	}

	/// <summary>D7: Coins+ in the hall opens the coin shop.</summary>
	[Fact]
	public void CoinsPlusOpensTheCoinShop()
	{
		Assert.Contains("Panel_CoinShop(Clone)/shop/Panel_CoinShopList/Grid/Shop_form_01(Clone)/Label_Coin_value \"10 coins\"", Hall("tap Coins/Button_plus", "wait 3", "screen"));
	}

	/// <summary>D6 and C6: a won hall battle gives 100 DP for one draw; the leader is offered and wears the accessory; the Character scene's accessory editor ejects it.</summary>
	[Fact]
	public void DPDrawEquipsTheLeaderAndCharacterSceneEjects()
	{
		string output = Hall(HallWin().Concat(new[] {
			"tap Panel_DanceHall(Clone)/Buttons/03/Button", "wait 3", "screen", "tap Button_Once", "wait 3", "tap Accessory/Button_OK", "wait 3", "screen", "tap Button_Yes", "wait 3", "tap " + LEADER, "wait 3",
			"tap Accessory_form_01(Clone)", "wait 3", "tap Button_back", "wait 3", "tap Button_back", "wait 3", "tap 03_Button", "wait 5", "tap Buttons/06/Button", "wait 3", "tap confirm_first/Button_OK", "wait 2",
			"tap " + LEADER, "wait 3", "screen", "tap Button_eject", "wait 2", "tap Button_back", "wait 3", "tap " + LEADER, "wait 3", "screen" }).ToArray());
		// The result shows the song's win DP and exp, which the server books.
		Assert.Contains("13_GetDP/Label_DP_value \"100\"", output);
		Assert.Contains("02_Exp/Label_Exp_value \"10\"", output);
		Assert.Contains("DPgasya/BG/Label \"You have 100 DP.\"", output);
		Assert.Contains("Label_contents \"Equip the accessory now?\"", output);
		string[] character = output.Split("scene: Character").Last().Split("Panel_Accessory(Clone)/BG_Info/Buttons/Button_eject");
		Assert.Equal(new[] { " (button)", " (button, disabled)" }, character.Skip(1).Select(s => s.Split('\n')[0]));
	}

	/// <summary>S6: back a week later, a player who fought in the hall gets the ended season's result (rate, title, rank) once, its reward in the present box.</summary>
	[Fact]
	public void EndedSeasonGivesItsResultOnce()
	{
		using (Player player = new Player())
		{
			Hall(player, HallWin());
			player.ServerDate = "2026-12-22 10:00:00";
			string output = player.Run("wait 15", "tap", "wait 5", "tap loginbonus/Button_OK", "wait 3", "tap notice/Button_OK", "wait 3", "tap buddy/Button_OK", "wait 3", "screen",
				"tap result/Button_OK", "wait 3", "tap 03_Button", "wait 5", "tap Button_menu", "wait 2", "tap 01_Button", "wait 5", "screen",
				"tap buddy/Button_OK", "wait 3", "tap 02_Button", "wait 5", "tap Buttons/04/Button", "wait 3", "tap confirm_first/Button_OK", "wait 2", "screen");
			Assert.Contains("result/Label/Label_rate_value \"Final rate: 1020\"", output);
			Assert.Contains("result/Label/Label_nickname_value \"Final title: Middle Step\"", output);
			Assert.Equal(1, Regex.Matches(output, "result/Label/Label_ranking \"Final rank: 1\"").Count);
			Assert.Contains("\"Dance hall ranking reward\"", output);
		}
	}
}
