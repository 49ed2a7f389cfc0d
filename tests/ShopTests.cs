using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The reward screen, the shop and the lottery, played from the host.
/// </summary>
public class ShopTests
{
	// One round past level 1 (no free revive): start, the tutorial tap, fall off, the continue countdown, leave the finish screen.
	static readonly string[] Round = { "tap MainRoot/BottomStartBtn", "wait 2", "tap TutorialUI/BottomBtn", "wait 20", "tap Finish/FinishBottomBtn", "wait 2" };

	// A game whose saved prefs start with these ints/strings, and whose daily bonus is already taken today.
	static GameRun NewGame(string prefsJson = "{}")
	{
		GameRun game = new GameRun();
		File.WriteAllText(game.Prefs, prefsJson);
		File.WriteAllText(game.Prefs + ".bonus", DateTime.Today.ToString("yyyy-MM-dd") + " 1\n");
		return game;
	}

	// Every `screen` block of the output, in order.
	static string[] Screens(string output)
	{
		return output.Split("[BlackScreen]").Skip(1).Select(b => b.Substring(0, b.IndexOf('\n', b.IndexOf("state: ")))).ToArray();
	}

	static int Gold(string screen)
	{
		return int.Parse(Regex.Match(screen, @"gold: (\d+)").Groups[1].Value);
	}

	static string[] Cmds(params object[] parts)
	{
		return parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();
	}

	[Fact]
	public void RewardScreenTakesTheFreeGiftAndDoublesItByVideo()
	{
		GameRun game = new GameRun();
		string[] s = Screens(game.Play("tap MainRoot/StarBtn", "wait 1.5", "screen",
			"tap Get/AdsBtnRoot/AdsBtn", "wait 1.5", "screen", "tap Get/OkBtnRoot/OkBtn", "wait 1", "screen"));

		// The 50 gold are added at once; the video offer is x4 or x10 and replaces OK.
		Assert.Contains("\"GOLD REWARD!\"", s[0]);
		Assert.Contains("\"50\"", s[0]);
		Assert.Equal(999999999 + 50, Gold(s[0]));
		int rate = s[0].Contains("\"X10\"") ? 10 : 4;
		Assert.Contains("\"X" + rate + "\"", s[0]);
		Assert.DoesNotContain("OkBtn", s[0]);

		// The video grants the reward again, multiplied; then only OK is left.
		int gold = 999999999 + 50 + 50 * rate;
		Assert.Contains("\"" + 50 * rate + "\"", s[1]);
		Assert.Equal(gold, Gold(s[1]));
		Assert.Contains("Get/OkBtnRoot/OkBtn", s[1]);
		Assert.DoesNotContain("AdsBtn", s[1]);

		Assert.DoesNotContain("[Get]", s[2]);
		Assert.Contains("\"" + gold + "\"", s[2]);
		Assert.Equal(gold.ToString(), game.Pref("Gold"));
	}

