using System.Text.RegularExpressions;
using Xunit;

/// <summary>The System scene (Sy1-Sy8), reached from SelectStage through the common top's System button.</summary>
public class SystemTests
{
	/// <summary>A new player through the tutorial, into the System scene past its first-visit guide, then the commands.</summary>
	private static string InSystem(params string[] commands)
	{
		return ShopTests.Play(new[] { "tap Anchor_TopRight/System/Button_System", "wait 5", "tap confirm_first/Button_OK", "wait 2" }, commands);
	}

	[Fact]
	public void SettingsKeepTheButtonTiming()
	{
		// The System button away from TOP reloads the scene, whose new settings screen reads the kept options.
		string output = InSystem("tap 01/Button", "wait 2", "type Timing/Slider 1", "tap Button_OFF", "tap Button_System", "wait 5", "screen", "tap 01/Button", "wait 2", "screen");
		Assert.Equal(1, ShopTests.Count(output, "window3/Label_value \"+5\""));
	}

	/// <summary>Sy2: the notices list the welcome and the entries whose banners jump; the last one opens the shop's item tab.</summary>
	[Fact]
	public void NoticesAreShownAndJump()
	{
		string output = InSystem("tap 02/Button", "wait 3", "screen", "tap Texture01@6", "wait 5", "screen");
		Assert.Contains("Label_title \"Welcome\"", output);
		Assert.Contains("Label_title \"Dance hall season\"", output);
		Assert.Contains("Item_form_01(Clone)/Label_item \"Stamina Drink XL x1\"", output.Substring(output.IndexOf("scene: Shop")));
	}

	[Fact]
	public void HelpAndFaqOpenInTheWebView()
	{
		string output = InSystem("tap 03/Button", "wait 2", "screen", "tap Panel_webview_top(Clone)/BG/Button_plus", "wait 2", "tap 06/Button", "wait 2", "screen");
		Assert.Matches("WebViewObject <web \"http://127\\.0\\.0\\.1:\\d+/web/help\\.html\">", output);
		Assert.Contains("WebViewObject <web \"http://faq.example/contact/faq_list/1606\">", output);
	}

	[Fact]
	public void CreditsAreShown()
	{
		Assert.Contains("Staffroll/move/Label_01 \"Credits", InSystem("tap 04/Button", "wait 2", "screen"));
	}

	[Fact]
	public void TermsOfUseAreShown()
	{
		Assert.Contains("Android/Panel_Rules/Label \"Terms of use: play fair and have fun.\"", InSystem("tap 05/Button", "wait 2", "screen"));
	}

	[Fact]
	public void PurchaseHistoryIsShown()
	{
		string output = InSystem("tap 08/Button", "wait 3", "screen");
		Assert.Contains("Label_buy_value \"Paid coins: 0\"", output);
		Assert.Matches("Label_free_value \"Free coins: \\d+\"", output);
	}
}
