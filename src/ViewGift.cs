/*
 * Shows one of several gift or purchase panels inside a single view. Each panel is a child of
 * content that Init finds by name, and Init wires every panel's exit and reward buttons to shared
 * handlers. Callers use the static Open, OpenWithHeroID or OpenFirstPay. Open and OpenWithHeroID
 * may skip a gift when checkGiftAllHav reports it. Otherwise they show the view through ViewManage
 * and, after a delay, call switchPanel and then switchBlackOrWhite on the static instance.
 * switchPanel stores the chosen type in gifttype, which onClickBtnReward later reads to pick the
 * purchase, and purchases or exit end with Back.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System;
using System.Collections.Generic;

public class ViewGift : View
{
    /// <summary>
    /// Selects which panel switchPanel activates and which purchase onClickBtnReward runs. Revive
    /// has no panel of its own, so switchPanel's default case shows the gift_growup panel for it,
    /// while gifttype stays Revive.
    /// </summary>
    public enum GiftType
    {
        GrowUp,
        Pass,
        Odds,
        Fightting,
        LittleSheep,
        JXSJ,
        HongXing,
        Revive,
        diamond,
        open2,
        ptvip,
        first_pay,
        passBlack,
        shuaiLeiLei,
        huangbo,
        huanglei,
        luozhixiang,
        wangpaiSheep,
        linzhiling,
    }

    /// <summary>
    /// Set by Init and read by every static entry point, so at most one live view is addressed at a
    /// time.
    /// </summary>
    static ViewGift instance;
    /// <summary>
    /// Written only by switchPanel; onClickBtnReward switches on it, so the reward button always
    /// acts on the most recently switched type.
    /// </summary>
    GiftType gifttype;

	Transform trans_growUp;
	Transform trans_pass;
	Transform trans_odds;
	Transform trans_fightting;
	Transform trans_littleSheep;
    Transform trans_jxsj;
    Transform trans_hongxing;
    Transform trans_shuaileilei;
    Transform trans_huangbo;
    Transform trans_huanglei;
    Transform trans_luozhixiang;
    Transform trans_wangpaiSheep;
    Transform trans_linzhiling;
    /// <summary>
    /// The panel currently shown. switchPanel hides it before choosing a new one, and
    /// onClickBtnExit and switchBlackOrWhite act on it.
    /// </summary>
    Transform curTrans;
    Transform trans_diamond;
    Transform trans_open2;
    Transform trans_ptvip;
    Transform trans_first_pay;
    Transform trans_pass_black;

    /// <summary>
    /// Stored by OpenWithHeroID and invoked by onBuyCallBack after a hero purchase. It is static
    /// and is replaced only by the next OpenWithHeroID call with a mapped hero id, so a stale
    /// callback can fire if the same view is reached another way.
    /// </summary>
    static System.Action callBack;

	/// <summary>
	/// Sets instance first so the static openers can reach this view. It then locates each panel
	/// and hooks up its buttons. Buttons are wired once here, so calling Init again would add
	/// duplicate listeners.
	/// </summary>
	public override void Init ()
	{
	    instance = this;

		Init_GrowUp ();
		Init_Pass ();
		Init_Odds ();
		Init_Fightting ();
		Init_LittleSheep ();
        Init_JXSJ();
        Init_HongXing();
        Init_diamond();
        Init_open2();
        Init_PtVip();
        Init_open_first_pay();
        Init_pass_black();
        Init_ShuaiLeiLei();
        Init_HuangBo();
        Init_HuangLei();
        Init_LuoZhiXiang();
        Init_WanPaiSheep();
        Init_LinZhiLing();
	}

	/// <summary>
	/// Shows one slot per prop of the shop item and hides extra slots. For example, with 4 child
	/// slots and an item with 3 props, slots 0–2 get icon, name and "X"+num, and slot 3 is hidden.
	/// If the shop id has no item, the slots are left as authored. Each slot must have children
	/// named icon, txt_name and txt_num.
	/// </summary>
	void FillRewardItems(Transform trans_rewards, int shopId)
	{
		var shopItem = Shop.GetItem (shopId);
		if (shopItem == null) 
		{
			return;
		}

		var imax = trans_rewards.childCount;
		for (var i = 0; i < imax; i++) 
		{
            var trans = trans_rewards.GetChild(i);

            if (i >= shopItem.props.Length)
            {
                trans.gameObject.SetActive(false);
            }
            else 
            {
                trans.gameObject.SetActive(true);

                var prop = shopItem.props [i];
                trans.Find ("icon").GetComponent<Image> ().sprite = GameRes.GetIcon (prop.id);
                trans.Find ("txt_name").GetComponent<Text> ().text = prop.name;
                trans.Find ("txt_num").GetComponent<Text> ().text = "X" + prop.num;
            }
		}
	}

	void Init_GrowUp ()
	{
		trans_growUp = content.Find ("gift_growup");
		trans_growUp.Find ("btn_exit").GetComponent<Button> ().onClick.AddListener (onClickBtnExit);
        trans_growUp.Find("btn_reward").GetComponent<Button>().onClick.AddListener(onClickBtnReward);
		FillRewardItems (trans_growUp.Find ("rewards"), 304);
	}

	void Init_Pass ()
	{
		trans_pass = content.Find ("gift_pass");
		trans_pass.Find ("btn_exit").GetComponent<Button> ().onClick.AddListener (onClickBtnExit);
		trans_pass.Find ("btn_reward").GetComponent<Button> ().onClick.AddListener (onClickBtnReward);
		FillRewardItems (trans_pass.Find ("rewards"), 404);
	}

	void Init_Odds ()
	{
		trans_odds = content.Find ("gift_odds");
		trans_odds.Find ("btn_exit").GetComponent<Button> ().onClick.AddListener (onClickBtnExit);
		trans_odds.Find ("btn_reward").GetComponent<Button> ().onClick.AddListener (onClickBtnReward);
        FillRewardItems(trans_odds.Find("rewards"), 305);
    }

	void Init_Fightting ()
	{
		trans_fightting = content.Find ("gift_fight");
        trans_fightting.Find ("btn_exit").GetComponent<Button> ().onClick.AddListener (onClickBtnExit);
		trans_fightting.Find ("btn_reward").GetComponent<Button> ().onClick.AddListener (onClickBtnReward);
		FillRewardItems (trans_fightting.Find ("rewards"), 405);
	}

	void Init_LittleSheep ()
	{
		trans_littleSheep = content.Find ("gift_littleSheep");
		trans_littleSheep.Find ("btn_exit").GetComponent<Button> ().onClick.AddListener (onClickBtnExit);
		trans_littleSheep.Find ("btn_reward").GetComponent<Button> ().onClick.AddListener (onClickBtnReward);
        // This panel has no reward list to fill; only its hero image is set from the head sprite.
        trans_littleSheep.Find("hero").GetComponent<Image>().sprite = GameRes.GetHead("show_big_204");
    }

    void Init_JXSJ()
    {
        trans_jxsj = content.Find("gift_jxsj");
        trans_jxsj.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);
        trans_jxsj.Find("btn_reward").GetComponent<Button>().onClick.AddListener(onClickBtnReward);

        // The price label is built from the item's price type: diamond and coin append a suffix
        // after the amount, and rmb prefixes a currency sign. Any other type leaves the label
        // empty. switchBlackOrWhite later looks for the diamond suffix in this text to decide
        // whether the label may be hidden.
        var item = Shop.GetItem(301);
        var strPrice = string.Empty;
        if (item.priceType == ShopItem.PriceType.diamond)
        {
            strPrice = item.price + "钻石";
        }
        else if (item.priceType == ShopItem.PriceType.coin)
        {
            strPrice = item.price + "金条";
        }
        else if (item.priceType == ShopItem.PriceType.rmb)
        {
            strPrice = "￥" + item.price;
        }
        trans_jxsj.Find("txt_price").GetComponent<Text>().text = strPrice;
    }

    void Init_HongXing()
    {
        trans_hongxing = content.Find("gift_hongxing");
        trans_hongxing.Find("hero_ll").GetComponent<Image>().sprite = GameRes.GetHead("show_big_202");
        trans_hongxing.Find("hero_yx").GetComponent<Image>().sprite = GameRes.GetHead("show_big_204");
        trans_hongxing.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);
        trans_hongxing.Find("btn_reward").GetComponent<Button>().onClick.AddListener(onClickBtnReward);

        // Same price-label rule as Init_JXSJ, applied to shop item 302.
        var item = Shop.GetItem(302);
        var strPrice = string.Empty;
        if (item.priceType == ShopItem.PriceType.diamond)
        {
            strPrice = item.price + "钻石";
        }
        else if (item.priceType == ShopItem.PriceType.coin)
        {
            strPrice = item.price + "金条";
        }
        else if (item.priceType == ShopItem.PriceType.rmb)
        {
            strPrice = "￥" + item.price;
        }
        trans_hongxing.Find("txt_price").GetComponent<Text>().text = strPrice;
    }

    void Init_diamond()
    {
        trans_diamond = content.Find("gift_diamond");
        trans_diamond.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);
        trans_diamond.Find("btn_reward").GetComponent<Button>().onClick.AddListener(onClickBtnReward);
    }
    /// <summary>
    /// This panel's reward button leads to BuyGift_passBlack, which buys the same shop id as the
    /// Pass gift but only calls Back afterwards.
    /// </summary>
    void Init_pass_black()
    {
        trans_pass_black = content.Find("gift_pass_black");
        trans_pass_black.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);
        trans_pass_black.Find("btn_reward").GetComponent<Button>().onClick.AddListener(onClickBtnReward);
    }

    /// <summary>
    /// This panel has no reward button. Its detail button opens another view without closing this
    /// one.
    /// </summary>
    void Init_open2()
    {
        trans_open2 = content.Find("gift_open2");
        trans_open2.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);
        trans_open2.Find("btn_text_detail").GetComponent<Button>().onClick.AddListener(() =>
        {
            ViewManage.Show("ViewActiveRank");
        });
    }

    /// <summary>
    /// Only an exit button is wired. OpenFirstPay is the opener that shows this panel.
    /// </summary>
    void Init_open_first_pay()
    {
        trans_first_pay = content.Find("gift_open_first_pay");
        trans_first_pay.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);
    }

    void Init_PtVip()
    {
        trans_ptvip = content.Find("gift_ptvip");
        trans_ptvip.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);
        trans_ptvip.Find("btn_reward").GetComponent<Button>().onClick.AddListener(onClickBtnReward);
        // The detail button opens a message box with fixed terms text, a title, a font size of 26
        // and left-aligned text. It does not close the gift view.
        trans_ptvip.Find("btn_text_detail").GetComponent<Button>().onClick.AddListener(() =>
        {
            ViewMsg.Open("1.本业务为沃商店游戏联盟包月业务，如不退订，次月自动续订，自然月扣费。\n" +
                "2.如需退订，可编辑短信TD至10600000000，或拨打客服电话400-000-0000进行退订。\n" +
                "3.游戏联盟包月会员协议请详见付费页面", "VIP会员礼包", null, 26, TextAnchor.MiddleLeft);
        });
    }

    void Init_ShuaiLeiLei()
    {
        trans_shuaileilei = content.Find("gift_shuaileilei");
        trans_shuaileilei.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);
        trans_shuaileilei.Find("btn_reward").GetComponent<Button>().onClick.AddListener(onClickBtnReward);
    }

    void Init_HuangBo()
    {
        trans_huangbo = content.Find("gift_huangbo");
        trans_huangbo.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);
        trans_huangbo.Find("btn_reward").GetComponent<Button>().onClick.AddListener(onClickBtnReward);
    }

    void Init_HuangLei()
    {
        trans_huanglei = content.Find("gift_huanglei");
        trans_huanglei.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);
        trans_huanglei.Find("btn_reward").GetComponent<Button>().onClick.AddListener(onClickBtnReward);
    }

    void Init_LuoZhiXiang()
    {
        trans_luozhixiang = content.Find("gift_luozhixiang");
        trans_luozhixiang.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);
        trans_luozhixiang.Find("btn_reward").GetComponent<Button>().onClick.AddListener(onClickBtnReward);
    }

    void Init_WanPaiSheep()
    {
        trans_wangpaiSheep = content.Find("gift_wangpaiSheep");
        trans_wangpaiSheep.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);
        trans_wangpaiSheep.Find("btn_reward").GetComponent<Button>().onClick.AddListener(onClickBtnReward);
    }

    /// <summary>
    /// The reward button for this panel opens the draw view instead of buying through Shop (see
    /// BuyGift_LinZhiLing).
    /// </summary>
    void Init_LinZhiLing()
    {
        trans_linzhiling = content.Find("gift_linzhiling");
        trans_linzhiling.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);
        trans_linzhiling.Find("btn_reward").GetComponent<Button>().onClick.AddListener(onClickBtnReward);
    }

    /// <summary>
    /// Runs each time switchPanel selects ptvip, so the status line and button label reflect the
    /// current subscription flag. The flag chooses between two status prefixes and between a claim
    /// label and a monthly-price purchase label.
    /// </summary>
    void RefreshPtVipStatus()
    {
        Debug.LogError("RefreshPtVipStatus");
        var bOrder = DataCompany.unicomMonthlyAdd_enable;
        trans_ptvip.Find("status").GetComponent<Text>().text = (bOrder ? "已" : "未") + "订购";
        trans_ptvip.Find("btn_reward/Text").GetComponent<Text>().text = bOrder ? "领取" : "10元/月 购买";
    }

	/// <summary>
	/// Does nothing when checkGiftAllHav reports the gift's contents are all owned. Otherwise it
	/// defers DelayOpen by the given number of seconds; the parameter named daily is that delay.
	/// </summary>
	public static void Open(GiftType type, float daily=0f)
	{
        if (checkGiftAllHav(type))
        {
            return;
        }

        CoroutineRunner.DelayRun(()=> { DelayOpen(type); }, daily);
	}

	/// <summary>
	/// Shows the view if it is missing or inactive, then waits 0.5 seconds before switching panels.
	/// instance is only dereferenced inside the deferred action. Pass-black styling runs after
	/// switchPanel because switchBlackOrWhite reads curTrans.
	/// </summary>
	public static void DelayOpen(GiftType type)
	{
        if (instance == null || !instance.gameObject.activeSelf)
        {
            ViewManage.Show("ViewGift");
        }

        CoroutineRunner.DelayRun(() =>
        {
            instance.switchPanel(type);
            instance.switchBlackOrWhite();
        }, 0.5f);
    }

    /// <summary>
    /// Maps a hero id to its gift type. For example, 204 maps to LittleSheep, whose ownership check
    /// in checkGiftAllHav uses shop id 104. Unmapped ids return before callBack is stored, so the
    /// previous callback stays in place and nothing opens.
    /// </summary>
    public static void OpenWithHeroID(int heroId, System.Action call = null,float delay = 0f)
    {
        GiftType giftType = GiftType.GrowUp;
        switch (heroId)
        {
            case 203:
                giftType = GiftType.huangbo;
                break;
            case 205:
                giftType = GiftType.huanglei;
                break;
            case 204:
                giftType = GiftType.LittleSheep;
                break;
            case 201:
                giftType = GiftType.luozhixiang;
                break;
            case 202:
                giftType = GiftType.shuaiLeiLei;
                break;
            case 206:
                giftType = GiftType.linzhiling;
                break;
            case 208:
                giftType = GiftType.wangpaiSheep;
                break;
            default:
                return;
        }
        callBack = call;
        Open(giftType, delay);
    }

    /// <summary>
    /// Unlike Open, this skips the ownership check and the delay and switches to the first-pay
    /// panel at once. It does not run switchBlackOrWhite, which would return early for this panel
    /// anyway. The view's scale is forced to one after 0.8 seconds.
    /// </summary>
    public static void OpenFirstPay()
    {
        if (instance == null || !instance.gameObject.activeSelf)
        {
            ViewManage.Show("ViewGift");
        }
        instance.switchPanel(GiftType.first_pay);
        CoroutineRunner.DelayRun(() =>
        {
            instance.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
        }, 0.8f);
    }

    /// <summary>
    /// Returns true only for the listed types when Shop reports the item's heroes are all owned.
    /// Every other type, such as diamond, ptvip, first_pay or linzhiling, falls to default and
    /// always opens.
    /// </summary>
    static bool checkGiftAllHav(GiftType type)
    {
        bool allHav = false;
        switch (type)
        {
            case GiftType.GrowUp:
                allHav = Shop.CheckHeroAllHav(304);
                break;
            case GiftType.Pass:
                allHav = Shop.CheckHeroAllHav(404);
                break;
            case GiftType.Odds:
                allHav = Shop.CheckHeroAllHav(305);
                break;
            case GiftType.Fightting:
                allHav = Shop.CheckHeroAllHav(405);
                break;
            case GiftType.LittleSheep:
                allHav = Shop.CheckHeroAllHav(104);
                break;
            case GiftType.JXSJ:
                allHav = Shop.CheckHeroAllHav(301);
                break;
            case GiftType.HongXing:
                allHav = Shop.CheckHeroAllHav(302);
                break;
            case GiftType.shuaiLeiLei:
                allHav = Shop.CheckHeroAllHav(103);
                break;
            case GiftType.huangbo:
                allHav = Shop.CheckHeroAllHav(102);
                break;
            case GiftType.huanglei:
                allHav = Shop.CheckHeroAllHav(101);
                break;
            case GiftType.luozhixiang:
                allHav = Shop.CheckHeroAllHav(100);
                break;
            case GiftType.wangpaiSheep:
                allHav = Shop.CheckHeroAllHav(107);
                break;
            default:
                allHav = false;
                break;
        }

        return allHav;
    }

	/// <summary>
	/// Coroutine form of Open: it applies the same ownership check but waits in real time,
	/// unaffected by Time.timeScale, plays the open sound, then shows the view and switches panels
	/// with no extra 0.5 second wait.
	/// </summary>
	static IEnumerator DelayShow(GiftType type, float daily)
	{
        if (checkGiftAllHav(type))
        {
            yield break;
        }
		yield return new WaitForSecondsRealtime (daily);

        SoundManage.PlaySound("open_gift");
		if (instance == null || !instance.gameObject.activeSelf) {
			ViewManage.Show ("ViewGift");
		}

		instance.switchPanel (type);
        instance.switchBlackOrWhite();
	}

	/// <summary>
	/// Hides the previous panel, picks the new one and records the type, then activates it. Types
	/// without a case, currently Revive, fall back to the gift_growup panel.
	/// </summary>
	void switchPanel(GiftType type)
	{
		if (curTrans != null) 
		{
			curTrans.gameObject.SetActive (false);
		}

		switch (type) {
		case GiftType.GrowUp:
			curTrans = trans_growUp;
			break;
		case GiftType.Pass:
			curTrans = trans_pass;

			// The grid layout is disabled so the manual x positions below are not overwritten by
			// the layout group. Each slot jumps to x = -200 and tweens right, the last child
			// first. With 3 children, child 2 goes to 510.8 with no delay, child 1 to 309.5 after
			// 0.2 s, and child 0 to 108.2 after 0.4 s. SetUpdate(true) lets the tween run while
			// the game's time scale is paused.
			var grid = trans_pass.Find ("rewards");
			grid.GetComponent<GridLayoutGroup> ().enabled = false;
			for (int i = grid.childCount - 1; i >= 0; i--) {
				RectTransform rect = grid.GetChild (i) as RectTransform;
				rect.anchoredPosition = new Vector2 (-200, rect.anchoredPosition.y);
				rect.DOAnchorPosX (510.8f - (grid.childCount - i - 1) * 201.3f, 0.8f).SetDelay (0.2f * (grid.childCount - i - 1)).SetEase (ICurve).SetUpdate (true);
			}


			break;
		case GiftType.Odds:
			curTrans = trans_odds;

			// Same slide-in as the Pass panel with a different start and spacing. With 3 children,
			// the targets are 564.47, 394.49 and 224.51, with delays of 0, 0.2 and 0.4 s.
			var grid1 = trans_odds.Find ("rewards");
			grid1.GetComponent<GridLayoutGroup> ().enabled = false;
			for (int i = grid1.childCount - 1; i >= 0; i--) {
				RectTransform rect = grid1.GetChild (i) as RectTransform;
				rect.anchoredPosition = new Vector2 (-200, rect.anchoredPosition.y);
                rect.DOAnchorPosX(564.47f - (grid1.childCount - i - 1) * 169.98f, 0.8f).SetDelay(0.2f * (grid1.childCount - i - 1)).SetEase(ICurve).SetUpdate(true);
            }
            break;
		case GiftType.Fightting:
			curTrans = trans_fightting;
			break;
		case GiftType.LittleSheep:
			curTrans = trans_littleSheep;
			break;
        case GiftType.JXSJ:
            curTrans = trans_jxsj;
            break;
        case GiftType.HongXing:
            curTrans = trans_hongxing;
            break;
        case GiftType.diamond:
            curTrans = trans_diamond;
            break;
        case GiftType.open2:
            curTrans = trans_open2;
            break;
        case GiftType.ptvip:
            curTrans = trans_ptvip;
            RefreshPtVipStatus();
            break;
        case GiftType.first_pay:
            curTrans = trans_first_pay;
            break;
        case GiftType.passBlack:
            curTrans = trans_pass_black;
            break;
        case GiftType.shuaiLeiLei:
            curTrans = trans_shuaileilei;
            break;
        case GiftType.huangbo:
            curTrans = trans_huangbo;
            break;
        case GiftType.huanglei:
            curTrans = trans_huanglei;
            break;
        case GiftType.luozhixiang:
            curTrans = trans_luozhixiang;
            break;
        case GiftType.wangpaiSheep:
            curTrans = trans_wangpaiSheep;
            break;
        case GiftType.linzhiling:
            curTrans = trans_linzhiling;
            break;
        default:
			curTrans = trans_growUp;
			break;
		}

        gifttype = type;
		curTrans.gameObject.SetActive (true);
	}

    /// <summary>
    /// Adjusts the panel for the package returned by BlackPackageManage.isBlack("Gift"). Panels
    /// whose names contain ptvip, first_pay or linzhiling are left untouched. When the flag is set,
    /// the reward label switches to the claim wording and txt_price_black is shown. If that label
    /// exists, the exit button is also faded to 0.4 alpha instantly. When the flag is clear, the
    /// purchase wording is used.
    /// </summary>
    void switchBlackOrWhite()
    {
        if (curTrans == null)
        {
            return;
        }

        if (curTrans.name.Contains("ptvip"))
        {
            return;
        }

        if(curTrans.name.Contains("first_pay")||curTrans.name.Contains("linzhiling"))
        {
            return;
        }

        bool isB = BlackPackageManage.isBlack("Gift");
        var rewardText = curTrans.Find("btn_reward/Text");
        if (rewardText != null)
        {
            rewardText.GetComponent<Text>().text = isB ? "领取" : "购买";
        }
        if (curTrans.Find("txt_price_black") != null)
        {
            curTrans.Find("txt_price_black").gameObject.SetActive(isB);
            if (isB)
            {
                // The fade is only applied when the flag is set. Returning to the other state
                // later does not restore the exit button's alpha.
                curTrans.Find("btn_exit").GetComponent<Image>().DOFade(0.4f,0f).SetUpdate(true);
            }
        }

        // A price label containing the diamond suffix written by Init_JXSJ or Init_HongXing is
        // kept visible in both states. Any other price label is shown only when the flag is clear.
        if (curTrans.Find("txt_price") != null
            && !curTrans.Find("txt_price").GetComponent<Text>().text.Contains("钻石"))
        {
            curTrans.Find("txt_price").gameObject.SetActive(!isB);
        }
    }

	void BuyGift_GrowUp()
	{
        Shop.Buy (304, Back);
	}

	/// <summary>
	/// The Pass and Fighting purchases also call Game.Resume in their success callback, matching
	/// what the exit button does.
	/// </summary>
	void BuyGift_Pass ()
	{
		Shop.Buy (404, delegate() {
            Back();
            Game.Resume();
        });
	}

	void BuyGift_Odds ()
	{
		Shop.Buy (305, Back);
	}

	void BuyGift_Fighting ()
	{
		Shop.Buy (405, delegate() {
            Back();
            Game.Resume();
        });
	}

    void BuyGift_JXSJ()
    {
        Shop.Buy(301, Back);
    }

    void BuyGift_HongXing()
    {
        Shop.Buy(302, Back);
    }

    void BuyGift_Revive()
    {
        Shop.Buy(603, Back);
    }

    void BuyGift_diamond()
    {
        Shop.Buy(205, Back);
    }
    void BuyGift_passBlack()
    {
        Shop.Buy(404, Back);
    }

    /// <summary>
    /// The hero purchases below finish through onBuyCallBack, so the callback stored by
    /// OpenWithHeroID runs before the view closes.
    /// </summary>
    void BuyGift_LittleSheep()
    {
        Shop.Buy(104, onBuyCallBack);
    }

    void BuyGift_ShuaiLeiLei()
    {
        Shop.Buy(103, onBuyCallBack);
    }

    void BuyGift_HuangBo()
    {
        Shop.Buy(102, onBuyCallBack);
    }
        
    void BuyGift_HuangLei()
    {
        Shop.Buy(101, onBuyCallBack);
    }

    void BuyGift_LuoZhiXiang()
    {
        Shop.Buy(100, onBuyCallBack);
    }

    void BuyGift_WangPaiSheep()
    {
        Shop.Buy(107, onBuyCallBack);
    }

    void BuyGift_LinZhiLing()
    {
        ViewManage.Show("ViewDraw");
    }

    /// <summary>
    /// Runs the stored callBack, if any, before Back. The callback is not cleared here, so it is
    /// only replaced by the next mapped OpenWithHeroID call.
    /// </summary>
    void onBuyCallBack()
    {
        if (callBack != null)
        {
            callBack();
        }
        Back();
    }

    /// <summary>
    /// Closes the view first, then builds the payment request as a Hashtable encoded to JSON with
    /// MiniJSON. The request is handed to the Android interface only when running on Android; on
    /// other platforms the view just closes. The shop item fetched here is not placed into the
    /// request.
    /// </summary>
    void PtVipBtnClick()
    {
        Back();
        var shopitem = DataShop.GetShopItem(700);

        var textHashtable = new Hashtable();
        textHashtable.Add("orderId", "0");
        textHashtable.Add("extInfo", "0");
        textHashtable.Add("payCode", "jxtz.rmb.baoyue");
        textHashtable.Add("skyPayCode", "0");
        textHashtable.Add("fee", "1000");
        textHashtable.Add("feeDesp", "包月服务");
        textHashtable.Add("useSMS", true);


        var strData = MiniJSON.jsonEncode(textHashtable);

        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidInterface.Instance.Pay(strData);
        }
    }

    /// <summary>
    /// Hides the current panel before Back so it is not left active when the view is reused.
    /// Game.Resume is called on every exit.
    /// </summary>
    void onClickBtnExit()
	{
        curTrans.gameObject.SetActive(false);
        Back();
        Game.Resume();
    }

	/// <summary>
	/// Dispatches on the type recorded by the last switchPanel. first_pay, open2 and any unlisted
	/// type do nothing; those panels either have no reward button or use their own button handlers.
	/// </summary>
	void onClickBtnReward()
	{
		switch (gifttype) 
		{
		case GiftType.GrowUp:
			BuyGift_GrowUp ();
			break;
		case GiftType.Pass:
			BuyGift_Pass ();
			break;
		case GiftType.Odds:
			BuyGift_Odds ();
			break;
		case GiftType.Fightting:
			BuyGift_Fighting ();
			break;
		case GiftType.LittleSheep:
			BuyGift_LittleSheep ();
			break;
        case GiftType.JXSJ:
            BuyGift_JXSJ();
            break;
        case GiftType.HongXing:
            BuyGift_HongXing();
            break;
        case GiftType.Revive:
            BuyGift_Revive();
            break;
        case GiftType.diamond:
            BuyGift_diamond();
            break;
        case GiftType.ptvip:
            PtVipBtnClick();
            break;
        case GiftType.passBlack:
            BuyGift_passBlack();
            break;
        case GiftType.shuaiLeiLei:
            BuyGift_ShuaiLeiLei();
            break;
        case GiftType.huangbo:
            BuyGift_HuangBo();
            break;
        case GiftType.huanglei:
            BuyGift_HuangLei();
            break;
        case GiftType.luozhixiang:
            BuyGift_LuoZhiXiang();
            break;
        case GiftType.wangpaiSheep:
            BuyGift_WangPaiSheep();
            break;
        case GiftType.linzhiling:
            BuyGift_LinZhiLing();
            break;
        default:
			break;
		}
	}

	/// <summary>
	/// Hiding this view always goes through Close.
	/// </summary>
	public override void Hide ()
	{
		Close ();
	}
}
