using static GameRun;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Tasks and achievements, rank lists, the opening-days competition and the returning-player activities,
/// settings, the back key and the debug tools, as play/ runs them.
/// </summary>
public class TasksAndSettingsTests
{
	const string Windmill = "tap ViewRoot/ViewHome/left/btn_windmil";
	const string Career = "tap ViewRoot/ViewHome/left/container2/btn_achive";
	const string DailyTab = "tap ViewRoot/ViewCareer/content/tabs/tab_active";
	const string Daily = "ViewCareer/content/active/Scroll View/Viewport/Content/";
	const string Rank = "tap ViewRoot/ViewHome/left/btn_rank";
	const string RankReward = "tap ViewRoot/ViewRank/content/myRank/yesterday/btn_reward";
	const string Competition = "tap ViewRoot/ViewHome/left/container1/btn_openService";
	const string CompetitionPage = "ViewActiveRank/content/index/";
	const string FallBack = "tap ViewRoot/ViewHome/btn_fallBack";
	const string Pages = "ViewFallBack/content/scrollview/content/";
	const string Settings = "tap ViewRoot/ViewHome/currency/content/btn_setting";
	const string Setting = "ViewSetting/content/";
	const string AwardOk = "tap ViewRoot/ViewAward/content/btn_get";

	/// <summary>A new player as the debug view leaves one: every level open and no guide, so that the home
	/// screen's buttons all answer.</summary>
	static GameRun OpenPlayer()
	{
		GameRun game = new GameRun();
		game.Prefs("unLockAllLv", 1);
		game.Prefs("isGuideOpen", 0);
		return game;
	}


	// ---- tasks and achievements

	[Fact]
	public void CareerShowsTheAchievementsAndTheDailyTasks()
	{
		using GameRun game = OpenPlayer();
		string o = game.Play(GameRun.With(GameRun.ToHome, Windmill, "wait 1", Career, "wait 2", "show", DailyTab, "wait 2", "show",
			"tap ViewRoot/ViewCareer/content/active/chests/13", "show"));
		Assert.Contains("ViewCareer/content/achive/grid/row_1/txt_name: 公司升到2级", o);
		Assert.Contains("ViewCareer/content/achive/grid/row_1/proccess/Text: 1/2", o);
		Assert.Contains(Daily + "3/txt_content: 在商城购买1次", o);
		Assert.Contains(Daily + "3/proccess_bg/Text: 0/1", o);
		Assert.Contains("ViewCareer/content/active/chests/13/txt_score: 100", o);
		// Pressing the 100-point chest, not yet open, shows its 20 diamonds.
		Assert.Contains("ViewTips/content/grid/item/Text: 钻石   X20", After(o, "ViewRoot/ViewCareer/content/active/chests/13"));
	}

	[Fact]
	public void ADoneDailyTaskIsRewardedOnceAndItsActivityOpensTheFirstChestOnly()
	{
		using GameRun game = OpenPlayer();
		game.Play(GameRun.ToHome);
		game.Stub("/stub/prop?id=1001&count=300");
		// The task "buy once in the shop": its "go" leads to the shop, where the player signs an artist for 300 diamonds.
		string o = game.Play(GameRun.With(GameRun.ToHome, Windmill, "wait 1", Career, "wait 2", DailyTab, "wait 2",
			"tap ViewRoot/" + Daily + "3/btn_go", "wait 2", "tap ViewRoot/ViewShop/content/Scroll View/Viewport/Content/item/heroInfo/btn_buy",
			"wait 3", "key Escape", "wait 2", "key Escape", "wait 2", Windmill, "wait 1", Career, "wait 2", "show", DailyTab, "wait 2",
			"tap ViewRoot/" + Daily + "3/btn_reward", "wait 2", AwardOk, "wait 1", "tap ViewRoot/" + Daily + "3/btn_reward",
			"tap ViewRoot/ViewCareer/content/active/chests/11", "wait 2", AwardOk, "wait 1",
			"tap ViewRoot/ViewCareer/content/active/chests/12", "show"));
		// The home screen's check of both kinds of task lights the daily tab before it is opened.
		string reopened = After(o, "tapped ViewRoot/ViewHome/left/container2/btn_achive");
		Assert.Contains("ViewCareer/content/tabs/tab_active/redPoint (red point)", reopened.Substring(0, reopened.IndexOf("tapped ViewRoot/ViewCareer/content/tabs/tab_active")));
		// 10 diamonds for the task, once; its 40 points open the 30-point chest (300 gold), not the 60-point one.
		Assert.Contains("no button at ViewRoot/" + Daily + "3/btn_reward", o);
		Assert.Contains(Daily + "3/btn_reward/Text: 已领取", o);
		Assert.Contains("tapped ViewRoot/ViewCareer/content/active/chests/11", o);
		Assert.Contains("no button at ViewRoot/ViewCareer/content/active/chests/12", o);
		string end = After(o, "no button at ViewRoot/ViewCareer/content/active/chests/12");
		Assert.Contains("ViewCareer/currency/content/diamond/label: 10", end);
		Assert.Contains("ViewCareer/currency/content/coin/label: 300", end);
		Assert.DoesNotContain("(red point)", end);
	}

