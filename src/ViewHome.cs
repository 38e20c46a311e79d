/*
 * Drives the main menu screen. Init looks up child objects by path, wires the buttons' click
 * handlers, builds id-keyed lookups for the per-hero buy buttons, description images and name
 * images, and starts the idle animations. Show slides the panels in and picks which hero to
 * present. It then refreshes red points and bubbles through Data* checks whose callbacks update
 * the UI, and uploads cached level results when online. Many click handlers require a network
 * connection and a guideIsLock check before opening another view. Looping tweens started by Show
 * and the container toggles collect in the tweens list so Hide can kill them, and Init must run
 * before Show because Show uses the fields Init assigns.
 */
using com.melretra.jxtz.protobuf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/*
 * 主菜单场景
 * */
public class ViewHome : View
{
    /// <summary>
    /// Ease curve for the month card bubble's endless float in OpenInAnim.
    /// </summary>
    public AnimationCurve curve_float;
    /// <summary>
    /// Ease curve shared by the star icon pulse and the return-gift icon pulse.
    /// </summary>
    public AnimationCurve curve_star;
    /// <summary>
    /// Ease curve for the draw bubble's combined move, fade and scale loop in CheckDrawStatus.
    /// </summary>
    public AnimationCurve curve_draw;
    /// <summary>
    /// Length in seconds of one star or gift icon pulse cycle.
    /// </summary>
    public float duration_star = 0.2f;

    private static bool skipMap;
    /// <summary>
    /// Static, so it outlives this instance. showGift reads it to choose between the one-time hero
    /// 206 gift and the random return gifts, and sets it only after the guide gift check passes.
    /// </summary>
    private static bool first_in_game;
    private float lastBllingTime_careerBubble;
    /// <summary>
    /// Per-instance flag so CheckVerifyOrders asks the shop to verify orders only on this view's
    /// first Show.
    /// </summary>
    private bool firstLogin = true;

    private RectTransform top;
    private RectTransform left;
    private RectTransform right;
    private RectTransform bottom;
    private Transform box_up;

    private Button btn_rank;    //排行榜
    private Button btn_activity;    //活动中心
    private Button btn_openService; //开服嘉年华
    private Button btn_fallBack;  //回归礼包
    private Button btn_arrow_left;  //左箭头
    private Button btn_arrow_right; //右箭头
    private Button btn_company;    //经纪公司
    private Button btn_start_game; //挑战模式
    private Button btn_right;   //切换角色右侧
    private Button btn_left;    //切换角色左侧
    private Button btn_career;  //成就
    private Button btn_sign;    //签到
    private Button btn_vip;     //VIP
    private Button btn_draw;    //风火石开奖
    private Button btn_monthCard;   //月卡
    private Button btn_pt_vip;   //话费vip
    private Button btn_star;    //角色升星
    private Button btn_upgrade; //角色升级
    private Button btn_fullGrade;   //角色满级
    private Button btn_passPoint;   //通关模式
    private RectTransform img_hxzh;
    private RectTransform img_jxsj;
    private RectTransform img_star;
    private Text text_fullGrade;

    private Text price_black;   // 角色售价
    private Transform btn_buy;  //购买角色按钮
    private Transform img_des;  //角色介绍
    private Transform img_name; //角色名字
    /// <summary>
    /// Keyed by the three-character hero id cut from each child's name in Init, so
    /// CheckCurHeroStatus can toggle the entry for HERO_IDS[curID].
    /// </summary>
    private Dictionary<string, Button> buyBtns = new Dictionary<string, Button>();
    private Dictionary<string, Transform> desImg = new Dictionary<string, Transform>();
    private Dictionary<string, Transform> nameImg = new Dictionary<string, Transform>();

    private Transform TransEnergy; //角色体力值
    /// <summary>
    /// Id of the hero whose buy button, description and name are currently shown. Starting at 200
    /// means the first refresh hides hero 200's description and name, so desImg and nameImg must
    /// contain "200". buyBtns is never indexed with 200, as the guards in CheckCurHeroStatus show.
    /// </summary>
    private int curButton = 200;
    private List<Transform> EnergyItems = new List<Transform>();

    /// <summary>
    /// Collects slide, pulse and bubble tweens so Hide can kill them through ClearTweens.
    /// </summary>
    private List<Tween> tweens = new List<Tween>();
    /// <summary>
    /// Duration in seconds of the panel slide-in in OpenInAnim.
    /// </summary>
    private float time = 0.25f;

    private RectTransform rectTrans_redPoint;
    private RectTransform rectTrans_bubble_monthcard;   //month卡气泡
    private Image img_bubble_draw;      //风火石气泡
    private Button btn_windmil; //风车按钮
    private CanvasGroup cg_contain1;    //活动按钮容器1
    private CanvasGroup cg_contain2;    //活动按钮容器2

    private Transform btn_passPoint_hand;
    private Transform btn_start_game_hand;

