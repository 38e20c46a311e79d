using static GameRun;
using System;
using Xunit;

/// <summary>
/// Artists (sign, upgrade, one-key full level, talents and skills) and the company (naming and the
/// hourly income, administration, missions and dispatch), as play/ runs them; then the rules they rest on: upgrade costs,
/// payment, the company's upgrade requirements and the mission conditions.
/// </summary>
public class ArtistAndCompanyTests
{
	const string Star = "tap ViewRoot/ViewHome/right/btn_star";
	/// <summary>
	/// Artist.Substring(9) drops the nine characters of "ViewRoot/", since printed labels start at
	/// the view's name, as in ViewCompany_Artist/content/center/txt_level.
	/// </summary>
	const string Artist = "ViewRoot/ViewCompany_Artist/content/";
	/// <summary>
	/// Commands carry a "tap " prefix; Substring(4) drops it to give the path as printed after
	/// "tapped " or "no button at ".
	/// </summary>
	const string Upgrade = "tap " + Artist + "center/upgrade/btn";
	const string Talent = "ViewRoot/ViewTalentProps/content/";
	const string Company = "tap ViewRoot/ViewHome/bottom/btn_company";
	const string NameBox = "ViewRoot/ViewNameBox/content/";
	const string Admin = "ViewRoot/ViewCompany_Administration/content/";
	const string CompanyUpgrade = "tap " + Admin + "bottom/upgrade/btn";
	const string Stroke = "ViewRoot/ViewCompany_Stroke/content/";
	const string Singing = "ViewRoot/ViewArtistSinging/content/";
	const string FirstArtist = "tap " + Singing + "stage/Scroll View/Viewport/Content/item/content/hero";
	const string Start = "tap " + Singing + "btns/btn_start";
	const string Coins = "currency/content/coin/label: ";
	const string Diamonds = "currency/content/diamond/label: ";
	// The bar's energy is the challenge coupons, the client's own count.
	const string Coupons = "currency/content/phy/label: ";

	/// <summary>A new player (who has the first artist, 200) past these levels (the artists open after level 1, the company
	/// after level 7), with these props.</summary>
	static GameRun Player(int passes, params int[] idCount) => GameRun.Player(passes, 3, idCount);

	// On the first visit the company's guide holds its button (the next visits tap Company).
	const string GuidedCompany = "tap ViewRoot/ViewGuide/btn_root/btn_company";

	/// <summary>From the home screen into the company, naming it on this first visit.</summary>
	static string[] NamedCompany(string name) => new[] { GuidedCompany, "wait 3", "type " + NameBox + "input_name " + name, "tap " + NameBox + "btn_confirm", "wait 3" };

	static string[] Then(string[] first, params string[] then) => GameRun.With(first, then);


	/// <summary>
	/// Splitting on part gives one more piece than there are matches, so "a.do b.do" split on ".do"
	/// gives three pieces and a count of 2.
	/// </summary>
	static int Count(string text, string part) => text.Split(part).Length - 1;

