using static GameRun;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Pass mode, hard mode, boss levels, the city star chests, the result screen and the
/// finish reports, kept while offline and sent in a batch later, played from the home screen as play/ does it.</summary>
public class PassRunTests
{
	const string PassPoint = "tap ViewRoot/ViewHome/bottom/btn_passPoint";
	const string City0 = "tap ViewRoot/ViewCity/content/Scroll View/Viewport/Content/item_0/city/city_0";
	const string City1 = "tap ViewRoot/ViewCity/content/Scroll View/Viewport/Content/item_1/city/city_1";
	const string ModeButton = "tap ViewRoot/ViewCity/content/bottom/btn_mode";
	const string Start = "tap ViewRoot/ViewReady/content/btn_start";
	const string MsgOk = "tap ViewRoot/ViewMsg/content/btn_confirm";
	const string Restart = "tap ViewRoot/ViewResult/content/btns/btn_restart";
	const string Continue = "tap ViewRoot/ViewResult/content/btns/btn_continue";
	const string Quit = "tap ViewRoot/ViewResult/content/btns/btn_quit";
	const string Stars = "ViewStation/content/bottom/stylePass/txt_num: ";
	const string Tickets = "currency/content/phy/label: ";

	static string Point(int index) => "tap ViewRoot/ViewStationPanel/content/stylePass/scroll/viewPort/content/point_" + index;

	/// <summary>From the home screen to the stage map of the first city (normal difficulty).</summary>
	static readonly string[] ToStation = { PassPoint, "wait 2", City0, "wait 3" };

	/// <summary>Level 1-1 (300 m, a collectable at 105 m in the right lane, 18 of its 36 coins for the coin goal) from the
	/// start button, steered by frame (the hero starts after 0.5 s, then runs about 2.83 frames a metre): right at 56 m
	/// for the coins at 70 m and the collectable, middle at 150 m, right at 176 m, middle at 214 m. That picks up the
	/// collectable and 19 coins; the map's end comes at about 21 s.</summary>
	static readonly string[] AllGoals = { Start, "wait 5.8", "key D", "wait 5.888", "key A", "wait 1.622", "key D", "wait 2.355", "key A", "wait 8" };

	/// <summary>The same level, right from 90 m on: the collectable and 12 coins.</summary>
	static readonly string[] CollectOnly = { Start, "wait 7.955", "key D", "wait 15" };

	/// <summary>The same level, straight down the middle lane: 14 coins and no collectable.</summary>
	static readonly string[] NoGoal = { Start, "wait 22" };

	/// <summary>The pass button while the home screen's pass guide (after the first level) holds it up under its hand.</summary>
	const string GuidedPassPoint = "tap ViewRoot/ViewGuide/btn_root/btn_passPoint";


	static string[] Seq(params string[][] parts) => parts.SelectMany(p => p).ToArray();


	/// <summary>What was printed from the last line that contains the first marker to the next that contains the second.</summary>
	static string Between(string output, string from, string to)
	{
		string rest = After(output, from);
		int end = rest.IndexOf(to);
		return end < 0 ? rest : rest.Substring(0, end);
	}

	/// <summary>A registered player whose first city has these levels cleared (the server's record, which the game
	/// takes at login and on the stage map).</summary>
	static GameRun Player(int cleared, int stars = 1) => GameRun.Player(cleared, stars);

	[Fact]
	public void ALevelWonWithBothGoalsKeepsThreeStarsSpendsATicketAndOpensTheNext()
	{
		using GameRun game = new GameRun();
		string o = game.Play(Seq(GameRun.ToHome, ToStation, new[] { Point(0), "wait 1", "show" }, AllGoals,
			new[] { "show", Quit, "wait 2", "show", GuidedPassPoint, "wait 2", City0, "wait 3", "show", Point(1), "wait 1", "show" }));
		string ready = After(o, "tapped " + Point(0).Substring(4));
		Assert.Contains("ViewReady/content/location/txt_local: 1-1", ready);
		Assert.Contains("ViewReady/content/missions/mission_1/txt_content: 收集1个保险柜", ready);
		Assert.Contains("ViewReady/content/missions/mission_2/txt_content: 收集18星星", ready);
		string result = After(o, "tapped " + Start.Substring(4));
		Assert.Contains("common/finish.do", result);
		Assert.Contains("ViewResult/content/levelLabel: 1-1", result);
		Assert.Matches(@"ViewResult/content/score: [1-9]\d*\n", result);
		// The coins go to the server's report and come back as the reward.
		Assert.Contains("ViewResult/content/reward/items/i0/txt_num: 19", result);
		Assert.Contains("ViewHome/" + Tickets + "19", After(o, "tapped " + Quit.Substring(4)));
		string station = After(o, "tapped " + City0.Substring(4));
		Assert.Contains(Stars + "3", station);
		Assert.Contains("ViewReady/content/location/txt_local: 1-2", After(o, "tapped " + Point(1).Substring(4)));
	}

