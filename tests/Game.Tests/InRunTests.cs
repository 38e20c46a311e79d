using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// A run's controls, coins, power-ups and hits, the pause, the revive, the tutorials and guides,
/// and the PVP island. The first endless run of a new player is the scripted tutorial (level_0, no damage); the later ones
/// are plain endless runs, where each obstacle hit costs 20 of the hero's 300 stamina.
/// </summary>
public class InRunTests
{
	/// <summary>Taps the guide's dialog until its steps are done (a tap ends the typing or goes to the next step).</summary>
	static readonly string[] CloseGuide =
		{ "tap ViewRoot/ViewGuide/msg", "wait 3", "tap ViewRoot/ViewGuide/msg", "wait 3", "tap ViewRoot/ViewGuide/msg", "wait 1" };

	/// <summary>A new player's first endless run, up to its first guide step (at 40 m), where it waits for a swipe left.</summary>
	static readonly string[] Tutorial = GameRun.With(GameRun.With(GameRun.ToHome, CloseGuide), "tap ViewRoot/ViewHome/bottom/btn_start_game", "wait 8");

	/// <summary>From the title screen to a plain endless run of hero 200 (after the tutorial), just started.</summary>
	static readonly string[] Endless = GameRun.With(GameRun.With(GameRun.ToHome, CloseGuide),
		"tap ViewRoot/ViewHome/bottom/btn_start_game", "wait 2", "tap ViewRoot/ViewStation/content/bottom/continue", "wait 1",
		"tap ViewRoot/ViewTeamRelay/content/btn_start");

	/// <summary>A new player who has run the tutorial; the stubs then set the player's props for the next start.</summary>
	static void AfterTutorial(GameRun game, params string[] stubs)
	{
		game.Play(GameRun.With(Tutorial, "swipe L", "wait 1"));
		foreach (string s in stubs)
			game.Stub(s);
	}

	static int Value(string show, string label) => int.Parse(Regex.Matches(show, Regex.Escape(label) + @": (-?\d+)").Last().Groups[1].Value);
	static int Gold(string show) => Value(show, "ViewGame/top_right/gold/value");
	static int Score(string show) => Value(show, "ViewGame/top_right/score/value");
	static int Hp(string show) => Value(show, "ViewGame/top_left/hp/label");

	/// <summary>The screens printed by the "show" commands of a run, in order (each starts with the views' lines).</summary>
	static string[] Shows(string output) => Regex.Split(output, @"(?m)^(?=ViewWidget$)").Skip(1).ToArray();

	[Fact]
	public void KeysSteerTheHeroIntoTheLanesOfTheCoinsAndOverThem()
	{
		using GameRun game = new GameRun();
		// After the swipe the hero runs in the left lane, whose next coins lie at 110, 169 and 171 m; coins at 89 and 91 m
		// lie in the right lane.
		string[] shows = Shows(game.Play(GameRun.With(Tutorial, "swipe L", "wait 2.75", "show",
			"key D", "key D", "wait 0.6", "show", "key A", "key A", "wait 1", "show", "wait 3.25", "key W", "wait 1", "show")));
		Assert.Equal(0, Gold(shows[0]));
		Assert.Equal(2, Gold(shows[1]));
		Assert.Equal(3, Gold(shows[2]));
		Assert.Equal(3, Gold(shows[3]));
		Assert.DoesNotContain("Exception", game.Errors);
	}

	[Fact]
	public void EscapeAndFocusLossPauseTheRunWhichContinuesOrQuitsToHome()
	{
		using GameRun game = new GameRun();
		// 16 m a second, 5 points a metre; no coins lie in the left lane before 110 m.
		string output = game.Play(GameRun.With(Tutorial, "swipe L", "wait 1", "key Escape", "show", "wait 5", "show",
			"tap ViewRoot/ViewPause/content/btn_continue", "show", "wait 1", "show", "focus off", "show", "focus on",
			"tap ViewRoot/ViewPause/content/btn_restart", "wait 2", "show", "tap ViewRoot/ViewTeamRelay/content/btn_start", "wait 3",
			"key Escape", "tap ViewRoot/ViewPause/content/btn_quit", "wait 3", "show"));
		string[] shows = Shows(output);
		Assert.Matches(@"\nViewPause\nViewGame\n", shows[0]);
		// Paused: the run's stamina, score and gold stay as they were; continued, it runs at full speed again.
		Assert.Equal(shows[0].Split('\n').Where(l => l.StartsWith("  ViewGame")), shows[1].Split('\n').Where(l => l.StartsWith("  ViewGame")));
		Assert.InRange(Score(shows[3]) - Score(shows[2]), 70, 90);
		Assert.Contains("OnApplicationFocus:False", output);
		Assert.Matches(@"\nViewPause\nViewGame\n", shows[4]);
		// The restart of an endless run goes back to the team's choice.
		Assert.Matches(@"\nViewTeamRelay\nViewStation\n", shows[5]);
		Assert.Contains("\nViewHome\n", shows[6]);
		Assert.DoesNotContain("ViewGame", shows[6]);
	}

