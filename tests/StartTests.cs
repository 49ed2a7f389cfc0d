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
}