	[Fact]
	public void HardModeOpensOnceLevelTenIsClearedAndAHardLevelCostsTwoTickets()
	{
		using GameRun game = Player(10);
		string o = game.Play(Home(PassPoint, "wait 2", ModeButton, "wait 2", City0, "wait 3", Point(0), "wait 1", "show",
			Start, "wait 23", "show", Quit, "wait 2", "show"));
		Assert.Contains("ViewReady/content/location/txt_local: 金鹰1-1", After(o, "tapped " + Point(0).Substring(4)));
		string result = After(o, "tapped " + Start.Substring(4));
		Assert.Contains("Umeng finish level 1001", result);
		Assert.Contains("ViewResult/content/levelLabel: 金鹰1-1", result);
		Assert.Contains("ViewHome/" + Tickets + "18", After(o, "tapped " + Quit.Substring(4)));
	}

	[Fact]
	public void ABossLevelIsLostWhenTheHeroFallsAndWonWhenTheBossDies()
	{
		using GameRun game = Player(4);
		// Lost: straight down the middle, the bricks and the boss's attacks wear the hero down (the two steps of the
		// boss guide go on at a touch); the revive is declined.
		string o = game.Play(Seq(GameRun.ToHome, ToStation, new[] { Point(4), "wait 1", "show", Start },
			Enumerable.Repeat(new[] { "wait 1", "click 400 400" }, 100).SelectMany(c => c).ToArray(),
			new[] { "show", "tap ViewRoot/ViewRevive/content/btn_close", "wait 2", "show" }));
		Assert.Contains("ViewReady/content/location/txt_local: 1-5", o);
		Assert.Contains("bossData= 6,1,4,10,1-1", game.Errors);
		// The lines of a tap come before its "tapped" line.
		string lost = o.Substring(o.IndexOf("\nViewRevive\n"));
		Assert.Contains("Umeng fail level 5", lost);
		Assert.Contains("ViewResult/content/levelLabel: 1-5", lost);

		// Won: the same with a heal bottle every 12 s, until the boss has met ten of its own darts (10 of its 100 each).
		game.Stub("/stub/prop?id=100&count=9");
		o = game.Play(Seq(GameRun.ToHome, ToStation, new[] { Point(4), "wait 1", Start },
			Enumerable.Range(1, 150).SelectMany(i => i % 12 == 0 ? new[] { "wait 1", "tap ViewRoot/ViewGame/left/powerUp_100" } : new[] { "wait 1" }).ToArray(),
			new[] { "show" }));
		string won = After(o, "tapped " + Start.Substring(4));
		Assert.Contains("Umeng finish level 5", won);
		Assert.Contains("ViewResult/content/levelLabel: 1-5", won);

		// A jump and a roll in the air, again and again: a roll over a brick (a collider with no parent) lands without an error.
		game.Play(Seq(GameRun.ToHome, ToStation, new[] { Point(4), "wait 1", Start },
			Enumerable.Repeat(new[] { "wait 0.7", "click 400 400", "swipe U", "wait 0.25", "swipe D" }, 60).SelectMany(c => c).ToArray()));
		Assert.DoesNotContain("Exception", game.Errors);
	}

	[Fact]
	public void ACityChestOpensOnceTheCityHasItsStars()
	{
		using GameRun game = Player(2, stars: 3);
		const string chest0 = "tap ViewRoot/ViewStation/content/proccessChest/chests/0";
		const string chest1 = "tap ViewRoot/ViewStation/content/proccessChest/chests/1";
		string o = game.Play(Seq(GameRun.ToHome, ToStation, new[] { "show", chest1, chest0, "wait 2", "show", chest0 }));
		Assert.Contains(Stars + "6", o);
		Assert.Contains("no button at " + chest1.Substring(4), o);
		string opened = After(o, "tapped " + chest0.Substring(4));
		Assert.Contains("takeStarBoxRewards.do", opened);
		Assert.Contains("ViewAward/content/style_single/value: 金币 X500", opened);
		Assert.Contains("ViewStation/currency/content/coin/label: 500", opened);
		// Taken once: the chest is off.
		Assert.Contains("no button at " + chest0.Substring(4), After(o, "ViewAward/content/style_single"));
	}

	[Fact]
	public void ResultButtonsGoOnToTheStageMapReplayTheLevelAndGoHome()
	{
		// Six levels cleared: replaying 1-1 is no guide level, so the result shows all three buttons.
		using GameRun game = Player(6);
		string o = game.Play(Seq(GameRun.ToHome, ToStation, new[] { Point(0), "wait 1" }, NoGoal,
			new[] { "show", Continue, "wait 2", "show", Point(0), "wait 1" }, NoGoal,
			new[] { Restart, "wait 2", "show" }, NoGoal, new[] { Quit, "wait 2", "show" }));
		Assert.Contains("ViewResult/content/btns/btn_quit/Text: 主界面", o);
		string next = Between(o, "tapped " + Continue.Substring(4), "tapped " + Point(0).Substring(4));
		Assert.Contains("\nViewStation\n", next);
		Assert.DoesNotContain("\nViewResult\n", next);
		string replay = After(o, "tapped " + Restart.Substring(4));
		Assert.Contains("ViewReady/content/location/txt_local: 1-1", replay);
		Assert.Contains("\nViewStation\n", replay);
		string home = After(o, "tapped " + Quit.Substring(4));
		Assert.Contains("\nViewHome\n", home);
		Assert.Contains("ViewHome/" + Tickets + "17", home);
		Assert.Equal(3, Regex.Matches(o, "common/finish.do").Count);
	}

