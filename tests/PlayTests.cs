using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Es.InkPainter;
using Es.InkPainter.Sample;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a round, losing, winning a level, the finish screen and the scene components, played
/// from the host.
/// </summary>
public class PlayTests
{
	// ---- in-process plays (run through Isolated, so each starts with fresh statics) ----

	// A host on these prefs, started, with start and the tutorial tapped.
	static GameHost Begin(string prefs)
	{
		GameHost host = new GameHost(prefs, 7);
		host.Start();
		host.Run("tap MainRoot/BottomStartBtn");
		host.Run("wait 1");
		host.Run("tap TutorialUI/BottomBtn");
		return host;
	}

	// The first board ahead of the ball.
	static BlockRoot NextBoard(Vector3 ball)
	{
		BlockRoot next = null;
		foreach (BlockRoot b in UnityEngine.Object.FindObjectsOfType<BlockRoot>())
			if (b.transform.position.z > ball.z - 2f && (next == null || b.transform.position.z < next.transform.position.z))
				next = b;
		return next;
	}

	// Puts a finger down and moves it every frame so the ball heads for target(ball, next board),
	// until done() or for at most the given seconds. Calls each(ball) once a frame.
	internal static void Steer(GameHost host, Func<Vector3, BlockRoot, float> target, Func<bool> done, float seconds, Action<Vector3> each = null)
	{
		host.Run("release");
		host.Run("touch 360");
		PlayerCtl player = SceneManager.Instance.Player2;
		float baseX = player.transform.position.x;
		for (int i = 0; i < seconds * 60 && !done(); i++)
		{
			Vector3 p = player.transform.position;
			BlockRoot next = NextBoard(p);
			float x = 360 + (target(p, next) - baseX) * player.scale;
			host.Run("touch " + x.ToString(CultureInfo.InvariantCulture));
			if (each != null) each(player.transform.position);
		}
	}

	internal static float OntoBoards(Vector3 ball, BlockRoot next) { return next != null ? next.transform.position.x : ball.x; }
	static float AwayFromBoards(Vector3 ball, BlockRoot next) { return next != null && next.transform.position.x > 0 ? -13f : 13f; }
	internal static bool Over() { return SceneManager.Instance.CurGameState > GAME_STATE.GAME; }

	/// <summary>
	/// Plays a level-1 round, steering onto the boards until the ball has landed in the centre,
	/// bounced on a trampoline, hit a booster and taken gold (or the round ends). Returns what the
	/// round counted.
	/// </summary>
	public static Dictionary<string, float> PlayRound(string prefs)
	{
		GameHost host = Begin(prefs);
		PlayerDataManager data = GameManager.Instance.PlayerData;
		int gold = data.Gold, riding = 0;
		RaycastHit hit;
		Steer(host, OntoBoards, () => Over() || (data.TaskValList[0] > 0 && data.TaskValList[2] > 0 && data.TaskValList[3] > 1 && data.Gold > gold), 60,
			// A ball riding a board sits on its floor box (0.5 / cos 39.8 above it on the slope).
			ball => { if (Physics.Raycast(ball, Vector3.down, out hit, 1f, 1 << 9)) riding++; });
		Vector3 p = SceneManager.Instance.Player2.transform.position;
		return new Dictionary<string, float> {
			{ "playing", SceneManager.Instance.CurGameState == GAME_STATE.GAME ? 1 : 0 }, { "riding", riding }, { "perfect", data.TaskValList[3] },
			{ "trampolines", data.TaskValList[0] }, { "boosters", data.TaskValList[2] }, { "gold", data.Gold - gold },
			{ "score", data.Scores }, { "seconds", Time.time }, { "distance", SceneManager.Instance.PlayerMoveDis }, { "z", p.z } };
	}

	/// <summary>
	/// Plays a level-1 round from the host, steering the finger toward the next board ahead of the
	/// ball, then runs the commands after and returns what they print.
	/// </summary>
	public static string PlayLevel(string prefs, string[] after)
	{
		GameHost host = Begin(prefs);
		Steer(host, OntoBoards, Over, 120);
		return string.Join("\n", after.Select(host.Run));
	}