	// ---- rank lists

	[Fact]
	public void RankListShowsEachTypesList()
	{
		using GameRun game = OpenPlayer();
		string o = game.Play(GameRun.With(GameRun.ToHome, Rank, "wait 2", "show", "tap ViewRoot/ViewRank/content/btn_switch", "wait 0.5",
			"tap ViewRoot/ViewRank/switchPanel/type_2", "wait 2", "show"));
		Assert.Contains("ViewRank/content/scroll/Viewport/Content/item/txt_name: 星光传媒", o);
		Assert.Contains("ViewRank/content/scroll/Viewport/Content/item/txt_score: 900", o);
		Assert.Contains("ViewRank/content/myRank/txt_noRank: 100+", o);
		// The endless scores' list.
		Assert.Contains("ViewRank/content/scroll/Viewport/Content/item/txt_score: 9000", After(o, "tapped ViewRoot/ViewRank/switchPanel/type_2"));
	}

	[Fact]
	public void YesterdaysRankGivesItsBandsRewardOnce()
	{
		using GameRun game = OpenPlayer();
		game.Play(GameRun.ToHome);
		// A company value of 450 is sixth of the country's list; the next day that rank's reward is due.
		game.Stub("/stub/prop?id=1010&count=450");
		game.Stub("/stub/clock?hours=24");
		string o = game.Play(GameRun.With(GameRun.ToHome, Rank, "wait 2", "show", RankReward, "wait 2", AwardOk, "wait 1", RankReward, "show"));
		Assert.Contains("ViewRank/content/myRank/txt_tip: 昨日全国排名", o);
		Assert.Contains("ViewRank/content/myRank/rank/txt_rank: 6", o);
		// The 4th–10th band of RankRewards: 30 diamonds, shown and given; then today's rank shows and nothing is due.
		Assert.Contains("ViewRank/content/myRank/yesterday/rewards/r0/txt_num: +30", o);
		Assert.Contains("no button at ViewRoot/ViewRank/content/myRank/yesterday/btn_reward", o);
		string end = After(o, "no button at");
		Assert.Contains("ViewRank/content/myRank/txt_tip: 我的排名", end);
		Assert.Contains("ViewRank/currency/content/diamond/label: 30", end);
	}

	// ---- the opening-days competition

	[Fact]
	public void CompetitionOpensOnTheRunningStageAndItsTopList()
	{
		using GameRun game = OpenPlayer();
		string o = game.Play(GameRun.With(GameRun.ToHome, Windmill, "wait 1", Competition, "wait 2", "show",
			"tap ViewRoot/" + CompetitionPage + "bottom/btn_showRank", "wait 2", "show"));
		// Day 0: the pass stage runs until midnight; the player has no pass yet, so is not on the list.
		Assert.Contains(CompetitionPage + "rewards/row_0/btn_reward/Text: 进行中", o);
		Assert.Contains(CompetitionPage + "txt_tips: 只需要通关1-5即可领取全民奖励", o);
		Assert.Matches(new Regex("infos/txt_leftTime: \\d\\d:\\d\\d:\\d\\d"), o);
		Assert.Contains(CompetitionPage + "bottom/txt_rank: 20+", o);
		Assert.Contains("ViewActiveRank/content/ranks/line/txt_typeTitle: 通关关卡", o);
		Assert.Contains("ViewActiveRank/content/ranks/scroll/Viewport/Content/item/txt_name: 星光传媒", o);
	}

