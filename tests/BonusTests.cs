using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Daily bonus calendar, daily quests, leaderboard, notifications on leaving or quitting, sound
/// following the music setting, graphics class.
/// </summary>
public class BonusTests
{
	// A saved game to start from: "ints" and "strings" are the JSON bodies of those tables.
	static GameRun Saved(string ints, string strings = "")
	{
		GameRun game = new GameRun();
		File.WriteAllText(game.Prefs, "{\"ints\":{" + ints + "},\"floats\":{},\"strings\":{" + strings + "}}");
		return game;
	}

	// The daily bonus record of the activity: the last claimed date and the days claimed in a row.
	static void BonusRecord(GameRun game, DateTime last, int days)
	{
		File.WriteAllText(game.Prefs + ".bonus", last.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " " + days + "\n");
	}

	static long NowSeconds { get { return DateTime.Now.Ticks / TimeSpan.TicksPerSecond; } }

	// Daily quests saved for today: "id_progress;..." and the claimed flags "id_0/1;...;-777_0/1".
	static GameRun TodaysQuests(string tasks, string flags, string moreInts = "")
	{
		return Saved("\"OpenTimes\":0,\"DailyTaskDayCount\":" + NowSeconds / 86400 + moreInts,
			"\"DailyTask\":\"" + tasks + "\",\"DailyTaskFinishFlag\":\"" + flags + "\"");
	}

	static long Gold(string screen)
	{
		return long.Parse(Regex.Match(screen, @"gold: (\d+)").Groups[1].Value);
	}