	/// <summary>
	/// Level 1: follows the boards past z 250, then steers off them; the loss offers the video
	/// revive. Takes it, plays on, falls again and says no thanks. Returns the screens.
	/// </summary>
	public static string[] LoseAfterZ240(string prefs)
	{
		GameHost host = Begin(prefs);
		PlayerCtl player = SceneManager.Instance.Player2;
		Steer(host, OntoBoards, () => player.transform.position.z > 250, 60);
		Steer(host, AwayFromBoards, Over, 60);
		float z = player.transform.position.z;
		host.Run("wait 1.5");
		string offer = host.Run("screen");
		host.Run("tap Continue/AdsBtn");
		host.Run("wait 1.5");
		string revive = host.Run("screen");
		host.Run("tap TutorialUI/BottomBtn");
		host.Run("wait 0.5");
		string again = host.Run("screen");
		Steer(host, AwayFromBoards, Over, 60);
		host.Run("wait 1.5");
		string noThanks = host.Run("tap Continue/NoThanksBtn");
		host.Run("wait 3");
		return new[] { z.ToString(CultureInfo.InvariantCulture), offer, revive, again, noThanks, host.Run("screen") };
	}

	/// <summary>
	/// Plays a few seconds and returns what the scene components did, looked at on the live objects.
	/// </summary>
	public static Dictionary<string, string> WatchScene(string prefs)
	{
		GameHost host = Begin(prefs);
		Steer(host, OntoBoards, () => false, 8);
		PlayerCtl player = SceneManager.Instance.Player2;
		Camera cam = Camera.main;
		Transform t = player.transform;
		Transform coin = UnityEngine.Object.FindObjectsOfType<KeepRot>().First().transform;
		Quaternion before = coin.rotation;
		host.Frame();
		return new Dictionary<string, string> {
			{ "coinTurns", Quaternion.Angle(before, coin.rotation).ToString("0.0", CultureInfo.InvariantCulture) },
			{ "camera", GameHost.PathOf(cam.transform) },
			{ "cameraBehind", (t.position.z - cam.transform.position.z).ToString("0", CultureInfo.InvariantCulture) },
			{ "cameraAbove", (cam.transform.position.y - t.position.y).ToString("0", CultureInfo.InvariantCulture) },
			{ "bloomOnCamera", (player.bloomEff == cam.GetComponent<SelfBloom>()).ToString() },
			{ "fovNodeIsCamera", (player.CamNode.GetComponent<Camera>() == cam && SceneManager.Instance.CameraNode == player.CamNode).ToString() },
			{ "cullSpherical", cam.layerCullSpherical.ToString() },
			{ "trail", t.Find("TrailEffect").GetComponent<MeshFilter>().mesh.vertexCount.ToString() },
			{ "speedTrail", t.Find("SpeedTrail").GetComponent<MeshFilter>().mesh.vertexCount.ToString() },
			{ "background", (GameObject.Find("SceneManager/BackGround").transform.position.z - t.position.z).ToString("0", CultureInfo.InvariantCulture) } };
	}

	/// <summary>
	/// Builds the rows of an endless run up to index 60 without playing a frame; returns the x at
	/// which each platform of a hard-mode row (the index before it past HardModeIndex) was placed.
	/// </summary>
	public static float[] HardModeBoards(string prefs)
	{
		File.WriteAllText(prefs, "{\"ints\":{\"GameType\":0}}");
		GameHost host = new GameHost(prefs, 7);
		host.Start();
		host.Run("tap MainRoot/BottomStartBtn");
		BoardLineManager boards = SceneManager.Instance.BoardManager;
		while (boards.BoardIndex < 60) boards.RefreshBoardLine();
		return UnityEngine.Object.FindObjectsOfType<BoardLine>().Where(b => b.CurIndex > ConfigItem.Instance.HardModeIndex + 1)
			.Select(b => b.transform.position.x).ToArray();
	}