    public override void Init()
    {
        // The four panels are slid in from offsets on these transforms each time OpenInAnim runs.
        top = transform.Find("top") as RectTransform;
        left = transform.Find("left") as RectTransform;
        right = transform.Find("right") as RectTransform;
        bottom = transform.Find("bottom") as RectTransform;

        cg_contain1 = transform.Find("left/container1").GetComponent<CanvasGroup>();
        cg_contain2 = transform.Find("left/container2").GetComponent<CanvasGroup>();
        btn_windmil = transform.Find("left/btn_windmil").GetComponent<Button>();
        btn_windmil.onClick.AddListener(ClickWindMil);

        btn_career = transform.Find("left/container2/btn_achive").GetComponent<Button>();  //成就
        btn_career.onClick.AddListener(ClickCareer);

        btn_monthCard = transform.Find("left/container2/btn_monthCard").GetComponent<Button>(); //月卡
        btn_monthCard.onClick.AddListener(ClickMonthCard);

        btn_fallBack = transform.Find("btn_fallBack").GetComponent<Button>(); //回归有礼
        btn_fallBack.onClick.AddListener(ClickFallBackActivity);

        btn_sign = transform.Find("left/container2/btn_sign").GetComponent<Button>();  //签到
        btn_sign.onClick.AddListener(ClickSign);

        btn_vip = transform.Find("left/container1/btn_vip").GetComponent<Button>();  //VIP
        btn_vip.onClick.AddListener(ClickVIP);

        btn_pt_vip = transform.Find("left/container1/btn_pt_vip").GetComponent<Button>();  //话费VIP
        btn_pt_vip.onClick.AddListener(ClickPtVip);
        // The phone-bill VIP entry is only visible when the SIM carrier code equals "cu".
        btn_pt_vip.gameObject.SetActive(DataAppInfo.simCard=="cu");

        btn_rank = transform.Find("left/btn_rank").GetComponent<Button>();    //排行榜
        btn_rank.onClick.AddListener(ClickRank);

        btn_upgrade = transform.Find("left/btn_upgrade").GetComponent<Button>(); //升级
        btn_upgrade.onClick.AddListener(ClickUpgrade);

        btn_draw = transform.Find("right/btn_Draw").GetComponent<Button>();   //风火石开奖
        // The draw button is visible only when isDrawShow returns exactly 1.
        btn_draw.gameObject.SetActive(BlackPackageManage.isDrawShow() == 1);
        btn_draw.onClick.AddListener(ClickDraw);
        // When the Diamond switch is on, the diamond gift opens immediately during Init, before
        // the view is shown.
        if (BlackPackageManage.isBlack("Diamond"))
        {
            ViewGift.Open(ViewGift.GiftType.diamond, 0);
        }

        btn_openService = transform.Find("left/container1/btn_openService").GetComponent<Button>(); //开服嘉年华
        btn_openService.onClick.AddListener(ClickOpenService);

        btn_star = transform.Find("right/btn_star").GetComponent<Button>();
        btn_star.onClick.AddListener(ClickStar);

        btn_fullGrade = transform.Find("right/btn_fullgrade").GetComponent<Button>();   //角色一键满级
        btn_fullGrade.onClick.AddListener(ClickFullGrade);

        transform.Find("right/btn_hxzh").GetComponent<Button>().onClick.AddListener(ClickHxzh);
        transform.Find("right/btn_jxsj").GetComponent<Button>().onClick.AddListener(ClickJxsj);

        text_fullGrade = transform.Find("right/btn_fullgrade/Text").GetComponent<Text>();

        price_black = transform.Find("right/Text_black").GetComponent<Text>();    //角色售价（包含满级售价）

        btn_company = transform.Find("bottom/btn_company").GetComponent<Button>();    //经纪公司
        btn_company.onClick.AddListener(ClickCompany);

        btn_passPoint = transform.Find("bottom/btn_passPoint").GetComponent<Button>();    //闯关模式
        btn_passPoint.onClick.AddListener(ClickStartGame);

        btn_start_game = transform.Find("bottom/btn_start_game").GetComponent<Button>();   //无尽模式
        btn_start_game.onClick.AddListener(ClickInfinity);

        // Pointing-hand hints under the two mode buttons; Update decides every frame which one is
        // visible.
        btn_passPoint_hand = btn_passPoint.transform.Find("hand");
        btn_start_game_hand = btn_start_game.transform.Find("hand");

        btn_passPoint_hand.localScale = Vector3.one;
        // Pulses between scale 1 and 1.2 every 0.75 s forever. SetUpdate(true) makes it run
        // independently of Time.timeScale. These tweens are not added to tweens, so ClearTweens
        // does not touch them.
        btn_passPoint_hand.DOScale(new Vector3(1.2f, 1.2f), 0.75f).SetUpdate(true).SetLoops(-1, LoopType.Yoyo);
        btn_start_game_hand.localScale = Vector3.one;
        btn_start_game_hand.DOScale(new Vector3(1.2f, 1.2f), 0.75f).SetUpdate(true).SetLoops(-1, LoopType.Yoyo);

        btn_right = transform.Find("right/btn_arrow_right").GetComponent<Button>(); //箭头右
        btn_right.onClick.AddListener(ChangeHeroRight);
        btn_left = transform.Find("left/btn_arrow_left").GetComponent<Button>(); //箭头左
        btn_left.onClick.AddListener(ChangeHeroLeft);


        //角色界面
        btn_buy = transform.Find("bottom/playerInfo/btn_buy");
        img_des = transform.Find("bottom/playerInfo/des");
        img_name = transform.Find("bottom/playerInfo/name");
        TransEnergy = transform.Find("bottom/playerInfo/energy/full");

        // Each child name must carry a hero id at characters 4 to 6. For example, a
        // seven-character name ending in 201 yields key "201". A shorter name throws in Substring,
        // and a repeated id throws in Dictionary.Add.
        foreach (Transform tran in btn_buy)
        {
            buyBtns.Add(tran.name.Substring(4, 3), tran.GetComponent<Button>());
            // The buy button for hero 206 opens the draw view instead of signing. All others go to
            // onClickBtnSign, which reads the id back from the clicked object's name.
            if (tran.name.Substring(4, 3) == "206")
            {
                tran.GetComponent<Button>().onClick.AddListener(() =>
                {
                    ViewManage.Show("ViewDraw");
                });
            }
            else
            {
                tran.GetComponent<Button>().onClick.AddListener(onClickBtnSign);
            }
        }
        foreach (Transform tran in img_des)
        {
            desImg.Add(tran.name.Substring(4, 3), tran);
        }
        foreach (Transform tran in img_name)
        {
            // Name images carry the id one character later, at positions 5 to 7.
            nameImg.Add(tran.name.Substring(5, 3), tran);
        }
        // Energy pips in child order; CheckCurHeroStatus lights the first phy / 100 of them.
        foreach (Transform tran in TransEnergy)
        {
            EnergyItems.Add(tran);
        }

        //界面动效
        img_hxzh = transform.Find("right/btn_hxzh/img_hxzh").GetComponent<RectTransform>();
        img_jxsj = transform.Find("right/btn_jxsj/img_jxsj").GetComponent<RectTransform>();
        img_star = transform.Find("right/btn_star/icon").GetComponent<RectTransform>();

        // Endless punch rotation of 10 degrees around Z on the two gift icons. These sequences are
        // not stored in tweens, so ClearTweens does not stop them.
        Sequence seq1 = DOTween.Sequence();
        seq1.Append(img_jxsj.DOPunchRotation(new Vector3(0f, 0f, 10f), 0.5f, 10, 1).SetDelay(2f));
        seq1.SetLoops(-1);

        Sequence seq2 = DOTween.Sequence();
        seq2.Append(img_hxzh.DOPunchRotation(new Vector3(0f, 0f, 10f), 0.5f, 10, 1).SetDelay(2f));
        seq2.SetLoops(-1);

        box_up = transform.Find("left/container2/btn_reward/City_props_019_ganzi");

        //气泡提示

        rectTrans_redPoint = btn_career.transform.Find("redPoint").transform as RectTransform;
        rectTrans_bubble_monthcard = btn_monthCard.transform.Find("bubble").transform as RectTransform;
        img_bubble_draw = btn_draw.transform.Find("bubble").GetComponent<Image>();

        // Static handle used by OpenHighestPhyHero, assigned after every other field is set.
        instance = this;
    }