	[Fact]
	public void AnEndedStagesRankAndBaseRewardsAreGivenOnceAndTheCompetitionEndsOnDayFour()
	{
		using GameRun game = OpenPlayer();
		game.Play(GameRun.ToHome);
		// Day 3: the company stage (day 2) has ended, with the player first at a company value of 1000.
		game.Stub("/stub/prop?id=1010&count=1000");
		game.Stub("/stub/clock?hours=72");
		string o = game.Play(GameRun.With(GameRun.ToHome, Windmill, "wait 1", Competition, "wait 2", "show",
			"tap ViewRoot/" + CompetitionPage + "rewards/row_0/btn_reward", "wait 2", AwardOk, "wait 1",
			"tap ViewRoot/" + CompetitionPage + "baseRewards/btn_reward", "wait 2", AwardOk, "wait 1",
			"tap ViewRoot/" + CompetitionPage + "rewards/row_1/btn_reward", "show"));
		Assert.Contains("ViewActiveRank/content/index/tabs/tab_2/btn/Checkmark/txt: 公司大比拼", o);
		Assert.Contains(CompetitionPage + "infos/txt_leftTime: 已结束", o);
		Assert.Contains(CompetitionPage + "bottom/txt_rank: 1", o);
		// The first place's 200 diamonds and everyone's 500 gold; another band's reward is not the player's.
		Assert.Contains("no button at ViewRoot/" + CompetitionPage + "rewards/row_1/btn_reward", o);
		string end = After(o, "no button at");
		Assert.DoesNotContain(CompetitionPage + "rewards/row_0/btn_reward", end);
		Assert.DoesNotContain(CompetitionPage + "baseRewards/btn_reward", end);
		Assert.Contains("ViewActiveRank/currency/content/diamond/label: 200", end);
		Assert.Contains("ViewActiveRank/currency/content/coin/label: 500", end);

		game.Stub("/stub/clock?hours=24");
		string dayFour = game.Play(GameRun.With(GameRun.ToHome, Windmill, "wait 1", Competition));
		Assert.Contains("no button at ViewRoot/ViewHome/left/container1/btn_openService", dayFour);
	}

	// ---- the returning-player activities

	[Fact]
	public void ActivitiesShowOnlyWhenTheServerRunsOneAndAReachedOneIsRewarded()
	{
		using GameRun game = OpenPlayer();
		Assert.Contains("no button at ViewRoot/ViewHome/btn_fallBack", game.Play(GameRun.With(GameRun.ToHome, FallBack)));

		// Levels 2 to 5 passed and 300 diamonds: the pass page waits for 1-1, the hero page for 罗志祥; both are reached in the game.
		for (int id = 2; id <= 5; id++)
			game.Stub("/stub/pass?id=" + id + "&stars=3");
		game.Stub("/stub/prop?id=1001&count=300");
		game.Stub("/stub/activity?type=7");
		game.Stub("/stub/activity?type=10");
		game.Stub("/stub/activity?type=12");
		string goals = game.Play(GameRun.With(GameRun.ToHome, FallBack, "wait 2", "show", "tap ViewRoot/" + Pages + "pass/btn_reward", "wait 2",
			"tap ViewRoot/ViewCity/content/Scroll View/Viewport/Content/item_0/city/city_0", "wait 3",
			"tap ViewRoot/ViewStationPanel/content/stylePass/scroll/viewPort/content/point_0", "wait 1", "tap ViewRoot/ViewReady/content/btn_start", "wait 22",
			"tap ViewRoot/ViewResult/content/btns/btn_quit", "wait 3", FallBack, "wait 2", "tap ViewRoot/" + Pages + "sign/btn_reward", "wait 2",
			"tap ViewRoot/ViewCompany_Artist/content/center/sign/btn", "wait 3", "show"));
		Assert.Contains(Pages + "pass/txt_level: 1-5", goals);
		Assert.Contains(Pages + "pass/btn_reward/Text: 前往挑战", goals);
		Assert.Contains(Pages + "sign/btn_reward/Text: 前往购买", goals);
		Assert.Contains(Pages + "prestore/btn_reward/Text: 立即预存", goals);
		Assert.Matches(new Regex("pass/txt_remainTime: 1\\d\\d:\\d\\d:\\d\\d"), goals);
		Assert.Contains("pass/common/finish.do", goals);
		Assert.Contains("ViewAward/content/style_single/value: 罗志祥 X1", goals);

		string o = game.Play(GameRun.With(GameRun.ToHome, FallBack, "wait 2", "show", "tap ViewRoot/" + Pages + "pass/btn_reward", "wait 2", AwardOk, "wait 1",
			"tap ViewRoot/" + Pages + "sign/btn_reward", "wait 2", AwardOk, "wait 1", "show", "tap ViewRoot/" + Pages + "sign/btn_reward"));
		Assert.Contains(Pages + "pass/btn_reward/Text: 立即领取", o);
		Assert.Contains(Pages + "sign/btn_reward/Text: 立即领取", o);
		// 50 diamonds each, once; the ended activities' pages are gone, the bank's stays.
		Assert.Equal(2, o.Split("getPlayerActivityReward.do").Length - 1);
		string end = After(o, "tapped ViewRoot/ViewAward/content/btn_get");
		Assert.Contains("ViewFallBack/currency/content/diamond/label: 100", end);
		Assert.DoesNotContain(Pages + "pass/", end);
		Assert.Contains("no button at ViewRoot/" + Pages + "sign/btn_reward", end);
		Assert.Contains(Pages + "prestore/", end);
	}

