using Xunit;

public class FrontEndTests
{
	[Fact]
	public void SplashPagesFadeInTurnThenMenuLoads()
	{
		Game game = new Game();
		Assert.Contains("splash_1 (0.00, 0.00, 0.00) alpha=0.00", game.Run("show"));
		game.Run("wait 1.6");
		Assert.Equal("  splash_1 (0.00, 0.00, 0.00)", game.Shown("splash_1"));
		game.Run("click touch_zone_skip", "wait 1.5");
		Assert.Equal("  splash_2 (0.00, 0.00, 0.00)", game.Shown("splash_2"));
		Assert.Contains("scene Menu 1", game.Run("key Return", "wait 1.5"));
	}
}