    private void Update()
    {
        // While no guide is updating, the pointing hand sits on the pass-level button up to guide
        // level 5 and on the endless button above it. During a guide update both hands are hidden.
        if (!ViewGuide.isGuideUpdate)
        {
            if (ViewGuide.getLev() > 5)
            {
                btn_passPoint_hand.gameObject.SetActive(false);
                btn_start_game_hand.gameObject.SetActive(true);
            }
            else
            {
                btn_passPoint_hand.gameObject.SetActive(true);
                btn_start_game_hand.gameObject.SetActive(false);
            }
        }
        else
        {
            btn_passPoint_hand.gameObject.SetActive(false);
            btn_start_game_hand.gameObject.SetActive(false);
        }
    }



    public override void Show()
    {
        // Resets the panel positions and starts the entry tweens before any state check runs.
        OpenInAnim();

        Scene.Instance.ShowCompany();

        // Offline, the hero at index 0 is selected.
        if (!NetHelper.HasNet)
        {
            HeroAgent.SelectHero(0);
        }

        // When the Player gift switch and the guide allow it, a random unowned hero among indices
        // 1 to 6 is preselected so its buy button shows; index 0 is never picked. With unowned
        // indices 2 and 5, Range(0, 2) returns 0 or 1, selecting 2 or 5. If all six are owned, the
        // selection is unchanged.
        if (BlackPackageManage.BlackGiftShow("Player"))
        {
            if (ViewGuide.isShowGift())
            {
                List<int> noOwn = new List<int>();
                for (int i = 1; i <= 6; i++)
                {
                    if (!DataHero.GetHero(HeroAgent.HERO_IDS[i]).IsOwn)
                    {
                        noOwn.Add(i);
                    }
                }
                if (noOwn.Count > 0)
                {
                    int randomindex = UnityEngine.Random.Range(0, noOwn.Count);
                    HeroAgent.SelectHero(noOwn[randomindex]);
                }
            }
        }

        // With the FullLevel switch on, the price text replaces the full-grade label; otherwise
        // the label shows and the price is hidden.
        if (BlackPackageManage.isBlack("FullLevel"))
        {
            price_black.gameObject.SetActive(true);
            text_fullGrade.gameObject.SetActive(false);
        }
        else
        {
            price_black.gameObject.SetActive(false);
            text_fullGrade.gameObject.SetActive(true);
        }

        CheckMenuStatu();

        // Hero data is reloaded first and CheckCurHeroStatus runs as its callback, so the hero
        // panel is drawn from the reloaded data.
        DataHero.InitHerosInfo(CheckCurHeroStatus);

        if (NetHelper.HasNet)
        {
            // Cached level results are sent in one batch when either pending list is non-null. The
            // local cache is deleted only inside the response callback.
            if (DataLevel.loadLocalLeveInfo().InfinityPassFinishReq != null || DataLevel.loadLocalLeveInfo().passFinishList != null)
            {
                NetHelper.Request<BatchPassFinishReq, BatchPassFinishResp>(UriConsts.BATCH_PASS_FINISH_REQ, DataLevel.loadLocalLeveInfo(),
               (BatchPassFinishResp batchPassFinishResp) =>
               {
                   DataLevel.delLocalLeveInfo();
               }, true);
            }
            // The return-gift button follows IsExistActivity once the asynchronous check answers;
            // offline the button keeps its current state.
            DataActiveFallBack.CheckFallBackActivityOpen(() =>
             {
                 if (DataActiveFallBack.IsExistActivity)
                 {
                     btn_fallBack.gameObject.SetActive(true);
                 }
                 else
                 {
                     btn_fallBack.gameObject.SetActive(false);
                 }
             });
        }

        if (ViewFallBack.GetInstance() != null)
        {
            ViewFallBack.GetInstance().ClearStashPage();
        }

        // Collapses the windmill containers on each Show, subject to the isForceGuide check inside
        // HideActiveContainer.
        HideActiveContainer();
    }

