using Xunit;

/// <summary>The start: from the title screen to the home screen, as play/ does it.</summary>
public class StartTests
{
	[Fact]
	public void FirstStartRegistersAndTheNextLogsInAsTheSameUser()
	{
		using GameRun game = new GameRun();
		string first = game.Play(GameRun.With(GameRun.ToHome, "show"));
		Assert.Contains("\nViewHome\n", first);
		Assert.Contains("ViewHome/currency/content/coin/label: 0", first);
		Assert.Contains("regist.do", first);

		game.Stub("/stub/prop?id=1000&count=1234");
		string second = game.Play(GameRun.With(GameRun.ToHome, "show"));
		Assert.Contains("login.do", second);
		Assert.DoesNotContain("regist.do", second);
		Assert.Contains("ViewHome/currency/content/coin/label: 1234", second);
	}
}
