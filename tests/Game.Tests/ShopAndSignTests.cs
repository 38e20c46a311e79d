using static GameRun;
using Xunit;

/// <summary>
/// Daily sign-in, the online-time reward, the shop and payment for money, as play/ runs them; then
/// the rules they rest on: sign days and their costs, the daily pop-up, owned heroes, shortfalls, unpaid orders.
/// </summary>
public class ShopAndSignTests
{
	const string Sign = "tap ViewRoot/ViewHome/left/container2/btn_sign";
	const string Receive = "tap ViewRoot/ViewSign/content/btn_receive";
	const string AwardOk = "tap ViewRoot/ViewAward/content/btn_get";
	const string MsgOk = "tap ViewRoot/ViewMsg/content/btn_confirm";
	const string Day = "ViewRoot/ViewSign/content/Scroll View/Viewport/Content/page/day_";
	const string Shop = "tap ViewRoot/ViewHome/currency/content/coin";
	const string FirstItem = "ViewRoot/ViewShop/content/Scroll View/Viewport/Content/item/";
	const string Coins = "currency/content/coin/label: ";
	const string Diamonds = "currency/content/diamond/label: ";

	/// <summary>A new player who has passed the first levels (the shop opens after level 2), with these props.</summary>
	static GameRun Player(int passes, params int[] idCount) => GameRun.Player(passes, 3, idCount);


	/// <summary>The text printed from the last line that starts with this up to the next tap.</summary>
	static string Until(string output, string line)
	{
		string from = After(output, line);
		int next = from.IndexOf("tapped ", 1);
		return next < 0 ? from : from.Substring(0, next);
	}

	[Fact]
	public void SignInGivesTodaysRewardOnce()
	{
		using GameRun game = new GameRun();
		string run = game.Play(GameRun.With(GameRun.ToHome, Sign, "wait 2", Receive, "wait 2", "show", AwardOk, "wait 1", "show", Receive));
		string taken = After(run, "tapped ViewRoot/ViewSign/content/btn_receive");
		Assert.Contains("ViewAward/content/style_single/value: 金币 X200", taken);
		Assert.Contains("ViewHome/" + Coins + "200", taken);
		Assert.Contains("ViewSign/content/txt_signTip: 已累计签到1天", After(run, "tapped ViewRoot/ViewAward"));
		Assert.EndsWith("no button at ViewRoot/ViewSign/content/btn_receive\n", run);
	}

	[Fact]
	public void OnlineRewardIsGivenWhenItsTimeIsReached()
	{
		using GameRun game = new GameRun();
		const string Reward = "tap ViewRoot/ViewHome/left/container2/btn_reward";
		string run = game.Play(GameRun.With(GameRun.ToHome, Reward, "wait 1", "show", MsgOk,
			"stub /stub/clock?hours=0.1", "wait 6", "show", Reward, "wait 2", "show", AwardOk, Reward, "wait 1", "show"));
		Assert.Contains("ViewMsg/content/msg: 当前礼包领取时间未到", After(run, "tapped ViewRoot/ViewHome/left/container2/btn_reward"));
		string early = run.Substring(0, run.IndexOf("tapped ViewRoot/ViewMsg"));
		Assert.Contains("ViewMsg/content/msg: 当前礼包领取时间未到", early);
		Assert.Contains("ViewHome/" + Coins + "0", early);
		string ready = After(run, "tapped ViewRoot/ViewMsg");
		Assert.Contains("ViewHome/left/container2/btn_reward/time: 领取", ready);
		string taken = ready.Substring(ready.IndexOf("tapped ViewRoot/ViewHome/left/container2/btn_reward"));
		Assert.Contains("ViewAward/content/style_single/value: 金币 X200", taken);
		Assert.Contains("ViewHome/" + Coins + "200", taken);
		// The next one (15 minutes) is ten minutes on, so the same click again is too early.
		Assert.Contains("ViewHome/left/container2/btn_reward/time: 09:5", taken);
		Assert.Equal(1, Count(run, "takeOnlineRewards.do"));
	}