	[Fact]
	public void ArtistIsUpgradedWithGoldAndSignedWithDiamonds()
	{
		using GameRun game = Player(1, 1000, 999, 1001, 300);
		string shortRun = game.Play(GameRun.With(GameRun.ToHome, Star, "wait 2", Upgrade, "wait 2", "show"));
		// With 999 gold the first upgrade is refused in the client: the shortage message shows,
		// the level stays 1 and no level-up call is made.
		Assert.Contains("金币不足", After(shortRun, "tapped " + Upgrade.Substring(4)));
		Assert.Contains("center/txt_level: 等级1", After(shortRun, "tapped " + Upgrade.Substring(4)));
		Assert.DoesNotContain("userHeroLvUp.do", shortRun);

		// With 3000 gold two upgrades go through: the balance reads 2000 at level 2, where the
		// next cost shows as 2000, and 0 at level 3.
		game.Stub("/stub/prop?id=1000&count=3000");
		string run = game.Play(GameRun.With(GameRun.ToHome, Star, "wait 2", Upgrade, "wait 2", "show", Upgrade, "wait 2", "show", Upgrade,
			"tap " + Artist + "Scroll View/Viewport/Content/item(Clone)/content/icon_hero", "wait 1", "show", "tap " + Artist + "center/sign/btn", "wait 3", "show"));
		// Slices from the first upgrade tap to the second; IndexOf from index 1 skips the match at
		// position 0, so the slice holds only the level 2 state.
		string upgraded = run.Substring(run.IndexOf(Upgrade.Substring(4)));
		upgraded = upgraded.Substring(0, upgraded.IndexOf(Upgrade.Substring(4), 1));
		Assert.Contains(Artist.Substring(9) + "center/txt_level: 等级2", upgraded);
		Assert.Contains(Artist.Substring(9) + "center/propety/act/txt_val: 30/40", upgraded);
		Assert.Contains(Artist.Substring(9) + "center/upgrade/costs/c0/txt_num: 2000", upgraded);
		Assert.Contains("ViewCompany_Artist/" + Coins + "2000", upgraded);
		Assert.Equal(2, Count(run, "userHeroLvUp.do"));
		// The third upgrade tap finds no button and prints no "tapped" line, so After lands on the
		// second tap and shows level 3.
		string top = After(run, "tapped " + Upgrade.Substring(4));
		Assert.Contains("center/txt_level: 等级3", top);
		Assert.Contains("center/propety/phy/txt_val: 500/500", top);
		Assert.Contains("ViewCompany_Artist/" + Coins + "0", top);
		// At the top level the upgrade bar is gone.
		Assert.Contains("no button at " + Upgrade.Substring(4) + "\n", run);
		// Tapping the cloned list item selects another artist, whose talent and 300-diamond sign
		// cost then show.
		string chosen = After(run, "tapped " + Artist + "Scroll View");
		Assert.Contains("center/talent/txt_name: 护体", chosen);
		Assert.Contains("center/sign/diamond/txt_num: 300", chosen);
		// Signing spends the 300 diamonds seeded by Player, shows the award and removes the sign
		// cost from the view.
		string signed = After(run, "tapped " + Artist + "center/sign/btn");
		Assert.Contains("ViewAward/content/style_single/value: 罗志祥 X1", signed);
		Assert.Contains("ViewCompany_Artist/" + Diamonds + "0", signed);
		Assert.DoesNotContain("center/sign/diamond/txt_num", signed);
	}

	[Fact]
	public void OneKeyFullLevelIsGivenOnlyOncePaid()
	{
		using GameRun game = Player(2);
		// The message is logged as it opens (the gold that the order gives shows over it).
		const string Paid = "ViewMsg 角色到达满级";
		// The order is created at once, but it is paid only by the stub line mid-run, so the show
		// before it must still read level 1.
		string run = game.Play(GameRun.With(GameRun.ToHome, "tap ViewRoot/ViewHome/right/btn_fullgrade", "wait 3", Star, "wait 2", "show",
			"stub /stub/pay", "wait 6", "show"));
		Assert.Contains("createOrder.do", run);
		Assert.Contains(Paid, run);
		// Everything printed before the paid message first appears, which includes an answer with
		// success false.
		string unpaid = run.Substring(0, run.IndexOf(Paid));
		Assert.Contains("\"success\":false", unpaid);
		Assert.Contains("center/txt_level: 等级1", unpaid);
		// A fresh run on the same GameRun still reads level 3, so the full level outlasts the run
		// that bought it.
		Assert.Contains("center/txt_level: 等级3", game.Play(GameRun.With(GameRun.ToHome, Star, "wait 2", "show")));
	}

