/*
 * Drives the game through scripted command lists (taps, waits, key presses, typed text, clicks and
 * "show" dumps) and checks the printed output for view labels, request names, and the "tapped" and
 * "no button at" lines. Player brings a fresh game to the home screen and saves switches before
 * any test plays. Stub calls set the prop counts, VIP score, payment or clock that the next Play
 * reads. Several tests replay one shared opening sequence under different stubs and compare the
 * outputs. DiamondsWon totals the diamonds shown by reward pop-ups so that a final balance can be
 * checked against it.
 */
using static GameRun;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Gift packs and the remote switches, VIP, the phone-bill monthly, the cards, the lucky draw, the
/// currency bar and challenge tickets, the gift code and the common pop-ups.</summary>
public class RewardsTests
{
	/// <summary>
	/// The windmill button opens the left-side container that holds the VIP and month-card buttons
	/// used below.
	/// </summary>
	const string Windmill = "tap ViewRoot/ViewHome/left/btn_windmil";
	const string Draw = "tap ViewRoot/ViewHome/right/btn_Draw";

	/// <summary>A registered player past the tutorial: the debug tool's switches (all levels open, no guides) are saved;
	/// with the guides also marked done, the home screen offers gift packs.</summary>
	static GameRun Player(bool guidesDone = false)
	{
		// The caller owns this game and disposes it through its using declaration.
		GameRun game = new GameRun();
		// The prefs are written only after this first run to the home screen, so each later Play
		// starts with them already saved.
		game.Play(GameRun.ToHome);
		game.Prefs("unLockAllLv", 1);
		game.Prefs("isGuideOpen", 0);
		// Only the gift-pack test passes true, so only that test sees the home screen offer packs.
		if (guidesDone)
			game.Prefs("localDataGuide", "111111111111");
		return game;
	}


	/// <summary>What play/ answers to a tap command that found its button.</summary>
	static string Tapped(string tap) => "tapped " + tap.Substring("tap ".Length);


	/// <summary>The diamonds that the reward pop-ups after the marker showed: a single reward by its name, a multiple one by
	/// pairing the granted prop ids (logged in order) with the shown counts.</summary>
	static int DiamondsWon(string output)
	{
		// Diamonds are summed over every pop-up block, not just the last one.
		int won = 0;
		// Each "\nCount:" marker starts one pop-up's block, and Skip(1) drops the text before the
		// first marker. For example, a block with propId:1001 and propId:1000 and values X10 and
		// X500 pairs them in order and adds 10.
		foreach (string block in output.Split("\nCount:").Skip(1))
		{
			// Multiline makes ^ match at every line start, so only lines that begin with propId
			// are taken, in logged order.
			int[] ids = Regex.Matches(block, @"^propId:(\d+)", RegexOptions.Multiline).Select(m => int.Parse(m.Groups[1].Value)).ToArray();
			Match single = Regex.Match(block, @"style_single/value: (\S+) X(\d+)");
			// A single reward names its prop, so it is counted by that name, and continue skips
			// the id pairing.
			if (single.Success)
			{
				won += single.Groups[1].Value == "钻石" ? int.Parse(single.Groups[2].Value) : 0;
				continue;
			}
			// Take(ids.Length) keeps the counts from outnumbering the ids, and the loop runs over
			// counts, so fewer counts than ids never indexes past either array.
			int[] counts = Regex.Matches(block, @"style_multiple/prop/p\d/value: X(\d+)").Select(m => int.Parse(m.Groups[1].Value)).Take(ids.Length).ToArray();
			for (int i = 0; i < counts.Length; i++)
				won += ids[i] == 1001 ? counts[i] : 0;
		}
		return won;
	}