	// ---- settings

	[Fact]
	public void SettingsShowTheSoundAndLocatingFailsOffAndroid()
	{
		using GameRun game = OpenPlayer();
		string o = game.Play(GameRun.With(GameRun.ToHome, Settings, "wait 1", "show",
			"tap ViewRoot/" + Setting + "location_setting/btn_locate", "wait 1", "show", "tap ViewRoot/ViewMsg/content/btn_confirm", "wait 1",
			"tap ViewRoot/" + Setting + "btns/btn_contact", "key Escape", "wait 1", "tap ViewRoot/" + Setting + "exit", "wait 1", "show",
			"tap ViewRoot/" + Setting + "contact/btn_close", "tap ViewRoot/" + Setting + "btns/btn_about", "tap ViewRoot/" + Setting + "about/btn_close",
			"tap ViewRoot/" + Setting + "btns/btn_exchange", "tap ViewRoot/" + Setting + "exchange/btn_close", "tap ViewRoot/" + Setting + "exchange/btn_close",
			"tap ViewRoot/" + Setting + "exit", "wait 1", "show", Settings, "wait 1", "key Escape", "wait 1", "show"));
		Assert.Contains(Setting + "music_setting/Toggle: on", o);
		Assert.Contains(Setting + "sound_setting/Toggle: on", o);
		Assert.Contains(Setting + "shake_setting/Toggle: off", o);
		Assert.Contains(Setting + "music_setting/Slider: 0.5", o);
		Assert.Contains("ViewMsg/content/msg: 定位失败", o);
		// An open panel holds the settings (Escape and exit) until its own button closes it; then exit, or Escape, leaves.
		string held = o.Substring(o.IndexOf("tapped ViewRoot/" + Setting + "exit"));
		held = held.Substring(0, held.IndexOf("tapped ViewRoot/" + Setting + "contact/btn_close"));
		Assert.Contains("\nViewSetting\n", held);
		Assert.Contains(Setting + "contact/txt_id: 玩家ID:", held);
		foreach (string panel in new[] { "contact", "about", "exchange" })
			Assert.Contains("tapped ViewRoot/" + Setting + panel + "/btn_close", o);
		Assert.Contains("no button at ViewRoot/" + Setting + "exchange/btn_close", o);
		Assert.DoesNotContain("\nViewSetting\n", After(o, "tapped ViewRoot/" + Setting + "exit"));
		Assert.DoesNotContain("\nViewSetting\n", After(o, Settings.Substring(4)));
	}

