using System.Linq;
using Xunit;

/// <summary>The developer tools of JOBS.md section (c), played from the developer scenes of the start command.</summary>
public class EditorTests
{
	/// <summary>The chart editor: a recorded tap and hold appear as markers, and the play-back presses their buttons again.</summary>
	[Fact]
	public void RecordedTapAndHoldPlayBack()
	{
		using (Player player = new Player { Options = "--scene editor" })
		{
			string output = player.Run("key R", "wait 2", "key Keypad7", "keydown Keypad4", "wait 1", "keyup Keypad4", "wait 5", "screen", "key L", "key P", "wait 8");
			Assert.Contains("marker Button1 step 0: ", output);
			Assert.Contains("marker Button2 step 2 to 6: ", output);
			string playBack = output.Substring(output.IndexOf("marker Button2"));
			Assert.Equal(new[] { "DanceButton1 down", "DanceButton1 up", "DanceButton2 down", "DanceButton2 up" }, playBack.Split('\n').Where(l => l.StartsWith("DanceButton")));
		}
	}

	/// <summary>The chart editor: a drag with LeftAlt held deletes the marker, so the play-back no longer presses its button.</summary>
	[Fact]
	public void AltDragDeletesTheMarker()
	{
		using (Player player = new Player { Options = "--scene editor" })
		{
			string output = player.Run("key R", "wait 2", "key Keypad7", "key Keypad5", "keydown LeftAlt", "drag Marker01/scale/Button01@2 100", "keyup LeftAlt", "wait 5", "screen", "key L", "key P", "wait 8");
			Assert.DoesNotContain("marker Button3", output);
			string playBack = output.Substring(output.IndexOf("marker Button1"));
			Assert.Equal(new[] { "DanceButton1 down", "DanceButton1 up" }, playBack.Split('\n').Where(l => l.StartsWith("DanceButton")));
		}
	}

	/// <summary>The scene test: a click loads the next stage, and the next click removes it for the one after.</summary>
	[Fact]
	public void ClickLoadsTheNextStageInPlaceOfTheLast()
	{
		using (Player player = new Player { Options = "--scene test" })
		{
			string output = player.Run("tap", "screen", "tap", "screen");
			Assert.Equal(new[] { "scenes: main_UI, Stage_000", "scenes: main_UI, Stage_001" }, output.Split('\n').Where(l => l.StartsWith("scenes:")));
		}
	}
}