	[Fact]
	public void DailyBonusShowsOnTheSecondStartAndItsGoldIsClaimedOnceADay()
	{
		GameRun game = new GameRun();
		Assert.DoesNotContain("[Daily]", GameRun.LastScreen(game.Play("screen")));

		string output = game.Play("screen", "tap Daily/CurDayBtn", "wait 1", "tap Get/OkBtnRoot/OkBtn", "wait 1", "screen");
		Assert.Contains("[Daily]", output);
		Assert.Contains("daily bonus claimed: day 1", output);
		string menu = GameRun.LastScreen(output);
		Assert.DoesNotContain("[Daily]", menu);
		Assert.Equal(999999999 + 50, Gold(menu));

		// Claimed today: the next start shows the quests in its place, and the calendar opened by
		// hand gives nothing more.
		output = game.Play("screen", "tap Quest/BackBtn", "wait 1", "tap MainRoot/Btn5", "wait 1", "tap Daily/CurDayBtn", "wait 1", "screen");
		string start = output.Substring(0, output.IndexOf("state: "));
		Assert.DoesNotContain("[Daily]", start);
		Assert.Contains("[Quest]", start);
		string daily = GameRun.LastScreen(output);
		Assert.Contains("Daily/OkBtnRoot/OkBtn", daily);
		Assert.DoesNotContain("[Get]", daily);
		Assert.Equal(999999999 + 50, Gold(daily));
		Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " 1", File.ReadAllText(game.Prefs + ".bonus").Trim());
	}

	[Fact]
	public void DailyBonusByVideoDoublesTheGoldAndAnOwnedItemDayGivesAnotherItem()
	{
		// Yesterday was day 1 of the run, so today is slot 1: 100 gold, 200 by video.
		GameRun game = Saved("\"OpenTimes\":1");
		BonusRecord(game, DateTime.Today.AddDays(-1), 1);
		string menu = GameRun.LastScreen(game.Play("tap Daily/AdsBtnRoot/AdsBtn", "wait 1", "tap Get/OkBtnRoot/OkBtn", "wait 1", "screen"));
		Assert.DoesNotContain("[Daily]", menu);
		Assert.Equal(999999999 + 200, Gold(menu));
		Assert.Equal("1000000199", game.Pref("Gold"));

		// Slot 5 is block 2501; owning it already gives a random unowned 400 block instead.
		game = Saved("\"OpenTimes\":1", "\"Items\":\"1_1001_2501\"");
		BonusRecord(game, DateTime.Today.AddDays(-1), 5);
		string output = game.Play("tap Daily/CurDayBtn", "wait 1", "screen", "tap Get/OkBtnRoot/OkBtn", "wait 1");
		Assert.Contains("\"NEW BLOCK!\"", GameRun.LastScreen(output));
		Assert.Matches(@"^1_1001_2501_100[23]$", game.Pref("Items"));
	}

	/// <summary>
	/// Claims today's bonus (today is slot days % 7 after a run of days) and opens the calendar
	/// again from the menu. Returns the seven slots before and after: C today, F claimed, N ahead.
	/// </summary>
	public static string CalendarAroundAClaim(string prefs, int days)
	{
		File.WriteAllText(prefs + ".bonus", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " " + days + "\n");
		File.WriteAllText(prefs, "{\"ints\":{\"OpenTimes\":1}}");
		GameHost host = new GameHost(prefs, 7);
		host.Start();
		string before = Slots();
		foreach (string command in new[] { "tap Daily/CurDayBtn", "wait 1", "tap Get/OkBtnRoot/OkBtn", "wait 1", "tap MainRoot/Btn5", "wait 1" })
			host.Run(command);
		return before + " " + Slots();
	}

	static string Slots()
	{
		string slots = "";
		foreach (DailyItem item in DailyRootLogic.Instance.ItemList)
			slots += item.FinishRoot.activeSelf ? "F" : item.CurDayRoot.activeSelf ? "C" : "N";
		return slots;
	}

	[Fact]
	public void TheCalendarMarksTheDaysClaimedAndToday()
	{
		Assert.Equal("FFCNNNN FFFNNNN", Isolated.Run("BonusTests", "CalendarAroundAClaim", new GameRun().Prefs, 2));
		Assert.Equal("FFFFFFC FFFFFFF", Isolated.Run("BonusTests", "CalendarAroundAClaim", new GameRun().Prefs, 6));
	}

	[Fact]
	public void AnEndlessRoundAdvancesTheDailyQuests()
	{
		GameRun game = TodaysQuests("202_0;207_0;201_0", "202_0;207_0;201_0;-777_0", ",\"GameType\":0");
		string quests = GameRun.LastScreen(game.Play("tap MainRoot/BottomStartBtn", "wait 2", "tap TutorialUI/BottomBtn", "wait 30",
			"tap Finish/FinishBottomBtn", "wait 2", "tap MainRoot/DailyTaskBtn", "wait 1", "screen"));
		Assert.Contains("\"Play 2 endless rounds\" | \"1/2\"", quests);
		Assert.Matches("\"Score 5000 points\" \\| \"[1-9][0-9]*/5000\"", quests);
		Assert.StartsWith("202_1;207_", game.Pref("DailyTask"));
	}

	[Fact]
	public void OnlyAFinishedQuestCanBeClaimedAndPaysItsReward()
	{
		// Rounds 2/2 and score 5000/5000 are done; trampolines 3/10 are not. A claimed row pays once.
		GameRun game = TodaysQuests("202_2;207_5000;201_3", "202_0;207_0;201_0;-777_0");
		string output = game.Play("tap MainRoot/DailyTaskBtn", "wait 1", "screen", "tap Quest/Line2/FinishRoot/FinishBtn",
			"tap Quest/Line0/FinishRoot/FinishBtn", "wait 2", "tap Quest/Line0/FinishRoot/FinishBtn", "wait 2", "screen");
		Assert.Contains("tap: Quest/Line2/FinishRoot/FinishBtn is inactive", output);
		string quests = GameRun.LastScreen(output);
		Assert.Equal(999999999 + 50, Gold(quests));
		Assert.DoesNotContain("GetBallBtn", quests);
		Assert.Equal("202_1;207_0;201_0;-777_0", game.Pref("DailyTaskFinishFlag"));
	}

	[Fact]
	public void AllQuestsClaimedGiveABallOnceThenAVideoDrawsNewQuests()
	{
		GameRun game = TodaysQuests("202_2;207_5000;201_10", "202_1;207_1;201_1;-777_0");
		string output = game.Play("tap MainRoot/DailyTaskBtn", "wait 1", "tap Quest/FinishTaskRoot/GetBallBtn", "wait 1", "screen",
			"tap Get/OkBtnRoot/OkBtn", "wait 1", "screen", "tap Quest/AdsRoot/HasAdsRoot/AdsBtn", "wait 1", "screen");
		Assert.Contains("\"NEW BALL!\"", output);
		Assert.Matches(@"^1_1001_\d+$", game.Pref("Items"));
		string claimed = GameRun.LastScreen(output.Substring(0, output.IndexOf("video ad shown")));
		Assert.DoesNotContain("GetBallBtn", claimed);
		Assert.Contains("Quest/AdsRoot/HasAdsRoot/AdsBtn", claimed);
		string quests = GameRun.LastScreen(output);
		Assert.Equal(3, Regex.Matches(quests, "\"0/\\d+\"").Count);
		Assert.DoesNotContain("GetBallBtn", quests);
		Assert.DoesNotContain("_1", game.Pref("DailyTaskFinishFlag"));
	}

	[Fact]
	public void LeaderboardListsTwentyRowsAndKeepsAValidNewName()
	{
		GameRun game = new GameRun();
		string output = game.Play("tap MainRoot/RankBtn", "wait 1", "screen", "tap Rank/ChangeNameBtn", "type Rank/NameInput Bad Name",
			"wait 0.1", "screen", "type Rank/NameInput Zed7", "wait 0.1");
		string rank = GameRun.LastScreen(output);
		Assert.Contains("[Rank]", rank);
		Assert.Contains("\"1\" | \"st\"", rank);
		Assert.Contains("\"20\"", rank);
		Assert.Contains("\"Name Is Invalid!\"", rank);
		Assert.DoesNotContain("Bad Name", rank);

		// The new name is on the player's row after a restart too.
		rank = GameRun.LastScreen(game.Play("tap MainRoot/RankBtn", "wait 1", "screen"));
		Assert.Equal("Zed7", game.Pref("PlayerName"));
		Assert.Equal(2, Regex.Matches(rank, "\"Zed7\"").Count);
		Assert.DoesNotContain("\"Player", rank);
	}

	[Fact]
	public void RankRewardComesOnlyAfterItsIntervalAndAVideoDoublesIt()
	{
		// 100 s into a 300 s round: no reward yet, the countdown runs.
		GameRun game = Saved("\"OpenTimes\":0", "\"LastAwardTime\":\"" + (NowSeconds - 100) + "\"");
		string rank = GameRun.LastScreen(game.Play("tap MainRoot/RankBtn", "wait 1", "screen"));
		Assert.DoesNotContain("You are the", rank);
		Assert.Matches("\"00:0[0-3]:\\d\\d\"", rank);

		// The round is over: the player, with no score, gets a low place and nothing to double.
		game = Saved("\"OpenTimes\":0", "\"LastAwardTime\":\"" + (NowSeconds - 400) + "\"");
		rank = GameRun.LastScreen(game.Play("tap MainRoot/RankBtn", "wait 1", "screen"));
		Assert.Matches("\"You are the (19|20)th\\\\nin this rank activity\"", rank);
		Assert.Contains("Rank/GetRoot/GetOkBtnRoot/GetOkBtn", rank);
		Assert.DoesNotContain("GetDoubleBtn", rank);

		// A 6th place waiting: 100 gold, 200 by video, and the reward is taken.
		game = Saved("\"OpenTimes\":0,\"RewardIndex\":5", "\"LastAwardTime\":\"" + (NowSeconds - 100) + "\"");
		string output = game.Play("tap MainRoot/RankBtn", "wait 1", "screen", "tap Rank/GetRoot/GetDoubleBtnRoot/GetDoubleBtn", "wait 1", "screen",
			"tap Get/OkBtnRoot/OkBtn", "wait 1", "screen");
		Assert.Contains("\"You are the 6th", output);
		Assert.Equal(999999999 + 200, Gold(GameRun.LastScreen(output)));
		Assert.Equal("-1", game.Pref("RewardIndex"));
	}

	/// <summary>
	/// Leaves the app and comes back, then switches the music off and on in the settings. Returns
	/// the notifications set on leaving, whether the prefs were saved then, the notifications left
	/// on return, the sound before, with music off and on again, and the phone's graphics class.
	/// </summary>
	public static string LeaveComeBackAndSwitchMusic(string prefs)
	{
		GameHost host = new GameHost(prefs, 7);
		host.Start();
		host.Run("wait 1");
		com.unity3d.player.GameActivity activity = (com.unity3d.player.GameActivity)com.unity3d.player.UnityPlayer.currentActivity;
		EngineLoop.ApplicationFocus(false);
		string result = activity.Notifications.Count + " " + File.Exists(prefs);
		EngineLoop.ApplicationFocus(true);
		result += " " + activity.Notifications.Count + " " + Sound();
		foreach (string command in new[] { "tap MainRoot/SettingBtn", "wait 1", "tap Setting/MusicBtn" })
			host.Run(command);
		result += " " + Sound();
		host.Run("tap Setting/MusicBtn");
		return result + " " + Sound() + " " + GameSettingManager.GetPhoneClass();
	}

	static string Sound()
	{
		SoundManager sound = SoundManager.Instance;
		foreach (AudioSource source in sound.GetComponents<AudioSource>())
			if (source.isPlaying && source.clip.name.StartsWith("bgm"))
				return sound.EnableSFX ? "music+effects" : "music";
		return sound.EnableSFX ? "effects" : "silent";
	}

	[Fact]
	public void LeavingSetsTheNotificationsComingBackCancelsThemAndSoundFollowsTheMusicSetting()
	{
		Assert.Equal("6 True 0 music+effects silent music+effects HIGH", Isolated.Run("BonusTests", "LeaveComeBackAndSwitchMusic", new GameRun().Prefs));
	}

	[Fact]
	public void QuitSetsSixNotificationsFromTheTipsUnlessTheyAreTurnedOff()
	{
		GameRun game = new GameRun();
		string output = game.Play("screen");
		string[] tips = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "Tip.csv"));
		for (int id = 1; id <= 6; id++)
		{
			string line = Regex.Match(output, @"\[activity\] notification " + id + @" in 0s: (.*)").Groups[1].Value;
			// Ids 1 to 4 take tips 1 to 4, ids 5 and 6 tips 5 to 8.
			int from = id <= 4 ? 1 : 5;
			Assert.Contains(line, new[] { 0, 1, 2, 3 }.Select(i => tips[from + i].Split(',')[1] + ": " + tips[from + i].Split(',')[2]));
		}

		output = game.Play("tap MainRoot/SettingBtn", "wait 1", "tap Setting/NotificationBtn", "wait 1");
		Assert.DoesNotContain("] notification ", output);
		Assert.Equal("0", game.Pref("Notification"));
		Assert.DoesNotContain("] notification ", game.Play("screen"));
	}
}