	[Fact]
	public void TalentAndSkillUpgradesTakeTheirCostAndRaiseTheirLevel()
	{
		using GameRun game = Player(1, 1000, 1000);
		// The 1000 seeded gold pays for both the talent level-up and the skill 101 level-up; the
		// last tap then finds the button off.
		string run = game.Play(GameRun.With(GameRun.ToHome, Star, "wait 2", "tap " + Artist + "center/talent/btn_up", "wait 2", "show",
			"tap " + Talent + "top/talentinfo/btn_upgrade", "wait 2", "tap " + Talent + "skills/101/btn_upgrade", "wait 2", "show",
			"tap " + Talent + "top/talentinfo/btn_upgrade"));
		// The props view is opened once, so this slice holds its first show, with the talent at
		// level 0.
		string before = After(run, "tapped " + Artist + "center/talent/btn_up");
		Assert.Contains("top/talentinfo/txt_level: 等级0", before);
		Assert.Contains("skills/101/txt_name: 磁铁持续8秒", before);
		// Starts at the skill tap, after both level-ups: the skill lasts a second longer and the
		// gold is 0.
		string after = After(run, "tapped " + Talent + "skills/101/btn_upgrade");
		Assert.Contains("top/talentinfo/txt_level: 等级1", after);
		Assert.Contains("top/talentinfo/txt_desc: 变身持续9秒", after);
		Assert.Contains("top/talentinfo/btn_upgrade/txt_price: 1000", after);
		Assert.Contains("skills/101/txt_name: 磁铁持续9秒", after);
		Assert.Contains("ViewTalentProps/" + Coins + "0", after);
		Assert.Equal(2, Count(run, "userHeroSkillLvUp.do"));
		// With no gold left the next level (1000) can't be paid: the button is off.
		Assert.EndsWith("no button at " + Talent + "top/talentinfo/btn_upgrade\n", run);
	}

	[Fact]
	public void CompanyIsNamedOnTheFirstVisitAndPaysItsHourlyIncome()
	{
		using GameRun game = Player(7);
		const string Reward = "tap ViewRoot/ViewCompanyHome/content/btn_reward/img";
		// The first reward tap comes before any income and prints "no button"; the clock stub then
		// moves the server one hour on, and the button offers the reward.
		string run = game.Play(GameRun.With(GameRun.ToHome, GuidedCompany, "wait 3", "show", "type " + NameBox + "input_name 星光", "tap " + NameBox + "btn_confirm",
			"wait 3", "show", Reward, "stub /stub/clock?hours=1", "wait 6", "show", Reward, "wait 3", "show"));
		Assert.Contains("ViewNameBox/content/title/value: 经纪公司起名", run);
		Assert.Contains("ViewCompanyHome/content/bottom/txt_companyname: 未注册经纪公司", run);
		string named = After(run, "tapped " + NameBox + "btn_confirm");
		Assert.Contains("ViewCompanyHome/content/bottom/txt_companyname: 星光经济公司", named);
		Assert.Contains("no button at " + Reward.Substring(4), named);
		Assert.Contains("ViewCompanyHome/content/btn_reward/Text: 领取奖励", named);
		// Only the second reward tap succeeds: 100 gold arrives and the button counts down again
		// from 59.
		string taken = After(run, "tapped " + Reward.Substring(4));
		Assert.Contains("ViewAward/content/style_single/value: 金币 X100", taken);
		Assert.Contains("ViewCompanyHome/" + Coins + "100", taken);
		Assert.Contains("ViewCompanyHome/content/btn_reward/Text: 59:", taken);
	}

	[Fact]
	public void AdministrationUpgradesTheCompanyAndRenamesIt()
	{
		using GameRun game = Player(7, 1000, 2000, 1010, 10, 201, 1);
		// The seeds meet each level-1 condition: 2000 gold for the 2000 cost, id 201 as the second
		// artist for 2/2 and id 1010 at 10 for 10/10.
		string run = game.Play(Then(Then(GameRun.ToHome, NamedCompany("星光")), "tap ViewRoot/ViewCompanyHome/content/mask_admin/_btn", "wait 2", "show",
			CompanyUpgrade, "wait 2", "show", "tap " + Admin + "company/btn_changName", "wait 1", "type " + NameBox + "input_name 银河",
			"tap " + NameBox + "btn_confirm", "wait 2", "show", "tap " + Admin + "company/popularity/btn_ask", "tap " + Admin + "exit", "wait 1", "show",
			"tap " + Admin + "explain_popularity", "tap " + Admin + "exit", "wait 1", "show"));
		string open = After(run, "tapped ViewRoot/ViewCompanyHome/content/mask_admin/_btn");
		Assert.Contains("company/level/txt_val: 1级", open);
		Assert.Contains("condition/conditions/item_1/txt_content: 2/2", open);
		Assert.Contains("condition/conditions/item_2/txt_content: 10/10", open);
		Assert.Contains("bottom/upgrade/costs/c0/txt_num: 2000", open);
		// The upgrade spends all 2000 gold and raises the artist condition to three, read as 2/3.
		string upgraded = After(run, "tapped " + CompanyUpgrade.Substring(4));
		Assert.Contains("company/level/txt_val: 2级", upgraded);
		Assert.Contains("company/perprofit/txt_val: 200金币", upgraded);
		Assert.Contains("condition/conditions/item_1/txt_content: 2/3", upgraded);
		Assert.Contains("ViewCompany_Administration/" + Coins + "0", upgraded);
		Assert.Contains("ViewCompany_Administration/content/company/txt_name: 银河", After(run, "tapped " + NameBox + "btn_confirm"));
		// An open explanation holds the view until it is tapped away; then exit leaves.
		Assert.Contains("\nViewCompany_Administration\n", After(run, "tapped " + Admin + "company/popularity/btn_ask"));
		Assert.Contains("tapped " + Admin + "explain_popularity", run);
		Assert.DoesNotContain("\nViewCompany_Administration\n", After(run, "tapped " + Admin + "explain_popularity"));
	}

