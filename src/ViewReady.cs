/*
 * Pre-level screen. SetStyle picks the layout by curType: 0 fills the mission rows from the
 * current level, and any other value opens a name box. Show computes the hero's energy with its
 * percentage bonus and compares it with the level's recommended value. ClickStart then starts at
 * once, buys item 404 first when the gift toggle applies, or opens a low-energy panel whose
 * confirm button starts anyway. Starting spends one coupon, or two in hard mode, then initialises
 * and starts the current game controller. The energy values and panel are static, so the static
 * click handlers read whatever the latest Show set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ViewReady : View {
    public static int curType;
    /// <summary>
    /// Indexed by level.collectId together with collectIconId, so both arrays must keep six entries
    /// in the same order.
    /// </summary>
    string[] collectStr = new string[6] { "保险柜", "保险箱", "钥匙", "任务卡", "心愿卡", "荷叶" };
    int[] collectIconId = new int[6] { 300, 301, 302, 303, 304, 305 };
    #region component
    Text txt_phyTip;
    Text txt_location;
    Button btn_exit;
    Button btn_start;
    static Toggle toggle_gift;
    static Transform panel_phyTip;
    RectTransform[] missions;
    #endregion
    public Sprite[] titles;

    Text passPlusLebel;

    /// <summary>
    /// Static so the static handlers can compare them; both are set on each Show.
    /// </summary>
    static int curHeroPhy;
    static int requirePhy;
    static float time = 0.3f;

    int curBuyIndex;

    public ViewReady() {

    }

    public override void Init() {
        CacheMissions();

        // Exit and start are found under na, not under content.
        btn_exit = na.transform.Find("content/exit").GetComponent<Button>();
        btn_start = na.transform.Find("content/btn_start").GetComponent<Button>();
        btn_exit.onClick.AddListener(Back);
        btn_start.onClick.AddListener(ClickStart);

        txt_location = content.Find("location/txt_local").GetComponent<Text>();
        toggle_gift = content.Find("gift").GetComponent<Toggle>();
        txt_phyTip = content.Find("txt_phyTip").GetComponent<Text>();
        panel_phyTip = content.Find("panel_phyTip");
        panel_phyTip.Find("btn_cancle").GetComponent<Button>().onClick.AddListener(ClickPanelPhyCancle);
        panel_phyTip.Find("btn_confirm").GetComponent<Button>().onClick.AddListener(ClickPanelPhyConfirm);
        panel_phyTip.Find("btn_upgrade").GetComponent<Button>().onClick.AddListener(ClickPanelPhyUpgrade);
    }

    void CacheMissions() {
        var trans = transform.Find("content/missions");
        missions = new RectTransform[trans.childCount];
        for (int i = 0, len = missions.Length; i < len; i++) {
            missions[i] = trans.GetChild(i) as RectTransform;
        }
    }

    void StyleCLASSIC() {
        ViewNameBox.Open();
    }

    void StylePVP() {
        StyleCLASSIC();
    }

    void StyleDefault() {
        Level level = DataScene.CurrentLevel;
        txt_location.text = level.name;
        missions[0].Find("txt_content").GetComponent<Text>().text = "闯关成功";
        // CLASSIC, Boss and Rob share one layout. Row 1 is filled only when the level has a
        // collect item, meaning collectId is not -1.
        if (level.mode == Level.Mode.CLASSIC || level.mode == Level.Mode.Boss || level.mode == Level.Mode.Rob) {
            if (level.collectId != -1) {
                missions[1].Find("txt_content").GetComponent<Text>().text = "收集" + level.goal[1] + "个" + collectStr[level.collectId];
                missions[1].Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(collectIconId[level.collectId]);
                Debug.Log("propId " + level.collectId);
            }
            // The star goal is the level file's total gold times percentage over 100 in integer
            // math, so 45 gold at 60 gives 27.
            missions[2].Find("txt_content").GetComponent<Text>().text = "收集" + (LevelFileManager.Instance.LoadLevel(DataScene.CurrentLevel).totalGold * level.percentage / 100) + "星星";
            missions[2].Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(500);
        }
        else if (level.mode == Level.Mode.RobTime) {
            // RobTime and GoldRank reuse row 0's icon for their other rows.
            missions[1].Find("icon").GetComponent<Image>().sprite = missions[0].Find("icon").GetComponent<Image>().sprite;
            missions[1].Find("txt_content").GetComponent<Text>().text = "成功抢夺" + level.goal[1] + "秒";
            int num =  LevelFileManager.Instance.LoadLevel(level).totalGold * level.percentage / 100;
            missions[2].Find("txt_content").GetComponent<Text>().text = "收集" + num + "星星";
            missions[2].Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(500);
        }
        else if (level.mode == Level.Mode.GoldRank) {
            missions[1].Find("icon").GetComponent<Image>().sprite = missions[0].Find("icon").GetComponent<Image>().sprite;
            missions[1].Find("txt_content").GetComponent<Text>().text = "领先第二名" + level.goal[1] + "金条";
            missions[2].Find("icon").GetComponent<Image>().sprite = missions[0].Find("icon").GetComponent<Image>().sprite;
            missions[2].Find("txt_content").GetComponent<Text>().text = "领先第二名" + level.percentage + "金条";
        }

        // Exactly one of the two reward groups is shown, chosen by isHard.
        content.Find("rewards/normal").gameObject.SetActive(!level.isHard);
        content.Find("rewards/jinying").gameObject.SetActive(level.isHard);
    }

    void ClickOptions_1() {
        curBuyIndex = 0;
        if (!DataProp.DiamondEnough(10))
            return;
        Shop.BuyNotAutoShow(604, BuyResult);
    }

    void ClickOptions_2() {
        curBuyIndex = 1;
        if (!DataProp.DiamondEnough(10))
            return;
        Shop.BuyNotAutoShow(605, BuyResult);
    }

    void ClickOptions_3() {
        curBuyIndex = 2;
        if (!DataProp.DiamondEnough(10))
            return;
        Shop.BuyNotAutoShow(606, BuyResult);
    }

    void BuyResult() {
        DataProp.GetPropInfo();
    }

    public override void Show() {
        // The gift toggle shows only for the "Ready" check with no guide update running, and
        // ClickStart rechecks the same condition.
        toggle_gift.gameObject.SetActive(BlackPackageManage.isBlack("Ready") && !ViewGuide.isGuideUpdate);
        na.SetActive(true);
        toggle_gift.isOn = true;
        panel_phyTip.gameObject.SetActive(false);
        HeroInfo info = DataHero.GetHero(HeroAgent.HERO_IDS[HeroAgent.curID]);
        // The bonus is a truncated percentage of base energy: phy 250 with a plus of 10 gives 275,
        // and with a plus of 3 gives 257.
        curHeroPhy = info.phy + (int)(info.phy * GameAssist.HeroPhyPlus / 100f);
        requirePhy = DataScene.CurrentLevel.recommend;
        txt_phyTip.text = string.Format("一星通关最低能量{0}<color=#1A8400FF>(当前能量{1})</color>", requirePhy, curHeroPhy);
        RefreshPowerUP();
        RefreshPhyPanel();

        OpenAnim();
        if (BlackPackageManage.BlackGiftShow("ProbabilityReady")) {
            // && binds tighter than ||, so the gift opens when the guide level is above 1, or when
            // the stored target level is 0 and the guide level is 11.
            if (ViewGuide.getLev() > 1 || DataHelper.LoadInt("0-1-TargetLevID", 0) == 0 && ViewGuide.getLev() == 11)
                ViewGift.Open(ViewGift.GiftType.Fightting, 0f);
        }
    }

    void RefreshPhyPanel() {
        panel_phyTip.Find("txt_requuirePhy").GetComponent<Text>().text = "推荐能量:" + requirePhy;
        panel_phyTip.Find("txt_curPhy").GetComponent<Text>().text = "当前:" + curHeroPhy;
    }

    public void SetStyle(int type) {
        curType = type;
        if (curType == 0) {
            StyleDefault();
        }
        else if (curType == 1) {
            StyleCLASSIC();
        }
        else {
            StylePVP();
        }
    }

    void OpenAnim() {
        content.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        content.DOScale(Vector3.one, time).SetEase(Ease.OutBack);
        int i = 0;
        int len = missions.Length;
        Tween t = null;
        // Each mission row starts at x 700 and slides to 305, with row i delayed (i + 1) × 0.07 s,
        // so the rows arrive one after another.
        for (; i < len; i++) {
            Vector3 vec = missions[i].anchoredPosition;
            vec.x = 700;
            missions[i].anchoredPosition = vec;
            t = missions[i].DOAnchorPosX(305, 0.45f).SetEase(Ease.OutBack).SetDelay((i + 1) * 0.07f);
        }
    }

    public override void Hide() {
        Close();
    }

    static void ClickStart() {
        // Energy at or above the recommended value starts the level, while lower energy only opens
        // the panel.
        if (curHeroPhy >= requirePhy) {
            if (BlackPackageManage.isBlack("Ready") && toggle_gift.isOn && !ViewGuide.isGuideUpdate)
                Shop.Buy(404, StartPoint);
            else
                StartPoint();
        }
        else
            panel_phyTip.gameObject.SetActive(true);
    }

    static void ClickPanelPhyConfirm() {
        StartPoint();
    }

    static void ClickPanelPhyUpgrade() {
        ViewCompany_Artist.OpenWithHeroId(HeroAgent.HERO_IDS[HeroAgent.curID]);
    }

    static void ClickPanelPhyCancle() {
        panel_phyTip.gameObject.SetActive(false);
    }

    static void StartPoint() {
        int index = 1;
        // Hard mode costs two coupons, otherwise one, and nothing is spent or started when coupons
        // are short.
        if (Game.gameType == Game.GameType.HARD)
            index = 2;
        if (!DataProp.CouponEnough(index))
            return;

        // Coupons are deducted before the controller is initialised and started.
        DataProp.ModifyCoupon(-index);
        GameController curController = Game.curController;
        curController.Init();
        curController.Start();
    }

    static void RefreshPowerUP() {
    }

    public override void Close() {
        na.SetActive(false);
    }
}