	[Fact]
	public void FirstEntryOffersTheHeroPackAndAPackBuysThroughTheShopUnpaid()
	{
		using GameRun game = Player(guidesDone: true);
		// The growup tap is expected to find no button, which shows that the hero pack is the only
		// panel offered on entry.
		string o = game.Play(Home("show", "tap ViewRoot/ViewGift/content/gift_growup/btn_reward",
			"tap ViewRoot/ViewGift/content/gift_linzhiling/btn_reward", "wait 2",
			"tap ViewRoot/ViewDraw/content/bottom/res/btn_getRes", "wait 2", "show",
			"tap ViewRoot/ViewGift/content/gift_diamond/btn_reward", "wait 5", "show",
			"tap ViewRoot/ViewGift/content/gift_diamond/btn_exit", "wait 1", "key Escape", "wait 1",
			"tap ViewRoot/ViewHome/right/btn_hxzh", "wait 2", "show", "tap ViewRoot/ViewHome/right/btn_jxsj", "wait 2", "show"));
		// One panel: the hero 206 pack, whose button opens the draw.
		Assert.Contains("\nViewGift\n", o);
		Assert.Contains("no button at ViewRoot/ViewGift/content/gift_growup/btn_reward", o);
		Assert.Contains("\nViewDraw\n", o);
		// The switches keep the white build: the pack's button reads "buy".
		Assert.Contains("ViewGift/content/gift_diamond/btn_reward/Text: 购买", o);
		// The cut at the exit tap keeps later views out of the checks on the unpaid purchase.
		string buy = After(o, "tapped ViewRoot/ViewGift/content/gift_diamond/btn_reward").Split("gift_diamond/btn_exit")[0];
		Assert.Contains("buy:205", o);
		Assert.Contains("createOrder.do", o);
		// Unpaid: the pack stays open and nothing is given.
		Assert.Contains("\nViewGift\n", buy);
		// The diamond balance stays 0 because the order is created but never paid.
		Assert.Contains("diamond/label: 0", buy);
		Assert.DoesNotContain("ViewAward", buy);
		// The home screen's two gift buttons open their packs.
		Assert.Contains("ViewGift/content/gift_hongxing/txt_price", After(o, "tapped ViewRoot/ViewHome/right/btn_hxzh"));
		Assert.Contains("ViewGift/content/gift_jxsj/txt_price", After(o, "tapped ViewRoot/ViewHome/right/btn_jxsj"));
	}

	[Fact]
	public void VipScreenShowsTheLevelAndClaimsItsReward()
	{
		using GameRun game = Player();
		// This opening is reused by all three Plays, each after a different VIP score stub.
		string[] open = Home(Windmill, "wait 1", "tap ViewRoot/ViewHome/left/container1/btn_vip", "wait 2", "show");
		game.Stub("/stub/vip?score=499");
		string o = game.Play(GameRun.With(open, "tap ViewRoot/ViewVIP/content/tabs/Viewport/Content/tab(Clone)/check", "wait 1",
			"tap ViewRoot/ViewVIP/content/reward/btn_reward", "show"));
		Assert.Contains("txt_level: VIP1", o);
		Assert.Contains("txt_val: 499/500", o);
		Assert.Contains("desc/txt_title: 升级到VIP2后获得以下特权", o);
		// At 499 of 500 no level has an unclaimed reward, so the claim button is absent.
		Assert.Contains("no button at ViewRoot/ViewVIP/content/reward/btn_reward", o);
		game.Stub("/stub/vip?score=500");
		// The second tap on the reward button after the pop-up is expected to find nothing,
		// because the reward can be claimed only once.
		o = game.Play(GameRun.With(open, "tap ViewRoot/ViewVIP/content/reward/btn_reward", "wait 2", "show",
			"tap ViewRoot/ViewAward/content/btn_get", "wait 2", "tap ViewRoot/ViewVIP/content/reward/btn_reward", "show"));
		Assert.Contains("ViewVIP/content/top/txt_level: VIP2", o);
		Assert.Contains("ViewVIP/content/top/proccess_bg/txt_val: 500/2000", o);
		Assert.Contains("ViewVIP/content/top/next_level: VIP3", o);
		// The first reached level with its reward unclaimed is selected: VIP1.
		Assert.Contains("ViewVIP/content/desc/txt_content: VIP1特权", o);
		Assert.Contains("ViewAward/content/style_multiple/prop/p0/value: X20", o);
		Assert.Contains("ViewAward/content/style_multiple/prop/p1/value: X1000", o);
		Assert.Contains("no button at ViewRoot/ViewVIP/content/reward/btn_reward", o);
		// The text after the missing button holds the balance after the claim: the 1000 coins and
		// 20 diamonds from the pop-up, starting from zero.
		string last = After(o, "no button at ViewRoot/ViewVIP/content/reward/btn_reward");
		Assert.Contains("ViewVIP/currency/content/coin/label: 1000", last);
		Assert.Contains("ViewVIP/currency/content/diamond/label: 20", last);
		game.Stub("/stub/vip?score=2000");
		// At 2000 points the top level is reached, so the progress bar is full and no next level
		// is named.
		o = game.Play(open);
		Assert.Contains("txt_level: VIP3", o);
		Assert.Contains("txt_val: 2000/2000", o);
		Assert.Contains("next_level: 已满级", o);
	}

