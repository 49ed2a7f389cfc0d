/*
 * Drives the game's menu, pause, free gift, settings, credits and exit and rate prompts through
 * scripted commands: taps by object path, waits, key presses and "screen" dumps. Checks that only
 * read the text output play a GameRun and inspect the returned text. Checks that need live
 * objects, such as SoundManager, Time or a Rigidbody, go through Isolated.Run, which names a
 * public static method of this class as a string. Renaming such a method, or making it non-public
 * or non-static, breaks its test. Prefs are seeded before a run with SetPrefs, and gift times are
 * set relative to Now so that they line up with the game's clock.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The mode switch, pause, the free gift, settings and credits, and the exit and rate prompts,
/// played from the host.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Taps start on the menu, then the tutorial's bottom button, waiting a second after each. With
	/// splices this array into a script, and PauseAndResume runs it one command at a time.
	/// </summary>
	static readonly string[] StartRound = { "tap MainRoot/BottomStartBtn", "wait 1", "tap TutorialUI/BottomBtn", "wait 1" };

	// A game whose daily bonus is already taken today, so no daily popup covers the menu.
	static GameRun NewGame()
	{
		GameRun game = new GameRun();
		// Uses the local date (DateTime.Today), the same local clock that Now and Today below
		// read.
		File.WriteAllText(game.Prefs + ".bonus", DateTime.Today.ToString("yyyy-MM-dd") + " 1\n");
		return game;
	}

	// Writes saved prefs as a user's earlier starts would have left them (ints and strings).
	static void SetPrefs(string prefs, params (string key, object value)[] values)
	{
		// Merges into an existing prefs file instead of replacing it, so earlier SetPrefs calls
		// and saves from earlier runs are kept. A missing file starts from an empty object.
		JsonObject root = File.Exists(prefs) ? (JsonObject)JsonNode.Parse(File.ReadAllText(prefs)) : new JsonObject();
		foreach ((string key, object value) in values)
		{
			// The runtime type picks the table: an int goes under "ints" and anything else is cast
			// to string under "strings". A long such as a GiftTime must therefore be turned into a
			// string first, and any other type throws InvalidCastException.
			string table = value is int ? "ints" : "strings";
			// Creates the table the first time a key of that kind is written.
			if (root[table] == null) root[table] = new JsonObject();
			root[table][key] = value is int i ? JsonValue.Create(i) : JsonValue.Create((string)value);
		}
		File.WriteAllText(prefs, root.ToJsonString());
	}

	// The game's clock: whole seconds of local time (TimeTools), and the day index it derives.
	static long Now { get { return DateTime.Now.Ticks / TimeSpan.TicksPerSecond; } }
	/// <summary>
	/// Integer division of the seconds count into whole days. For example, Now = 5*86400 + 100
	/// gives day 5, and Today - 1 is the day before in the same count.
	/// </summary>
	static int Today { get { return (int)(Now / 86400L); } }

	static string[] Screens(string output)
	{
		// Splits at every "[BlackScreen]" marker and drops the text before the first, so
		// screens[i] is all the output after the (i+1)-th marker. That output includes any log
		// lines printed before the next marker.
		return output.Split("[BlackScreen]").Skip(1).ToArray();
	}

	static string With(params object[] parts)
	{
		// A string[] part is spliced in element by element, and any other part is cast to string,
		// so a non-string throws. The result is joined with newlines: With("screen", StartRound,
		// "screen") gives 1 + 4 + 1 = 6 lines.
		return string.Join("\n", parts.SelectMany(p => p as string[] ?? new[] { (string)p }));
	}

	// ---- level or endless ----

	[Fact]
	public void TheModeSwitchIsSavedAndAnEndlessRoundHasNoLevelBar()
	{
		GameRun game = NewGame();
		Assert.Contains("mode: ENDLESS", GameRun.LastScreen(game.Play("tap MainRoot/RightBtn", "screen")));
		// The asserts tie GameType "0" to endless and "1" to level; the left-button run below sets
		// it back.
		Assert.Equal("0", game.Pref("GameType"));

		// The same GameRun is used, so the mode saved by the first Play carries over. screens[0]
		// is the menu before the round and screens[1] is the round itself.
		string[] screens = Screens(game.Play(With("screen", StartRound, "screen")));
		Assert.Contains("mode: ENDLESS", screens[0]);
		Assert.Contains("[Game]", screens[1]);
		// The quoted "Lv.1" label is what tells the two modes apart once a round has started.
		Assert.DoesNotContain("\"Lv.1\"", screens[1]);

		string level = GameRun.LastScreen(game.Play(With("tap MainRoot/LeftBtn", StartRound, "screen")));
		Assert.Contains("mode: LEVEL", level);
		Assert.Contains("\"Lv.1\"", level);
		Assert.Equal("1", game.Pref("GameType"));
	}

	// ---- pause ----

	[Fact]
	public void PauseStopsTimeAndMusicAndTheBackKeyResumesThroughTheTutorialTap()
	{
		// Isolated because it reads live state (timeScale, the music AudioSource, the ball's
		// position) rather than only text. Its return value is the final screen dump.
		Assert.Contains("[Game]", (string)Isolated.Run("MenuTests", "PauseAndResume", NewGame().Prefs));
	}

	public static string PauseAndResume(string prefs)
	{
		GameHost host = new GameHost(prefs, 7);
		host.Start();
		// Runs one command at a time so that objects can be checked between steps.
		foreach (string cmd in StartRound) host.Run(cmd);
		Transform ball = SceneManager.Instance.Player2.transform;
		AudioSource music = SoundManager.Instance.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);

		host.Run("key Escape");
		host.Run("wait 0.5");
		Assert.Contains("[Pause]", host.Run("screen"));
		Assert.Equal(0f, Time.timeScale);
		Assert.False(music.isPlaying);
		// Records the ball's z while paused. The same z after a one-second wait shows the game is
		// frozen, and a larger z after resuming shows it moves again.
		float z = ball.position.z;
		host.Run("wait 1");
		Assert.Equal(z, ball.position.z);

		// The second Escape does not resume play directly. It leaves the tutorial overlay up with
		// timeScale still 0, and only the tutorial tap restores 1 and the music.
		host.Run("key Escape");
		host.Run("wait 0.5");
		string tutorial = host.Run("screen");
		Assert.Contains("[TutorialUI]", tutorial);
		Assert.DoesNotContain("[Pause]", tutorial);
		Assert.Equal(0f, Time.timeScale);
		host.Run("tap TutorialUI/BottomBtn");
		host.Run("wait 0.5");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(music.isPlaying);
		Assert.True(ball.position.z > z);
		return host.Run("screen");
	}

	[Fact]
	public void ResumeGivesAPausedBodyBackTheKinematicStateItHad()
	{
		// Builds a lone node outside any game. A body that was kinematic before Pause must still
		// be kinematic after Resume.
		Assert.True((bool)Isolated.Run("MenuTests", "PauseAndResumeKinematic"));
	}

	public static bool PauseAndResumeKinematic()
	{
		GameObject go = new GameObject("Node");
		go.AddComponent<Rigidbody>().isKinematic = true;
		GameNode node = go.AddComponent<GameNode>();
		node.Pause();
		node.Resume();
		return go.rigidbody.isKinematic;
	}

	[Fact]
	public void PauseOpensSettingsAndComesBackAndRestartsTheRoundOrGoesHome()
	{
		// Four "screen" commands give screens[0..3]: settings opened from pause, back on pause,
		// after a restart, and home after pausing the next round.
		string[] screens = Screens(NewGame().Play(With(StartRound,
			"tap Game/PauseBtn", "wait 0.5", "tap Pause/SettingBtn", "wait 0.5", "screen",
			"tap Setting/BackBtn", "wait 0.5", "screen",
			"tap Pause/RestartBtn", "wait 1", "screen",
			"tap TutorialUI/BottomBtn", "wait 1", "tap Game/PauseBtn", "wait 0.5", "tap Pause/HomeBtn", "wait 1", "screen")));
		Assert.Contains("[Setting]", screens[0]);
		Assert.DoesNotContain("[Pause]", screens[0]);
		Assert.Contains("[Pause]", screens[1]);
		Assert.DoesNotContain("[Setting]", screens[1]);
		Assert.Contains("[TutorialUI]", screens[2]);
		// A restart returns to READY with the player at the origin and the score at 0.
		Assert.Contains("state: READY  player: (0.00, 0.00, 0.00)  score: 0", screens[2]);
		Assert.Contains("[MainRoot]", screens[3]);
		Assert.Contains("state: MENU  player: (0.00, 0.00, 0.00)", screens[3]);
	}

	// ---- free gift ----

	[Fact]
	public void TheFreeGiftGivesFiftyGoldThenWaitsForItsCooldown()
	{
		GameRun game = NewGame();
		string[] screens = Screens(game.Play("screen", "tap MainRoot/StarBtn", "wait 1", "screen",
			"tap Get/AdsBtnRoot/ThanksBtn", "wait 1", "tap MainRoot/StarBtn", "wait 1", "screen"));
		Assert.Contains("\"READY!\"", screens[0]);
		Assert.Contains("[Get]", screens[1]);
		Assert.Contains("gold: 1000000049", screens[1]);
		// The regex accepts 05:00 or 04:50 to 04:59, which allows up to ten seconds to pass
		// between the tap and the dump.
		Assert.Matches("\"(05:00|04:5\\d)\"", screens[1]);
		// Tapped again before the 5 minutes are over: no second gift.
		Assert.DoesNotContain("[Get]", screens[2]);
		Assert.Contains("gold: 1000000049", screens[2]);

		// Five minutes later the gift is ready again; the second of the day waits 10 minutes.
		SetPrefs(game.Prefs, ("GiftTime", (Now - 301).ToString()));
		// GiftTime is set 301 s back, one second past the 300 s cooldown, so the star button gives
		// a gift again in this second Play.
		screens = Screens(game.Play("screen", "tap MainRoot/StarBtn", "wait 1", "screen"));
		Assert.Contains("\"READY!\"", screens[0]);
		// The second gift raises gold from 1000000049 to 1000000099, another 50.
		Assert.Contains("gold: 1000000099", screens[1]);
		Assert.Matches("\"(10:00|09:5\\d)\"", screens[1]);
	}

	[Fact]
	public void TheGiftTimerCountsDownToReady()
	{
		Assert.Contains("\"READY!\"", (string)Isolated.Run("MenuTests", "GiftCountdown", NewGame().Prefs));
	}

	public static string GiftCountdown(string prefs)
	{
		// A GiftTime 297 s back leaves 3 s of the five-minute cooldown. FreeGiftDay is today with
		// a count of 0, so the five-minute cooldown is the one in force.
		SetPrefs(prefs, ("GiftTime", (Now - 297).ToString()), ("FreeGiftDay", Today), ("FreeGiftDayCount", 0));
		GameHost host = new GameHost(prefs, 7);
		host.Start();
		host.Run("wait 1");
		Assert.Matches("\"00:0[123]\"", host.Run("screen"));
		// The first dump reads 00:01 to 00:03, depending on how much real time has passed. The
		// real 3.2 s sleep moves the clock that Now reads past the at most 3 s left, so the last
		// dump must show READY!.
		Thread.Sleep(3200);
		host.Run("wait 1");
		return host.Run("screen");
	}

	[Fact]
	public void TheGiftCooldownGrowsWithTodaysGiftsAndStartsOverOnANewDayOrABackwardClock()
	{
		// The fourth gift of the day waits an hour.
		GameRun game = NewGame();
		// A count of 2 means two gifts already today. The tap raises it to 3, and the timer then
		// shows 60:00. Setting GiftTime 4000 s back exceeds even that 3600 s hour, so the gift is
		// ready whatever the cooldown.
		SetPrefs(game.Prefs, ("GiftTime", (Now - 4000).ToString()), ("FreeGiftDay", Today), ("FreeGiftDayCount", 2));
		Assert.Matches("\"(60:00|59:5\\d)\"", GameRun.LastScreen(game.Play("tap MainRoot/StarBtn", "wait 1", "screen")));
		Assert.Equal("3", game.Pref("FreeGiftDayCount"));

		// The first gift of a new day waits five minutes again.
		SetPrefs(game.Prefs, ("GiftTime", (Now - 4000).ToString()), ("FreeGiftDay", Today - 1));
		// With FreeGiftDay set to yesterday, the same tap resets the count to 0 instead of raising
		// it, and the wait is five minutes.
		Assert.Matches("\"(05:00|04:5\\d)\"", GameRun.LastScreen(game.Play("tap MainRoot/StarBtn", "wait 1", "screen")));
		Assert.Equal("0", game.Pref("FreeGiftDayCount"));

		// A gift time in the future (the clock went back) restarts the day's cycle from now.
		SetPrefs(game.Prefs, ("GiftTime", (Now + 10000).ToString()), ("FreeGiftDayCount", 3));
		// GiftTime is 10000 s ahead of Now. With no tap at all, the menu alone resets the count
		// from 3 to 0 and shows a full five minutes.
		Assert.Matches("\"(05:00|04:5\\d)\"", GameRun.LastScreen(game.Play("screen")));
		Assert.Equal("0", game.Pref("FreeGiftDayCount"));
	}

	// ---- settings and credits ----

	[Fact]
	public void SettingsSwitchesAreShownSavedAndKeptAndCreditsLeadBackToSettings()
	{
		GameRun game = NewGame();
		string output = game.Play("tap MainRoot/SettingBtn", "wait 0.5", "screen",
			"tap Setting/MusicBtn", "tap Setting/VibrationBtn", "tap Setting/NotificationBtn", "screen",
			"tap Setting/CreditsBtn", "wait 0.5", "screen", "tap Credits/CloseBtn", "wait 0.5", "screen",
			"tap Setting/BackBtn", "wait 0.5", "screen");
		string[] screens = Screens(output);
		Assert.Contains("\"MUSIC ON\" | \"VIBRATION ON\" | \"NOTIFICATIONS ON\"", screens[0]);
		Assert.Contains("\"MUSIC OFF\" | \"VIBRATION OFF\" | \"NOTIFICATIONS OFF\"", screens[1]);
		Assert.Contains("[Credits]", screens[2]);
		Assert.DoesNotContain("[Setting]", screens[2]);
		Assert.Contains("[Setting]", screens[3]);
		Assert.Contains("[MainRoot]", screens[4]);
		Assert.DoesNotContain("[Setting]", screens[4]);
		// Only the music, vibration and notification buttons were tapped, yet SFX is also "0": the
		// music switch turns sound effects off with it, as MusicSwitch checks.
		foreach (string key in new[] { "BGM", "SFX", "Vibration", "Notification" })
			Assert.Equal("0", game.Pref(key));

		// A fresh Play reads the saved switches back, so the OFF labels show without any tap.
		Assert.Contains("\"MUSIC OFF\" | \"VIBRATION OFF\" | \"NOTIFICATIONS OFF\"",
			GameRun.LastScreen(game.Play("tap MainRoot/SettingBtn", "wait 0.5", "screen")));
	}

	[Fact]
	public void TheMusicSwitchStopsAndRestartsTheMusic()
	{
		Assert.Contains("\"MUSIC ON\"", (string)Isolated.Run("MenuTests", "MusicSwitch", NewGame().Prefs));
	}

	public static string MusicSwitch(string prefs)
	{
		GameHost host = new GameHost(prefs, 7);
		host.Start();
		AudioSource music = SoundManager.Instance.GetComponent<AudioSource>();
		// Opening settings alone leaves the music playing. Each MusicBtn tap flips both the
		// AudioSource and EnableSFX together.
		host.Run("tap MainRoot/SettingBtn");
		Assert.True(music.isPlaying);
		host.Run("tap Setting/MusicBtn");
		Assert.False(music.isPlaying);
		Assert.False(SoundManager.Instance.EnableSFX);
		host.Run("tap Setting/MusicBtn");
		Assert.True(music.isPlaying);
		Assert.True(SoundManager.Instance.EnableSFX);
		return host.Run("screen");
	}

	[Fact]
	public void VibrationAndNotificationsHappenOnlyWhenSwitchedOn()
	{
		// With the default prefs, five seconds into a round give a vibrate line and notification 1
		// in the activity log. Turning both prefs to 0 must remove every mention; the off checks
		// match more loosely than the on checks.
		string on = NewGame().Play(With(StartRound, "wait 5"));
		Assert.Contains("[activity] vibrate:", on);
		Assert.Contains("[activity] notification 1", on);

		GameRun game = NewGame();
		SetPrefs(game.Prefs, ("Vibration", 0), ("Notification", 0));
		string off = game.Play(With(StartRound, "wait 5"));
		Assert.DoesNotContain("vibrate", off);
		Assert.DoesNotContain("notification", off);
	}

	// ---- exit and rate prompts ----

	[Fact]
	public void TheBackKeyOnTheMenuAsksToExitAndYesQuits()
	{
		GameRun game = NewGame();
		string output = game.Play("wait 1", "key Escape", "wait 0.5", "screen",
			"tap Exit/NoBtn", "wait 0.5", "screen",
			"key Escape", "wait 0.5", "key Escape", "wait 0.5", "screen",
			"key Escape", "wait 0.5", "tap Exit/YesBtn", "screen");
		string[] screens = Screens(output);
		// Four "screen" commands are sent, but only three dumps are expected. After YesBtn quits,
		// the last "screen" adds no marker, so the quit's activity lines end up in screens[2].
		Assert.Equal(3, screens.Length);
		Assert.Contains("[Exit]", screens[0]);
		Assert.DoesNotContain("[Exit]", screens[1]);
		Assert.DoesNotContain("[Exit]", screens[2]);
		// Quitting runs OnApplicationQuit (notifications set) and saves the prefs.
		Assert.Contains("[activity] notification 1", screens[2]);
		// OpenTimes is "1" after this single start followed by a quit.
		Assert.Equal("1", game.Pref("OpenTimes"));
	}

	[Fact]
	public void AScreenWhoseTweensTakeNoTimeStillClosesAndReleasesTheBackKey()
	{
		string[] screens = Screens((string)Isolated.Run("MenuTests", "SettingsWithInstantTweens", NewGame().Prefs));
		Assert.Contains("[Setting]", screens[0]);
		Assert.DoesNotContain("[Setting]", screens[1]);
	}

	// The settings screen, its show and close tweens set to take no time, opened and then closed
	// by the back key.
	public static string SettingsWithInstantTweens(string prefs)
	{
		// Edits the asset that Resources.Load returns before the host starts, so that the Setting
		// screen it opens has zero-length show and close tweens.
		GameObject screen = (GameObject)Resources.Load("UI/Setting");
		screen.GetComponent<TweenScale>().duration = 0f;
		screen.GetComponent<TweenAlpha>().duration = 0f;
		GameHost host = new GameHost(prefs, 7);
		host.Start();
		string output = "";
		// Concatenates each command's output, so the two "screen" dumps can be split by Screens in
		// the test.
		foreach (string cmd in new[] { "wait 1", "tap MainRoot/SettingBtn", "wait 0.5", "screen", "key Escape", "wait 0.5", "screen" })
			output += host.Run(cmd);
		return output;
	}

	[Fact]
	public void TheBackKeyIsLeftToAnOpenSettingsOrRewardScreen()
	{
		// Escape with settings open closes settings and opens no [Exit]. Escape with the reward
		// [Get] screen open leaves it up, and still no [Exit] appears.
		string[] screens = Screens(NewGame().Play("wait 1", "tap MainRoot/SettingBtn", "wait 0.5", "key Escape", "wait 0.5", "screen",
			"tap MainRoot/StarBtn", "wait 0.5", "key Escape", "wait 0.5", "screen"));
		Assert.DoesNotContain("[Setting]", screens[0]);
		Assert.DoesNotContain("[Exit]", screens[0]);
		Assert.Contains("[Get]", screens[1]);
		Assert.DoesNotContain("[Exit]", screens[1]);
	}

	[Fact]
	public void TheRatePromptComesAfterTheThirdWinAndRatingIsKept()
	{
		// Uses GameRun directly rather than NewGame. No bonus file is written, so the daily bonus
		// appears after the first round, as WinAndRate expects.
		GameRun game = new GameRun();
		SetPrefs(game.Prefs, ("WinTimes", 2), ("BestScores", 100000));
		string won = (string)Isolated.Run("MenuTests", "WinAndRate", game.Prefs);
		Assert.True(won.Contains("level: 3"), won);
		// Rating sets WinTimes to 999 (checked inside WinAndRate), and the later win adds one,
		// giving 1000 rather than 3.
		Assert.Equal("1000", game.Pref("WinTimes"));
	}

	public static string WinAndRate(string prefs)
	{
		GameHost host = new GameHost(prefs, 7);
		host.Start();
		host.Run("tap MainRoot/BottomStartBtn");
		host.Run("wait 1");
		host.Run("tap TutorialUI/BottomBtn");
		SteerRound(host);
		Assert.Contains("level: 2", host.Run("screen"));
		host.Run("tap Finish/FinishBottomBtn");
		host.Run("wait 3");
		// On the first start the daily bonus after the first round comes before the prompt.
		string daily = host.Run("screen");
		Assert.Contains("[Daily]", daily);
		Assert.DoesNotContain("[Rate]", daily);
		host.Run("tap Daily/CurDayBtn");
		host.Run("wait 2");
		host.Run("tap Get/OkBtnRoot/OkBtn");
		host.Run("wait 1");
		Assert.Contains("[Rate]", host.Run("screen"));

		host.Run("tap Rate/RateBtn");
		host.Run("wait 1");
		string reward = host.Run("screen");
		Assert.DoesNotContain("[Rate]", reward);
		Assert.Contains("[Get]", reward);
		// Rating replaces the win count of 3 with 999.
		Assert.Equal(999, PlayerPrefs.GetInt("WinTimes"));

		// The next win counts on from the mark instead of saving the old count over it.
		host.Run("tap Get/OkBtnRoot/OkBtn");
		host.Run("wait 1");
		host.Run("tap MainRoot/BottomStartBtn");
		SteerRound(host);
		string won = host.Run("screen");
		// Quits before returning so that the outer test's game.Pref can read the final WinTimes.
		host.Run("quit");
		return won;
	}

	// Moves the finger each frame to keep the ball over the next board ahead until the round ends;
	// a fall short of the finish is revived by video and played on.
	static void SteerRound(GameHost host)
	{
		// At most three attempts are made. A finished round has no Continue button and ends the
		// loop. After three revived falls, the loop stops without any assert, and the caller's
		// screen checks decide the outcome.
		for (int tries = 0; tries < 3; tries++)
		{
			PlayTests.Steer(host, PlayTests.OntoBoards, PlayTests.Over, 120);
			host.Run("release");
			host.Run("wait 2");
			if (!host.Run("screen").Contains("Continue/AdsBtn")) break;
			host.Run("tap Continue/AdsBtn");
			host.Run("wait 2");
			host.Run("tap TutorialUI/BottomBtn");
		}
		host.Run("wait 2");
	}
}