	[Fact]
	public void CompanyUpgradeWaitsForArtistsThenPopularityThenGold()
	{
		using GameRun game = Player(7, 1000, 1999);
		// The same steps open administration and press upgrade in each run; only the stubs made
		// between runs differ.
		string[] upgrade = { "tap ViewRoot/ViewCompanyHome/content/mask_admin/_btn", "wait 2", CompanyUpgrade, "wait 2", "show" };
		// With one artist the artist check refuses first, though the 1999 gold is also short.
		string artists = game.Play(Then(Then(GameRun.ToHome, NamedCompany("星光")), upgrade));
		Assert.Contains("ViewMsg/content/msg: 当前艺人数量不足", After(artists, "tapped " + CompanyUpgrade.Substring(4)));

		game.Stub("/stub/prop?id=201&count=1");
		// Later runs enter by Company, since the company is already named; with id 201 adding a
		// second artist, popularity refuses next.
		string popularity = game.Play(Then(Then(GameRun.ToHome, Company, "wait 3"), upgrade));
		Assert.Contains("知名度不足", After(popularity, "tapped " + CompanyUpgrade.Substring(4)));

		// With id 1010 at 10 only the gold is left short, 1999 against the 2000 cost.
		game.Stub("/stub/prop?id=1010&count=10");
		string gold = game.Play(Then(Then(GameRun.ToHome, Company, "wait 3"), upgrade));
		string refused = After(gold, "tapped " + CompanyUpgrade.Substring(4));
		Assert.Contains("金币不足", refused);
		Assert.Contains("company/level/txt_val: 1级", refused);
		// No run makes the upgrade call: every refusal happens before the request.
		Assert.DoesNotContain("upPlayerCompanyLevel.do", artists + popularity + gold);
	}