	[Fact]
	public void WeekCardIsBoughtThenItsRewardIsClaimedOnceADay()
	{
		using GameRun game = Player();
		// The same opening serves the unpaid, paid and next-day runs.
		string[] open = Home(Windmill, "wait 1", "tap ViewRoot/ViewHome/left/container2/btn_monthCard", "wait 2");
		string o = game.Play(GameRun.With(open, "tap ViewRoot/ViewMonthCard/content/weekCard/btn_buy", "wait 5", "show"));
		Assert.Contains("buy:601", o);
		Assert.Contains("createOrder.do", o);
		// Without payment the card shows no remaining-days text.
		Assert.DoesNotContain("剩余", o);

		// Once payment is stubbed, the card reads seven days left and its daily diamonds can be
		// claimed.
		game.Stub("/stub/pay");
		o = game.Play(GameRun.With(open, "show", "tap ViewRoot/ViewMonthCard/content/weekCard/btn_reward", "wait 2", "show",
			"tap ViewRoot/ViewAward/content/btn_get", "wait 2", "show"));
		Assert.Contains("ViewMonthCard/content/weekCard/txt_leftTime: 剩余7天", o);
		Assert.Contains("ViewAward/content/style_single/value: 钻石 X10", o);
		Assert.Contains("ViewMonthCard/content/weekCard/btn_reward/Text: 已领取", After(o, "tapped ViewRoot/ViewAward/content/btn_get"));

		// After 24 hours the count drops to six and the claim button reads as claimable again.
		game.Stub("/stub/clock?hours=24");
		o = game.Play(GameRun.With(open, "show"));
		Assert.Contains("ViewMonthCard/content/weekCard/txt_leftTime: 剩余6天", o);
		Assert.Contains("ViewMonthCard/content/weekCard/btn_reward/Text: 领取", o);
	}

	/// <summary>One draw: the tap, the spin, the reward pop-up shown and confirmed.</summary>
	static string[] DrawOnce(string button) => new[] { "tap ViewRoot/ViewDraw/content/bottom/" + button, "wait 12", "show", "tap ViewRoot/ViewAward/content/btn_get", "wait 1" };

	[Fact]
	public void DrawsCostWhatTheConfigSays()
	{
		using GameRun game = Player();
		// The stubbed balances drive the cost checks: 10 draw cards and 100 diamonds.
		game.Stub("/stub/prop?id=1001&count=100");
		game.Stub("/stub/prop?id=1013&count=10");
		// On each tab, the free draw and then draw1 and draw2 use up the stock. For cards that is
		// 10 − 1 − 9 = 0, so the fourth card draw gets the shortage message, which is closed
		// before the gold tab opens.
		string o = game.Play(Home(new[] { Draw, "wait 2", "tap ViewRoot/ViewDraw/content/tabs/tab_card", "wait 2" }
			.Concat(DrawOnce("cardDraw/btn_draw1")).Concat(DrawOnce("cardDraw/btn_draw1")).Concat(DrawOnce("cardDraw/btn_draw2"))
			.Concat(new[] { "show", "tap ViewRoot/ViewDraw/content/bottom/cardDraw/btn_draw1", "wait 1", "tap ViewRoot/ViewMsg/content/btn_close",
				"wait 1", "tap ViewRoot/ViewDraw/content/tabs/tab_gold", "wait 2", "show" })
			.Concat(DrawOnce("goldDraw/btn_draw1")).Concat(DrawOnce("goldDraw/btn_draw1")).Concat(DrawOnce("goldDraw/btn_draw2"))
			.Append("show").ToArray()));
		Assert.Contains("cardDraw/btn_draw2/up/txt_cost: 消耗9张夺宝券", o);
		Assert.Contains("goldDraw/btn_draw2/up/txt_cost: 消耗90钻石", o);
		// The card pool holds no draw cards: one free draw, then 1 and 9 cards leave none.
		string cards = After(o, "tapped ViewRoot/ViewDraw/content/tabs/tab_card");
		Assert.Contains("ViewDraw/content/bottom/res/txt_resnum: 0", cards);
		// The shortage shows as a message, not as the currency tips view.
		Assert.Contains("ViewMsg 夺宝券不足", cards);
		Assert.DoesNotContain("ViewCurrencyTips", o);
		// The gold pool: one free draw, then 10 and 90 diamonds; what is left is what the six draws gave.
		string gold = After(o, "tapped ViewRoot/ViewDraw/content/tabs/tab_gold");
		Assert.Contains("ViewDraw/content/bottom/txt_leftime: 免费次数:1/1", gold);
		Assert.Contains("ViewDraw/content/bottom/goldDraw/btn_draw1/up/txt_cost: 免费", gold);
		// After takes the text from the last confirmation, the sixth draw's, so the free count has
		// been used up.
		string after = After(o, "tapped ViewRoot/ViewAward/content/btn_get");
		Assert.Contains("ViewDraw/content/bottom/txt_leftime: 今日免费次数已用完", after);
		Assert.Contains("ViewDraw/content/bottom/goldDraw/btn_draw1/up/txt_cost: 消耗10钻石", after);
		// The gold draws spend 10 + 90 of the 100 diamonds, leaving exactly what the pop-ups
		// granted.
		Assert.Contains("ViewDraw/currency/content/diamond/label: " + DiamondsWon(o) + "\n", after);
	}