	[Fact]
	public void ReportsMadeOfflineAreKeptAndSentTogetherFromTheHomeScreenLater()
	{
		// Five levels cleared with one star each; 1-1 and 1-6 (the same map) are then won with three stars while the
		// server is out of reach.
		using GameRun game = Player(5);
		string o = game.Play(Seq(GameRun.ToHome, new[] { "stub /stub/offline?on=1" },
			ToStation, new[] { Point(0), "wait 1" }, AllGoals, new[] { Quit, "wait 2" },
			ToStation, new[] { Point(5), "wait 1" }, AllGoals, new[] { "show", "stub /stub/offline?on=0", "wait 6", Quit, "wait 3" },
			ToStation, new[] { "show" }));
		// Both levels were won while offline, and no finish report went out; the two kept ones went out in one batch from
		// the home screen once the server answered again.
		Assert.Contains("Umeng finish level 1\n", o);
		Assert.Contains("ViewResult/content/levelLabel: 1-6", o);
		Assert.DoesNotContain("common/finish.do", o.Substring(o.IndexOf("tapped " + Start.Substring(4))).Split("ViewResult/content/levelLabel: 1-6")[0]);
		Assert.Contains("batchfinish.do", After(o, "tapped " + Quit.Substring(4)));
		// The server has both: 3 + 1 + 1 + 1 + 1 + 3 stars.
		Assert.Contains(Stars + "10", After(o, "tapped " + City0.Substring(4)));
	}

	[Fact]
	public void StarsAreOneForTheFinishAndOneForEachGoalAndTheBestIsKept()
	{
		using GameRun game = new GameRun();
		string o = game.Play(Seq(GameRun.ToHome, ToStation, new[] { Point(0), "wait 1" }, CollectOnly,
			new[] { Quit, "wait 2", GuidedPassPoint, "wait 2", City0, "wait 3", "show", Point(0), "wait 1" }, NoGoal,
			new[] { Quit, "wait 2" }, ToStation, new[] { "show" }));
		string[] stations = o.Split("tapped " + City0.Substring(4)).Skip(1).ToArray();
		Assert.Contains(Stars + "2", stations[1]);
		Assert.Contains(Stars + "2", stations[2]);
	}

	[Fact]
	public void LevelsCitiesAndHardModeStayShutUntilTheirGate()
	{
		using GameRun game = Player(3);
		string o = game.Play(Home(PassPoint, "wait 2", ModeButton, "wait 1", "show", MsgOk, City1, "wait 1", "show", MsgOk,
			City0, "wait 3", Point(4), "wait 1", "show", MsgOk, Point(3), "wait 1", "show"));
		Assert.Contains("ViewMsg/content/msg: 完成上海陆家嘴第10关解锁", After(o, "tapped " + ModeButton.Substring(4)));
		Assert.Contains("ViewMsg/content/msg: 请通关上一个城市的全部关卡", After(o, "tapped " + City1.Substring(4)));
		Assert.Contains("ViewMsg/content/msg: 关卡未解锁", After(o, "tapped " + Point(4).Substring(4)));
		Assert.Contains("ViewReady/content/location/txt_local: 1-4", After(o, "tapped " + Point(3).Substring(4)));
	}

	[Fact]
	public void WithOneTicketAHardLevelDoesNotStartAndANormalOneDoes()
	{
		using GameRun game = Player(10);
		game.Prefs("coupon", 1);
		string o = game.Play(Home(PassPoint, "wait 2", ModeButton, "wait 2", City0, "wait 3", Point(0), "wait 1",
			Start, "wait 1", "show", "tap ViewRoot/ViewMsg/content/btn_close", "tap ViewRoot/ViewReady/content/exit", "wait 1",
			"tap ViewRoot/ViewStation/content/bottom/btn_back", "wait 2", PassPoint, "wait 2", City0, "wait 3", Point(0), "wait 1",
			Start, "wait 1", "show"));
		string[] starts = o.Split("tapped " + Start.Substring(4)).Skip(1).ToArray();
		Assert.Contains("ViewMsg/content/msg: 挑战券不足", starts[0]);
		Assert.DoesNotContain("\nViewGame\n", starts[0]);
		Assert.Contains("\nViewGame\n", starts[1]);
	}
}