	[Fact]
	public void ReviveIsOfferedOnDeathAndUnpaidTheRunEnds()
	{
		using GameRun game = new GameRun();
		AfterTutorial(game);
		// No diamonds: the revive's price asks for a top-up, which the payment answers unpaid.
		string[] shows = Shows(game.Play(GameRun.With(Endless, "wait 70", "show", "tap ViewRoot/ViewRevive/content/btn_buy", "wait 1",
			"show", "tap ViewRoot/ViewMsg/content/btn_confirm", "wait 12", "tap ViewRoot/ViewMsg/content/btn_confirm", "wait 1", "show",
			"tap ViewRoot/ViewRevive/content/btn_close", "wait 3", "show")));
		Assert.Matches(@"^ViewWidget\n(  .*\n)*ViewRevive\n(  .*\n)*ViewGame\n", shows[0]);
		Assert.Equal(0, Hp(shows[0]));
		Assert.Contains("钻石不足", shows[1]);
		Assert.Matches(@"^ViewWidget\n(  .*\n)*ViewRevive\n", shows[2]);
		Assert.Equal(0, Hp(shows[2]));
		Assert.Contains("\nViewResultClassic\n", shows[3]);
		Assert.DoesNotContain("\nViewGame\n", shows[3]);
	}

	[Fact]
	public void NewPlayersGuideLeadsToTheTutorialRunWhichWaitsForTheSwipe()
	{
		using GameRun game = new GameRun();
		string[] shows = Shows(game.Play(GameRun.With(GameRun.ToHome, "show", "tap ViewRoot/ViewGuide/msg", "wait 3", "show",
			"tap ViewRoot/ViewGuide/msg", "wait 1", "show", "tap ViewRoot/ViewHome/bottom/btn_start_game", "wait 8", "show", "wait 2",
			"show", "swipe L", "wait 1", "show", "wait 110", "tap ViewRoot/ViewRevive/content/btn_close", "wait 4",
			"tap ViewRoot/ViewResultClassic/content/bottom/btn_quit", "wait 4", "show")));
		Assert.Contains("ViewGuide/msg/text: 欢迎来到经纪公司！先跑一局试试身手吧。", shows[0]);
		Assert.Contains("ViewGuide/msg/text: 点击下方的无尽模式按钮开始奔跑。", shows[1]);
		Assert.DoesNotContain("ViewGuide", shows[2]);
		Assert.Contains("ViewGuide/msg/text: 向左滑动屏幕，换到左边的跑道。", shows[3]);
		Assert.Equal(Score(shows[3]), Score(shows[4]));
		Assert.DoesNotContain("ViewGuide", shows[5]);
		Assert.True(Score(shows[5]) > Score(shows[4]));
		// Hero 200 runs on until it falls into the water cut of the city-1 road; 201 and 202 are relayed in and out, and the
		// run ends: the home screen's next guide follows.
		string errors = game.Errors;
		Assert.Equal(new[] { "201", "202" }, Regex.Matches(errors, @"HeroRelay:(\d+)").Select(m => m.Groups[1].Value));
		Assert.InRange(errors.IndexOf("Fall into water"), 0, errors.IndexOf("HeroRelay:201"));
		Assert.Contains("ViewGuide/msg/text: 左右切换可以选择不同的艺人。", shows[6]);

		// The next endless run is a plain one: no level guide.
		string next = game.Play(GameRun.With(Endless, "wait 8", "show"));
		Assert.Contains("\nViewGame\n", next);
		Assert.DoesNotContain("躲避障碍", next);
	}

