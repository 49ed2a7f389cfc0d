// Test helper: starts the game from the host as a user would, pipes typed commands into it and
// returns what it printed. Each run is its own process, so the game's statics start fresh.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

public class GameRun
{
	public readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N") + ".prefs");

	/// <summary>Runs one start of the game with these commands, then quit. Fails on a script exception.</summary>
	public string Play(params string[] commands)
	{
		// At start the leaderboard's rivals draw from Random by how far the clock is into the rank
		// round. A round begun 100 s before a new game's first start keeps those draws, and so the
		// boards that follow, the same from run to run.
		JsonObject saved = File.Exists(Prefs) ? JsonNode.Parse(File.ReadAllText(Prefs)).AsObject() : new JsonObject();
		JsonObject strings = (JsonObject)(saved["strings"] ??= new JsonObject());
		if (strings["LastAwardTime"] == null)
		{
			strings["LastAwardTime"] = (DateTime.Now.Ticks / TimeSpan.TicksPerSecond - 100).ToString();
			File.WriteAllText(Prefs, saved.ToJsonString());
		}
		ProcessStartInfo psi = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		psi.ArgumentList.Add("--prefs");
		psi.ArgumentList.Add(Prefs);
		psi.ArgumentList.Add("--seed");
		psi.ArgumentList.Add("7");
		using Process p = Process.Start(psi);
		var errors = p.StandardError.ReadToEndAsync();
		var output = p.StandardOutput.ReadToEndAsync();
		p.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
		p.StandardInput.Close();
		Assert.True(p.WaitForExit(120000), "the game did not quit");
		Assert.DoesNotContain("Exception", errors.Result);
		return output.Result;
	}

	/// <summary>The text of the last `screen` block in the output.</summary>
	public static string LastScreen(string output)
	{
		int end = output.LastIndexOf("state: ");
		int start = output.LastIndexOf("[BlackScreen]", end);
		return output.Substring(start, output.IndexOf('\n', end) - start);
	}

	/// <summary>A saved PlayerPrefs value (ints, floats or strings), or null.</summary>
	public string Pref(string key)
	{
		using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Prefs));
		foreach (string table in new[] { "ints", "floats", "strings" })
			if (doc.RootElement.TryGetProperty(table, out JsonElement t) && t.TryGetProperty(key, out JsonElement v))
				return v.ToString();
		return null;
	}
}
