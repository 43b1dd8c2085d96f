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

	public string Run(params string[] commands)
	{
		string host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
		ProcessStartInfo info = new ProcessStartInfo("dotnet", $"\"{host}\" --data \"{DataPath}\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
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

	public void Dispose()
	{
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}
}
