/*
 * Runs a two-pool lucky-draw screen whose sixteen reward slots sit in a square ring. A reward
 * animation lights the slots one after another and stops on the prize. Init wires the widgets and
 * lays out both rings. Show asks DataDraw for the draw status, which comes back into Refresh, and
 * centering a page through CenterOnChild picks the pool and refreshes too. A draw click sends a
 * request whose callback starts Anim_Roll and StopRollAnim, two coroutines that share rollIndex
 * and speed. StopRollAnim ends Anim_Roll a few slots before the prize, slows down, then hands the
 * reward to DataDraw and unlocks input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ViewDraw : View
{
    /// <summary>
    /// gold draws from rewardsPool_gold with request id 1001 and costs diamonds; diamond draws from
    /// rewardsPool_card with id 1013 and costs draw cards.
    /// </summary>
    public enum DrawType
    {
        gold,
        diamond
    }

    /// <summary>
    /// Draw button whose "up"/"down" children were swapped on press, kept so the release can swap
    /// them back.
    /// </summary>
    private Transform transDown;
    /// <summary>
    /// Slot whose mark ClearTargetIndex hides; it is only read in this class.
    /// </summary>
    private int targetIndex;
    /// <summary>
    /// Currently lit slot, advanced by Anim_Roll and then by StopRollAnim, which waits for it to
    /// reach a set position before taking over.
    /// </summary>
    private int rollIndex;


    Text txt_costTip, txt_costNum, txt_lefttime;
    Button btn_goldDraw1, btn_goldDraw2, btn_cardDraw1, btn_cardDraw2, btn_getRes, btn_arrow_left, btn_arrow_right;
    Transform trans_goldCost, trans_cardCost, trans_goldDrawBtns, trans_cardDrawBtns, cost;
    RectTransform trans_stage_content;

    ScrollRect scrollRect;
    Button tab_gold, tab_card;

    /// <summary>
    /// Each list holds the "selected_mark" child of each slot, in ring order; rewards_current
    /// points at one of the two, chosen by Refresh.
    /// </summary>
    List<Transform> rewards_gold, rewards_diamond, rewards_current;

    /// <summary>
    /// Disabled while a draw runs so no UI raycast reaches this canvas; Back also refuses to close
    /// while it is off.
    /// </summary>
    GraphicRaycaster gr;

    DrawType drawType;
    /// <summary>
    /// bCountSec turns on the once-a-second countdown in Update; lastTime is when that countdown
    /// last ran.
    /// </summary>
    bool bCountSec;
    float lastTime;

    /// <summary>
    /// speed is the delay in seconds each slot stays lit, so minSpeed (0.3) is the slowest step and
    /// maxSpeed (0.03) the fastest; stopSpeed (0.5) caps the delay while slowing down.
    /// </summary>
    public float speed;
    float minSpeed = 0.3f, maxSpeed = 0.03f;
    public float stopSpeed = 0.5f;

    /// <summary>
    /// Show, Refresh and the click handlers all use the fields assigned here, so this must run
    /// before them. Each lookup is a fixed child path under content.
    /// </summary>
    public override void Init()
    {
        gr = transform.GetComponent<GraphicRaycaster>();

        txt_costTip = content.Find("bottom/res/txt_resTip").GetComponent<Text>();
        txt_costNum = content.Find("bottom/res/txt_resnum").GetComponent<Text>();
        txt_lefttime = content.Find("bottom/txt_leftime").GetComponent<Text>();

        trans_goldCost = content.Find("bottom/res/icons/gold");
        trans_cardCost = content.Find("bottom/res/icons/card");

        trans_goldDrawBtns = content.Find("bottom/goldDraw");
        trans_cardDrawBtns = content.Find("bottom/cardDraw");
        cost = content.Find("bottom/cost");

        tab_gold = content.Find("tabs/tab_gold").GetComponent<Button>();
        tab_gold.onClick.AddListener(onClickTabGold);
        tab_card = content.Find("tabs/tab_card").GetComponent<Button>();
        tab_card.onClick.AddListener(onClickTabCard);

        content.Find("stage/content/draw_gold/exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);
        content.Find("stage/content/draw_diamond/exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);

        btn_goldDraw1 = trans_goldDrawBtns.Find("btn_draw1").GetComponent<Button>();
        btn_goldDraw1.onClick.AddListener(onClickBtnDraw1);
        btn_goldDraw2 = trans_goldDrawBtns.Find("btn_draw2").GetComponent<Button>();
        btn_goldDraw2.onClick.AddListener(onClickBtnDraw2);

        btn_cardDraw1 = trans_cardDrawBtns.Find("btn_draw1").GetComponent<Button>();
        btn_cardDraw1.onClick.AddListener(onClickBtnDraw1);
        btn_cardDraw2 = trans_cardDrawBtns.Find("btn_draw2").GetComponent<Button>();
        btn_cardDraw2.onClick.AddListener(onClickBtnDraw2);

        btn_getRes = content.Find("bottom/res/btn_getRes").GetComponent<Button>();
        btn_getRes.onClick.AddListener(onClickBtnGetRes);

        btn_arrow_right = content.Find("stage/btn_arrow_right").GetComponent<Button>();
        // Relative yoyo tween looping forever: the arrow shifts 16 units and back every 0.8
        // seconds.
        btn_arrow_right.transform.DOLocalMoveX(-16, 0.4f).SetRelative().SetLoops(-1, LoopType.Yoyo);
        btn_arrow_right.onClick.AddListener(() => { onClickBtnArrow(1); });

        btn_arrow_left = content.Find("stage/btn_arrow_left").GetComponent<Button>();
        btn_arrow_left.transform.DOLocalMoveX(16, 0.4f).SetRelative().SetLoops(-1, LoopType.Yoyo);
        btn_arrow_left.onClick.AddListener(() => { onClickBtnArrow(-1); });
        // The left arrow starts hidden; OnScroll shows or hides both arrows from then on.
        btn_arrow_left.gameObject.SetActive(false);

        scrollRect = content.Find("stage").GetComponent<ScrollRect>();
        scrollRect.onValueChanged.AddListener(OnScroll);
        // When the stage snaps to a page, this callback picks the draw type for that page.
        content.Find("stage").GetComponent<CenterOnChild>().onCenterChange += CenterOnChildCallback;

        trans_stage_content = content.Find("stage/content") as RectTransform;

        FillRewardsPool();
    }

    /// <summary>
    /// Objects whose name matches neither page keep the current draw type, but the view still
    /// refreshes.
    /// </summary>
    void CenterOnChildCallback(GameObject obj)
    {
        if (obj.name.Contains("draw_gold")) {
            drawType = DrawType.gold;
        }
        else if (obj.name.Contains("draw_diamond")) {
            drawType = DrawType.diamond;
        }
        Refresh();
    }

    private void OnScroll(Vector2 v2)
    {
        Debug.LogError("V2=" + v2);
        // Near the left end (x ≤ 0.01) the left arrow is hidden, and near the right end (x ≥ 0.99)
        // the right arrow is hidden.
        btn_arrow_left.transform.gameObject.SetActive(v2.x > 0.01f);
        btn_arrow_right.transform.gameObject.SetActive(v2.x < 0.99f);
    }

    void FillRewardsPool()
    {
        InitAndCacheRewardsItem(DrawType.gold, content.Find("stage/content/draw_gold/rewardsPool"), out rewards_gold);
        InitAndCacheRewardsItem(DrawType.diamond, content.Find("stage/content/draw_diamond/rewardsPool"), out rewards_diamond);
    }

    /// <summary>
    /// Slot i is placed on the edge of a 5×5 grid with 125-unit spacing, clockwise from the
    /// template's position. For example, i 0–4 go along the top to x 500, i 5–8 go down the right
    /// side to y −500, i 9–12 go back along the bottom (i 9 at x 375), and i 13–15 go up the left
    /// side at y −375, −250, −125. Adding one to an index therefore steps clockwise, and index 15
    /// wraps to 0.
    /// </summary>
    void InitAndCacheRewardsItem(DrawType type, Transform trans_rewards, out List<Transform> items)
    {
        var pools = type == DrawType.gold ? DataDraw.rewardsPool_gold : DataDraw.rewardsPool_card;
        items = new List<Transform>();

        // The first child is the template. Existing children are reused in order and any missing
        // ones are cloned from it.
        GameObject item = trans_rewards.GetChild(0).gameObject;
        Vector3 startPos = item.transform.localPosition;

        for (int i = 0, len = 16; i < len; i++) {
            Transform child = null;
            if (i >= trans_rewards.childCount) {
                child = GameObject.Instantiate(item, trans_rewards).transform;
            }
            else {
                child = trans_rewards.GetChild(i);
            }

            Vector3 pos = startPos;
            if (i < 5) {
                pos.x += i * 125;
            }
            else if (i < 9) {
                pos.x += 500;
                pos.y -= (i - 4) * 125;
            }
            else if (i < 13) {
                pos.x += (12 - i) * 125;
                pos.y -= 500;
            }
            else {
                pos.y -= (16 - i) * 125;
            }
            child.localPosition = pos;

            // pools must hold at least sixteen entries. A null prop is logged and its slot keeps
            // the template content.
            Prop prop = pools[i].prop;
            if (prop == null) {
                Debug.Log("prop null i:" + i);
            }
            else {
                child.Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(prop.id);
                child.Find("txt_name").GetComponent<Text>().text = prop.name;
                child.Find("txt_num").GetComponent<Text>().text = prop.num.ToString();
            }

            // List index equals pool index, which StopDraw relies on when it maps a reward to a
            // slot.
            items.Add(child.Find("selected_mark"));
            items[i].gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Hide stops coroutines mid-draw, which can leave input disabled, so input is turned back on
    /// here before the status request.
    /// </summary>
    public override void Show()
    {
        base.Show();
        DataProp.RegisterCurrencyNotify(Refresh);
        SetDrawEnable(true);
        RefreshDrawStatus();
    }

    private void RefreshDrawStatus()
    {
        // Refresh runs as the callback once DataDraw has fetched the status.
        DataDraw.GetLuckDrawStatus(Refresh);
    }

    /// <summary>
    /// Undoes Show: it hides lit marks, stops any roll and drops the currency listener Show
    /// registered.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        ClearTargetIndex();
        StopAllCoroutines();
        DataProp.RemoveCurrencyNotify(Refresh);
    }

    public override void Back()
    {
        // gr is off only between StartDraw and the end of StopRollAnim, so the view cannot close
        // mid-roll.
        if (!gr.enabled) {
            return;
        }
        base.Back();
    }

    private void Update()
    {
        // Runs at most once per second while a free draw is waiting on its cool-down.
        if (bCountSec && Time.time - lastTime >= 1f) {
            lastTime = Time.time;
            long current = drawType == DrawType.gold ? DataDraw.DrawStatus.goldFreeTime : DataDraw.DrawStatus.cardFreeTime;
            // The times are in milliseconds, so the difference is divided by 1000. Once the free
            // time passes, the status is requested again; bCountSec stays on until Refresh clears
            // it, so the request can repeat each second until then.
            if (NetHelper.SysTime > current) {
                RefreshDrawStatus();
            }
            else {
                // Example: 3725 seconds left gives 3725/3600 = 1 hour, 125/60 = 2 minutes and
                // 3725%60 = 5 seconds, shown as 01:02:05.
                long left = (current - NetHelper.SysTime) / 1000;
                txt_lefttime.text = String.Format("免费倒计时:{0:00}:{1:00}:{2:00}",
                                                    left / 3600,
                                                    (left % 3600) / 60,
                                                    (left % 60));
            }
        }
    }

    private void Refresh()
    {
        // Marks are hidden before rewards_current may be switched to the other pool's list.
        ClearTargetIndex();
        RefreshRedPoint();
        switch (drawType) {
            case DrawType.gold:
                cost.gameObject.SetActive(false);

                // The tab for the active type is disabled so it cannot be clicked again.
                tab_gold.enabled = false;
                tab_card.enabled = true;

                tab_gold.transform.Find("checked").gameObject.SetActive(true);
                tab_card.transform.Find("checked").gameObject.SetActive(false);

                rewards_current = rewards_gold;

                trans_goldDrawBtns.gameObject.SetActive(true);
                trans_cardDrawBtns.gameObject.SetActive(false);

                trans_goldCost.gameObject.SetActive(true);
                trans_cardCost.gameObject.SetActive(false);

                txt_costTip.text = "当前钻石:";
                txt_costNum.text = DataProp.Diamond.ToString();

                btn_getRes.transform.Find("Text").GetComponent<Text>().text = "我要钻石";
                // There are three cases for the single draw: a free draw is ready now, free draws
                // remain but the cool-down is running (Update then writes the countdown text), or
                // today's free draws are used up. The ten-draw button always shows its cost.
                if (DataDraw.DrawStatus.goldFreeNum < DataDraw.totalFreeTime_gold) {
                    if (NetHelper.SysTime >= DataDraw.DrawStatus.goldFreeTime) {
                        bCountSec = false;
                        txt_lefttime.text = string.Format("免费次数:{0}/{1}", DataDraw.totalFreeTime_gold - DataDraw.DrawStatus.goldFreeNum, DataDraw.totalFreeTime_gold);
                        btn_goldDraw1.transform.Find("up/txt_cost").GetComponent<Text>().text = "免费";
                        btn_goldDraw1.transform.Find("down/txt_cost").GetComponent<Text>().text = "免费";
                    }
                    else {
                        bCountSec = true;
                        btn_goldDraw1.transform.Find("up/txt_cost").GetComponent<Text>().text = string.Format("消耗{0}钻石", DataDraw.DrawFee_Gold_one);
                        btn_goldDraw1.transform.Find("down/txt_cost").GetComponent<Text>().text = string.Format("消耗{0}钻石", DataDraw.DrawFee_Gold_one);
                    }
                }
                else {
                    bCountSec = false;
                    txt_lefttime.text = "今日免费次数已用完";
                    btn_goldDraw1.transform.Find("up/txt_cost").GetComponent<Text>().text = string.Format("消耗{0}钻石", DataDraw.DrawFee_Gold_one);
                    btn_goldDraw1.transform.Find("down/txt_cost").GetComponent<Text>().text = string.Format("消耗{0}钻石", DataDraw.DrawFee_Gold_one);
                }
                btn_goldDraw2.transform.Find("up/txt_cost").GetComponent<Text>().text = string.Format("消耗{0}钻石", DataDraw.DrawFee_Gold_ten);
                btn_goldDraw2.transform.Find("down/txt_cost").GetComponent<Text>().text = string.Format("消耗{0}钻石", DataDraw.DrawFee_Gold_ten);
                break;
            case DrawType.diamond:
                cost.gameObject.SetActive(BlackPackageManage.isBlack("Draw"));

                tab_gold.enabled = true;
                tab_card.enabled = false;

                tab_gold.transform.Find("checked").gameObject.SetActive(false);
                tab_card.transform.Find("checked").gameObject.SetActive(true);

                rewards_current = rewards_diamond;

                trans_cardDrawBtns.gameObject.SetActive(true);
                trans_goldDrawBtns.gameObject.SetActive(false);

                trans_goldCost.gameObject.SetActive(false);
                trans_cardCost.gameObject.SetActive(true);

                txt_costTip.text = "当前夺宝券:";
                txt_costNum.text = DataDraw.card.num.ToString();

                btn_getRes.transform.Find("Text").GetComponent<Text>().text = "我要夺宝券";

                // Same three cases as the gold branch, using the card free count and time.
                if (DataDraw.DrawStatus.cardFreeNum < DataDraw.totalFreeTime_card) {
                    if (NetHelper.SysTime >= DataDraw.DrawStatus.cardFreeTime) {
                        bCountSec = false;
                        txt_lefttime.text = string.Format("免费次数:{0}/{1}", DataDraw.totalFreeTime_card - DataDraw.DrawStatus.cardFreeNum, DataDraw.totalFreeTime_card);
                        btn_cardDraw1.transform.Find("up/txt_cost").GetComponent<Text>().text = "免费";
                        btn_cardDraw1.transform.Find("down/txt_cost").GetComponent<Text>().text = "免费";
                    }
                    else {
                        bCountSec = true;
                        btn_cardDraw1.transform.Find("up/txt_cost").GetComponent<Text>().text = string.Format("消耗{0}张夺宝券", DataDraw.DrawFee_Card_one);
                        btn_cardDraw1.transform.Find("down/txt_cost").GetComponent<Text>().text = string.Format("消耗{0}张夺宝券", DataDraw.DrawFee_Card_one);
                    }
                }
                else {
                    bCountSec = false;
                    txt_lefttime.text = "今日免费次数已用完";
                    btn_cardDraw1.transform.Find("up/txt_cost").GetComponent<Text>().text = string.Format("消耗{0}张夺宝券", DataDraw.DrawFee_Card_one);
                    btn_cardDraw1.transform.Find("down/txt_cost").GetComponent<Text>().text = string.Format("消耗{0}张夺宝券", DataDraw.DrawFee_Card_one);
                }
                btn_cardDraw2.transform.Find("up/txt_cost").GetComponent<Text>().text = string.Format("消耗{0}张夺宝券", DataDraw.DrawFee_Card_ten);
                btn_cardDraw2.transform.Find("down/txt_cost").GetComponent<Text>().text = string.Format("消耗{0}张夺宝券", DataDraw.DrawFee_Card_ten);
                break;
        }

    }

    void RefreshRedPoint()
    {
        // Both tabs get their red point, whatever page is shown. The test matches the free-draw
        // test in onClickBtnDraw1.
        bool goldFreeAward = DataDraw.DrawStatus.goldFreeNum < DataDraw.totalFreeTime_gold && NetHelper.SysTime >= DataDraw.DrawStatus.goldFreeTime;
        bool cardFreeAward = DataDraw.DrawStatus.cardFreeNum < DataDraw.totalFreeTime_card && NetHelper.SysTime >= DataDraw.DrawStatus.cardFreeTime;

        tab_gold.transform.Find("redPoint").gameObject.SetActive(goldFreeAward);
        tab_card.transform.Find("redPoint").gameObject.SetActive(cardFreeAward);
    }

    void ClearTargetIndex()
    {
        // Returns without change before the first Refresh (list still null) or when an index is
        // out of range.
        if (rewards_current == null || rewards_current.Count <= targetIndex || rewards_current.Count <= rollIndex) {
            return;
        }
        rewards_current[targetIndex].gameObject.SetActive(false);
        rewards_current[rollIndex].gameObject.SetActive(false);
    }

    void SetDrawEnable(bool flag)
    {
        // Turning off the Button components also freezes the press visuals, because onBtnDrawDown
        // and onBtnDrawUpOrExit check these enabled flags.
        gr.enabled = flag;
        btn_goldDraw1.enabled = flag;
        btn_goldDraw2.enabled = flag;
        btn_cardDraw1.enabled = flag;
        btn_cardDraw2.enabled = flag;
        btn_arrow_right.enabled = flag;
        btn_arrow_left.enabled = flag;
        btn_getRes.enabled = flag;
    }

    void onClickBtnExit()
    {
        Back();
        if (DataDraw.rewards != null) {
            // Invoke finds ObtainRewards by name, so renaming that method silently stops the
            // delayed hand-out.
            Invoke("ObtainRewards", 1);
        }
    }

    void onClickTabGold()
    {
        // Tabs only scroll the stage; the CenterOnChild callback then sets the draw type and
        // refreshes.
        onClickBtnArrow(-1);
    }
    void onClickTabCard()
    {
        onClickBtnArrow(1);
    }

    void ObtainRewards()
    {
        DataDraw.ObtainRewards();
    }

    /// <summary>
    /// Any dir other than 1 or −1, including the default 0, does nothing.
    /// </summary>
    void onClickBtnArrow(int dir = 0)
    {
        if (dir == 1) {
            content.Find("stage").GetComponent<CenterOnChild>().CenterOn(scrollRect.transform.Find("content/draw_diamond"));
        }
        else if (dir == -1) {
            content.Find("stage").GetComponent<CenterOnChild>().CenterOn(scrollRect.transform.Find("content/draw_gold"));
        }
    }

    void onClickBtnDraw1()
    {
        if (DataDraw.DrawStatus == null) {
            ViewMsg.Open("数据错误!请检查网络并重进界面或联系客服!");
            return;
        }
        switch (drawType) {
            case DrawType.gold:
                // && binds tighter than ||, so the draw goes ahead if a free draw is ready or,
                // failing that, if enough diamonds are held. Otherwise nothing is sent. On success
                // the status is re-fetched and the roll starts.
                if (DataDraw.DrawStatus.goldFreeNum < DataDraw.totalFreeTime_gold && NetHelper.SysTime >= DataDraw.DrawStatus.goldFreeTime ||
                    DataProp.DiamondEnough(DataDraw.DrawFee_Gold_one)) {
                    DataDraw.GetLuckDrawReq(1001, 1, () => {
                        RefreshDrawStatus();
                        StartDraw();
                    });
                }
                break;
            case DrawType.diamond:
                if (DataDraw.DrawStatus.cardFreeNum < DataDraw.totalFreeTime_card && NetHelper.SysTime >= DataDraw.DrawStatus.cardFreeTime ||
                    DataProp.DrawCardEnough(DataDraw.DrawFee_Card_one)) {
                    DataDraw.GetLuckDrawReq(1013, 1, () => {
                        RefreshDrawStatus();
                        StartDraw();
                    });
                }
                break;
        }
    }
    /// <summary>
    /// Ten-draws have no free option and always check the ten-draw fee.
    /// </summary>
    void onClickBtnDraw2()
    {

        switch (drawType) {
            case DrawType.gold:
                if (DataProp.DiamondEnough(DataDraw.DrawFee_Gold_ten)) {
                    DataDraw.GetLuckDrawReq(1001, 10, () => {
                        RefreshDrawStatus();
                        StartDraw();
                    });
                }
                break;
            case DrawType.diamond:
                if (DataProp.DrawCardEnough(DataDraw.DrawFee_Card_ten)) {
                    DataDraw.GetLuckDrawReq(1013, 10, () => {
                        RefreshDrawStatus();
                        StartDraw();
                    });
                }
                break;
        }
    }

    void onClickBtnGetRes()
    {
        switch (drawType) {
            case DrawType.gold:
                ViewGift.Open(ViewGift.GiftType.diamond);
                break;
            case DrawType.diamond:
                ViewShop.JumpTargetTabAndProp(ShopItem.Tab.PROP, DataDraw.card.id);
                break;
        }
    }

    public void onBtnDrawDown()
    {
        try {
            if (btn_goldDraw1.enabled && btn_goldDraw2.enabled && btn_cardDraw1.enabled && btn_cardDraw2.enabled) {
                // The pressed object is whatever the EventSystem has selected; if nothing is
                // selected or it lacks "up"/"down" children, the exception is caught and logged.
                transDown = EventSystem.current.currentSelectedGameObject.transform;
                transDown.Find("up").gameObject.SetActive(false);
                transDown.Find("down").gameObject.SetActive(true);
            }
        }
        catch (Exception e) {
            Debug.LogError(e.Message);
        }
    }

    public void onBtnDrawUpOrExit()
    {
        try {
            // Only restores a press recorded by onBtnDrawDown, then forgets it so a second release
            // does nothing.
            if (transDown != null && btn_goldDraw1.enabled && btn_goldDraw2.enabled && btn_cardDraw1.enabled && btn_cardDraw2.enabled) {
                transDown.Find("up").gameObject.SetActive(true);
                transDown.Find("down").gameObject.SetActive(false);
                transDown = null;
            }
        }
        catch (Exception e) {
            Debug.LogError(e.Message);
        }
    }

    void StartDraw()
    {
        ClearTargetIndex();
        SetDrawEnable(false);
        // Started by name so StopRollAnim can end it with StopCoroutine("Anim_Roll"). StopDraw
        // then starts the stopping coroutine in the same frame.
        StartCoroutine("Anim_Roll");
        StopDraw();
    }

    /// <summary>
    /// Only the first reward picks the slot. If rewards is null the target is slot 0.
    /// DataDraw.ObtainRewards runs once the animation lands.
    /// </summary>
    void StopDraw()
    {
        int a = 0;
        if (DataDraw.rewards != null) {
            switch (drawType) {
                case DrawType.gold:
                    // The reward slot is found by matching the first reward's prop id and count
                    // against the pool. With no match FindIndex returns -1, which is then treated
                    // as slot 0.
                    a = DataDraw.rewardsPool_gold.FindIndex(c => c.prop != null && c.prop.id == DataDraw.rewards[0].propId && c.prop.num == DataDraw.rewards[0].count);
                    break;
                case DrawType.diamond:
                    a = DataDraw.rewardsPool_card.FindIndex(c => c.prop != null && c.prop.id == DataDraw.rewards[0].propId && c.prop.num == DataDraw.rewards[0].count);
                    break;
                default:
                    a = UnityEngine.Random.Range(0, rewards_current.Count);
                    break;
            }
            if (a < 0) {
                a = 0;
            }
        }

        StartCoroutine(StopRollAnim(a, DataDraw.ObtainRewards));
        Debug.Log("targetIndex " + a);
    }

    IEnumerator Anim_Roll()
    {
        int count = rewards_current.Count;
        speed = minSpeed;
        float startTime = Time.time;
        // The integer Random.Range excludes its upper bound, so with 16 slots the roll starts on
        // slot 0–14.
        rollIndex = UnityEngine.Random.Range(0, count - 1);
        // startLen is 0, 1 or 2 and sets how many steps the speed-up takes. With 2, a = 0.135 and
        // the delays run 0.3, 0.165, then 0.03 from then on. With 0, the roll starts at full
        // speed.
        int startLen = UnityEngine.Random.Range(0, 3);
        float a = startLen == 0 ? 0 : (minSpeed - maxSpeed) / startLen;
        speed = startLen == 0 ? maxSpeed : speed;
        yield return new WaitForSeconds(0.1f);
        // This loop never ends by itself; StopRollAnim stops it.
        while (true) {
            rewards_current[rollIndex].gameObject.SetActive(true);
            yield return new WaitForSeconds(speed);
            rewards_current[rollIndex].gameObject.SetActive(false);
            rollIndex = (++rollIndex) % count;
            speed -= a;
            if (speed <= maxSpeed) {
                speed = maxSpeed;
            }
        }
    }

    IEnumerator StopRollAnim(int index, Action callBack)
    {
        int count = rewards_current.Count;
        // The roll always runs at least one second before the stop can begin.
        yield return new WaitForSeconds(1);
        int stopLen = 4;
        yield return new WaitUntil(() => {
            // Waits for the slot stopLen places before the target, with a double modulo to keep
            // the result positive. For example, index 2 with 16 slots gives (−2 % 16 + 16) % 16 =
            // 14, so slots 14, 15, 0 and 1 are lit while slowing down and slot 2 is the last.
            return rollIndex == ((index - stopLen) % count + count) % count;
        });
        StopCoroutine("Anim_Roll");
        // Spreads the slow-down over the four steps. From a delay of 0.03 the step is 0.1175,
        // giving delays 0.03, 0.1475, 0.265 and 0.3825.
        float a = (stopSpeed - speed) / stopLen;
        while (index != rollIndex) {
            rewards_current[rollIndex].gameObject.SetActive(true);
            yield return new WaitForSeconds(speed);
            rewards_current[rollIndex].gameObject.SetActive(false);
            rollIndex = (++rollIndex) % count;
            speed += a;
            if (speed > stopSpeed) {
                speed = stopSpeed;
            }
        }
        // The target mark stays lit. effect_end is looked up under the mark's parent, so it is the
        // chosen slot's own particle effect.
        rewards_current[rollIndex].gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);

        rewards_current[rollIndex].parent.Find("effect_end").GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(0.5f);
        rewards_current[rollIndex].parent.Find("effect_end").GetComponent<ParticleSystem>().Stop();
        if (callBack != null) {
            callBack();
        }
        // Input unlocks only after the reward callback, so a new draw cannot start before the last
        // one is handed out.
        SetDrawEnable(true);
    }
}