	[Fact]
	public void CurrencyBarShowsTheCountsAndLeadsToTheShopAndTheTips()
	{
		using GameRun game = Player();
		game.Stub("/stub/prop?id=1000&count=1234");
		game.Stub("/stub/prop?id=1001&count=56");
		string o = game.Play(Home("show", "tap ViewRoot/ViewHome/left/btn_rank", "wait 2",
			"tap ViewRoot/ViewRank/content/myRank/today/btn_add", "wait 1", "show",
			"tap ViewRoot/ViewCurrencyTips/content/choosePanel_Stronger/btn_toTalentUpgrade", "wait 2", "show",
			"tap ViewRoot/ViewTalentProps/currency/content/coin", "wait 2", "show"));
		Assert.Contains("ViewHome/currency/content/phy/label: 20", o);
		Assert.Contains("ViewHome/currency/content/coin/label: 1234", o);
		Assert.Contains("ViewHome/currency/content/diamond/label: 56", o);
		// The "become stronger" tip leads to the talents; the bar goes with each view, and its coin opens the shop.
		Assert.Contains("\nViewCurrencyTips\n", o);
		Assert.Contains("ViewTalentProps/currency/content/coin/label: 1234", o);
		Assert.Contains("ViewShop/currency/content/coin/label: 1234", After(o, "tapped ViewRoot/ViewTalentProps/currency/content/coin"));
	}

	[Fact]
	public void TicketsComeBackOneEveryFiveMinutesUpToEight()
	{
		using GameRun game = Player();
		// Five tickets plus 0.2 hours (12 minutes) at one ticket per five minutes gives two more,
		// so 7.
		game.Prefs("coupon", 5);
		game.Stub("/stub/clock?hours=0.2");
		Assert.Contains("ViewHome/currency/content/phy/label: 7\n", game.Play(Home("wait 2", "show")));
		// An hour would give twelve, but the refill stops at eight.
		game.Stub("/stub/clock?hours=1");
		Assert.Contains("ViewHome/currency/content/phy/label: 8\n", game.Play(Home("wait 2", "show")));
		// Above eight nothing comes back.
		game.Prefs("coupon", 10);
		game.Stub("/stub/clock?hours=1");
		Assert.Contains("ViewHome/currency/content/phy/label: 10\n", game.Play(Home("wait 2", "show")));
	}

	/// <summary>
	/// Opens the settings from the currency bar, then the gift-code panel.
	/// </summary>
	static readonly string[] Exchange = { "tap ViewRoot/ViewHome/currency/content/btn_setting", "wait 1", "tap ViewRoot/ViewSetting/content/btns/btn_exchange", "wait 1" };
	/// <summary>
	/// Code ends with a space so that the gift code can be appended to make the type command.
	/// </summary>
	const string Code = "type ViewRoot/ViewSetting/content/exchange/Input ", Send = "tap ViewRoot/ViewSetting/content/exchange/btn_exchange";

