using static GameRun;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Rob gold, rob time and the gold-bar race from their map points to their win and loss, and
/// the endless run with its team relay from the home screen's start button to the result and the finish report, played
/// as play/ does it. A hero runs 16 m/s and passes z 0 about 2.36 s after the ready view's start tap; a hit costs 20 of
/// its 300 stamina.
/// </summary>
public class ModeRunTests
{
	const string PassPoint = "tap ViewRoot/ViewHome/bottom/btn_passPoint";
	const string City0 = "tap ViewRoot/ViewCity/content/Scroll View/Viewport/Content/item_0/city/city_0";
	const string Start = "tap ViewRoot/ViewReady/content/btn_start";
	const string Quit = "tap ViewRoot/ViewResult/content/btns/btn_quit";
	const string ReviveClose = "tap ViewRoot/ViewRevive/content/btn_close";
	const string Stars = "ViewStation/content/bottom/stylePass/txt_num: ";
	const string EndlessButton = "tap ViewRoot/ViewHome/bottom/btn_start_game";
	const string Continue = "tap ViewRoot/ViewStation/content/bottom/continue";
	const string RelayStart = "tap ViewRoot/ViewTeamRelay/content/btn_start";
	const string Best = "ViewStationPanel/content/styleClassic/label1: ";
	const string Today = "ViewStationPanel/content/styleClassic/label2: ";
	const string ResultScore = "ViewResultClassic/content/txt_score: ";

	static string Point(int index) => "tap ViewRoot/ViewStationPanel/content/stylePass/scroll/viewPort/content/point_" + index;

	static string Hero(int id) => "tap ViewRoot/ViewTeamRelay/content/allHero/Viewport/Content/" + id + "/btn";

	/// <summary>From the home screen to the first city's stage map.</summary>
	static readonly string[] ToStation = { PassPoint, "wait 2", City0, "wait 3" };

	/// <summary>The same with one level cleared, while the pass guide holds the map button and then talks on.</summary>
	static readonly string[] ToStationInGuide = { "tap ViewRoot/ViewGuide/btn_root/btn_passPoint", "wait 2",
		"tap ViewRoot/ViewGuide/msg", "tap ViewRoot/ViewGuide/msg", "wait 1", City0, "wait 3" };

	/// <summary>The two steps of the rob guide (at 30 and 80 m of the first rob level) go on at a touch.</summary>
	static readonly string[] RobGuide = { "wait 5", "swipe U", "wait 4", "swipe U" };

	/// <summary>From the home screen through the team view into an endless run, with the team as it is.</summary>
	static readonly string[] ToEndless = { EndlessButton, "wait 3", Continue, "wait 1" };

	static string[] Seq(params string[][] parts) => parts.SelectMany(p => p).ToArray();


	static int Value(string output, string label) => int.Parse(Regex.Matches(output, Regex.Escape(label) + @"(\d+)").Last().Groups[1].Value);

	/// <summary>A registered player whose first city has these levels cleared with one star, owning these heroes too.</summary>
	static GameRun Player(int cleared, params int[] heroes)
		=> GameRun.Player(cleared, 1, heroes.SelectMany(hero => new[] { hero, 1 }).ToArray());

	/// <summary>Key presses as the hero passes these metres, counted from the run's start (metres z0 at time 0).</summary>
	static string[] Steer(double z0, IEnumerable<(double metre, string[] keys)> moves)
	{
		List<string> commands = new List<string>();
		double t = 0;
		foreach ((double metre, string[] keys) in moves)
		{
			double at = (metre - z0) / 16;
			commands.Add("wait " + (at - t).ToString("0.00", CultureInfo.InvariantCulture));
			t = at;
			foreach (string key in keys)
			{
				commands.Add("key " + key);
				t += 1 / 45.0;
			}
		}
		return commands.ToArray();
	}