	[Fact]
	public void VibrationAndVolumesAreReadBackOnTheNextStart()
	{
		using GameRun game = OpenPlayer();
		string first = game.Play(GameRun.With(GameRun.ToHome, Settings, "wait 1", "tap ViewRoot/" + Setting + "shake_setting/Toggle",
			"tap ViewRoot/" + Setting + "music_setting/Toggle", "type ViewRoot/" + Setting + "music_setting/Slider 0.8", "type ViewRoot/" + Setting + "sound_setting/Slider 0.2"));
		// Turning vibration on vibrates once.
		Assert.Contains("Vibrate() Call", first);
		string next = game.Play(GameRun.With(GameRun.ToHome, Settings, "wait 1", "show"));
		Assert.Contains(Setting + "shake_setting/Toggle: on", next);
		Assert.Contains(Setting + "music_setting/Toggle: off", next);
		Assert.Contains(Setting + "music_setting/Slider: 0.8", next);
		Assert.Contains(Setting + "sound_setting/Slider: 0.2", next);
	}

	// ---- the back key

	[Fact]
	public void EscapePopsTheViewAndOnTheHomeScreenAsksBeforeQuitting()
	{
		using GameRun game = OpenPlayer();
		string o = game.Play(GameRun.With(GameRun.ToHome, Rank, "wait 2", "key Escape", "wait 2", "show", "key Escape", "wait 1", "show",
			"tap ViewRoot/ViewMsg/content/btn_yes_no/btn_yes", "wait 1"));
		string back = o.Substring(o.IndexOf("canBack:True"));
		Assert.DoesNotContain("\nViewRank\n", back);
		Assert.Contains("\nViewHome\n", back);
		Assert.Contains("ViewMsg/content/msg: 真的要残忍离开吗？", back);
		// Yes (off Android there is no SDK exit): the game quits.
		Assert.Contains("ExitGame() Call\nApplication.Quit\ntapped ViewRoot/ViewMsg/content/btn_yes_no/btn_yes", back);
	}

	// ---- the debug tools

	[Fact]
	public void ParkFileShowsTheDebugViewWhoseButtonOpensEveryLevelAndEndsTheGuides()
	{
		using GameRun game = GameRun.WithParkFile();
		string first = game.Play(GameRun.With(GameRun.ToHome, "show", "tap ViewRoot/ViewDebug/bg", "click 60 260", Rank, "wait 1", "show"));
		// The test hosts, the debug view, and a new player's guide and locked rank list.
		Assert.Contains("url:http://test.example:10206/game-jxtz/player/auth/regist.do", first);
		Assert.Contains("\nViewDebug\n", first);
		Assert.Contains("ViewGuide/msg/text: 欢迎来到经纪公司！先跑一局试试身手吧。", first);
		Assert.Contains("ViewMsg/content/msg: 完成上海陆家嘴普通4关卡解锁", first);

		string next = game.Play(GameRun.With(GameRun.ToHome, "show", Rank, "wait 2", "show"));
		Assert.DoesNotContain("ViewGuide", next);
		Assert.Contains("\nViewRank\n", next);
	}

	[Fact]
	public void DebugKeysDumpTheViewsReloadTheArtistsAndSpeedUpTime()
	{
		using GameRun game = OpenPlayer();
		string exitRank = "tap ViewRoot/ViewRank/content/btn_exit";
		string o = game.Play(GameRun.With(GameRun.ToHome, "key V", "key N", "wait 1",
			Rank, "wait 2", exitRank, "wait 0.4", "show", "wait 3",
			Rank, "wait 2", "key R", exitRank, "wait 0.4", "show"));
		string keys = After(o, "Warning: view:ViewHome");
		Assert.Contains("player/hero/getUserHeroDetail.do", keys.Substring(0, keys.IndexOf("tapped")));
		// 0.4 s after leaving the rank list it still slides out at normal speed, and is gone at three times the speed.
		int fast = o.LastIndexOf("tapped " + exitRank.Substring(4));
		Assert.Contains("\nViewRank\n", o.Substring(0, fast).Substring(o.IndexOf("tapped " + exitRank.Substring(4))));
		Assert.DoesNotContain("\nViewRank\n", o.Substring(fast));
	}
}