    public override void Hide()
    {
        // Closes the view, hides the company scene, and kills the collected tweens so their loops
        // stop with the view.
        Close();
        Scene.Instance.HideCompany();
        ClearTweens();
    }

    private void ClearTweens()
    {
        // RemoveAt(i--) keeps i at 0, so each pass kills the first tween and removes it until the
        // list is empty.
        for (int i = 0; i < tweens.Count; i++)
        {
            if (tweens[i] != null)
            {
                tweens[i].Kill();
                tweens[i] = null;
            }
            tweens.RemoveAt(i--);
        }
    }


    private void OpenInAnim()
    {
        // Each side panel starts 200 px off its edge, and the bottom panel 250 px. Each then
        // tweens back to 0 over time seconds with OutCirc easing.
        na.SetActive(true);
        top.anchoredPosition = new Vector2(0, 200);
        left.anchoredPosition = new Vector2(-200, 0);
        right.anchoredPosition = new Vector2(200, 0);
        bottom.anchoredPosition = new Vector2(0, -250);

        // The bubble restarts from y = -38 and floats to -30 over 2 s, looping with curve_float.
        rectTrans_bubble_monthcard.anchoredPosition = new Vector2(100, -38);

        tweens.Add(top.DOAnchorPosY(0, time).SetEase(Ease.OutCirc));
        tweens.Add(left.DOAnchorPosX(0, time).SetEase(Ease.OutCirc));
        tweens.Add(right.DOAnchorPosX(0, time).SetEase(Ease.OutCirc));
        tweens.Add(bottom.DOAnchorPosY(0, time).SetEase(Ease.OutCirc));
        tweens.Add(rectTrans_bubble_monthcard.DOAnchorPosY(-30, 2f).SetEase(curve_float).SetLoops(-1));


        Transform icon_star = btn_star.transform.Find("icon");
        // The scale is reset to 1 before the pulse is added, so every Show starts the pulse from
        // rest. Each cycle grows X to 1.1 and Y to 1.3.
        icon_star.localScale = Vector3.one;
        tweens.Add(icon_star.DOScaleX(1.1f, duration_star).SetEase(curve_star).SetLoops(-1));
        tweens.Add(icon_star.DOScaleY(1.3f, duration_star).SetEase(curve_star).SetLoops(-1));

        Transform icon_box = btn_fallBack.transform.Find("icon");
        icon_box.localScale = Vector3.one;
        tweens.Add(icon_box.DOScaleX(1.1f, duration_star).SetEase(curve_star).SetLoops(-1));
        tweens.Add(icon_box.DOScaleY(1.3f, duration_star).SetEase(curve_star).SetLoops(-1));

    }

    public static void SetSkipMap()
    {
        skipMap = true;
    }

    /// <summary>
    /// Refreshes the menu badges. Several of these checks take callbacks, so their UI updates land
    /// whenever the callbacks fire.
    /// </summary>
    private void CheckMenuStatu()
    {
        CheckFirstPayStatus();

        showGift();

        CheckMenu_monthCard();

        CheckSignStatus();

        CheckMenuVIP();

        CheckActiveRankStatus();

        CheckCareerBubble();

        CheckDrawStatus();

        CheckStarStatus();

        CheckRankStatus();

        CheckVerifyOrders();
    }



    private void CheckFirstPayStatus()
    {
    }

    private void CheckMenuVIP()
    {
        // The VIP red point mirrors whether unclaimed VIP rewards exist.
        DataVip.CheckVIPRewardStatus((bool havUnReward) =>
        {
            btn_vip.transform.Find("redPoint").gameObject.SetActive(havUnReward);
        });
    }

    private void CheckMenu_monthCard()
    {
        DataMonthCard.GetCardRewardsStatus(() =>
        {
            // The red point shows when either card is held (num > 0) with status 0. For example, a
            // week card num of 1 with status 0 gives true regardless of the month card.
            bool flag = (DataMonthCard.weekCard.num > 0 && DataMonthCard.cardStatus.weekCardStatus == 0) ||
               (DataMonthCard.monthCard.num > 0 && DataMonthCard.cardStatus.monthCardStatus == 0);

            btn_monthCard.transform.Find("redPoint").gameObject.SetActive(flag);

            // Returns without touching tw_card when no reward is pending and at least one card is
            // not held. Otherwise tw_card is killed and cleared if it is set.
            if (!flag && (DataMonthCard.weekCard.num <= 0 || DataMonthCard.monthCard.num <= 0))
                return;

            if (tw_card != null)
            {
                tw_card.Kill();
                tw_card = null;
            }
        });
    }

    private void CheckSignStatus()
    {
        // Once signing is over, the button is hidden and the reward and guide checks below are
        // skipped.
        if (DataSign.signFinshed)
        {
            btn_sign.gameObject.SetActive(false);
            return;
        }
        else
            btn_sign.gameObject.SetActive(true);

        DataSign.CheckReward((bool flag) =>
        {
            btn_sign.transform.Find("redPoint").gameObject.SetActive(flag);

            if (ViewGuide.isShowGift())
            {
                DataSign.CheckSignPop();
            }
        });

        // The guide check runs only online and only when firstShowGuide is already false. The flag
        // is cleared afterwards, so a true value skips the check just once.
        if (NetHelper.HasNet && LoginController.firstShowGuide == false)
        {
            ViewGuide.CheckViewGuide();
        }

        LoginController.firstShowGuide = false;
    }

