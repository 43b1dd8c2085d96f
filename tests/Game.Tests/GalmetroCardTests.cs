using System.IO;
using System.Linq;
using Xunit;

/// <summary>Card draw jobs (G1-G6), played from the start command through the menu's 04_Button.</summary>
public class GalmetroCardTests
{
	/// <summary>A new player through the tutorial, into the card draw past its first-visit guide, then the commands.</summary>
	private static string Card(params string[] commands)
	{
		using (Player player = new Player())
		{
			return player.Run(Player.ThroughTutorial.Concat(new[] { "tap 04_Button", "wait 5", "tap confirm_first/Button_OK" }).Concat(commands).ToArray());
		}
	}

	/// <summary>G1: the daily free berry draw with its tap game gives a card (a duplicate, returned for berry); then only the paid draw is offered.</summary>
	[Fact]
	public void FreeBerryDrawGivesACardOncePerDay()
	{
		string output = Card("tap Button_normal_01", "wait 2", "tap window_Berry/Buttons/Button_Free", "wait 3", "tap TimingButton/pos_1st/Unit_element_00/Unit/Button_Unit", "screen",
			"wait 20", "screen", "tap CardResult/Button_OK", "wait 3", "tap Button_Berry", "wait 2", "screen", "tap Panel_Dialog_Notice(Clone)/BG_fade", "wait 3", "tap Button_normal_01", "wait 2", "screen");
		Assert.Contains("Course/Label_Several \"1/1\"", output);
		Assert.Contains("CardResult/GetChara_one/pos/pos_GetChara01", output);
		string after = output.Substring(output.IndexOf("\"The character was returned.\""));
		Assert.Contains("window_Berry/Buttons/Button_Once (button)", after);
		Assert.DoesNotContain("Button_Free", after);
	}

	/// <summary>G2: the x11 rare draw is beyond a new player's coins and offers the coin shop; closed unpaid, the single draw is paid.</summary>
	[Fact]
	public void RareDrawOffersTheCoinShopWhenCoinsAreShort()
	{
		string output = Card("tap Button_gotoRare", "wait 2", "tap Button_Rare", "wait 2", "tap Button_Several", "wait 2", "screen", "tap Button_Yes", "wait 3", "screen",
			"tap Panel_CoinShop(Clone)/shop/Buttons/Button_Close", "wait 3", "tap window_Coin/Buttons/Button_Once", "wait 4", "tap Button_skip", "wait 20", "screen");
		Assert.Contains("Label_contents \"Not enough coins. Buy coins?\"", output);
		Assert.Contains("Shop_form_01(Clone)/Label_Coin_value \"10 coins\"", output);
		Assert.Contains("CardResult/GetChara_one/pos/pos_GetChara01", output);
	}

	/// <summary>G3, G5: the event draw with coins gives a new character (with the tests' seed): its information opens; closed, OK has the server take it and the top returns.</summary>
	[Fact]
	public void EventDrawGivesANewCharacter()
	{
		string output = Card("tap Button_Event", "wait 2", "tap window_Coin/Buttons/Button_Once", "wait 4", "tap Button_skip", "wait 20", "tap CardResult/Button_OK", "wait 3", "screen",
			"tap Panel_CharacterInformation_new(Clone)/BG/BG_fade", "wait 3", "tap CardResult/Button_OK", "wait 3", "screen");
		Assert.Contains("Panel_CharacterInformation_new(Clone)/Information/window02_trans/window02_Support_Details/01_Chara/Chara_Name \"Shade\"", output);
		string after = output.Substring(output.LastIndexOf("Panel_CharacterInformation_new(Clone)/BG/BG_fade"));
		Assert.Contains("P_GalmetroEvent_0001(Clone)/details/Button_Event (button)", after);
		Assert.DoesNotContain("Panel_GalmetroCardResult", after);
	}

	/// <summary>G3: with the coins for it (the server's saved player given 50), the event x11 draw shows its eleven cards.</summary>
	[Fact]
	public void EventElevenDrawShowsElevenCards()
	{
		using (Player player = new Player())
		{
			player.Run(Player.ThroughTutorial);
			string server = player.DataPath + ".server.json";
			File.WriteAllText(server, File.ReadAllText(server).Replace("\"m_iCoin\":5,", "\"m_iCoin\":50,"));
			string output = player.Run("wait 15", "tap", "wait 5", "tap loginbonus/Button_OK", "wait 3", "tap notice/Button_OK", "wait 3", "tap buddy/Button_OK", "wait 3",
				"tap 04_Button", "wait 5", "tap confirm_first/Button_OK", "tap Button_Event", "wait 2", "tap window_Coin/Buttons/Button_Several", "wait 4", "tap Button_skip", "wait 20", "screen");
			Assert.Contains("CardResult/GetChara_several/pos/pos_GetChara11/Unit_element_CLS(Clone)/Unit/Button_Unit", output);
		}
	}

	/// <summary>G4: the rare and event line-ups list their characters and close back to the top.</summary>
	[Fact]
	public void LineUpsListTheDrawsCharacters()
	{
		string output = Card("tap Button_gotoRare", "wait 2", "tap P_GalmetroRare_0001(Clone)/details/Button_list", "wait 2", "screen", "tap Button_back", "wait 2",
			"tap Button_gotoEvent", "wait 2", "tap P_GalmetroEvent_0001(Clone)/details/Button_list", "wait 2", "screen", "tap Panel_GalmetroCard_List(Clone)/BG_fade", "wait 2", "screen");
		Assert.Contains("03_chara/Label_chara \"Stella\"", output);
		Assert.Contains("GalmetroCard_Get_form_04(Clone)/Label_attention \"Characters are drawn at random from this line-up.\"", output);
		Assert.Contains("[subtitle_vivrecard]", output.Substring(output.LastIndexOf("Label_attention")));
	}

	/// <summary>G6: Coins+ at the top opens the coin shop, which closes back to the card draw; the menu bar, slid out, leaves only its arrow.</summary>
	[Fact]
	public void CoinsPlusOpensTheCoinShop()
	{
		string output = Card("tap Coins/Button_plus", "wait 3", "screen", "tap Panel_CoinShop(Clone)/shop/Buttons/Button_Close", "wait 3", "tap Button_normal_01", "wait 2", "screen");
		Assert.Contains("Shop_form_01(Clone)/Label_Coin_value \"60 coins\"", output);
		Assert.Contains("window_Berry/Buttons/Button_Free (button)", output);
		Assert.Contains("menus/Button_menu (button)", output);
		Assert.DoesNotContain("menus/Buttons/01_Button", output);
	}
}
