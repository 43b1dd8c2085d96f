/*
 * Drives a fresh Player through the tutorial and into the shop, then checks the text it dumps for
 * each "screen" command and scene change. Play joins three command lists (tutorial, the steps that
 * enter a screen, the test's own commands) and runs them on one Player that is disposed once its
 * output is returned; SystemTests also uses it and Count. Shop adds the steps into the shop, and
 * Age adds the steps that fill in a birth date. Assertions either match text in the output or use
 * Count to check how many times a piece of text appears.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The Shop scene (Sh1-Sh5), the coin shop and the purchase flow with its age check, played from SelectStage.</summary>
public class ShopTests
{
	/// <summary>
	/// The quotes are part of the constant, so it matches the notice's label value as the output
	/// prints it, not other text that merely contains the sentence.
	/// </summary>
	private const string CANCELLED = "\"The purchase was cancelled.\"";

	/// <summary>A new player through the tutorial, into the shop past its first-visit guide, then the commands.</summary>
	internal static string Play(string[] into, params string[] commands)
	{
		// Each call builds its own Player, so no state carries over between tests.
		using (Player player = new Player())
		{
			return player.Run(Player.ThroughTutorial.Concat(into).Concat(commands).ToArray());
		}
	}

	private static string Shop(params string[] commands)
	{
		// Taps 05_Button, closes the first-visit guide with confirm_first, and opens Tab1, so a
		// test's commands start on that tab.
		return Play(new[] { "tap 05_Button", "wait 5", "tap confirm_first/Button_OK", "wait 2", "tap shop/Tab1" }, commands);
	}

	private static string[] Age(string year)
	{
		// Only the year varies, while month and day stay at 4 and 1. The trailing "screen" dumps
		// whatever dialog the date leads to.
		return new[] { "type year/Input " + year, "type month/Input 4", "type day/Input 1", "tap Button_Next", "wait 2", "screen" };
	}

	internal static int Count(string output, string text)
	{
		// Regex.Escape makes the text match literally, so the "(Clone)" in a panel path is not
		// read as a regex group.
		return Regex.Matches(output, Regex.Escape(text)).Count;
	}

	[Fact]
	public void CoinPurchaseAsksTheAgeOnceAndEndsUnpaid()
	{
		string output = Shop(new[] { "tap Shop_form_02(Clone)/Button_Buy@1", "wait 3", "screen" }.Concat(Age("1990"))
			.Concat(new[] { "tap Button_Yes", "wait 5", "screen", "tap Button01/Button_OK", "wait 2", "tap Shop_form_02(Clone)/Button_Buy@2", "wait 5", "screen" }).ToArray());
		Assert.Contains("Label_year_value \"1990\"", output);
		// Each purchase ends cancelled, so there are two notices. The age panel's Next button is
		// dumped once, so the second purchase skips the age question.
		Assert.Equal(2, Count(output, CANCELLED));
		Assert.Equal(1, Count(output, "Panel_Age_Input(Clone)/confirm/BG/Button_Next"));
		Assert.DoesNotContain("Purchase complete.", output);
	}

	[Fact]
	public void AgeCheckRefusesABadDateAndAsksAMinorForConsent()
	{
		// The year 1899 brings up the error panel. After it is closed, 2010 passes and leads to
		// the parents' consent panel.
		string output = Shop(new[] { "tap Shop_form_02(Clone)/Button_Buy@1", "wait 3" }.Concat(Age("1899"))
			.Concat(new[] { "tap Panel_Age_Error(Clone)/confirm/BG/Button_Close", "wait 2" }).Concat(Age("2010"))
			.Concat(new[] { "tap Button_Yes", "wait 3", "screen", "tap Panel_Parents_Confirm(Clone)/confirm/BG/Button_Buy", "wait 5", "screen" }).ToArray());
		Assert.Contains("Panel_Age_Error(Clone)/confirm/BG/Button_Close (button)", output);
		Assert.Contains("Label_year_value \"2010\"", output);
		Assert.Contains("Panel_Parents_Confirm(Clone)/confirm/BG/Button_Buy (button)", output);
		Assert.Contains(CANCELLED, output);
	}

	[Fact]
	public void ItemIsBoughtWithCoins()
	{
		string output = Shop("tap Tab2", "tap Item_form_01(Clone)/Button_Buy@3", "wait 2", "screen", "tap Button02/Button_Yes", "wait 3", "screen");
		// Collects every ticket count in the order it was dumped, so the first value is from
		// before the purchase and the last from after it.
		int[] tickets = Regex.Matches(output, "Ticket/Label_num \"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		Assert.Contains("\"Buy Ticket x5 for 1 coins?\"", output);
		Assert.Contains("\"Purchase complete.\"", output);
		Assert.Equal(tickets.First() + 5, tickets.Last());
	}

	[Fact]
	public void StaminaDrinkBoughtAfterABattleIsUsedAtOnce()
	{
		// A stage started and given up costs stamina; back home the friend requests show again.
		string output = Play(new[] { "tap piece@1", "wait 3", "tap Start/Button_Start", "wait 8", "tap", "wait 3", "tap Button_pause", "wait 2", "tap Button_main", "wait 2",
			"tap Button_Yes", "wait 5", "tap buddy/Button_OK", "wait 3", "tap 05_Button", "wait 5", "tap confirm_first/Button_OK", "wait 2" },
			"tap Tab2", "tap Item_form_01(Clone)/Button_Buy@2", "wait 2", "tap Button02/Button_Yes", "wait 3", "tap BG_fade", "wait 2", "screen", "tap Button02/Button_Yes", "wait 3", "screen");
		Assert.Contains("\"Use Stamina Drink M to recover 11 stamina?\"", output);
		Assert.Contains("notice/Label \"Stamina recovered.\"", output);
		// Only the text after the last "Recover stamina" is searched, so the 17/22 shown before
		// the drink cannot satisfy the check.
		Assert.Contains("Time/Label_value \"22/22\"", output.Substring(output.LastIndexOf("Recover stamina")));
	}

	[Fact]
	public void CharacterBoxIsExpanded()
	{
		string output = Shop("tap Tab3", "tap Button_Extension", "wait 2", "tap Button02/Button_Yes", "wait 3", "screen");
		Assert.Contains("\"The character box was expanded.\"", output);
		Assert.Contains("Label_value \"Box: 55 to 60\"", output);
	}

	[Fact]
	public void LegalNoticesAreShown()
	{
		string output = Shop("tap Button_Attention01", "wait 2", "screen", "tap Panel_GARRIREX_commercialLaw(Clone)/Android/Button_OK", "wait 2", "tap Button_Attention02", "wait 2", "screen");
		Assert.Contains("\"Specified commercial transactions act notice.\"", output);
		Assert.Contains("\"Settlement fund act notice: coins are prepaid.\"", output);
	}

	[Fact]
	public void CoinShopFromCoinsPlusEndsUnpaidAndCloses()
	{
		// Enters through Coins/Button_plus instead of Shop. The age check runs on this first
		// purchase, and closing the coin shop must still leave 05_Button usable.
		string output = Play(new[] { "tap Coins/Button_plus", "wait 3", "screen", "tap Shop_form_01(Clone)/Button_Buy@2", "wait 3" }, Age("1990")
			.Concat(new[] { "tap Button_Yes", "wait 5", "screen", "tap Button01/Button_OK", "wait 2", "tap Panel_CoinShop(Clone)/shop/Buttons/Button_Close", "wait 3", "tap 05_Button", "wait 5" }).ToArray());
		Assert.Contains("Shop_form_01(Clone)/Label_Coin_value \"60 coins\"", output);
		Assert.Contains(CANCELLED, output);
		Assert.Contains("scene: Shop", output);
	}
}