	/// <summary>
	/// The rob and race levels of the first city put an obstacle every 20 m from 40 m, in the left, middle and right lane
	/// in turn: from the left lane before 100 m, one lane right after each hit and back to the left after the right one,
	/// the hero meets them all. Counted from the end of the rob guide (the hero stands at 80 m).
	/// </summary>
	static readonly string[] IntoEveryObstacle = Steer(80.3, new[] { (88.0, new[] { "A" }) }.Concat(
		Enumerable.Range(0, 16).Select(k => (105.0 + 20 * k, k % 3 == 2 ? new[] { "A", "A" } : new[] { "D" }))));

	/// <summary>
	/// The race level 1-4 (400 m): a coin pattern every 20 m from 50 m, in the middle, right and left lane in turn, each
	/// 10 m before an obstacle in its lane. Moving on to the next pattern's lane just past each one's last coin picks up
	/// all 49 but the few the lane change misses, and meets no obstacle. Counted from the start tap.
	/// </summary>
	static readonly string[] AllGoldBars = Steer(-2.36 * 16, Enumerable.Range(0, 17).Select(k =>
		(50 + 20 * k + new[] { 2, 1, 0, 4 }[k % 4] + 1.0, k % 3 == 1 ? new[] { "A", "A" } : new[] { "D" })));

	[Fact]
	public void RobGoldIsWonAtTheMapsEndWhileTheRobberRunsOff()
	{
		using GameRun game = Player(1);
		string o = game.Play(Seq(GameRun.ToHome, ToStationInGuide, new[] { Point(1), "wait 1", "show", Start }, RobGuide,
			new[] { "wait 40", "show", Quit, "wait 3" }, ToStation, new[] { "show", Point(2), "wait 1", "show" }));
		string ready = After(o, "tapped " + Point(1).Substring(4));
		Assert.Contains("ViewReady/content/location/txt_local: 1-2", ready);
		Assert.Contains("ViewReady/content/missions/mission_1/txt_content: 收集1个保险箱", ready);
		string run = After(o, "tapped " + Start.Substring(4));
		Assert.Contains("Umeng finish level 2", run);
		Assert.Matches(@"common/finish\.do[\s\S]*ViewResult/content/levelLabel: 1-2", run);
		// The safe and 38 of the coins: three stars, and the next level opens.
		Assert.Contains(Stars + "4", After(o, "tapped " + City0.Substring(4)));
		Assert.Contains("ViewReady/content/location/txt_local: 1-3", After(o, "tapped " + Point(2).Substring(4)));
		Assert.DoesNotContain("Exception", game.Errors);
	}

	[Fact]
	public void RobGoldIsLostWhenTheHeroFallsAndTheNextLevelStaysShut()
	{
		using GameRun game = Player(1);
		string o = game.Play(Seq(GameRun.ToHome, ToStationInGuide, new[] { Point(1), "wait 1", Start }, RobGuide,
			IntoEveryObstacle, new[] { "wait 4", "show", ReviveClose, "wait 2", "show", Quit, "wait 3" }, ToStation,
			new[] { "show", Point(2), "wait 1", "show" }));
		string run = After(o, "tapped " + Start.Substring(4));
		Assert.Contains("ViewGame/top_left/hp/label: 0/300", run);
		Assert.Contains("\nViewRevive\n", run);
		string lost = After(o, ReviveClose.Substring(4));
		Assert.Contains("Umeng fail level 2", o);
		Assert.Contains("ViewResult/content/levelLabel: 1-2", lost);
		Assert.Contains(Stars + "1", After(o, "tapped " + City0.Substring(4)));
		Assert.Contains("ViewMsg/content/msg: 关卡未解锁", After(o, "tapped " + Point(2).Substring(4)));
	}