	// A sphere body carrying JumpPainter (red brush) falls from 3 above onto a 4x1x4 box at the
	// origin, holding an InkCanvas or not; returns the paints, one "colour@point" a line, and what
	// the scripts reported as errors.
	public static string[] PaintFall(bool canvas)
	{
		GameObject box = new GameObject("Box");
		box.AddComponent<BoxCollider>().size = new Vector3(4f, 1f, 4f);
		InkCanvas ink = canvas ? box.AddComponent<InkCanvas>() : null;
		GameObject ball = new GameObject("Ball");
		ball.SetActive(false);
		ball.transform.position = new Vector3(0.3f, 3f, -0.2f);
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<SphereCollider>();
		Brush brush = new Brush();
		typeof(Brush).GetField("color", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(brush, new Color(1f, 0f, 0f, 1f));
		ball.AddComponent<JumpPainter>().brush = brush;
		TextWriter stderr = Console.Error;
		StringWriter errors = new StringWriter();
		Console.SetError(errors);
		try
		{
			ball.SetActive(true);
			for (int i = 0; i < 120; i++) EngineLoop.Frame(1f / 60f);
		}
		finally { Console.SetError(stderr); }
		string paints = ink == null ? "" : string.Join("\n", ink.Paints.Select(p => string.Format(CultureInfo.InvariantCulture,
			"{0},{1},{2}@{3:0.00},{4:0.00},{5:0.00}", p.Key.r, p.Key.g, p.Key.b, p.Value.x, p.Value.y, p.Value.z)));
		return new[] { paints, errors.ToString() };
	}

	// ---- process runs ----

	// A game whose saved prefs start with these ints, and whose daily bonus is already taken today.
	static GameRun Saved(string ints = "")
	{
		GameRun game = new GameRun();
		File.WriteAllText(game.Prefs, "{\"ints\":{" + ints + "}}");
		File.WriteAllText(game.Prefs + ".bonus", DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " 1\n");
		return game;
	}

	// Start, the tutorial tap, then the finger pulls the ball 7.5 to the right of the first boards.
	static readonly string[] StartAndFallOff = { "tap MainRoot/BottomStartBtn", "wait 1", "tap TutorialUI/BottomBtn", "wait 0.5", "touch 360", "touch 720", "release" };

	static string[] Cmds(params object[] parts)
	{
		return parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();
	}

	// Every `screen` block of the output, in order.
	static string[] Screens(string output)
	{
		return output.Split("[BlackScreen]").Skip(1).Select(b => b.Substring(0, b.IndexOf('\n', b.IndexOf("state: ")))).ToArray();
	}

	static int Number(string screen, string key)
	{
		return int.Parse(Regex.Match(screen, key + @": (\d+)").Groups[1].Value);
	}

	static float BallZ(string screen)
	{
		return float.Parse(Regex.Match(screen, @"player: \([-0-9.]+, [-0-9.]+, ([-0-9.]+)\)").Groups[1].Value, CultureInfo.InvariantCulture);
	}

	// ---- play a round ----

	[Fact]
	public void ARoundLandsOnBoardsAndCountsScoreGoldCombosTrampolinesBoostersAndDistance()
	{
		var r = (Dictionary<string, float>)Isolated.Run("PlayTests", "PlayRound", Path.GetTempFileName());
		Assert.Equal(1, r["playing"]);
		Assert.True(r["riding"] > 10, "the ball never rode a board");
		Assert.True(r["perfect"] > 1 && r["trampolines"] > 0 && r["boosters"] > 0 && r["gold"] > 0,
			string.Join(", ", r.Select(kv => kv.Key + "=" + kv.Value)));
		// 60 points a second of play, plus the combo and air-time bonuses.
		Assert.True(r["score"] > 60 * (r["seconds"] - 2), "score " + r["score"]);
		Assert.InRange(r["distance"], r["z"] - 1, r["z"] + 1);
	}

	[Fact]
	public void HardModePlatformsStartAtTheBuildCursorWithinTheirMoveRange()
	{
		float[] x = (float[])Isolated.Run("PlayTests", "HardModeBoards", Path.GetTempFileName());
		Assert.NotEmpty(x);
		Assert.All(x, v => Assert.InRange(v, -5f, 5f));
		Assert.Contains(x, v => v != 0f);
	}

	// ---- lose ----

	[Fact]
	public void LosingAfterZ240OffersTheVideoReviveElseTheFinishScreen()
	{
		string[] s = (string[])Isolated.Run("PlayTests", "LoseAfterZ240", Path.GetTempFileName());
		Assert.True(float.Parse(s[0], CultureInfo.InvariantCulture) > 240);
		Assert.Contains("[Continue]", s[1]);
		Assert.Contains("Continue/AdsBtn", s[1]);
		// The video brings the ball back over a board with the tutorial tap; play goes on.
		Assert.Contains("state: REVIVE", s[2]);
		Assert.Contains("TutorialUI/BottomBtn", s[2]);
		Assert.DoesNotContain("[Continue]", s[2]);
		Assert.Contains("state: GAME", s[3]);
		// A level has no limit on revives; saying no thanks ends on the finish screen.
		Assert.Equal("", s[4]);
		Assert.Contains("[Finish]", s[5]);
		Assert.Contains("\"RETRY\"", s[5]);
		Assert.Contains("state: FINISH", s[5]);
	}

	[Fact]
	public void TheFreeReviveIsOnlyOnLevelOneBeforeZ240()
	{
		string[] levelOne = Screens(Saved().Play(Cmds(StartAndFallOff, "wait 6", "screen")));
		string[] levelTwo = Screens(Saved("\"Level\":2").Play(Cmds(StartAndFallOff, "wait 6", "screen")));
		Assert.True(BallZ(levelTwo[0]) < 240);
		Assert.Contains("state: REVIVE", levelOne[0]);
		Assert.Contains("TutorialUI/BottomBtn", levelOne[0]);
		Assert.DoesNotContain("[Continue]", levelOne[0]);
		Assert.Contains("state: LOSE", levelTwo[0]);
		Assert.Contains("[Continue]", levelTwo[0]);
	}

	[Fact]
	public void EndlessModeOffersOneRevivePerRunAndOnlyAboveHalfTheBest()
	{
		// Best 0: the first fall offers the video; after the revive the next fall ends the run.
		string[] once = Screens(Saved().Play(Cmds("tap MainRoot/RightBtn", StartAndFallOff, "wait 5", "screen",
			"tap Continue/AdsBtn", "wait 1.5", "tap TutorialUI/BottomBtn", "wait 0.5", "touch 360", "touch 720", "wait 6", "screen")));
		Assert.Contains("[Continue]", once[0]);
		Assert.Contains("[Finish]", once[1]);
		Assert.DoesNotContain("[Continue]", once[1]);
		// A score not above half the best gets no offer.
		string[] low = Screens(Saved("\"BestScores\":100000,\"GameType\":0").Play(Cmds(StartAndFallOff, "wait 6", "screen")));
		Assert.Contains("mode: ENDLESS", low[0]);
		Assert.Contains("[Finish]", low[0]);
		Assert.DoesNotContain("[Continue]", low[0]);
	}

	// ---- win a level ----

	[Fact]
	public void WinningLevelOnePassesItAndGivesItsRewardOnTheNextMenu()
	{
		GameRun game = Saved();
		string output = (string)Isolated.Run("PlayTests", "PlayLevel", game.Prefs, new[] {
			"wait 3", "screen", "wait 4", "tap Finish/FinishBottomBtn", "wait 2", "screen", "tap Get/OkBtnRoot/OkBtn", "wait 1", "screen", "quit" });
		string[] s = Screens(output);
		Assert.Contains("[Finish]", s[0]);
		Assert.Contains("\"NEXT\"", s[0]);
		Assert.Contains("\"Lv.1\"", s[0]);
		Assert.Contains("level: 2", s[0]);
		// The passed-level task is done and its coins are counted into the gold shown.
		Assert.Contains("\"1/1\"", s[0]);
		Assert.Contains("\"" + Number(s[0], "gold") + "\"", s[0]);
		// Level 2 is neither 3, 4 nor 1 or 6 past a ten: 50 gold, granted once.
		Assert.Contains("[MainRoot]", s[1]);
		Assert.Contains("\"LEVEL 02\"", s[1]);
		Assert.Contains("\"GOLD REWARD!\"", s[1]);
		Assert.Contains("\"50\"", s[1]);
		Assert.DoesNotContain("[Get]", s[2]);
		Assert.Equal("2", game.Pref("Level"));
		Assert.Equal("0", game.Pref("PassLevel"));
	}

	[Fact]
	public void AWinNotYetRewardedIsRewardedOnTheNextStartByItsLevel()
	{
		// Quit on the finish screen of a win: the reward waits in PlayerPrefs for the next start.
		GameRun two = Saved("\"Level\":2,\"PassLevel\":1");
		string[] s = Screens(two.Play("wait 1", "screen", "tap Get/OkBtnRoot/OkBtn", "wait 1"));
		Assert.Contains("\"GOLD REWARD!\"", s[0]);
		Assert.Contains("\"50\"", s[0]);
		Assert.Equal(999999999 + 50, Number(s[0], "gold"));
		Assert.Equal("0", two.Pref("PassLevel"));
		Assert.DoesNotContain("[Get]", Screens(two.Play("wait 1", "screen"))[0]);
		// Passing level 3 gives a ball.
		Assert.Contains("\"NEW BALL!\"", Screens(Saved("\"Level\":4,\"PassLevel\":1").Play("wait 1", "screen"))[0]);
	}

	// ---- finish screen ----

	[Fact]
	public void TheFinishScreenShowsScoreRecordTasksAndCoinsThenGoesBackToTheMenu()
	{
		GameRun game = Saved("\"GameType\":0");
		string output = game.Play(Cmds(StartAndFallOff, "wait 5", "tap Continue/NoThanksBtn", "wait 4", "screen",
			"tap Finish/FinishBottomBtn", "wait 2", "screen"));
		string[] s = Screens(output);
		// The score shown is the round's score with the skin bonus; beating best 0 is a record.
		int final = (int)Math.Floor(Number(s[0], "score") * 1.1);
		Assert.Contains("[Finish]", s[0]);
		Assert.Contains("\"" + final + "\"", s[0]);
		Assert.Contains("\"SKIN BONUS: 10%\"", s[0]);
		Assert.DoesNotContain("BEST SCORE", s[0]);
		Assert.Matches("\"Bounce on 3 trampolines\".*\"\\d/3\"", s[0]);
		Assert.Contains("\"OK\"", s[0]);
		Assert.Contains("\"" + Number(s[0], "gold") + "\"", s[0]);
		Assert.Equal(final.ToString(), game.Pref("BestScores"));
		// Under 30 s and 3 rounds no interstitial comes between it and the menu.
		Assert.DoesNotContain("interstitial", output);
		Assert.Contains("[MainRoot]", s[1]);
		Assert.Contains("state: MENU", s[1]);
	}

	[Fact]
	public void TheBestIsKeptUnlessBeatenAndAnInterstitialFollowsWhenDue()
	{
		GameRun game = Saved("\"BestScores\":100000,\"GameType\":0");
		string output = game.Play(Cmds(StartAndFallOff, "wait 30", "screen", "tap Finish/FinishBottomBtn", "wait 2", "screen"));
		string[] s = Screens(output);
		Assert.Contains("\"BEST SCORE: 100000\"", s[0]);
		Assert.Equal("100000", game.Pref("BestScores"));
		Assert.Contains("interstitial ad shown", output);
		Assert.Contains("[MainRoot]", s[1]);
	}

	// ---- scene components ----

	[Fact]
	public void SceneComponentsRunWhereTheyAreAttached()
	{
		var r = (Dictionary<string, string>)Isolated.Run("PlayTests", "WatchScene", Path.GetTempFileName());
		// The one main camera rides the follow node: behind and above the ball, with its bloom,
		// field-of-view node and layer culling.
		Assert.Equal("SceneManager/CameraNode/Main Camera", r["camera"]);
		Assert.Equal("18", r["cameraBehind"]);
		Assert.Equal("10", r["cameraAbove"]);
		Assert.Equal("True", r["bloomOnCamera"]);
		Assert.Equal("True", r["fovNodeIsCamera"]);
		Assert.Equal("True", r["cullSpherical"]);
		// The trails build their meshes, the background keeps level with the ball.
		Assert.True(int.Parse(r["trail"]) > 2);
		Assert.Equal("20", r["speedTrail"]);
		Assert.Equal("0", r["background"]);
		// Coins turn 100 degrees a second: 1.67 in a frame.
		Assert.InRange(float.Parse(r["coinTurns"], CultureInfo.InvariantCulture), 1.4f, 1.9f);
	}

	[Fact]
	public void JumpPainterPaintsTheCanvasItLandsOnOnce()
	{
		string[] onCanvas = (string[])Isolated.Run("PlayTests", "PaintFall", true);
		// One paint, in the brush's red, where the ball met the box's top.
		Assert.Equal("1,0,0@0.30,0.50,-0.20", onCanvas[0]);
		Assert.Equal("", onCanvas[1]);
		string[] onBox = (string[])Isolated.Run("PlayTests", "PaintFall", false);
		Assert.Equal(new[] { "", "" }, onBox);
	}
}