    private static ViewHome instance = null;

    private void showGift()
    {
        // On the first pass per process, the hero 206 gift opens after 0.5 s unless the CU
        // standard package applies. first_in_game is set only after isShowGift passes, so a
        // blocked first attempt tries again on the next Show.
        if (!first_in_game)
        {

            if (!ViewGuide.isShowGift())
            {
                return;
            }

            if (!BlackPackageManage.isCuStandard())
            {
                ViewGift.OpenWithHeroID(206, null, 0.5f);
            }

            first_in_game = true;
        }
        else
        {

            if (!ViewGuide.isShowGift())
            {
                return;
            }

            if (BlackPackageManage.BlackGiftShow("ProbabilityBackMain"))
            {
                // Integer Range(1, 100) yields 1 to 99. r <= 50 therefore picks LittleSheep on 50
                // of 99 values and GrowUp on the other 49.
                int r = UnityEngine.Random.Range(1, 100);
                if (r <= 50)
                {
                    ViewGift.Open(ViewGift.GiftType.LittleSheep, 0f);
                }
                else
                {
                    ViewGift.Open(ViewGift.GiftType.GrowUp, 0f);
                }
            }
        }
    }

    //开放冲榜
    private void CheckActiveRankStatus()
    {
        // The open-service button stays visible until DataActiveRank reports the event finished.
        btn_openService.gameObject.SetActive(!DataActiveRank.isFinished);
    }

    private Tween tw_card;

    #region 角色界面刷新
    private void CheckCurHeroStatus()
    {
        // The old hero's panels are found through curButton before it is updated below, so the old
        // entries are hidden and the new ones shown.
        int id = HeroAgent.HERO_IDS[HeroAgent.curID];
        HeroInfo hero = DataHero.GetHero(id);

        if (curButton != 200)
            buyBtns[curButton.ToString()].gameObject.SetActive(false);

        // The buy button is shown only while the hero is not owned; id 200 is skipped because
        // buyBtns is never indexed with it.
        if (id != 200)
            buyBtns[id.ToString()].gameObject.SetActive(!hero.IsOwn);

        desImg[curButton.ToString()].gameObject.SetActive(false);
        desImg[id.ToString()].gameObject.SetActive(true);
        nameImg[curButton.ToString()].gameObject.SetActive(false);
        nameImg[id.ToString()].gameObject.SetActive(true);

        for (int i = 0; i < EnergyItems.Count; i++)
        {
            EnergyItems[i].gameObject.SetActive(false);
        }

        // Integer division: phy 350 gives n = 3 and lights the first three pips, while phy 99
        // lights none.
        int n = hero.phy / 100;

        for (int i = 0; i < EnergyItems.Count; i++)
        {
            if (n >= (i + 1))
            {
                EnergyItems[i].gameObject.SetActive(true);
            }
            else
            {
                EnergyItems[i].gameObject.SetActive(false);
            }
        }

        curButton = id;


        if (id != 200)
        {
            // For rmb items the price is divided by 100, so 600 becomes "6元"; other price types
            // show the raw value followed by 钻石. With no shop item, the label keeps its previous
            // text.
            ShopItem shopItem = Shop.GetItemByPropId(hero.id);

            ShopItem.PriceType priceType = ShopItem.PriceType.diamond;
            if (shopItem != null)
            {
                priceType = shopItem.priceType;
                price_black.text = priceType == ShopItem.PriceType.rmb ? (shopItem.price / 100f) + "元" : (shopItem.price + "钻石");
            }
        }

        if (BlackPackageManage.isBlack("FullLevel"))
        {
            price_black.gameObject.SetActive(true);
        }

        // An owned hero below max level shows the upgrade and full-level buttons, and the price
        // text is replaced by the fixed full-level price.
        if (hero.IsOwn && hero.level < hero.maxLevel)
        {
            btn_upgrade.gameObject.SetActive(true);
            btn_fullGrade.gameObject.SetActive(true);
            price_black.text = "18元";
            
        }
        else
        {
            btn_upgrade.gameObject.SetActive(false);
            btn_fullGrade.gameObject.SetActive(false);
        }

        // At max level the price is hidden, overriding the FullLevel switch above.
        if (hero.level == hero.maxLevel)    //满级状态
        {
            price_black.gameObject.SetActive(false);
        }

        // The star red point depends on the current hero, so it is recomputed after each switch.
        CheckStarStatus();
    }


    #endregion

    #region 菜单状态刷新
    private void CheckCareerBubble()
    {
        // Until the career button has been clicked once, the red point is forced on and the reward
        // status is queried with no callback. Afterwards the red point starts hidden and follows
        // havReward.
        if (isFirst_career)
        {
            rectTrans_redPoint.gameObject.SetActive(true);

            DataTask.CheckRewardStatus(null);
        }
        else
        {
            rectTrans_redPoint.gameObject.SetActive(false);

            DataTask.CheckRewardStatus((bool havReward) =>
            {
                rectTrans_redPoint.gameObject.SetActive(havReward);
            });
        }
    }

