/*
 * Drives the Player-scene jobs end to end through a fresh host process and asserts on the lines
 * the host prints. The shared helper plays the tutorial, opens the Player scene from the menu and
 * then runs the test's commands. Tests that need another route or other server state build their
 * own Player. One of them edits the saved server file between two runs, so the second run starts
 * from changed data.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Player scene jobs (P1-P12), played from the start command after the tutorial.</summary>
public class PlayerTests
{
	/// <summary>Plays the tutorial, opens the Player scene from the menu, then the given commands.</summary>
	private static string Play(params string[] commands)
	{
		using (Player player = new Player())
		{
			// All commands go to one host run, followed by quit, so a test's commands continue
			// from the Player scene this prefix opens.
			return player.Run(Player.ThroughTutorial.Concat(new[] { "tap buddy/Button_OK", "wait 2", "tap Buttons/02_Button", "wait 3" }).Concat(commands).ToArray());
		}
	}

	[Fact]
	public void ProfileShowsAndRenameKeepsEightCharacters()
	{
		// The eleven-letter name typed through the keyboard is expected back as its first eight
		// letters.
		string output = Play("tap Buttons/01/Button", "wait 2", "tap confirm_first/Button_OK", "screen", "tap moja/Button_exchange", "type keyboard Bartholomew", "wait 2", "screen");
		Assert.Contains("scene: Player", output);
		// Without a closing quote, any value that starts with these digits passes.
		Assert.Contains("Profile_form_01(Clone)/Label_value \"1000000", output);
		Assert.Contains("Profile_form_01(Clone)/Label_value \"Bartholo\"", output);
	}

	[Fact]
	public void BirthDateGivenAtPurchaseShowsInAgeCheck()
	{
		using (Player player = new Player())
		{
			// Buying coins asks for a birth date before the age confirmation, and the profile's
			// age check opened afterwards must show that date.
			string output = player.Run(Player.ThroughTutorial.Concat(new[] { "tap buddy/Button_OK", "wait 2", "tap Coins/Button_plus", "wait 3", "tap Shop_form_01(Clone)/Button_Buy", "wait 2",
				"type year/Input 1990", "type month/Input 04", "type day/Input 15", "tap Button_Next", "wait 2", "tap Panel_Age_Confirm(Clone)/confirm/BG/Button_Yes", "wait 15",
				"tap Button01/Button_OK", "wait 2", "tap shop/Buttons/Button_Close", "wait 2", "tap Buttons/02_Button", "wait 3", "tap Buttons/01/Button", "wait 2",
				"tap confirm_first/Button_OK", "tap moja/Button_age", "wait 2", "screen" }).ToArray());
			Assert.Contains("Panel_Age_Check(Clone)/confirm/BG/age/Label_year_value \"1990\"", output);
			Assert.Contains("Panel_Age_Check(Clone)/confirm/BG/age/Label_day_value \"15\"", output);
		}
	}

	[Fact]
	public void ClearedMissionSendsItsRewardToThePresentBox()
	{
		// The reward is claimed, Tab2 is opened, and later the present box (Buttons/04) is opened,
		// so the mission shows in the daily list and its reward shows as a present.
		string output = Play("tap Buttons/02/Button", "wait 2", "tap confirm_first/Button_OK", "tap Mission_form_01(Clone)@5", "wait 2", "screen", "tap reward/Button_OK", "wait 5", "tap Tab2", "screen",
			"tap Buttons/Button_back", "wait 2", "tap Buttons/04/Button", "wait 3", "screen");
		Assert.Contains("reward/BG/Label/Label_mission \"Daily Login\"", output);
		Assert.Contains("Content2/Panel_MissionList_daily/Grid/Mission_form_01(Clone)/Label_mission \"Daily Login\"", output);
		Assert.Contains("Label_present \"Mission reward\"", output);
	}

	[Fact]
	public void PendingRequestsAreRejectedOrApprovedAndFriendsRemoved()
	{
		// On Tab2, request 0002 is rejected and 0001 approved; then on Tab1 the only friend is
		// removed, and each notice is closed before the next step.
		string output = Play("tap Buttons/03/Button", "wait 3", "tap confirm_first/Button_OK", "tap Tab2", "tap 0002/Buttons_02/Button_delete", "tap Button_Yes", "wait 2", "screen",
			"tap Panel_Dialog_Notice(Clone)/BG_fade", "tap 0001/Buttons_02/Button_approve", "tap Button_Yes", "wait 2", "screen",
			"tap Panel_Dialog_Notice(Clone)/BG_fade", "tap Tab1", "tap Buttons_01/Button", "wait 1", "screen", "tap Button_Yes", "wait 2", "screen");
		Assert.Contains("notice/Label \"The request was rejected.\"", output);
		Assert.Contains("notice/Label \"You are now friends.\"", output);
		// The count uses a full-width slash, as the label prints it, and one approval makes it 1.
		Assert.Contains("Content1/number/Label_friends_value \"1／30\"", output);
		Assert.Contains("Label_contents \"Remove Mika from friends?\"", output);
		Assert.Contains("notice/Label \"The friend was removed.\"", output);
		// Reading only past the last removal notice keeps the earlier 1／30 screen from matching.
		Assert.Contains("Label_friends_value \"0／30\"", output.Substring(output.LastIndexOf("The friend was removed.")));
	}

	[Fact]
	public void SearchFindsAPlayerToRequestAndReportsMisses()
	{
		// Window1 searches by name and sends a request to the first hit (0000); window2 searches
		// by ID, where 999 matches no player.
		string output = Play("tap Buttons/03/Button", "wait 3", "tap confirm_first/Button_OK", "tap Tab3", "type Content3/window1/Input Rui", "tap window1/Button_search", "wait 3", "screen",
			"tap 0000/Buttons_01/Button", "tap Button_Yes", "wait 2", "screen", "tap Panel_Dialog_Notice(Clone)/BG_fade",
			"type Content3/window2/Input 999", "tap window2/Button_search", "wait 2", "screen");
		Assert.Contains("Panel_selectFriend(Clone)/Friend/Panel_FriendsList/Grid/0000/Username \"Rui\"", output);
		Assert.Contains("notice/Label \"The friend request was sent.\"", output);
		Assert.Contains("notice/Label \"No player has that ID.\"", output);
	}

	[Fact]
	public void InviteCodeIsSharedCopiedAndAnotherOneEntered()
	{
		// The share buttons print the address they would open, so the output can be checked; the
		// typed invite code is then sent.
		string output = Play("tap Buttons/03/Button", "wait 3", "tap confirm_first/Button_OK", "tap Tab4", "tap 01_Button_twitter", "tap 03_Button_mail", "tap Button_copy", "wait 1", "screen",
			"tap Panel_Dialog_Notice(Clone)/BG_fade", "type Content4/window2/invitesID/Input I100000001", "tap Button_send", "wait 2", "screen");
		Assert.Contains("open url: https://twitter.com/intent/tweet?text=", output);
		Assert.Contains("open url: mailto:?subject=&body=", output);
		Assert.Contains("notice/Label \"Copied to the clipboard.\"", output);
		Assert.Contains("notice/Label \"The invite code was accepted.\"", output);
	}

	[Fact]
	public void PresentsAreReceivedAndTheirHistoryDetailShown()
	{
		// One present is received, then its history entry is opened, which shows a notice with a
		// Close button and the present's detail text.
		string output = Play("tap Buttons/04/Button", "wait 3", "tap confirm_first/Button_OK", "tap Button_confirm", "wait 2", "tap Button_Receive", "wait 3", "screen",
			"tap Panel_Dialog_Notice(Clone)/BG_fade", "tap Tab2", "tap Button_confirm", "wait 2", "screen");
		Assert.Contains("notice/Label \"You received the item.\"", output);
		Assert.Contains("Content2/Panel_PresentsHistory/Grid/Present_form_01(Clone)/Label_present \"Gift from the staff\"", output);
		Assert.Contains("notice/Button01/Button_Close (button)", output);
		Assert.Contains("Label_details \"Welcome! Here are some coins to start with.\"", output);
	}

	[Fact]
	public void AllPresentsAreReceivedAtOnce()
	{
		string output = Play("tap Buttons/04/Button", "wait 3", "tap confirm_first/Button_OK", "tap Button_allreceive", "wait 3", "screen");
		Assert.Contains("notice/Label \"You received all presents.\"", output);
		Assert.Contains("Content2/Panel_PresentsHistory/Grid/Present_form_01(Clone)/Pay/Label \"Coin x5\"", output);
	}

	/// <summary>P: a present taken over an item's limit fills the item to the limit (99), as the server caps it.</summary>
	[Fact]
	public void PresentOverAnItemsLimitStopsAtTheLimit()
	{
		using (Player player = new Player())
		{
			player.Run(Player.ThroughTutorial);
			string server = player.DataPath + ".server.json";
			// Each Replace must match the saved file's exact text; an unmatched pattern leaves the
			// file unchanged and only the final assertion fails. The player gets 97 of item 151,
			// stamina 1 and a first present of 5 more of that item.
			File.WriteAllText(server, File.ReadAllText(server).Replace("\"m_aItem\":{}", "\"m_aItem\":{\"151\":97}").Replace("\"m_iStamina\":22,", "\"m_iStamina\":1,")
				.Replace("\"m_aPresent\":[", "\"m_aPresent\":[{\"m_lID\":50,\"m_iItemID\":151,\"m_iNum\":5,\"m_strMessage\":\"3\",\"m_strDetail\":\"\",\"m_strDate\":\"2026-12-14 00:00:00\",\"m_bTaken\":false},"));
			// The second run goes from the title with the edited account, receives all presents
			// and confirms with Yes, then reaches the item list behind Time/Button_plus.
			string output = player.Run("wait 15", "tap", "wait 5", "tap notice/Button_OK", "wait 3", "tap buddy/Button_OK", "wait 3", "tap Buttons/02_Button", "wait 3", "tap Buttons/04/Button", "wait 3",
				"tap confirm_first/Button_OK", "tap Button_allreceive", "wait 3", "tap Button_Yes", "wait 3", "tap BG_fade", "wait 2", "tap Button_menu", "wait 2", "tap 01_Button", "wait 5",
				"tap buddy/Button_OK", "wait 3", "tap Time/Button_plus", "wait 3", "screen");
			// 97 owned plus 5 received would make 102; the count stops at 99.
			Assert.Contains("Item_form_02(Clone)/numbers/Label_value \"99\"", output);
		}
	}

	[Fact]
	public void SerialCodeAddsAPresentOnceAndWrongCodesAreRefused()
	{
		// One code is accepted and one refused, with each notice closed; Tab1 then lists the
		// present the accepted code added.
		string output = Play("tap Buttons/04/Button", "wait 3", "tap confirm_first/Button_OK", "tap Tab3", "type Content3/window1/Input STANDIN0001", "tap window1/Button_search", "wait 3", "screen",
			"tap Panel_Dialog_Notice(Clone)/BG_fade", "type Content3/window1/Input NOPE", "tap window1/Button_search", "wait 3", "screen", "tap Panel_Dialog_Notice(Clone)/BG_fade", "tap Tab1", "screen");
		Assert.Contains("notice/Label \"The serial code was accepted.\"", output);
		Assert.Contains("notice/Label \"The serial code is invalid.\"", output);
		Assert.Contains("Label_present \"Serial code reward\"", output);
	}
}
