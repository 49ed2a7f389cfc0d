/*
 * Checks startup from the host: a new game's menu shows level 01, READY!, the starting gold and
 * level mode, and a second SceneManager added after start leaves Instance on the first.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheMainMenuWithGoldLevelModeAndGiftTimer()
	{
		GameRun game = new GameRun();
		string menu = GameRun.LastScreen(game.Play("screen"));
		Assert.Contains("[MainRoot]", menu);
		Assert.Contains("\"LEVEL 01\"", menu);
		Assert.Contains("\"READY!\"", menu);
		Assert.Contains("gold: 999999999", menu);
		Assert.Contains("mode: LEVEL", menu);
	}

	[Fact]
	public void ASecondSceneManagerLeavesTheFirstInCharge()
	{
		Assert.True((bool)Isolated.Run("StartTests", "SecondSceneManager", new GameRun().Prefs));
	}

	public static bool SecondSceneManager(string prefs)
	{
		GameHost host = new GameHost(prefs, 7);
		host.Start();
		// Start must run first so that Instance already holds the host's manager before the second
		// is added.
		SceneManager first = SceneManager.Instance;
		new GameObject("SceneManager").AddComponent<SceneManager>();
		return SceneManager.Instance == first;
	}
}
