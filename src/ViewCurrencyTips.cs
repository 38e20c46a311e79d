/*
 * Shows a shortage tip for a chosen TipType and routes the player to a screen where they can fix
 * it. Open reuses a live instance or shows a new one through ViewManage, then SwitchTip picks the
 * content. The shared currency tip has one or two buttons whose handlers are held in
 * action_confirm and action_cancle. Some types first show that tip and switch to a choose panel of
 * shortcut buttons when the player confirms. The challenge_card type instead has Update rebuild a
 * countdown message. Every shortcut handler closes this view before it opens its target.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ViewCurrencyTips : View
{
    public enum TipType
    {
        gold_enough,      //金条不足 
        challenge_card,    //挑战券不足
        draw_card,        //抽卡券不足
        companyMission_condition,  //公司任务条件不足
        diamond_enough,   //钻石不足
        beStronger,        //进阶角色不足 
        moreScore,   //提升评分
        morePopular,   //提升知名度
    }

    /// <summary>
    /// Shared by the static Open, which reuses it only while its GameObject is active.
    /// </summary>
    private static ViewCurrencyTips Instance;

    private Transform trans_tip_currency;   //通用tip

    private Transform trans_choose_gold;     //获取金币方式引导

    private Transform trans_choose_diamond;  //获取钻石方式引导

    private Transform trans_choose_stronger; //获取精进进度情况引导

    private Transform trans_choose_score;    //提升评分情况

    private Transform trans_choose_popular;  //提升知名度

    private static TipType curType;

    /// <summary>
    /// Choose panel tied to the current tip. SwitchTip hides it before a new tip is chosen, and
    /// showChoosePanel reveals it.
    /// </summary>
    private Transform curChoose;

    /// <summary>
    /// Set on each CurrencyTipFiller call and run by the currency tip's confirm and cancel buttons,
    /// so a later fill replaces the earlier handlers.
    /// </summary>
    private Action action_confirm;
    private Action action_cancle;

    /// <summary>
    /// Set only by the challenge_card case and cleared at the start of every SwitchTip. While it is
    /// set, Update rewrites the currency tip.
    /// </summary>
    bool bCountSec;
    float lastTime;

    /// <summary>
    /// Each builder finds its child under content, wires its buttons and hides it, so every panel
    /// starts hidden until SwitchTip or showChoosePanel activates one.
    /// </summary>
    public override void Init()
    {
        InitCurrencyTrans();
        InitChooseGold();
        InitChooseDiamond();
        InitChoosePop();
        InitChooseStronger();
        InitChooseScore();
    }

    void InitCurrencyTrans()
    {
        trans_tip_currency = content.Find("currency");

        trans_tip_currency.Find("btn_confirm").GetComponent<Button>().onClick.AddListener(onClickTipConfirm);
        trans_tip_currency.Find("btn_cancle").GetComponent<Button>().onClick.AddListener(onClickTipCancle);

        trans_tip_currency.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickExit);

        trans_tip_currency.gameObject.SetActive(false);
    }

    void InitChooseGold()
    {
        trans_choose_gold = content.Find("choosePanel_Gold");

        trans_choose_gold.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickExit);

        trans_choose_gold.Find("btn_toShop").GetComponent<Button>().onClick.AddListener(onClickToShop_Gold);

        trans_choose_gold.Find("btn_toAchive").GetComponent<Button>().onClick.AddListener(onClickToAchive);

        trans_choose_gold.Find("btn_toCompanyMission").GetComponent<Button>().onClick.AddListener(onClickToCompanyMission);

        trans_choose_gold.Find("btn_toPoint").GetComponent<Button>().onClick.AddListener(onClickToCityChoose);

        trans_choose_gold.gameObject.SetActive(false);
    }

    void InitChooseDiamond()
    {
        trans_choose_diamond = content.Find("choosePanel_Diamond");

        trans_choose_diamond.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickExit);

        trans_choose_diamond.Find("btn_toShop").GetComponent<Button>().onClick.AddListener(onClickToShop_Diamond);

        trans_choose_diamond.Find("btn_toAchive").GetComponent<Button>().onClick.AddListener(onClickToAchive);

        trans_choose_diamond.Find("btn_toInfinity").GetComponent<Button>().onClick.AddListener(onClickToInfinity);

        trans_choose_diamond.Find("btn_toDraw").GetComponent<Button>().onClick.AddListener(onClickToDraw);

        trans_choose_diamond.gameObject.SetActive(false);
    }

    void InitChooseStronger()
    {
        trans_choose_stronger = content.Find("choosePanel_Stronger");

        trans_choose_stronger.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickExit);

        trans_choose_stronger.Find("btn_toArtistSign").GetComponent<Button>().onClick.AddListener(onClickToArtistSign);

        trans_choose_stronger.Find("btn_toArtistUpgrade").GetComponent<Button>().onClick.AddListener(onClickToArtistUpgrade);

        trans_choose_stronger.Find("btn_toTalentUpgrade").GetComponent<Button>().onClick.AddListener(onClickToArtistTalent);

        trans_choose_stronger.Find("btn_toCompanyUpgrade").GetComponent<Button>().onClick.AddListener(onClickToCompanyUpgrade);

        trans_choose_stronger.gameObject.SetActive(false);
    }

    void InitChoosePop()
    {
        trans_choose_popular = content.Find("choosePanel_Popular");

        trans_choose_popular.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickExit);

        trans_choose_popular.Find("btn_toArtistSign").GetComponent<Button>().onClick.AddListener(onClickToArtistSign);

        trans_choose_popular.Find("btn_toArtistUpgrade").GetComponent<Button>().onClick.AddListener(onClickToArtistUpgrade);

        trans_choose_popular.Find("btn_toPopCard").GetComponent<Button>().onClick.AddListener(onClickToShop_PopCard);

        trans_choose_popular.Find("btn_toInfinity").GetComponent<Button>().onClick.AddListener(onClickToInfinity);

        trans_choose_popular.gameObject.SetActive(false);
    }

    void InitChooseScore()
    {
        trans_choose_score = content.Find("choosePanel_Score");

        trans_choose_score.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickExit);

        trans_choose_score.Find("btn_toCompanyUpgrade").GetComponent<Button>().onClick.AddListener(onClickToCompanyUpgrade);

        trans_choose_score.Find("btn_toArtistSign").GetComponent<Button>().onClick.AddListener(onClickToArtistSign);

        trans_choose_score.Find("btn_toArtistUpgrade").GetComponent<Button>().onClick.AddListener(onClickToArtistUpgrade);

        trans_choose_score.Find("btn_toTalentUpgrade").GetComponent<Button>().onClick.AddListener(onClickToArtistTalent);

        trans_choose_score.gameObject.SetActive(false);
    }

    /// <summary>
    /// content, confirm and cancle only reach the screen for companyMission_condition. Every other
    /// type uses fixed text or a choose panel.
    /// </summary>
    public static void Open(TipType type, string content = null, string confirm = null, string cancle = null)
    {
        // A missing or hidden instance is shown again through ViewManage. A visible one just
        // switches its tip in place.
        if (Instance == null || !Instance.gameObject.activeSelf)
        {
            Instance = ViewManage.Show("ViewCurrencyTips") as ViewCurrencyTips;
        }
        Instance.SwitchTip(type, content, confirm, cancle);
    }

    /// <summary>
    /// Writes the text, lays out the buttons, stores the two handlers and shows the currency tip.
    /// An empty confirm or cancel label hides that button.
    /// </summary>
    void CurrencyTipFiller(string content, string confirm, string cancle, Action action_confirm, Action action_cancle)
    {
        trans_tip_currency.Find("txt_content").GetComponent<Text>().text = content;

        Text confirmText = trans_tip_currency.Find("btn_confirm/Text").GetComponent<Text>();
        confirmText.text = confirm;

        Text cancleText = trans_tip_currency.Find("btn_cancle/Text").GetComponent<Text>();
        cancleText.text = cancle;

        //如果没有确认文本,隐藏确认按钮

        confirmText.transform.parent.gameObject.SetActive(true);
        // Both buttons are re-enabled first because an earlier fill may have hidden one of them.
        cancleText.transform.parent.gameObject.SetActive(true);

        // With only one label, the remaining button moves to x = 0 and keeps its y. With no
        // confirm label, the confirm button is hidden even if cancel is empty as well.
        if (string.IsNullOrEmpty(confirm))
        {
            Vector2 vec = (cancleText.transform.parent as RectTransform).anchoredPosition;
            (cancleText.transform.parent as RectTransform).anchoredPosition = new Vector2(0, vec.y);
            confirmText.transform.parent.gameObject.SetActive(false);
        }
        else if (string.IsNullOrEmpty(cancle))
        {
            Vector2 vec = (confirmText.transform.parent as RectTransform).anchoredPosition;
            (confirmText.transform.parent as RectTransform).anchoredPosition = new Vector2(0, vec.y);
            cancleText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            // With two labels, both take the cancel button's y and sit at x = -120 and x = 120.
            Vector2 vec = (cancleText.transform.parent as RectTransform).anchoredPosition;
            (confirmText.transform.parent as RectTransform).anchoredPosition = new Vector2(-120, vec.y);
            (cancleText.transform.parent as RectTransform).anchoredPosition = new Vector2(120, vec.y);
        }

        this.action_confirm = action_confirm;
        this.action_cancle = action_cancle;

        trans_tip_currency.gameObject.SetActive(true);
    }

    void Update()
    {
        if (bCountSec)
        {
            // Once Time.time is at least one second past lastTime, the message is rebuilt with the
            // confirm action pointing to the challenge-card shop item.
            if (Time.time - lastTime >= 1)
            {
                // The gap between NetHelper.SysTime and the saved UpCouponTime is divided by 1000
                // and subtracted from 300. For example, a gap of 75000 gives 300 - 75 = 225, shown
                // as 03:45.
                int seconds = 5 * 60 - (int)((NetHelper.SysTime - DataHelper.LoadLong("UpCouponTime")) / 1000);
                string timeStr = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
                string content = "挑战券不足,\n还需 " + timeStr + " 恢复1张";
                CurrencyTipFiller(content, "去商城购买", "等会再玩", onClickToShop_ChallengeCard, onClickExit);
            }
        }
    }

    /// <summary>
    /// Records the type, hides the previous choose panel and clears the countdown flag before the
    /// switch fills the tip for the new type.
    /// </summary>
    void SwitchTip(TipType type, string content, string confirm, string cancle)
    {
        curType = type;

        if (curChoose != null)
        {
            curChoose.gameObject.SetActive(false);
        }

        bCountSec = false;

        switch (curType)
        {
            // Gold, diamond and popularity show a confirm-only tip. Its confirm runs
            // showChoosePanel, which swaps the tip for the panel assigned here.
            case TipType.gold_enough:
                curChoose = trans_choose_gold;
                CurrencyTipFiller("金条不足\n是否获取金条?", "我要金条", null, showChoosePanel, null);
                break;
            case TipType.diamond_enough:
                curChoose = trans_choose_diamond;
                CurrencyTipFiller("钻石不足\n是否获取钻石?", "我要钻石", null, showChoosePanel, null);
                break;
            case TipType.morePopular:
                curChoose = trans_choose_popular;
                CurrencyTipFiller("知名度不足\n是否提高知名度?", "提升知名度", null, showChoosePanel, null);
                break;
            // No text is filled here. The tip appears once Update's countdown check passes.
            case TipType.challenge_card:
                bCountSec = true;
                break;
            case TipType.draw_card:
                CurrencyTipFiller("夺宝券不足\n是否获取夺宝券?", "去商城购买", null, onClickToShop_DrawCard, null);
                break;
            // A null content falls back to a default line, and an empty confirm falls back to a
            // default label. A null or empty cancle hides the cancel button.
            case TipType.companyMission_condition:
                if (content == null)
                {
                    content = "条件不足";
                }
                confirm = string.IsNullOrEmpty(confirm) ? "升级明星" : confirm;
                CurrencyTipFiller(content, confirm, cancle, onClickToArtistUpgrade, onClickExit);
                break;
            // beStronger and moreScore skip the tip and open their choose panel at once.
            case TipType.beStronger:
                curChoose = trans_choose_stronger;
                showChoosePanel();
                break;
            case TipType.moreScore:
                curChoose = trans_choose_score;
                showChoosePanel();
                break;
        }
    }

    /// <summary>
    /// Hides the currency tip before revealing the selected panel, so only one of them is visible
    /// at a time.
    /// </summary>
    void showChoosePanel()
    {
        trans_tip_currency.gameObject.SetActive(false);
        if (curChoose != null)
        {
            curChoose.gameObject.SetActive(true);
        }
    }

    //退出
    void onClickExit()
    {
        // Every shortcut below calls this first, so the tip closes before the target screen opens.
        Back();
    }

    //确认
    void onClickTipConfirm()
    {
        // Types that pass null for a handler leave that button doing nothing.
        if (action_confirm != null)
        {
            action_confirm.Invoke();
        }
    }

    //取消
    void onClickTipCancle()
    {
        if (action_cancle != null)
        {
            action_cancle.Invoke();
        }
    }

    //去商店无限金
    void onClickToShop_Gold()
    {
        onClickExit();

        // Jumps to the CURRENCY tab at item id 1000 and then opens the GrowUp gift view with 0.5f.
        ViewShop.JumpTargetTabAndProp(ShopItem.Tab.CURRENCY, 1000);

        ViewGift.Open(ViewGift.GiftType.GrowUp, 0.5f);
    }

    void onClickToShop_Diamond()
    {
        onClickExit();
        ViewShop.JumpTargetTabAndProp(ShopItem.Tab.CURRENCY, 1001);
    }

    void onClickToShop_PopCard()
    {
        onClickExit();
        ViewShop.JumpTargetTabAndProp(ShopItem.Tab.PROP, 1010);
    }

    //去商店
    void onClickToShop_ChallengeCard()
    {
        onClickExit();
        ViewShop.JumpTargetTabAndProp(ShopItem.Tab.PROP, 1002);
    }

    void onClickToShop_DrawCard()
    {
        onClickExit();
        ViewShop.JumpTargetTabAndProp(ShopItem.Tab.PROP, 1013);
    }

    //成就
    void onClickToAchive()
    {
        onClickExit();
        ViewCareer.OpenTab(ViewCareer.TabType.achive);
    }

    //公司任务
    void onClickToCompanyMission()
    {
        onClickExit();
        ViewManage.Show("ViewCompany_Stroke");
    }

    //时空门选择
    void onClickToCityChoose()
    {
        onClickExit();
        ViewCity.Open(false);
    }

    //活跃度
    void onClickToActive()
    {
        onClickExit();
        ViewCareer.OpenTab(ViewCareer.TabType.active);
    }

    //去无限挑战
    void onClickToInfinity()
    {
        // When moduleIsLock(5, 1) returns false, the click is ignored and the tip stays open.
        if(!DataLevel.moduleIsLock(5, 1))
        {
            return;
        }

        onClickExit();
        DataScene.GoToInfinity();
    }

    //夺宝界面
    void onClickToDraw()
    {
        onClickExit();
        ViewManage.Show("ViewDraw");
    }

    //艺人签约->艺人签约页面
    void onClickToArtistSign()
    {
        onClickExit();
        ViewCompany_Artist.OpenWithOutHero();
    }

    //升级艺人->艺人升级页面
    void onClickToArtistUpgrade()
    {
        onClickExit();
        ViewCompany_Artist.OpenWithOutHero();
    }

    //天赋升级
    void onClickToArtistTalent()
    {
        onClickExit();
        ViewManage.Show("ViewTalentProps");
    }

    //公司升级
    void onClickToCompanyUpgrade()
    {
        onClickExit();
        ViewManage.Show("ViewCompany_Administration");
    }

    //签到界面
    void onClickToSign()
    {
        ViewManage.Show("ViewSign");
    }
}