	[Fact]
	public void MoneyItemIsOrderedButDeliveredOnlyOnceTheOrderIsPaid()
	{
		using GameRun game = Player(2);
		string run = game.Play(GameRun.With(GameRun.ToHome, Shop, "wait 2", "tap ViewRoot/ViewShop/content/tabs/tab_3", "wait 1",
			"tap " + FirstItem + "propInfo/btn_buy", "wait 12", "show", "stub /stub/pay", "wait 8", "show"));
		string ordered = After(run, "tapped " + FirstItem);
		string unpaid = ordered.Substring(0, ordered.IndexOf("Deliver BDC"));
		// The game's own branch off Android reports the payment done; the order check finds it unpaid and drops it.
		Assert.Contains("createOrder.do", run);
		Assert.Contains("JsonRequestResp: {\"result\":1,\"notifyId\":\"order-", unpaid);
		Assert.DoesNotContain("ViewAward", unpaid);
		Assert.DoesNotContain("订单验证超时", unpaid);
		Assert.Contains("ViewShop/" + Coins + "0", unpaid);
		// Paid: the push comes with the next keep-alive; the shop's callback reloads the buy counts, then the goods.
		string paid = ordered.Substring(ordered.IndexOf("Deliver BDC True"));
		Assert.Contains("getPaypointBuyCounts.do", paid);
		Assert.Contains("ViewAward/content/style_multiple/prop/p0/value: X1\n  ViewAward/content/style_multiple/prop/p1/value: X2000", paid);
		Assert.Contains("ViewShop/" + Coins + "2000", paid);
	}

	[Fact]
	public void PastDaysAreSignedForTheirCostAndChestsOpenAtTheirDayCount()
	{
		using GameRun game = Player(0, 1000, 1000);
		game.Stub("/stub/clock?hours=48");
		string run = game.Play(GameRun.With(GameRun.ToHome, Sign, "wait 2",
			"tap ViewRoot/ViewSign/content/chests/chest_0", "tap " + Day + "3/bg_btn", "tap " + Day + "2/bg_btn",
			"tap " + Day + "0/bg_btn", "wait 1", "show", MsgOk, "wait 2", "show", AwardOk, "wait 1",
			Receive, "wait 2", AwardOk, "wait 1",
			"tap " + Day + "1/bg_btn", "wait 1", MsgOk, "wait 2", AwardOk, "wait 1", "show",
			"tap ViewRoot/ViewSign/content/chests/chest_0", "wait 2", "show", AwardOk, "wait 1", "show"));
		// Day 3: no chest before three days are signed; no make-up for today or a day to come.
		Assert.Contains("no button at ViewRoot/ViewSign/content/chests/chest_0", run);
		Assert.Contains("no button at " + Day + "3/bg_btn", run);
		Assert.Contains("no button at " + Day + "2/bg_btn", run);
		Assert.Contains("ViewMsg/content/msg: 花费500金币补签？", run);
		string first = run.Substring(run.IndexOf("tapped ViewRoot/ViewMsg"));
		first = first.Substring(0, first.IndexOf("tapped ViewRoot/ViewAward"));
		Assert.Contains("ViewAward/content/style_single/value: 金币 X200", first);
		Assert.Contains("ViewHome/" + Coins + "700", first);
		// 1000 - 500 + 200 (day 1) + 600 (today) - 500 (day 2, two coupons) = 800; the 3-day chest then gives 10 diamonds.
		string chest = After(run, "tapped ViewRoot/ViewSign/content/chests/chest_0");
		string beforeChest = run.Substring(0, run.Length - chest.Length);
		beforeChest = beforeChest.Substring(beforeChest.LastIndexOf("tapped ViewRoot/ViewAward"));
		Assert.Contains("ViewSign/content/txt_signTip: 已累计签到3天", beforeChest);
		Assert.Contains("ViewHome/" + Coins + "800", beforeChest);
		Assert.Contains("ViewAward/content/style_single/value: 钻石 X10", chest);
		Assert.Contains("ViewHome/" + Diamonds + "10", chest);
		Assert.Equal(0, Count(run, "resultCode: 2000"));
	}

	[Fact]
	public void SignInPopsUpByItselfOncePerDay()
	{
		// Past level 6 the gifts and the sign-in pop up at home; the hero gift comes over the sign-in, Escape closes it.
		using GameRun game = Player(6);
		string[] home = GameRun.With(GameRun.ToHome, "key Escape", "wait 1", "show");
		string first = game.Play(home);
		Assert.Contains("adIntervalShow() Call", first);
		Assert.StartsWith("ViewWidget\nViewSign\n", After(first, "ViewWidget\n"));
		string again = game.Play(home);
		Assert.DoesNotContain("OpenAnima:ViewSign", again);
		Assert.StartsWith("ViewWidget\nViewHome\n", After(again, "ViewWidget\n"));
		game.Stub("/stub/clock?hours=24");
		string nextDay = game.Play(home);
		Assert.StartsWith("ViewWidget\nViewSign\n", After(nextDay, "ViewWidget\n"));
	}