	[Fact]
	public void RobTimeTapsStealTimeOnceTheThiefIsCaught()
	{
		using GameRun game = Player(2);
		// Down the middle lane the hero catches the thief at about 660 m; the robbery starts at 768 m (some 52 s after the
		// start) and lasts 5 to 7 s, while each touch steals 0.3 s.
		string o = game.Play(Seq(GameRun.ToHome, ToStation, new[] { Point(2), "wait 1", "show", Start, "wait 52" },
			Enumerable.Repeat(new[] { "click 360 640", "wait 0.25" }, 20).SelectMany(c => c).ToArray(),
			new[] { "wait 12", "show", Quit, "wait 3" }, ToStation, new[] { "show" }));
		string ready = After(o, "tapped " + Point(2).Substring(4));
		Assert.Contains("ViewReady/content/location/txt_local: 1-3", ready);
		Assert.Contains("ViewReady/content/missions/mission_1/txt_content: 成功抢夺3秒", ready);
		Assert.Contains("Catch...", game.Errors);
		string run = After(o, "tapped " + Start.Substring(4));
		Assert.Contains("Umeng finish level 3", run);
		Assert.Contains("ViewResult/content/levelLabel: 1-3", run);
		// Stolen time and coins: three stars beside the two of 1-1 and 1-2.
		Assert.Contains(Stars + "5", After(o, "tapped " + City0.Substring(4)));
		Assert.DoesNotContain("Exception", game.Errors);
	}

	[Fact]
	public void RobTimeWithoutTouchesMissesTheTimeGoalAndAFallLosesTheLevel()
	{
		using GameRun game = Player(2);
		string o = game.Play(Seq(GameRun.ToHome, ToStation, new[] { Point(2), "wait 1", Start, "wait 90", Quit, "wait 3" },
			ToStation, new[] { "show", Point(2), "wait 1", Start, "wait 3", "key D", "wait 55", ReviveClose, "wait 2", "show" }));
		// Won with the coins only: two stars.
		Assert.Contains("Umeng finish level 3", o);
		Assert.Contains(Stars + "4", After(o, "tapped " + City0.Substring(4)));
		// In the right lane an obstacle every 40 m wears the hero down before the thief is caught.
		Assert.Contains("Umeng fail level 3", After(o, "tapped " + City0.Substring(4)));
		Assert.Contains("ViewResult/content/levelLabel: 1-3", After(o, ReviveClose.Substring(4)));
	}

	[Fact]
	public void TheGoldBarRaceIsWonByLeadingTheRunnersLeftAtTheEnd()
	{
		using GameRun game = Player(3);
		string o = game.Play(Seq(GameRun.ToHome, ToStation, new[] { Point(3), "wait 1", "show", Start }, AllGoldBars,
			new[] { "show", "wait 8", "show", Quit, "wait 3" }, ToStation, new[] { "show" }));
		string ready = After(o, "tapped " + Point(3).Substring(4));
		Assert.Contains("ViewReady/content/location/txt_local: 1-4", ready);
		Assert.Contains("ViewReady/content/missions/mission_1/txt_content: 领先第二名2金条", ready);
		// Near the end the hero leads the race's list, with the other runner left in the race second.
		string race = After(o, "tapped " + Start.Substring(4));
		Assert.Contains("ViewGame/top_right/goal/mode_rank/rank/0/num: 我", race);
		Assert.True(Value(race, "mode_rank/rank/0/value: ") > Value(race, "mode_rank/rank/1/value: ") + 2);
		Assert.Contains("Umeng finish level 4", race);
		Assert.Contains("ViewResult/content/levelLabel: 1-4", race);
		Assert.Contains(Stars + "6", After(o, "tapped " + City0.Substring(4)));
		Assert.DoesNotContain("Exception", game.Errors);
	}

	[Fact]
	public void ARunnerLastAtAFifthOfTheRaceDropsOutAndTheHeroLosesSo()
	{
		using GameRun game = Player(3);
		// In the left lane the hero has no bar by 80 m, where the last runner drops out (an AI runner has 2 at least).
		string o = game.Play(Seq(GameRun.ToHome, ToStation, new[] { Point(3), "wait 1", Start, "wait 1", "key A", "wait 4", "show",
			"wait 5", "show" }));
		string start = After(o, "tapped " + Start.Substring(4));
		Assert.Contains("ViewGame/top_right/goal/mode_rank/rank/5/num: 我", start);
		Assert.Contains("ViewGame/top_right/goal/mode_rank/rank/5/value: 0", start);
		Assert.Contains("Umeng fail level 4", start);
		Assert.Contains("ViewResult/content/levelLabel: 1-4", start);
		Assert.DoesNotContain("Umeng finish level 4", o);
	}