    private void CheckDrawStatus()
    {
        DataDraw.CheckFreeTime((bool havFreeTime) =>
        {
            img_bubble_draw.gameObject.SetActive(havFreeTime);

            // Each call with free time resets the bubble to (-25, -25), alpha 0.3 and scale 0.3.
            // It then loops toward (-70, -50), alpha 1 and scale 1.1 over 5 s with curve_draw, and
            // the three tweens go into tweens so Hide kills them.
            if (havFreeTime)
            {
                (img_bubble_draw.transform as RectTransform).anchoredPosition = new Vector2(-25, -25);
                img_bubble_draw.color = new Color(img_bubble_draw.color.r, img_bubble_draw.color.g, img_bubble_draw.color.b, .3f);
                img_bubble_draw.transform.localScale = Vector3.one * .3f;
                Vector2 p1 = new Vector2(-70, -50);

                Sequence seq = DOTween.Sequence();
                tweens.Add((img_bubble_draw.transform as RectTransform).DOAnchorPos(p1, 5).SetEase(curve_draw).SetLoops(-1));
                tweens.Add(img_bubble_draw.DOFade(1, 5).SetEase(curve_draw).SetLoops(-1));
                tweens.Add(img_bubble_draw.transform.DOScale(1.1f, 5).SetEase(curve_draw).SetLoops(-1));
            }
        });
    }

    private void CheckStarStatus()
    {
        int id = HeroAgent.HERO_IDS[HeroAgent.curID];
        HeroInfo hero = DataHero.GetHero(id);

        // The red point shows only when the hero is owned, below max level and every cost entry is
        // covered. An empty cost array leaves enough true, and the loop stops at the first short
        // item.
        bool enough = true;
        if (hero.IsOwn && hero.level < hero.maxLevel)
        {
            for (int i = 0, imax = hero.cost.Length; i < imax; i++)
            {
                if (DataProp.PropEnough(hero.cost[i].id, hero.cost[i].num))
                {
                    continue;
                }
                else
                {
                    enough = false;
                    break;
                }
            }
        }
        else
        {
            enough = false;
        }

        btn_star.transform.Find("redPoint").gameObject.SetActive(enough);
    }

    private void CheckRankStatus()
    {
        DataRank.CheckRankRewards((bool flag) =>
        {
            btn_rank.transform.Find("redPoint").gameObject.SetActive(flag);
        });
    }

    private void CheckVerifyOrders()
    {
        Debug.Log("CheckOrders");
        // Order verification runs on this instance's first Show only, since the flag is cleared
        // right after.
        if (firstLogin)
        {
            Shop.CheckVerivyOrders();
            firstLogin = false;
        }
    }
    #endregion

    #region 菜单按钮点击事件

    private static bool isUnlockRole()
    {
        // Reports whether the hero at HeroAgent.ID is owned.
        if (!DataHero.GetHero(HeroAgent.ID).IsOwn)
        {
            return false;
        }

        return true;
    }

    private void ClickStar()
    {
        if (!NetHelper.HasNet)
        {
            return;
        }
        // The click is ignored offline or while guideIsLock(1) returns false.
        if (!DataLevel.guideIsLock(1))
        {
            return;
        }

        ViewCompany_Artist.OpenWithHeroId(HeroAgent.HERO_IDS[HeroAgent.curID]);
    }

    private void ClickRank()
    {
        if (!NetHelper.HasNet)
        {
            return;
        }

        if (!DataLevel.guideIsLock(4))
        {
            return;
        }
        ViewManage.Show("ViewRank");
    }

    private void ClickOpenService()
    {
        if (!DataLevel.guideIsLock(4))
        {
            return;
        }

        // An ended event shows a notice and hides the button even offline. An active event opens
        // only with a network.
        if (DataActiveRank.isFinished)
        {
            ViewMsg.Open("开服大比拼已结束");
            btn_openService.gameObject.SetActive(false);
        }
        else if (NetHelper.HasNet)
        {
            ViewManage.Show("ViewActiveRank");
        }
    }

    //回归礼包
    private void ClickFallBackActivity()
    {
        if (!NetHelper.HasNet)
        {
            return;
        }

        if (!DataLevel.guideIsLock(1))
        {
            return;
        }

        ViewManage.Show("ViewFallBack");
    }

    private void ClickSign()
    {
        // A finished sign-in shows a notice and hides the button. Otherwise the sign view opens
        // only when online.
        if (DataSign.signFinshed)
        {
            ViewMsg.Open("签到活动已结束");
            btn_sign.gameObject.SetActive(false);
        }
        else if (NetHelper.HasNet)
        {
            ViewManage.Show("ViewSign");
        }
    }

    private void ClickActive()
    {
        if (!NetHelper.HasNet)
        {
            return;
        }
        if (!DataLevel.guideIsLock(4))
        {
            return;
        }

        ViewManage.Show("ViewActive");
    }

    private bool isFirst_career = true;

    private void ClickCareer()
    {
        if (!NetHelper.HasNet)
        {
            return;
        }
        if (!DataLevel.guideIsLock(1))
        {
            return;
        }

        // Clearing the flag lets CheckCareerBubble follow the real reward status on later Shows.
        isFirst_career = false;
        ViewCareer.OpenTab(ViewCareer.TabType.achive); //任务
    }

    private void ClickDraw()
    {
        if (!NetHelper.HasNet)
        {
            return;
        }
        if (!DataLevel.guideIsLock(3))
        {
            return;
        }

        ViewManage.Show("ViewDraw");
    }

    private void ClickUpgrade()
    {
        if (!DataLevel.guideIsLock(1))
        {
            return;
        }

        int id = HeroAgent.HERO_IDS[HeroAgent.curID];
        ViewCompany_Artist.OpenWithHeroId(id);
    }

    /// <summary>
    /// 一键满级
    /// </summary>
    private void ClickFullGrade()
    {
        if (!DataLevel.guideIsLock(2))
        {
            return;
        }

        int heroId = HeroAgent.HERO_IDS[HeroAgent.curID];
        // On success the hero data is reloaded and the panel is redrawn through
        // CheckCurHeroStatus.
        DataHero.OneKeyFullLevel(heroId, () =>
        {
            ViewMsg.Open("角色到达满级");
            DataHero.InitHerosInfo(CheckCurHeroStatus);
        });
    }