	[Fact]
	public void OwnedHeroIsListedLastAndItsPackNoLonger()
	{
		using GameRun game = Player(2, 1001, 700);
		string[] roles = GameRun.With(GameRun.ToHome, Shop, "wait 2", "tap ViewRoot/ViewShop/content/tabs/tab_1", "wait 1", "show");
		// The list still shows him right after the buy; a second buy is refused and costs nothing.
		string buy = game.Play(GameRun.With(roles, "tap " + FirstItem + "heroInfo/btn_buy", "wait 2", "show", AwardOk, "wait 1",
			"tap " + FirstItem + "heroInfo/btn_buy", "wait 2", "show"));
		Assert.Contains("item/heroInfo/txt_name: 签约罗志祥", buy);
		string bought = After(buy.Substring(0, buy.IndexOf("tapped ViewRoot/ViewAward")), "tapped " + FirstItem);
		Assert.Contains("ViewAward/content/style_single/value: ", bought);
		Assert.Contains("ViewShop/" + Diamonds + "400", bought);
		string again = After(buy, "tapped " + FirstItem);
		Assert.Contains("ViewMsg/content/msg: 已拥有该艺人", again);
		Assert.Contains("ViewShop/" + Diamonds + "400", again);
		string next = game.Play(GameRun.With(roles, "tap ViewRoot/ViewShop/content/tabs/tab_3", "wait 1", "show"));
		Assert.Contains("ViewShop/" + Diamonds + "400", next);
		string roleTab = Until(next, "tapped ViewRoot/ViewShop/content/tabs/tab_1");
		Assert.Contains("item/heroInfo/txt_name: 签约孙红雷", roleTab);
		Assert.EndsWith("txt_name: 签约罗志祥", roleTab.Substring(0, roleTab.IndexOf("\n  ViewShop/currency")));
		string gifts = After(next, "tapped ViewRoot/ViewShop/content/tabs/tab_3");
		Assert.Contains("item/propInfo/txt_name: 黄磊礼包", gifts);
		Assert.DoesNotContain("罗志祥礼包", gifts);
	}

	[Fact]
	public void ShopTabsListTheirItemsAndDiamondsBuyGold()
	{
		using GameRun game = Player(2, 1001, 100);
		game.Stub("/stub/clock?hours=24");
		// Gold short for a make-up sign: 1000 gold for 10 diamonds, bought at once; diamonds short on the server: the tip.
		string run = game.Play(GameRun.With(GameRun.ToHome, "tap ViewRoot/ViewHome/left/btn_windmil", "wait 1", Sign, "wait 2",
			"tap " + Day + "0/bg_btn", "wait 1", "show",
			MsgOk, "wait 2", "show", AwardOk, "wait 1", "key Escape", "wait 1",
			Shop, "wait 2", "show", "tap ViewRoot/ViewShop/content/tabs/tab_3", "wait 1", "show", "tap ViewRoot/ViewShop/content/tabs/tab_2", "wait 1",
			"stub /stub/prop?id=1001&count=5", "tap " + FirstItem + "propInfo/btn_buy", "wait 2", "show"));
		Assert.Contains("\nViewShop\n  ViewShop/content/Scroll View/Viewport/Content/item/propInfo/btn_buy/txt_price: 10购买\n"
			+ "  ViewShop/content/Scroll View/Viewport/Content/item/propInfo/txt_name: 1000金币", run);
		string gifts = Until(run, "tapped ViewRoot/ViewShop/content/tabs/tab_3");
		Assert.Contains("item/propInfo/txt_name: 罗志祥礼包", gifts);
		Assert.DoesNotContain("1000金币", gifts);
		Assert.Contains("ViewMsg/content/msg: 金币不足，是否花费10钻石购买1000金币?", run);
		string gold = After(run, "tapped ViewRoot/ViewMsg");
		Assert.Contains("ViewAward/content/style_single/value: 金币 X1000", gold);
		Assert.Contains(Diamonds + "90", gold);
		string tip = After(run, "tapped " + FirstItem);
		Assert.Contains("resultCode: 10002", tip);
		Assert.Contains("ViewCurrencyTips/content/currency/txt_content: 钻石不足\n是否获取钻石?", tip);
		// Diamonds short as the game knows them (a hero for 300, with 5): the first pack that covers the 295 is offered.
		string shortRun = game.Play(GameRun.With(GameRun.ToHome, Shop, "wait 2", "tap ViewRoot/ViewShop/content/tabs/tab_1", "wait 1",
			"tap " + FirstItem + "heroInfo/btn_buy", "wait 1", "show"));
		Assert.Contains("ViewMsg/content/msg: 钻石不足，是否花费30元购买300钻石?", shortRun);
		Assert.DoesNotContain("buyItem.do", shortRun);
	}

	static int Count(string text, string part)
	{
		int n = 0;
		for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1)) n++;
		return n;
	}
}
