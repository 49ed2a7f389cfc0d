// The start: plays Unity's part (loads the scene, runs frames) and reads commands from stdin.
// Usage: dotnet run --project host -- [--prefs FILE] [--seed N]
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = "game.prefs";
		int? seed = null;
		for (int i = 0; i < args.Length; i += 2)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[i + 1];
			else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[i + 1]);
			else { Console.Error.WriteLine("usage: Host [--prefs FILE] [--seed N]"); return; }
		}
		GameHost host = new GameHost(prefs, seed);
		host.Start();
		string line;
		while (!host.Finished && (line = Console.ReadLine()) != null)
		{
			try { Print(host.Run(line)); }
			catch (Exception e) { Console.Error.WriteLine("error: " + e); }
		}
		if (!host.Finished) Print(host.Run("quit"));
	}

	static void Print(string text)
	{
		if (!string.IsNullOrEmpty(text)) Console.WriteLine(text);
	}
}