	[Fact]
	public void AnEndlessRunScoresUntilTheHeroFallsAndReportsTheScore()
	{
		using GameRun game = Player(1);
		string o = game.Play(Seq(GameRun.ToHome, ToEndless, new[] { "show", RelayStart, "wait 120", ReviveClose, "wait 4", "show",
			"tap ViewRoot/ViewResultClassic/content/bottom/btn_quit", "wait 3" }, ToEndless, new[] { "show" }));
		Assert.Contains("\nViewTeamRelay\n", o);
		Assert.Contains(Best + "0", o);
		string run = After(o, "tapped " + RelayStart.Substring(4));
		// The road is built of fragments, a section at a time.
		Assert.Contains("INFO: segment=2", game.Errors);
		Assert.Contains("inifinity/finish.do", run);
		int score = Value(run, ResultScore);
		Assert.True(score > 1000);
		// The score is reported before the rank list is asked for: the list holds the run at its place.
		int place = 1 + Regex.Matches(run, @"Content/item.*/txt_score: (\d+)").Count(m => int.Parse(m.Groups[1].Value) > score);
		Assert.Contains("ViewResultClassic/content/rank/txt_myRank: 我的排名 " + place + "   我的得分 " + score, run);
		// The server keeps the score as the best and today's.
		string station = After(o, "tapped " + EndlessButton.Substring(4));
		Assert.Contains(Best + score, station);
		Assert.Contains(Today + score, station);
		Assert.DoesNotContain("Exception", game.Errors);
	}

	[Fact]
	public void TheTeamRunsInTheOrderChosenAndTheRunEndsWithTheLastHero()
	{
		using GameRun game = Player(1, 208);
		string o = game.Play(Seq(GameRun.ToHome, ToEndless, new[] { Hero(200), Hero(208), Hero(200), RelayStart, "wait 240",
			ReviveClose, "wait 4", "show" }));
		// 208 (whose skill restarts each frame) first, 200 on 208's fall; one result, after the second.
		string[] relays = Regex.Matches(game.Errors, @"HeroRelay:(\d+)").Select(m => m.Groups[1].Value).ToArray();
		Assert.Equal(new[] { "208", "200" }, relays);
		Assert.Single(Regex.Matches(o, "inifinity/finish.do"));
		Assert.Contains(ResultScore, o);
		Assert.Contains("\"TeamRelayHeros\":\"208 200\"", File.ReadAllText(Path.Combine(game.DataDir, "PlayerPrefs.json")));
		Assert.DoesNotContain("Exception", game.Errors);
	}

	[Fact]
	public void TheBestEndlessScoreIsKeptAfterALowerOne()
	{
		using GameRun game = Player(1, 201);
		// Two heroes, then 200 alone.
		string o = game.Play(Seq(GameRun.ToHome, ToEndless, new[] { Hero(201), RelayStart, "wait 240", ReviveClose, "wait 4", "show",
			"tap ViewRoot/ViewResultClassic/content/bottom/btn_quit", "wait 3" }, ToEndless, new[] { Hero(201), RelayStart,
			"wait 120", ReviveClose, "wait 4", "show", "tap ViewRoot/ViewResultClassic/content/bottom/btn_quit", "wait 3" },
			ToEndless, new[] { "show" }));
		string[] results = Regex.Matches(o, Regex.Escape(ResultScore) + @"(\d+)").Select(m => m.Groups[1].Value).Distinct().ToArray();
		Assert.Equal(2, results.Length);
		int first = int.Parse(results[0]), second = int.Parse(results[1]);
		Assert.True(first > second);
		Assert.Contains(Best + first, After(o, "tapped " + EndlessButton.Substring(4)));
		Assert.Contains(Today + first, After(o, "tapped " + EndlessButton.Substring(4)));
		Assert.Contains("\"historyScore\":" + first, File.ReadAllText(Path.Combine(game.DataDir, "PlayerPrefs.json")));
	}
}
