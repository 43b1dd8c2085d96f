// The start: runs the game as Unity would, with typed commands standing in for the touch screen.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "rhythm-battle");
		string scene = "logo", level = null;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--data") data = args[i + 1];
			if (args[i] == "--scene") scene = args[i + 1];
			if (args[i] == "--level") level = args[i + 1];
		}
		using (GameHost host = new GameHost(data, Console.Out))
		{
			host.Start(scene, level);
			string line;
			while (!host.Quit && (line = Console.ReadLine()) != null)
			{
				host.Execute(line);
			}
		}
		return 0;
	}
}