	[Fact]
	public void ArtistIsSentOnAMissionAndItsRewardTaken()
	{
		using GameRun game = Player(7, 201, 1);
		// Then the new 商业演出 (the last in the list) with both artists: 40 acting against its 20.
		string run = game.Play(Then(Then(GameRun.ToHome, NamedCompany("星光")), "tap ViewRoot/ViewCompanyHome/content/mask_stroke/_btn", "wait 2", "show",
			"tap " + Stroke + "missions/mission_0/btn_get_0", "wait 1", FirstArtist, "wait 1", "show", Start, "wait 2", "show",
			"stub /stub/clock?hours=0.1", "wait 6", "show", "tap " + Stroke + "missions/mission_0/btn_reward_0", "wait 3", "show",
			"tap ViewRoot/ViewAward/content/btn_get", "wait 1", "tap " + Stroke + "missions/mission_2/btn_get_2", "wait 1", FirstArtist,
			"tap " + Singing + "stage/Scroll View/Viewport/Content/item(Clone)/content/hero", "wait 1", "show", Start, "wait 2",
			"stub /stub/clock?hours=0.1", "wait 6", "tap " + Stroke + "missions/mission_2/btn_reward_2", "wait 3", "show"));
		Assert.Contains("ViewCompany_Stroke/content/missions/mission_0/missionbg_level_1/txt_name: 商业演出", run);
		// Ends where the first award is closed, so these slices cover only mission 0 with one
		// artist.
		string first = run.Substring(0, run.IndexOf("tapped ViewRoot/ViewAward"));
		string chosen = After(first, "tapped " + FirstArtist.Substring(4));
		Assert.Contains("ViewArtistSinging/content/profit/cost/time(Clone)/txt_val: 需要：2挑战券", chosen);
		Assert.Contains("ViewArtistSinging/content/choosed/txt_condition: 演技达到:20/20", chosen);
		// Runs on past the clock stub, so it holds the mission in progress, one place taken and 18
		// coupons, then the reward label.
		string started = After(first, "tapped " + Start.Substring(4));
		Assert.Contains("ViewCompany_Stroke/content/missions/mission_0/btn_reward_0/Text: 进行中", started);
		Assert.Contains("ViewCompany_Stroke/content/bottom/txt_tip: 可同时进行的任务数:1/1", started);
		Assert.Contains("ViewCompany_Stroke/" + Coupons + "18", started);
		Assert.Contains("ViewCompany_Stroke/content/missions/mission_0/btn_reward_0/Text: 领奖", started);
		// Taking the reward pays 300 gold and frees the place, read as 0/1.
		string taken = After(run, "tapped " + Stroke + "missions/mission_0/btn_reward_0");
		Assert.Contains("ViewAward/content/style_single/value: 金币 X300", taken);
		Assert.Contains("ViewCompany_Stroke/content/bottom/txt_tip: 可同时进行的任务数:0/1", taken);
		// Twice the need: the view promises 4× for sure, and the reward is 4 × 300.
		Assert.Contains("ViewArtistSinging/content/profit/txt_title: 奖励内容(保底2倍奖励)\n4倍奖励概率100%", After(run, "tapped " + Singing + "stage"));
		Assert.Contains("ViewAward/content/style_single/value: 金币 X1200", After(run, "tapped " + Stroke + "missions/mission_2/btn_reward_2"));
	}

	[Fact]
	public void MissionStartNeedsEnoughArtistsCouponsAndAFreePlace()
	{
		using GameRun game = Player(7);
		// One coupon, counted from now (so none grows back during the run).
		game.Prefs("coupon", 1);
		game.Prefs("UpCouponTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString());
		string[] toStroke = Then(GameRun.ToHome, NamedCompany("星光"));
		string run = game.Play(Then(toStroke, "tap ViewRoot/ViewCompanyHome/content/mask_stroke/_btn", "wait 2",
			"tap " + Stroke + "missions/mission_2/btn_get_2", "wait 1", FirstArtist, "wait 1", Start, "wait 1", "show",
			"tap ViewRoot/ViewCurrencyTips/content/currency/btn_exit", "tap " + Singing + "btns/btn_back", "wait 2",
			"tap " + Stroke + "missions/mission_0/btn_get_0", "wait 1", FirstArtist, "wait 1", Start, "wait 1", "show"));
		// Cut from the first start tap to closing the tip, so the shortfall of artists comes from
		// mission 2's attempt alone.
		string fewArtists = run.Substring(run.IndexOf("tapped " + Singing + "btns/btn_start"));
		Assert.Contains("ViewCurrencyTips/content/currency/txt_content: 至少需要2名艺人参与", fewArtists.Substring(0, fewArtists.IndexOf("tapped ViewRoot/ViewCurrencyTips")));
		// One artist is enough for mission 0, but the single coupon is not enough for it.
		Assert.Contains("ViewMsg/content/msg: 挑战券不足", After(run, "tapped " + Stroke + "missions/mission_0"));
		Assert.DoesNotContain("startCompanyMission.do", run);

		// Prefs rewrites the saved file between runs, so the next run starts with 20 coupons.
		game.Prefs("coupon", 20);
		string full = game.Play(Then(GameRun.ToHome, Company, "wait 3", "tap ViewRoot/ViewCompanyHome/content/mask_stroke/_btn", "wait 2",
			"tap " + Stroke + "missions/mission_0/btn_get_0", "wait 1", FirstArtist, "wait 1", Start, "wait 2",
			"tap " + Stroke + "missions/mission_1/btn_get_1", "wait 1", "show"));
		// Only mission 0 starts; trying mission 1 while it runs hits the limit of one mission at a
		// time.
		Assert.Equal(1, Count(full, "startCompanyMission.do"));
		Assert.Contains("ViewMsg/content/msg: 已达到同时可进行任务上限！", After(full, "tapped " + Stroke + "missions/mission_1"));
	}
}
