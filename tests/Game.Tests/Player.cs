using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Plays the game as a person would: starts the host (the README's start command) with its own data
/// folder and types commands into it, then returns everything it printed.
/// </summary>
public sealed class Player : IDisposable
{
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	/// <summary>Takes a fresh player from the start through the tutorial to the SelectStage TOP screen.</summary>
	public static readonly string[] ThroughTutorial = {
		"wait 15", "tap Agreement/Button_OK", "tap Button_Newgame", "wait 5", "tap BG_fade", "tap BG_fade", "tap BG_fade", "wait 3",
		"tap BG/BG_fade", "wait 2", "tap CardResult/Button_OK", "wait 3", "tap Panel_Tutorials(Clone)/BG_fade", "wait 2",
		"type username/username/Input Player", "tap username/Button_OK", "wait 2", "tap confirm/Button01/Button_OK", "wait 3",
		"tap Panel_Tutorials(Clone)/BG_fade", "wait 3", "tap Start/Button_Start", "wait 5", "tap", "wait 3", "tap Panel_Tutorials(Clone)/BG_fade", "wait 8", "tap Panel_Tutorials(Clone)/BG_fade",
		// The battle drops eight owned supporters (each returned for berry), then the rival leader (closed).
		"wait 450", "tap Buttons/Button_Berry", "wait 1", "tap Buttons/Button_Berry", "wait 1", "tap Buttons/Button_Berry", "wait 1", "tap Buttons/Button_Berry", "wait 1",
		"tap Buttons/Button_Berry", "wait 1", "tap Buttons/Button_Berry", "wait 1", "tap Buttons/Button_Berry", "wait 1", "tap Buttons/Button_Berry", "wait 1",
		"tap Panel_CharacterInformation_new(Clone)/BG/BG_fade", "wait 2", "tap Panel_Tutorials(Clone)/BG_fade", "wait 2", "tap Buttons/Button_Next", "wait 5",
		"tap Panel_Tutorials(Clone)/BG_fade", "wait 3", "tap Panel_Tutorials(Clone)/BG_fade", "wait 5", "tap", "wait 5",
		"tap loginbonus/Button_OK", "wait 3", "tap notice/Button_OK", "wait 3", "tap buddy/Button_OK", "wait 3",
	};

	/// <summary>Host options beside the data folder, such as a developer's scene (`--scene editor`).</summary>
	public string Options = string.Empty;
	/// <summary>The date the game server's clock starts at in the next runs; set a later one as if the player came back then. A Monday by default, so that
	/// the day's login bonus (and with it the berry, coins and items the tests read) is the same whatever day they run.</summary>
	public string ServerDate = "2026-12-14 10:00:00";

	public string Run(params string[] commands)
	{
		string host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
		ProcessStartInfo info = new ProcessStartInfo("dotnet", $"\"{host}\" --data \"{DataPath}\" {Options}")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			// The checkout, where the host finds Resources/ when its build output lies outside it.
			WorkingDirectory = Path.GetFullPath(Path.Combine(SourceDir(), "..", "..")),
		};
		// The engine's and the server's draws repeat from one seed, so that the paths that tap through drawn cards hold.
		info.Environment["GAME_RANDOM_SEED"] = "12345";
		info.Environment["GAME_SERVER_DATE"] = ServerDate;
		using (Process process = Process.Start(info))
		{
			process.ErrorDataReceived += (s, e) => { };
			process.BeginErrorReadLine();
			foreach (string command in commands) process.StandardInput.WriteLine(command);
			process.StandardInput.WriteLine("quit");
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}

	private static string SourceDir([System.Runtime.CompilerServices.CallerFilePath] string file = "")
	{
		return Path.GetDirectoryName(file);
	}

	public void Dispose()
	{
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
		File.Delete(DataPath + ".server.json");
	}
}