	[Fact]
	public void RewardScreenBuyOfferCostsItsPriceOrAVideoWhenGoldIsShort()
	{
		// After the third round the menu offers an item for gold.
		GameRun rich = NewGame("{\"ints\":{\"Level\":2,\"BestScores\":100000}}");
		string[] s = Screens(rich.Play(Cmds(Round, Round, Round, "screen", "tap Get/BuyBtnRoot/BuyBtn", "wait 2.5", "screen",
			"tap Get/OkBtnRoot/OkBtn", "wait 1")));
		string offer = s[s.Length - 2], bought = s[s.Length - 1];
		Assert.Matches("\"GET (BALL|BLOCK)!\"", offer);
		Assert.Contains("Get/BuyBtnRoot/BuyBtn", offer);
		int id = rich.Pref("Items").Split('_').Select(int.Parse).Single(i => i != 1 && i != 1001);
		int price = id < 500 || (id >= 1000 && id < 1500) ? 400 : 200;
		Assert.Contains("\"" + price + "\"", offer);
		Assert.Equal(Gold(offer) - price, Gold(bought));
		Assert.Matches("\"NEW (BALL|BLOCK)!\"", bought);
		Assert.Equal(id.ToString(), rich.Pref(id < 1000 ? "Ball" : "Block"));
		Assert.Equal(Gold(bought).ToString(), rich.Pref("Gold"));

		// Too little gold: no buy button, the video gives the item and the gold stays.
		GameRun poor = NewGame("{\"ints\":{\"Gold\":100,\"Level\":2,\"BestScores\":100000}}");
		s = Screens(poor.Play(Cmds(Round, Round, Round, "screen", "tap Get/BuyBtnRoot/BuyBtn", "tap Get/AdsBtnRoot/AdsBtn", "wait 2.5", "screen")));
		offer = s[s.Length - 2];
		bought = s[s.Length - 1];
		Assert.Contains("\"FREE\"", offer);
		Assert.DoesNotContain("BuyBtn", offer);
		Assert.Matches("\"NEW (BALL|BLOCK)!\"", bought);
		Assert.Equal(Gold(offer), Gold(bought));
		Assert.Equal(3, poor.Pref("Items").Split('_').Length);

		// An offer turned down is not given by the next reward's OK: no item is added to the owned ones.
		GameRun declined = NewGame("{\"ints\":{\"Level\":2,\"BestScores\":100000}}");
		s = Screens(declined.Play(Cmds(Round, Round, Round, "screen", "tap Get/BuyBtnRoot/BuyThanksBtn", "wait 1",
			"tap MainRoot/StarBtn", "wait 1.5", "tap Get/AdsBtnRoot/ThanksBtn", "wait 1", "screen")));
		Assert.Contains("Get/BuyBtnRoot/BuyThanksBtn", s[0]);
		Assert.Equal(Gold(s[0]) + 50, Gold(s[1]));
		Assert.Null(declined.Pref("Items"));
	}

	[Fact]
	public void ShopListsOwnedSkinsOnBothPagesAndEquipsTheTappedOne()
	{
		GameRun game = NewGame("{\"ints\":{\"Level\":2},\"strings\":{\"Items\":\"1_1001_502_1503\"}}");
		string output = game.Play(Cmds("tap MainRoot/ShopBtn", "wait 1", "screen", "tap Shop/TableRoot/02", "wait 1",
			"tap Shop/BlockBtn", "wait 1", "screen", "tap Shop/TableRoot/00", "wait 1", "tap Shop/BackBtn", "wait 1", "screen", Round));
		string[] s = Screens(output);

		// Slot 00 is the random skin, then the owned balls; the count is owned / all balls of Shop.csv.
		Assert.Contains("\"2/10\"", s[0]);
		Assert.Contains("\"SCORE BONUS: 10%\"", s[0]);
		Assert.Contains("Shop/TableRoot/02", s[0]);
		Assert.DoesNotContain("Shop/TableRoot/03", s[0]);
		Assert.Contains("\"2/7\"", s[1]);
		Assert.Contains("[MainRoot]", s[2]);
		Assert.DoesNotContain("[Shop]", s[2]);

		// Ball 502 is equipped and rolls; the block is the random skin, one of the owned blocks.
		Assert.Equal("502", game.Pref("Ball"));
		Assert.Equal("-2", game.Pref("Block"));
		Assert.Contains("Finish Ball=Ball_502", output);
		Assert.Matches("Finish Block=Block_(1001|1503)\r?\n", output);
	}

	[Fact]
	public void LotteryFreeSpinAnimatesGivesItsPrizeThenWaitsAndAVideoSpins()
	{
		GameRun game = new GameRun();
		string[] s = Screens(game.Play("tap MainRoot/GiftBtn", "wait 1", "screen", "tap Lottery/FreeObj/FreeAdsBtn", "wait 1", "screen",
			"wait 6", "screen", "tap Get/OkBtnRoot/OkBtn", "wait 1", "screen", "tap Lottery/FreeObj/FreeAdsBtn",
			"tap Lottery/AdsObj/AdsBtn", "wait 1", "screen", "wait 6", "screen"));

		Assert.Contains("Lottery/FreeObj/FreeAdsBtn", s[0]);
		// The wheel turns for a while with the other buttons locked, then the prize shows.
		Assert.DoesNotContain("[Get]", s[1]);
		Assert.Contains("Lottery/Ball200Btn (disabled)", s[1]);
		Assert.Matches("\"(NEW BALL!|NEW BLOCK!|GOLD REWARD!)\"", s[2]);
		// The free spin now waits for its timer; the video spin takes its place.
		Assert.DoesNotContain("[Get]", s[3]);
		Assert.Matches("\"Next Free In: (30:00|29:\\d\\d)\"", s[3]);
		Assert.DoesNotContain("FreeAdsBtn", s[3]);
		Assert.DoesNotContain("[Get]", s[4]);
		Assert.Contains("(disabled)", s[4]);
		Assert.Matches("\"(NEW BALL!|NEW BLOCK!|GOLD REWARD!)\"", s[5]);
		Assert.Equal("2", game.Pref("LotteryCount"));
		Assert.NotNull(game.Pref("LotteryTime"));
	}