    private void ClickCompany()
    {
        if (!NetHelper.HasNet)
        {
            return;
        }
        if (!DataLevel.guideIsLock(7))
        {
            return;
        }

        ViewManage.Show("ViewCompanyHome");
    }

    private void ClickShop()
    {
        if (!DataLevel.guideIsLock(2))
        {
            return;
        }

        ViewManage.Show("ViewShop");
    }

    public static void OpenHighestPhyHero()
    {
        // When the view is absent or inactive it is shown first, then OpenHero runs on the static
        // instance.
        if (instance == null || !instance.gameObject.activeSelf)
        {
            ViewManage.Show("ViewHome");
        }

        instance.OpenHero();
    }

    public void OpenHero()
    {
        // Scans indices 0 to 6 and keeps the owned hero with the strictly highest phy; ties keep
        // the earlier index. For example, phy 300 at index 2 and 300 at index 4 selects 2. If no
        // owned hero has phy above 0, -1 is passed to SelectHero.
        int i = 0, highestPhyVal = 0;
        int highestPhyIndex = -1;

        for (i = 0; i < 7; i++)
        {
            HeroInfo hero = DataHero.GetHero(HeroAgent.HERO_IDS[i]);
            if (hero.IsOwn && hero.phy > highestPhyVal)
            {
                highestPhyIndex = i;
                highestPhyVal = hero.phy;
            }
        }

        HeroAgent.SelectHero(highestPhyIndex);
        // The arrows hide for 0.5 s while the panel is redrawn for the new selection.
        CoroutineRunner.StartCoroutineRunner(HideChange());
        CheckCurHeroStatus();
    }






    /// <summary>
    /// 点击闯关模式
    /// </summary>
    private void ClickStartGame()
    {

        // An unowned hero other than 200 cannot start. With the Player gift switch on, its gift
        // opens, and in the gift's callback the code waits 1 s, reloads heroes and shows the city
        // view. Otherwise a dialog offers signing, and cancel switches to the highest-phy owned
        // hero via OpenHero.
        if (!DataHero.GetHero(HeroAgent.HERO_IDS[HeroAgent.curID]).IsOwn && HeroAgent.HERO_IDS[HeroAgent.curID] != 200)
        {
            if (BlackPackageManage.BlackGiftShow("Player"))
            {
                ViewGift.OpenWithHeroID(HeroAgent.HERO_IDS[HeroAgent.curID], () =>
                 {
                     CoroutineRunner.DelayRun(() =>
                     {
                         DataHero.InitHerosInfo(() =>
                         {
                             ViewManage.Show("ViewCity");
                         });
                     }, 1f);
                 });
            }
            else
            {
                ViewMsg.OpenYesNo("该角色还未拥有\n是否前往签约？", "提示", "确定", "取消",
                    () =>
                    {
                        int id = HeroAgent.HERO_IDS[HeroAgent.curID];

                        ViewCompany_Artist.OpenWithHeroId(id);
                    }, OpenHero);
            }

        }
        else
        {
            // Owned heroes, or hero 200, go straight to the city view.
            ViewCity.Open(false);
        }
    }

    /// <summary>
    /// 点击无尽模式
    /// </summary>
    private void ClickInfinity()
    {
        // Same unowned-hero handling as the pass-level mode, except the gift path ends in
        // GoToInfinity.
        if (!DataHero.GetHero(HeroAgent.HERO_IDS[HeroAgent.curID]).IsOwn && HeroAgent.HERO_IDS[HeroAgent.curID] != 200)
        {
            if (BlackPackageManage.BlackGiftShow("Player"))
            {
                ViewGift.OpenWithHeroID(HeroAgent.HERO_IDS[HeroAgent.curID], () =>
                 {
                     CoroutineRunner.DelayRun(() =>
                     {
                         DataHero.InitHerosInfo(() =>
                         {
                             DataScene.GoToInfinity();
                         });
                     }, 1f);
                 });
            }
            else
            {
                ViewMsg.OpenYesNo("该角色还未拥有\n是否前往签约？", "提示", "确定", "取消",
                    () =>
                    {
                        int id = HeroAgent.HERO_IDS[HeroAgent.curID];

                        ViewCompany_Artist.OpenWithHeroId(id);
                    }, OpenHero);
            }
        }
        else
        {
            // The key string is "0-0-TargetLevID". When it was never saved (default -1), or while
            // guide 0 is unfinished at guide level 1 with guide 1 not finished, a classic level is
            // started directly instead of calling GoToInfinity.
            if (DataHelper.LoadInt(0 + "-" + 0 + "-TargetLevID", -1) == -1 || (!DataLevelGuide.getGuideFinsh(0) && ViewGuide.getLev() == 1 && !DataGuide.GetGuideById(1).finish))
            {
                ///新增新手阶段无尽模式战斗埋点
                DataScene.SelectCity(0);
                // The team is rebuilt after the controller's Init and before Start, holding heroes
                // 200, 201 and 202 in that order.
                DataScene.SelectClassicLevel();
                TeamRelay.Reset();
                ViewManage.Show("ViewStation");
                DataClassic.GetEndlessModeData(null);   //获取无尽波次
                Game.SetClassicController();
                Game.curController.Init();
                TeamRelay.team.Clear();
                TeamRelay.team.Add(200);
                TeamRelay.team.Add(201);
                TeamRelay.team.Add(202);
                Game.curController.Start();

                // obsHurt of the current level is zeroed, and the analytics level start is
                // reported as "100".
                DataScene.CurrentLevel.obsHurt = 0;
                GameAnalytics.StartLevel("100");

            }
            else
            {
                DataScene.GoToInfinity();
            }
        }
    }

