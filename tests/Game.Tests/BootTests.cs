using Xunit;

public class BootTests
{
	// An existing player boots Logo → GameStart → Download → Title → MyFarm with the server's data.
	[Fact]
	public void ExistingPlayerReachesHome()
	{
		using (GameRun run = GameRun.ExistingPlayer())
		{
			Assert.True(run.WaitFor("LoginBonus Tap"), run.Screen());
			run.Tap("LoginBonus Tap");
			Assert.True(run.WaitFor("Player Name [ZUILabel]"), run.Screen());
			Assert.Contains("\"Player\"", run.Screen());
			Assert.DoesNotContain("LoginBonus Tap", run.Screen());
		}
	}
}