	[Fact]
	public void LotteryFreeSpinStaysLockedUntilItsTimeHasPassed()
	{
		long now = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
		GameRun locked = NewGame("{\"strings\":{\"LotteryTime\":\"" + (now - 1700) + "\"}}");
		string screen = GameRun.LastScreen(locked.Play("tap MainRoot/GiftBtn", "wait 1", "tap Lottery/FreeObj/FreeAdsBtn", "wait 7", "screen"));
		Assert.Matches("\"Next Free In: 01:[34]\\d\"", screen);
		Assert.DoesNotContain("[Get]", screen);
		Assert.Null(locked.Pref("LotteryCount"));

		GameRun over = NewGame("{\"strings\":{\"LotteryTime\":\"" + (now - 1800) + "\"}}");
		screen = GameRun.LastScreen(over.Play("tap MainRoot/GiftBtn", "wait 1", "screen"));
		Assert.Contains("Lottery/FreeObj/FreeAdsBtn", screen);
		Assert.DoesNotContain("Next Free In", screen);
	}

	[Fact]
	public void LotteryGoldSpinsFromTheShopChargeTheirPriceAndNeedEnoughGold()
	{
		GameRun rich = NewGame();
		string[] s = Screens(rich.Play("tap MainRoot/ShopBtn", "wait 1", "tap Shop/ShopBtn", "wait 1", "tap Lottery/Block400Btn", "wait 7", "screen",
			"tap Get/OkBtnRoot/OkBtn", "wait 1", "tap Lottery/BackBtn", "wait 1", "tap Shop/BlockBtn", "wait 1", "screen"));
		Assert.Contains("\"NEW BLOCK!\"", s[0]);
		Assert.Equal(999999999 - 400, Gold(s[0]));
		// Back from the lottery lands on the shop, which now lists the new block.
		Assert.Contains("[Shop]", s[1]);
		Assert.Contains("\"2/7\"", s[1]);
		Assert.Equal(rich.Pref("Items").Split('_').Last(), rich.Pref("Block"));

		// The wheel's own 200 buy button charges its price too.
		GameRun left = NewGame();
		Assert.Equal(999999999 - 200, Gold(GameRun.LastScreen(left.Play("tap MainRoot/GiftBtn", "wait 1", "tap Lottery/LeftBuyBtn", "wait 7", "screen"))));

		GameRun poor = NewGame("{\"ints\":{\"Gold\":150}}");
		string screen = GameRun.LastScreen(poor.Play("tap MainRoot/GiftBtn", "wait 1", "tap Lottery/Ball200Btn", "tap Lottery/Block400Btn", "wait 7", "screen"));
		Assert.DoesNotContain("[Get]", screen);
		Assert.DoesNotContain("(disabled)", screen);
		Assert.Equal(150, Gold(screen));
		Assert.Equal("150", poor.Pref("Gold"));
		Assert.Null(poor.Pref("Items"));
	}

	[Fact]
	public void LotteryWithEverySkinOwnedShowsSoldOutAndPaysGold()
	{
		GameRun game = NewGame("{\"strings\":{\"Items\":\"1_2_3_4_501_502_503_504_2001_2007_1001_1002_1003_1501_1502_1503_2501\"}}");
		string screen = GameRun.LastScreen(game.Play("tap MainRoot/GiftBtn", "wait 1", "tap Lottery/FreeObj/FreeAdsBtn", "wait 7", "screen"));
		Assert.DoesNotContain("Lottery/Ball200Btn", screen);
		Assert.DoesNotContain("Lottery/Block400Btn", screen);
		Assert.Contains("\"GOLD REWARD!\"", screen);
		Assert.True(Gold(screen) > 999999999);
		Assert.Equal(17, game.Pref("Items").Split('_').Length);
	}
}