	[Fact]
	public void HomeGuideOfTheNextLevelPointsAtItsButtonAndGivesItBack()
	{
		using GameRun game = new GameRun();
		game.Play(GameRun.ToHome);
		game.Stub("/stub/pass?id=1&stars=3");
		string output = game.Play(GameRun.With(GameRun.ToHome, "show", "tap ViewRoot/ViewGuide/btn_root/btn_passPoint", "wait 2",
			"show", "tap ViewRoot/ViewGuide/msg", "tap ViewRoot/ViewGuide/msg", "wait 1", "key Escape", "wait 1",
			"tap ViewRoot/ViewHome/bottom/btn_passPoint", "wait 1", "show"));
		string[] shows = Shows(output);
		Assert.Contains("ViewGuide/msg/text: 闯关模式开放了，点击这里去挑战关卡。", shows[0]);
		Assert.Contains("ViewGuide/msg/text: 选择城市和关卡", shows[1]);
		Assert.Matches(@"\nViewCity\n", shows[1]);
		// The borrowed button is back on the home screen, where it opens the cities again.
		Assert.Contains("tapped ViewRoot/ViewHome/bottom/btn_passPoint", output);
		Assert.Matches(@"\nViewCity\n", shows[2]);
		Assert.DoesNotContain("ViewGuide", shows[2]);
	}

	[Fact]
	public void PvpIslandSaysItIsNotUnlocked()
	{
		using GameRun game = new GameRun();
		string output = game.Play(GameRun.With(GameRun.With(GameRun.ToHome, CloseGuide), "tap ViewRoot/ViewHome/bottom/btn_passPoint",
			"wait 2", "tap ViewRoot/ViewCity/content/btns/island_pvp", "wait 1", "show"));
		Assert.Contains("tapped ViewRoot/ViewCity/content/btns/island_pvp", output);
		Assert.Contains("ViewMsg/content/msg: 功能尚未解锁", output);
	}

	[Fact]
	public void EachHitCostsTheObstacleDamageAHelmetTakesOneAndTheBottleHeals()
	{
		using GameRun game = new GameRun();
		AfterTutorial(game, "/stub/prop?id=103&count=1", "/stub/prop?id=100&count=2");
		string[] shows = Shows(game.Play(GameRun.With(Endless, "wait 7", "show", "tap ViewRoot/ViewGame/left/powerUp_103",
			"wait 3.5", "show", "wait 4", "show", "tap ViewRoot/ViewGame/left/powerUp_100", "wait 0.5", "tap ViewRoot/ViewGame/left/powerUp_100", "show")));
		int before = Hp(shows[0]);
		Assert.True(before < 300 && (300 - before) % 20 == 0, "hit by obstacles, 20 each: " + before);
		// The helmet takes the next hit, then it is gone.
		Assert.Equal(before, Hp(shows[1]));
		Assert.Contains("ViewGame/left/powerUp_103/value: 0", shows[1]);
		int after = Hp(shows[2]);
		Assert.True(after < before && (before - after) % 20 == 0, "hit again after the helmet: " + after);
		Assert.Equal(System.Math.Min(after + 50, 300), Hp(shows[3]));
		// The bottle's button stays off through its cooldown, so the second tap uses none.
		Assert.Contains("no button at ViewRoot/ViewGame/left/powerUp_100", shows[2]);
		Assert.Contains("ViewGame/left/powerUp_100/value: 1", shows[3]);
	}

	[Fact]
	public void ARevivedHeroRunsOnWithFullStaminaAndIsNotOfferedASecondRevive()
	{
		using GameRun game = new GameRun();
		AfterTutorial(game, "/stub/prop?id=1001&count=100");
		string[] shows = Shows(game.Play(GameRun.With(Endless, "wait 70", "tap ViewRoot/ViewRevive/content/btn_buy", "wait 3", "show",
			"wait 90", "show")));
		Assert.Equal(300, Hp(shows[0]));
		Assert.DoesNotContain("ViewRevive", shows[0]);
		Assert.Contains("\nViewResultClassic\n", shows[1]);
		Assert.DoesNotContain("ViewRevive", shows[1]);
	}
}
