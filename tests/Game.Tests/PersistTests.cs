using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Jobs that span an app restart: the server keeps the account, the device its saves.</summary>
public class PersistTests
{
	/// <summary>B6, T13: a battle quit at the second attack turn resumes there with both sides' HP; NO instead deletes the save.</summary>
	[Fact]
	public void QuitBattleResumesOrIsDeleted()
	{
		using (Player player = new Player())
		{
			player.Run(Player.ThroughTutorial.Concat(new[] { "tap piece@1", "wait 3", "tap Start/Button_Start", "wait 8", "tap", "wait 35" }).ToArray());
			string output = player.Run("wait 15", "tap", "wait 3", "screen", "tap Button_Yes", "screen");
			Assert.Contains("Label_contents \"An unfinished battle was found. Resume it?\"", output);
			Assert.Contains("enemy_gauge/Label_value \"[f01c58]７０３[-]/[f01c58]８００[-]\"", output.Split("scene: Battle").Last());
			Assert.Contains("Leader_gauge/Label_value \"[1cdaf1]２５１８[-]/[1cdaf1]２９００[-]\"", output.Split("scene: Battle").Last());
			Assert.EndsWith("scene: SelectStage\n", player.Run("wait 15", "tap", "wait 3", "tap Button_No", "wait 5"));
		}
	}

	/// <summary>T8: a registered device given another account's backup ID chooses between the two accounts, each with its last log-in.</summary>
	[Fact]
	public void BackupIDOfAnotherAccountOffersAChoice()
	{
		using (Player player = new Player { ServerDate = "2026-12-14" })
		{
			player.Run(Player.ThroughTutorial);
			string server = player.DataPath + ".server.json";
			File.WriteAllText(server, new Regex("\"m_strBackupID\":\"\"").Replace(File.ReadAllText(server), "\"m_strBackupID\":\"other-device\"", 1));
			File.WriteAllText(Path.Combine(player.DataPath, "native_backup_id"), "other-device");
			string output = player.Run("wait 15", "screen", "tap Button_B", "wait 10", "tap", "wait 20", "screen");
			Assert.Contains("Button_A/Label \"Mika Rank 1 Last login 0001/1/01 0:00\"", output);
			Assert.Contains("Button_B/Label \"Player Rank 1 Last login 2026/12/14 0:09\"", output);
			Assert.Contains("Username/Label_Username \"Player\"", output.Split("scene: SelectStage").Last());
		}
	}

	/// <summary>T8: after a reinstall (the app's data gone, the device's backup ID kept) the server offers the old account back.</summary>
	[Fact]
	public void ReinstalledAppContinuesTheOldAccount()
	{
		using (Player player = new Player())
		{
			player.Run(Player.ThroughTutorial);
			foreach (string entry in Directory.GetFileSystemEntries(player.DataPath).Where(e => Path.GetFileName(e) != "native_backup_id"))
			{
				if (Directory.Exists(entry)) Directory.Delete(entry, true); else File.Delete(entry);
			}
			string output = player.Run("wait 15", "tap Button_Continuation", "wait 20", "tap", "wait 5", "screen");
			Assert.Contains("Username/Label_Username \"Player\"", output.Split("scene: SelectStage").Last());
		}
	}
}
