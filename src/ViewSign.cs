/*
 * Shows a paged daily sign-in calendar with page dots, a claim button for today, re-sign buttons
 * for missed days, and milestone chests unlocked by total signed days. Init caches the chests,
 * then builds one page per pageSize days and one dot per page, cloning the first page and dot as
 * templates. Show asks DataSign for sign status; its callback RefreshData repaints the chests,
 * every day item and the claim button, and the page holding the current day is centred shortly
 * after. Claim, re-sign and chest actions each go back to DataSign with GetSignStatus as callback,
 * so the whole view is repainted from fresh status.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ViewSign : View
{
    /// <summary>
    /// 签到滑动组件
    /// </summary>
    private ScrollRect scroll;
    /// <summary>
    /// 签到项容器
    /// </summary>
    private GridLayoutGroup grid_sign;
    /// <summary>
    /// 指示点容器
    /// </summary>
    private GridLayoutGroup grid_point;
    /// <summary>
    /// 控制组件
    /// </summary>
    private CenterOnChild centerer;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    private Button btn_exit;
    /// <summary>
    /// 领取按钮
    /// </summary>
    private Button btn_receive;
    /// <summary>
    /// 累计天数提示
    /// </summary>
    private Text txt_daysTip;

    /// <summary>
    /// 宝箱按钮
    /// </summary>
    private Button[] chests;
    /// <summary>
    /// 签到项
    /// </summary>
    private Transform[] signItems;
    /// <summary>
    /// 点
    /// </summary>
    private Transform[] points;

    /// <summary>
    /// 当前显示在居中的签到页面
    /// </summary>
    private int centerIndex = 0;

    /// <summary>
    /// 签到界面单页显示数量
    /// </summary>
    private int pageSize;

    /// <summary>
    /// Paths are resolved from the view's transform; chest labels and day pages read
    /// DataSign.BigSignDay and DataSign.SignList, so those lists must be filled before Init runs.
    /// </summary>
    public override void Init()
    {
        scroll = transform.Find("content/Scroll View").GetComponent<ScrollRect>();
        grid_sign = scroll.transform.Find("Viewport/Content").GetComponent<GridLayoutGroup>();
        grid_point = transform.Find("content/points").GetComponent<GridLayoutGroup>();
        centerer = scroll.GetComponent<CenterOnChild>();
        // Centring a page moves the highlighted indicator dot through onCenterChange.
        centerer.onCenterChange = onCenterChange;

        btn_exit = transform.Find("content/exit").GetComponent<Button>();
        btn_exit.onClick.AddListener(onClickBtnExit);
        btn_receive = transform.Find("content/btn_receive").GetComponent<Button>();
        btn_receive.onClick.AddListener(onClickBtnSign);
        txt_daysTip = transform.Find("content/txt_signTip").GetComponent<Text>();

        CacheChest();
        InitSignAndPointItem();
    }

    /// <summary>
    /// 缓存宝箱按钮
    /// </summary>
    private void CacheChest()
    {
        Transform chests_tran = transform.Find("content/chests");
        // One button per chest child; the chest at position i is labelled with BigSignDay[i], so
        // BigSignDay needs at least as many entries as there are chests.
        chests = new Button[chests_tran.childCount];
        for (int i = 0, len = chests.Length; i < len; i++)
        {
            chests[i] = chests_tran.GetChild(i).GetComponent<Button>();
            chests[i].transform.Find("txt_day").GetComponent<Text>().text = string.Format("{0}天", DataSign.BigSignDay[i]);
            // All chests share one handler, which recovers the chest from the clicked button's
            // sibling index.
            chests[i].onClick.AddListener(onClickBtnChest);
        }
    }

    /// <summary>
    /// 初始并缓存项目
    /// </summary>
    private void InitSignAndPointItem()
    {
        var temp = DataSign.SignList;

        Transform sign_item = grid_sign.transform.GetChild(0);
        Transform point_item = grid_point.transform.GetChild(0);

        // Page size is the number of day slots in the template page. Example: 7 slots and 30 days
        // give CeilToInt(30/7) = 5 pages, the last holding items 28 and 29.
        pageSize = sign_item.childCount;
        int arr_count = Mathf.CeilToInt((float)temp.Count / (float)pageSize);

        // signItems is flat and indexed by position in SignList, across all pages.
        signItems = new Transform[temp.Count];
        points = new Transform[arr_count];
        for (int i = 0, len = arr_count; i < len; i++)
        {
            Transform page = null;
            // Existing pages are reused by position; missing ones are cloned from page 0.
            if (i >= grid_sign.transform.childCount)
            {
                page = GameObject.Instantiate(sign_item.gameObject, grid_sign.transform).transform;
            }
            else
            {
                page = grid_sign.transform.GetChild(i);
            }
            page.gameObject.SetActive(true);
            for (int j = 0, jLen = page.childCount; j < jLen && i * pageSize + j < signItems.Length; j++)
            {
                // Every page is filled with up to pageSize items; the last page stops at the day
                // count.
                signItems[i * pageSize + j] = page.GetChild(j);
                Button btn_resign = signItems[i * pageSize + j].Find("bg_btn").GetComponent<Button>();
                // Every re-sign button shares one handler, which finds the day from the clicked
                // button's parent.
                btn_resign.onClick.AddListener(onClickBtnReSign);
            }

            Transform page_point = null;
            if (i >= grid_point.transform.childCount)
            {
                // Dots are reused or cloned the same way, one per page.
                page_point = GameObject.Instantiate(point_item.gameObject, grid_point.transform).transform;
            }
            else
            {
                page_point = grid_point.transform.GetChild(i);
            }

            page_point.gameObject.SetActive(true);
            points[i] = page_point;
        }

        // Removes the pages beyond the page count. Page 0 is hidden and not destroyed, so it can
        // still serve as a template.
        for (int i = grid_sign.transform.childCount - 1; i >= arr_count; i--)
        {
            // i reaches 0 only when SignList is empty and no page is needed; the templates are
            // then hidden rather than destroyed.
            if (i == 0)
            {
                sign_item.gameObject.SetActive(false);
                point_item.gameObject.SetActive(false);
                continue;
            }
            Destroy(grid_sign.transform.GetChild(i).gameObject);
            Destroy(grid_point.transform.GetChild(i).gameObject);
        }
    }

    public override void Show()
    {
        base.Show();
        GetSignStatus();

        // The current page is centred 0.1 s after Show through Invoke.
        Invoke("CenterCurDay",0.1f);
    }

    /// <summary>
    /// 滑动当前签到日到中间
    /// </summary>
    private void CenterCurDay()
    {

        // The current day is clamped to 1..signItems.Length, then turned into a zero-based page.
        // Example: pageSize 7, day 15 gives CeilToInt(15/7) - 1 = 2; day 7 gives 0; day 0 is
        // raised to 1 and also gives page 0.
        int day = DataSign.CurDays > signItems.Length ? signItems.Length : DataSign.CurDays;
        day = day < 1 ? 1 : day;
        int index = Mathf.CeilToInt((float)day / (float)pageSize) - 1;
        centerer.CenterOn(grid_sign.transform.GetChild(index));
           
    }

    /// <summary>
    /// 加载签到信息 (可能受其他数据影响，所以提出来)
    /// </summary>
    private void GetSignStatus()
    {
        // RefreshData runs as the callback once status arrives.
        DataSign.GetSignStatus(RefreshData);
    }

    private void RefreshData()
    {
        RefreshChest();
        RefreshSignItem();

        // The total counts entries in signedDays, not consecutive days.
        txt_daysTip.text = "已累计签到" + DataSign.signedDays.Count + "天";

        // If today is already signed the Button component is disabled, so clicks are ignored, and
        // the button is greyed; otherwise it is enabled with normal colours.
        if (DataSign.signedDays.ContainsKey(DataSign.CurDays))
        {
            btn_receive.enabled = false;
            btn_receive.image.color = new Color(0, 0, 0);
            btn_receive.transform.Find("Text").GetComponent<Text>().color = new Color(0.41960784313725490196078431372549f, 0.41960784313725490196078431372549f, 0.41960784313725490196078431372549f);
        }
        else
        {
            btn_receive.enabled = true;
            btn_receive.image.color = new Color(1, 1, 1);
            btn_receive.transform.Find("Text").GetComponent<Text>().color = new Color(0.6196078431372549f, 0.32941176470588235294117647058824f, 0.066666666666666666666666666666667f);
        }
    }

    private void RefreshChest()
    {
        int signed_days = DataSign.signedDays.Count;
        for (int i = 0, len = DataSign.BigSignDay.Count; i < len; i++)
        {
            // A chest is reachable when the total signed days meet its threshold and it is
            // unclaimed. Example: thresholds 7 and 14 with 9 signed days make only the first
            // reachable.
            var isReach = signed_days >= DataSign.BigSignDay[i] && !DataSign.signedBigDays.ContainsKey(DataSign.BigSignDay[i]);
            if (DataSign.signedBigDays.ContainsKey(DataSign.BigSignDay[i]))
            {
                // Claimed chests become non-interactable; unclaimed ones stay interactable, but
                // their Button component is enabled only once reachable, so clicks are ignored
                // until then.
                chests[i].interactable = false;
            }
            else {
                chests[i].interactable = true;
                chests[i].enabled = isReach;
            }
           

            // The glow effect shows only on reachable chests.
            chests[i].transform.Find("effect_box").gameObject.SetActive(isReach);
        }
    }

    private void RefreshSignItem(int? index = null)
    {
        // Paints one day item; indices outside signItems are skipped.
        Action<int> action = i =>
        {
            if (i < 0 || i >= signItems.Length)
            {
                return;
            }

            Button btn_resign = signItems[i].Find("bg_btn").GetComponent<Button>();
            Text txt_signCount = signItems[i].Find("txt_num").GetComponent<Text>();
            Text txt_day = signItems[i].Find("txt_day").GetComponent<Text>();
            Transform reSignMark = signItems[i].Find("reSignMark");
            Transform signedMark = signItems[i].Find("signedMark");
            GameObject giftThreeFold = signItems[i].Find("UI_ViewGIFT").gameObject;
            Transform mask = signItems[i].Find("mask");

            var it = DataSign.SignList[i];
            // Positions 1, 6 and 13 hide the reward count, and 6 and 13 switch between icon_7 and
            // icon_14; every other position loads its icon from the first reward at a fixed size.
            if (i == 1)
            {
                txt_signCount.gameObject.SetActive(false);
            }
            else if (i == 6)
            {
                txt_signCount.gameObject.SetActive(false);
                signItems[i].Find("icon_7").gameObject.SetActive(true);
                signItems[i].Find("icon_14").gameObject.SetActive(false);
            }
            else if (i == 13)
            {
                txt_signCount.gameObject.SetActive(false);
                signItems[i].Find("icon_7").gameObject.SetActive(false);
                signItems[i].Find("icon_14").gameObject.SetActive(true);
            }
            else {
                txt_signCount.gameObject.SetActive(true);

                Image icon = signItems[i].Find("icon").GetComponent<Image>();
                icon.sprite = GameRes.GetIcon(it.rewards[0].id);
                ((RectTransform)icon.transform).sizeDelta = new Vector2(107.41f, 114.21f);
            }

            txt_day.text = String.Format("第{0}天", it.dayIndex);
            txt_signCount.text = it.rewards[0].num.ToString();

            // All markers are reset first so a reused item keeps no earlier state; then at most
            // one branch applies, and days after today keep the reset look.
            mask.gameObject.SetActive(false);
            btn_resign.enabled = false;
            giftThreeFold.SetActive(false);
            signedMark.gameObject.SetActive(false);
            reSignMark.gameObject.SetActive(false);

            //已签到
            if (DataSign.signedDays.ContainsKey(it.dayIndex))
            {
                signedMark.gameObject.SetActive(true);
                reSignMark.gameObject.SetActive(false);
                mask.gameObject.SetActive(true);
            }
            //漏签
            else if (it.dayIndex < DataSign.CurDays)
            {
                signedMark.gameObject.SetActive(false);
                reSignMark.gameObject.SetActive(true);
                mask.gameObject.SetActive(true);
                btn_resign.enabled = true;
            }
            //今日
            else if (DataSign.CurDays == it.dayIndex)
            {
                signedMark.gameObject.SetActive(false);
                reSignMark.gameObject.SetActive(false);
                giftThreeFold.SetActive(true);
            }
        };

        if (!index.HasValue)
        {
            // The loop bound is SignList.Count, the same length given to signItems in
            // InitSignAndPointItem.
            for (int i = 0, len = DataSign.SignList.Count; i < len; i++)
            {
                action(i);
            }
        }
        else
        {
            action(index.Value);
        }
    }

    #region event
    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    private void onClickBtnExit()
    {
        Back();
    }

    /// <summary>
    /// 补签
    /// </summary>
    private void onClickBtnReSign()
    {
        // The clicked button's parent is the day item, and its position in signItems is the
        // SignList index.
        Transform cur = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent;
        int index = System.Array.IndexOf(signItems, cur);
        // Before asking, cost id 1001 is checked against diamonds and 1000 against gold; if short
        // the method returns without a message, and other ids skip the check.
        var it = DataSign.SignList[index];
        //保护一下
        if (it.resignCost.id == 1001 && !DataProp.DiamondEnough(it.resignCost.num))
        {
            return;
        }
        if (it.resignCost.id == 1000 && !DataProp.GoldEnough(it.resignCost.num))
        {
            return;
        }
        // On confirm the chosen day is signed, and GetSignStatus repaints the view when DataSign
        // calls back.
        ViewMsg.Open(
                 "花费" + it.resignCost.num + it.resignCost.name + "补签？",
                 "提示",
                 () =>
                 {
                     DataSign.TakeSignDaily(it.dayIndex, GetSignStatus);
                     GameAnalytics.RepairSign();

                 },
                 36
             );
    }

    /// <summary>
    /// 点击签到
    /// </summary>
    private void onClickBtnSign()
    {
        // Signs today's day; the analytics event is sent on every click, right after the request
        // is issued.
        DataSign.TakeSignDaily(DataSign.CurDays, GetSignStatus);
        GameAnalytics.Sign();
    }

    /// <summary>
    /// 点击宝箱
    /// </summary>
    private void onClickBtnChest()
    {
        // The chest's sibling index matches its chests and BigSignDay position because CacheChest
        // built the array in child order.
        int index = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex();
        DataSign.TakeBigSignDay(DataSign.BigSignDay[index], GetSignStatus);
    }

    /// <summary>
    /// 签到项居中速对应指示数改变
    /// </summary>
    /// <param name="obj"></param>
    private void onCenterChange(GameObject obj)
    {
        int cur_index = obj.transform.GetSiblingIndex();
        // centerIndex starts at 0, so the first change clears page 0's dot before lighting the new
        // one.
        points[centerIndex].Find("val").gameObject.SetActive(false);
        points[cur_index].Find("val").gameObject.SetActive(true);

        centerIndex = cur_index;
    }

    /// <summary>
    /// 按下宝箱，显示礼包内容
    /// 参考礼包实现
    /// </summary>
    /// <param name="obj"></param>
    public void onPressChestDown(GameObject obj)
    {
        int index = obj.transform.GetSiblingIndex();
        Debug.Log("bigDays " + DataSign.BigSignDay[index]);
        // A chest's contents are the extraRewards of the day item at its threshold, so the chest
        // for day 7 shows SignList[6].extraRewards.
        Prop[] props = DataSign.SignList[DataSign.BigSignDay[index] - 1].extraRewards;
        ViewTips.Open(props);

         
    }
    #endregion
}