    private IEnumerator InvokeDelay(Action action, float delay)
    {
        // Waits delay seconds, then runs action only if it is not null.
        yield return new WaitForSeconds(delay);
        if (action != null)
        {
            action();
        }
    }

    private void ClickVIP()
    {
        if (!DataLevel.guideIsLock(4))
        {
            return;
        }

        if (NetHelper.HasNet)
        {
            ViewManage.Show("ViewVIP");
        }
    }

    private void ClickPtVip()
    {
        ViewGift.Open(ViewGift.GiftType.ptvip);
    }

    private void ClickMonthCard()
    {
        if (!DataLevel.guideIsLock(4))
        {
            return;
        }

        ViewManage.Show("ViewMonthCard");
    }

    private void ClickHxzh()
    {
        if (!DataLevel.guideIsLock(4))
        {
            return;
        }

        ViewGift.Open(ViewGift.GiftType.HongXing);
    }

    private void ClickJxsj()
    {
        if (!DataLevel.guideIsLock(4))
        {
            return;
        }

        ViewGift.Open(ViewGift.GiftType.JXSJ);
    }
    #endregion


    #region 风车动效
    public void ClickWindMil()
    {
        // The windmill expands the containers when both are inactive, and collapses them when
        // either one is active.
        if (!cg_contain1.gameObject.activeSelf && !cg_contain2.gameObject.activeSelf)
        {
            ShowActiveContainer();
        }
        else
        {
            HideActiveContainer();
        }
    }

    void ShowActiveContainer()
    {
        (cg_contain1.transform as RectTransform).anchoredPosition = new Vector2(-57, (cg_contain1.transform as RectTransform).anchoredPosition.y);
        (cg_contain2.transform as RectTransform).anchoredPosition = new Vector2((cg_contain2.transform as RectTransform).anchoredPosition.x, 584);

        // The containers are snapped to their hidden spots, then slide to x = 150 and y = 265 over
        // 0.2 s while fading in over 0.1 s. Each is activated in its fade's OnComplete, and the
        // windmill turns -360 degrees around Z.
        tweens.Add((cg_contain1.transform as RectTransform).DOAnchorPosX(150, .2f));
        tweens.Add(cg_contain1.DOFade(1, .1f).OnComplete(() => { cg_contain1.gameObject.SetActive(true); }));
        tweens.Add((cg_contain2.transform as RectTransform).DOAnchorPosY(265, .2f));
        tweens.Add(cg_contain2.DOFade(1, .1f).OnComplete(() => { cg_contain2.gameObject.SetActive(true); }));
        btn_windmil.transform.DORotate(new Vector3(0, 0, -360), .3f, RotateMode.LocalAxisAdd);
    }

    void HideActiveContainer()
    {
        // Collapsing proceeds only when isForceGuide(2) returns true; otherwise the containers
        // stay as they are.
        if (!DataLevel.isForceGuide(2))
            return;
        btn_windmil.transform.DORotate(new Vector3(0, 0, 360), .3f, RotateMode.LocalAxisAdd);
        // Mirrors ShowActiveContainer: the containers slide back to x = -57 and y = 584, fade to
        // 0, and deactivate when the fade completes, while the windmill turns +360 degrees.
        tweens.Add((cg_contain1.transform as RectTransform).DOAnchorPosX(-57, .2f));
        tweens.Add(cg_contain1.DOFade(0, .1f).OnComplete(() => { cg_contain1.gameObject.SetActive(false); }));
        tweens.Add((cg_contain2.transform as RectTransform).DOAnchorPosY(584, .2f));
        tweens.Add(cg_contain2.DOFade(0, .1f).OnComplete(() => { cg_contain2.gameObject.SetActive(false); }));
    }
    #endregion

    #region 角色界面功能
    /// <summary>
    /// 角色右切
    /// </summary>
    private void ChangeHeroRight()
    {
        if (!NetHelper.HasNet)
        {
            return;
        }
        if (!DataLevel.guideIsLock(1))
        {
            return;
        }

        // Direction 1 steps the selection right, and the panel is redrawn immediately after.
        HeroAgent.SelectHeroByDir(1);
        CoroutineRunner.StartCoroutineRunner(HideChange());
        CheckCurHeroStatus();
    }

    /// <summary>
    /// 角色左切
    /// </summary>
    private void ChangeHeroLeft()
    {
        if (!NetHelper.HasNet)
        {
            return;
        }
        if (!DataLevel.guideIsLock(1))
        {
            return;
        }

        // Direction -1 steps the selection left, with the same arrow hiding and redraw as the
        // right switch.
        HeroAgent.SelectHeroByDir(-1);
        CoroutineRunner.StartCoroutineRunner(HideChange());
        CheckCurHeroStatus();
    }

    private IEnumerator HideChange()
    {
        // Both arrows stay hidden for 0.5 s, so neither can be clicked again until the coroutine
        // resumes.
        btn_right.gameObject.SetActive(false);
        btn_left.gameObject.SetActive(false);
        yield return new WaitForSeconds(.5F);
        btn_right.gameObject.SetActive(true);
        btn_left.gameObject.SetActive(true);
    }

    private void onClickBtnSign()
    {
        // The hero id comes from characters 4 to 6 of the currently selected object's name, the
        // same slice Init used for the buyBtns keys; int.Parse throws if those characters are not
        // digits. After signing, heroes are reloaded before the city view opens.
        int id = int.Parse(EventSystem.current.currentSelectedGameObject.name.Substring(4, 3));
        DataHero.SignHero(id, () =>
        {
            DataHero.InitHerosInfo(() =>
            {
                ViewManage.Show("ViewCity");
            });
        });
    }
    #endregion
}