	[Fact]
	public void GiftCodeGivesItsProps()
	{
		using GameRun game = Player();
		// GIFT1000 is expected to grant 1000 coins, shown in the pop-up and then in the bar.
		string o = game.Play(Home(GameRun.With(Exchange, Code + "GIFT1000", Send, "wait 2", "show")));
		Assert.Contains("exchange.do", o);
		Assert.Contains("ViewAward/content/style_single/value: 金币 X1000", o);
		Assert.Contains("currency/content/coin/label: 1000", After(o, Tapped(Send)));
	}

	[Fact]
	public void EmptyUnknownOrUsedGiftCodeGetsTheFailureMessage()
	{
		using GameRun game = Player();
		string ok = "tap ViewRoot/ViewMsg/content/btn_confirm";
		// The order of attempts is an empty code, an unknown code, a valid code claimed, then the
		// same code again. The exchange panel is reopened between attempts.
		string o = game.Play(Home(GameRun.With(Exchange, Send, "wait 1", "show", ok, "wait 1",
			Code + "NOPE", Send, "wait 2", "show", ok, "wait 1", "tap ViewRoot/ViewSetting/content/btns/btn_exchange", "wait 1",
			Code + "GIFT1000", Send, "wait 2", "tap ViewRoot/ViewAward/content/btn_get", "wait 1",
			"tap ViewRoot/ViewSetting/content/btns/btn_exchange", "wait 1", Code + "GIFT1000", Send, "wait 2", "show")));
		// An empty code is refused before any request.
		Assert.Contains("ViewMsg/content/msg: 请输入兑换码", o);
		// Only the text before the empty-code message is searched, so a later request does not
		// mask a request sent for the empty code.
		Assert.DoesNotContain("exchange.do", o.Substring(0, o.IndexOf("请输入兑换码")));
		Assert.Contains("ViewMsg/content/msg: 兑换码无效\n  ViewMsg/content/title/value: 兑换失败", o);
		// The text after the last logged response covers only the reuse attempt.
		string used = After(o, "JsonRequestResp");
		Assert.Contains("ViewMsg/content/msg: 兑换码已使用", used);
		// The coins stay at 1000, so the reused code grants nothing more.
		Assert.Contains("currency/content/coin/label: 1000\n", used);
	}

	[Fact]
	public void MessageAndRewardPopupsReturnToTheViewBelow()
	{
		using GameRun game = Player();
		string o = game.Play(Home(GameRun.With(Exchange, Send, "wait 1", "tap ViewRoot/ViewMsg/content/btn_confirm", "wait 1", "show",
			Code + "GIFT1000", Send, "wait 2", "tap ViewRoot/ViewAward/content/btn_get", "wait 1", "show")));
		// The settings come back with the code panel still open.
		string back = After(o, "tapped ViewRoot/ViewMsg/content/btn_confirm");
		// The view list after the confirm starts with the settings, so the message closed back
		// onto it.
		Assert.StartsWith("ViewWidget\nViewSetting\n", back.Substring(back.IndexOf("ViewWidget")));
		// The later Send tap finds its button, which shows that the code panel stayed open.
		Assert.Contains(Tapped(Send), back);
		string afterAward = After(o, "tapped ViewRoot/ViewAward/content/btn_get");
		Assert.DoesNotContain("\nViewAward\n", afterAward);
		Assert.Contains("\nViewSetting\n", afterAward);
	}

	[Fact]
	public void TipPopupShowsTheEndlessRewardPreviewAndCloses()
	{
		using GameRun game = GameRun.Player(1, 3);
		// One level cleared with three stars is enough to reach the endless mode's tip button, and
		// the click at 10,10 releases the touch that should close the tip.
		string o = game.Play(Home("tap ViewRoot/ViewHome/bottom/btn_start_game", "wait 3",
			"tap ViewRoot/ViewStationPanel/content/styleClassic/btn_dis", "wait 1", "show", "click 10 10", "show"));
		string tip = After(o, "tapped ViewRoot/ViewStationPanel/content/styleClassic/btn_dis");
		Assert.Contains("ViewTips/content/grid/item/Text: 金币   X0", tip);
		Assert.Contains("ViewTips/content/grid/item(Clone)/Text: 钻石   X0", tip);
		// A touch's release closes it.
		Assert.DoesNotContain("\nViewTips\n", tip.Substring(tip.LastIndexOf("\nViewWidget\n")));
	}
}
