/*
 * Drives a ranking screen. Show fills three location tabs from the player's city, the player's
 * province and a fixed national label, then selects the first rank type. Selecting a rank type
 * swaps the visible column title and requests the user's best rank, and that request's callback
 * selects the first tab. Selecting a tab requests the list for the current rank type and location,
 * with RefreshRankList as the callback. RefreshRankList sizes the pooled row objects to
 * DataRank.rankItems, fills the player's own rank block, then fills each row. These steps share
 * curRankTypeIndex and curTabIndex, so a rank type must be chosen before any tab is checked.
 */
using com.melretra.jxtz.protobuf;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ViewRank : View {
    /// <summary>
    /// Shares its index with tabs and DataRank.locationType: 0 is the city, 1 the province and 2
    /// the fixed national label. InitTabs refills it on each Show, and the list requests read it.
    /// </summary>
    public static string[] location = new string[3];
    #region component

    private RawImage mask;
    private Transform trans_titles;//排名标题
    private Button btn_switch;
    private Button btn_share;
    private Button btn_exit;
    private Button btn_reward;
    private Text txt_noRankTip;
    private Transform trans_myRank;
    private Transform trans_yearsterDay;
    private Transform trans_toDay;
    private GridLayoutGroup grid_rewards;
    private RectTransform trans_switchPanel;
    private List<Button> tabs_ranktype;
    private ScrollRect scroll;
    private GridLayoutGroup grid;
    private List<Button> tabs;
    private List<RectTransform> rankItems;
    #endregion

    /// <summary>
    /// Title object for the current rank type. It is hidden before another is shown, so only one
    /// title is visible.
    /// </summary>
    private Transform curTitle;

    /// <summary>
    /// -1 means no tab has been chosen yet, so ChangeTabStatus has no previous tab to restore.
    /// </summary>
    private int curTabIndex = -1;//当前标签页信息：0市级，1省级，2全国
    /// <summary>
    /// Stays -1 until CheckRankType runs. It indexes DataRank.rankType in every list, rewards and
    /// claim request.
    /// </summary>
    private int curRankTypeIndex = -1;//当前排行类型

    public ViewRank() {
    }

    /// <summary>
    /// Caches children by path and wires listeners once. The paths must match the hierarchy,
    /// because a failed Find returns null and the chained GetComponent then throws.
    /// </summary>
    public override void Init() {
        mask = transform.Find("mask").GetComponent<RawImage>();
        trans_titles = content.Find("titles");
        btn_switch = content.Find("btn_switch").GetComponent<Button>();
        btn_share = content.Find("btn_share").GetComponent<Button>();
        btn_exit = content.Find("btn_exit").GetComponent<Button>();
        btn_reward = content.Find("myRank/yesterday/btn_reward").GetComponent<Button>();
        txt_noRankTip = content.Find("myRank/txt_noRank").GetComponent<Text>();
        trans_myRank = content.Find("myRank");
        grid_rewards = content.Find("myRank/yesterday/rewards").GetComponent<GridLayoutGroup>();
        trans_yearsterDay = content.Find("myRank/yesterday");
        trans_toDay = content.Find("myRank/today");
        //下拉面板
        trans_switchPanel = transform.Find("switchPanel") as RectTransform;
        tabs_ranktype = new List<Button>();
        // Each child of the switch panel becomes a rank-type button, and its sibling index is
        // later read as the index into DataRank.rankType.
        for (int i = 0; i < trans_switchPanel.childCount; i++) {
            tabs_ranktype.Add(trans_switchPanel.GetChild(i).GetComponent<Button>());
            tabs_ranktype[i].onClick.AddListener(onClickBtn_RankType);
        }
        //列表        
        scroll = content.Find("scroll").GetComponent<ScrollRect>();
        grid = scroll.content.GetComponent<GridLayoutGroup>();
        //切换标签页
        tabs = new List<Button>();
        var tabstrans = content.Find("tabs");
        for (int i = 0; i < tabstrans.childCount; i++) {
            // Each tab child holds its button under "btn", and onClickBtn_Tab recovers the tab
            // index from that button's parent.
            tabs.Add(tabstrans.GetChild(i).Find("btn").GetComponent<Button>());
        }
        InitClickEvent();
        content.Find("myRank/today/btn_add").GetComponent<Button>().onClick.AddListener(onClickBtn_Add);//添加点击事件
    }

    void Update() {
        // Hides the dropdown on any release of mouse button 0, or when the first touch ends, so a
        // tap anywhere dismisses it.
        if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)) {
            if (trans_switchPanel.gameObject.activeSelf) {
                trans_switchPanel.gameObject.SetActive(false);
            }                
        }
    }

    private void InitClickEvent() {
        btn_exit.onClick.AddListener(onClickBtn_Exit);
        btn_switch.onClick.AddListener(onClickBtn_ShowSwitchPanel);
        btn_reward.onClick.AddListener(onClickBtn_Reward);
        btn_share.onClick.AddListener(onClickBtn_Share);
        //标签页点击监听
        for (int i = 0; i < tabs.Count; i++) {
            tabs[i].onClick.AddListener(onClickBtn_Tab);
        }
    }

    public override void Show() {
        base.Show();

        InitTabs();

        // The callback chain of CheckRankType ends in CheckTab(0), so every Show resets to the
        // first rank type and the first tab.
        CheckRankType(0);

        RefreshRedPointStatus();
    }

    void ResetScroll() {
        (grid.transform as RectTransform).anchoredPosition = Vector3.zero;
        scroll.StopMovement();
    }

    void InitTabs() {
        location[0] = Player.City;
        location[1] = Player.Province;
        location[2] = "全国";

        // tabs.Count must not exceed the three entries of location.
        for (int i = 0; i < tabs.Count; i++) {
            tabs[i].transform.Find("txt_location").GetComponent<Text>().text = location[i];
            tabs[i].transform.Find("Checkmark/txt_location").GetComponent<Text>().text = location[i];
        }
    }

    void ChangeTabStatus(int index) {
        // Restores the previous tab by hiding its checkmark and re-enabling its button.
        if (curTabIndex >= 0) {
            tabs[curTabIndex].transform.Find("Checkmark").gameObject.SetActive(false);
            tabs[curTabIndex].enabled = true;
        }

        curTabIndex = index;
        // Disabling the active tab's button keeps it from being clicked again while it is
        // selected.
        tabs[curTabIndex].enabled = false;
        tabs[curTabIndex].transform.Find("Checkmark").gameObject.SetActive(true);
    }

    void CheckTab(int tabIndex) {//检查标签页

        // Out-of-range indices are ignored, so no request is sent.
        if (tabIndex < 0 || tabIndex >= tabs.Count)
            return;
        ChangeTabStatus(tabIndex);

        // Combines the current rank type with the tab's location type and name. The scroll reset
        // on the next line happens right away, not in the RefreshRankList callback.
        DataRank.GetRankList(DataRank.rankType[curRankTypeIndex], DataRank.locationType[tabIndex], location[tabIndex], RefreshRankList);
        ResetScroll();
    }

    void CheckRankType(int index) {
        if (curTitle != null)
            curTitle.gameObject.SetActive(false);

        // Each of the three rank-type strings has its own title object under titles.
        switch (DataRank.rankType[index]) {
            case "COMPANY_VALUE":
                curTitle = trans_titles.Find("title_marketVal");
                break;
            case "INFINITY_SCORE":
                curTitle = trans_titles.Find("title_forever");
                break;
            case "TOTAL_STAR":
                curTitle = trans_titles.Find("title_totalStar");
                break;
        }
        curTitle.gameObject.SetActive(true);
        curRankTypeIndex = index;
        // The index is stored before the request, so the CheckTab callback reads the new rank
        // type.
        DataRank.GetUserBestRank(DataRank.rankType[curRankTypeIndex], () => CheckTab(0));
    }

    void RefreshRankList() {
        // Rows are pooled first, so that the two refresh calls can index rankItems at the same
        // positions as DataRank.rankItems.
        InitAndCacheRankItems();

        RefreshMyRank();

        RefreshRankItems();
    }

    /// <summary>
    /// Uses the grid's first child as the template, reuses existing children up to the data count,
    /// clones the template for the rest and hides the surplus. For example, 5 children and 8
    /// entries give 3 clones, while 5 children and 2 entries hide children 2 to 4. With zero
    /// entries the template itself is hidden but stays in the grid.
    /// </summary>
    void InitAndCacheRankItems() {
        if (rankItems == null) {
            rankItems = new List<RectTransform>();
        }
        rankItems.Clear();

        // The grid must hold at least one child to serve as the clone template.
        var go = grid.transform.GetChild(0).gameObject;
        var gridChildCount = grid.transform.childCount;
        var len = DataRank.rankItems.Count;
        for (int i = 0; i < len; i++) {//实例化或者激活已存在对象                                
            Transform trans;
            //激活对象
            if (i >= gridChildCount) {
                trans = Instantiate(go, grid.transform).transform;
            }
            else {
                trans = grid.transform.GetChild(i);
            }
            trans.gameObject.SetActive(true);
            rankItems.Add(trans as RectTransform);
        }

        // Walks down from the last existing child to index len. Child 0 is the template and is
        // hidden through its cached reference.
        for (int i = gridChildCount - 1; i >= len; i--) {//隐藏多余对象            
            if (i == 0) {
                go.SetActive(false);
            }
            else {
                grid.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// With an index it fills only that row, and with null it fills every pooled row. Indices
    /// outside the data are skipped.
    /// </summary>
    void RefreshRankItems(int? index = null) {
        Action<int> action = (int _index) => {
            if (_index < 0 || _index >= DataRank.rankItems.Count)
                return;
            var rankItem = DataRank.rankItems[_index];
            var item = rankItems[_index];

            item.Find("txt_name").GetComponent<Text>().text = rankItem.companyName.ToString();
            item.Find("txt_score").GetComponent<Text>().text = rankItem.rankValue.ToString();

            // Rows 0 to 2 show the medal icon numbered index + 1, so index 1 shows icon_rank_2.
            // Later rows show index + 1 as text, so index 7 shows 8.
            if (_index < 3) {//1,2,3排名显示图标
                for (int m = 0; m < 3; m++) {
                    item.Find("rank/icon_rank_" + (m + 1)).gameObject.SetActive(m == _index);
                }
                item.Find("txt_rank").gameObject.SetActive(false);
                item.Find("rank").gameObject.SetActive(true);
            }
            else {//其他排名显示数字
                var txt = item.Find("txt_rank").GetComponent<Text>();
                txt.text = (_index + 1).ToString();
                txt.gameObject.SetActive(true);
                item.Find("rank").gameObject.SetActive(false);
            }
        };

        if (index != null) {
            action((int)index);
        }
        else {
            for (int i = 0, len = rankItems.Count; i < len; i++) {
                action(i);
            }
        }
    }

    /// <summary>
    /// Shows either yesterday's unclaimed rank with its rewards or the player's rank in the loaded
    /// list, never both.
    /// </summary>
    void RefreshMyRank() {
        var isTaken = DataRank.userBestRankInfo.isTakeRewards;

        #region 设置排名显示
        Action<int> setRank = (int rank) => {
            // A rank of 0 or below counts as unranked, and the tip then shows DataRank.maxRankNum
            // followed by "+".
            if (rank > 0) {
                if (rank <= 3) {//1,2,3显示图标
                    for (int k = 0; k < 3; k++) {
                        trans_myRank.Find("rank/icon_ranks/icon_rank_" + (k + 1)).gameObject.SetActive(rank == (k + 1));
                    }
                    trans_myRank.Find("rank/icon_ranks").gameObject.SetActive(true);
                    trans_myRank.Find("rank/txt_rank").gameObject.SetActive(false);
                }
                else {//其他排名显示数字
                    var txt = trans_myRank.Find("rank/txt_rank").GetComponent<Text>();
                    txt.text = rank.ToString();
                    txt.gameObject.SetActive(true);
                    trans_myRank.Find("rank/icon_ranks").gameObject.SetActive(false);
                }
                trans_myRank.Find("rank").gameObject.SetActive(true);
                txt_noRankTip.gameObject.SetActive(false);
            }
            else {//超出排名范围
                trans_myRank.Find("rank").gameObject.SetActive(false);
                txt_noRankTip.text = string.Format("{0}+", DataRank.maxRankNum);
                txt_noRankTip.gameObject.SetActive(true);
            }
        };
        #endregion

        var yesterdayInfo = DataRank.userBestRankInfo.yesterdayRank;
        // Yesterday's block wins only when the rewards are not yet taken and yesterday's ranking
        // is positive.
        if (!isTaken && yesterdayInfo.ranking > 0) {//有未领取的昨日排名
            trans_yearsterDay.gameObject.SetActive(true);
            trans_toDay.gameObject.SetActive(false);
            trans_myRank.Find("txt_tip").GetComponent<Text>().text = string.Format("昨日{0}排名", DataRank.locationTypeContent[yesterdayInfo.locationType]);

            setRank(yesterdayInfo.ranking);

            // Reward slots are fixed children. The first rewardsInfo.Length slots are filled and
            // the rest are hidden, so rewards beyond the slot count are not shown.
            var rewardsInfo = DataRank.GetRewardsInfo(yesterdayInfo.ranking, DataRank.rankType[curRankTypeIndex], yesterdayInfo.locationType);
            for (int i = 0; i < grid_rewards.transform.childCount; i++) {
                var trans = grid_rewards.transform.GetChild(i);
                if (i < rewardsInfo.Length) {
                    trans.Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(rewardsInfo[i].id);
                    trans.Find("txt_num").GetComponent<Text>().text = "+" + rewardsInfo[i].num;
                    trans.gameObject.SetActive(true);
                }
                else {
                    trans.gameObject.SetActive(false);
                }
            }
        }
        else {//显示当前排名
            var toDayInfo = DataRank.userBestRankInfo.todayRank;
            trans_yearsterDay.gameObject.SetActive(false);
            trans_toDay.gameObject.SetActive(true);
            trans_myRank.Find("txt_tip").GetComponent<Text>().text = "我的排名";

            // Today's rank is the player's position in the loaded list. FindIndex returns -1 when
            // the player is absent, so setRank(0) shows the unranked tip; index 4 shows rank 5.
            var curIndex = DataRank.rankItems.FindIndex((RankItem c) => c.userId == Player.UserID);

            setRank(curIndex + 1);
            trans_toDay.Find("txt_name").GetComponent<Text>().text = DataCompany.companyName;
            trans_toDay.Find("txt_score").GetComponent<Text>().text = toDayInfo.rankValue.ToString();
        }
    }

    /// <summary>
    /// The switch button's red point is on if any of the three reward flags is set. Each dropdown
    /// child shows one flag: child 0 company value, child 1 total star, child 2 infinity score.
    /// </summary>
    void RefreshRedPointStatus() {
        var havReward_compValue = DataRank.havReward_compValue;
        var havReward_totalStar = DataRank.havReward_totalStar;
        var havReward_infinityScore = DataRank.havReward_infinityScore;
        //总按钮红点提示
        btn_switch.transform.Find("redPoint").gameObject.SetActive(havReward_compValue || havReward_totalStar || havReward_infinityScore);
        //下拉菜单分项红点提示
        trans_switchPanel.GetChild(0).Find("redPoint").gameObject.SetActive(havReward_compValue);
        trans_switchPanel.GetChild(1).Find("redPoint").gameObject.SetActive(havReward_totalStar);
        trans_switchPanel.GetChild(2).Find("redPoint").gameObject.SetActive(havReward_infinityScore);
    }

    #region ButtonClickEvent

    void onClickBtn_Exit() {
        Back();
    }

    void onClickBtn_ShowSwitchPanel() {
        // Opening after a 0.02 s Invoke places it after the frame of the releasing click, which
        // Update treats as a dismiss.
        Invoke("showSwitchPanel", 0.02f);
    }

    void showSwitchPanel() {
        trans_switchPanel.gameObject.SetActive(true);
    }

    void onClickBtn_RankType() {//按下排序类型按钮
        // The clicked button's sibling index in the switch panel is the rank-type index.
        var index = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex();
        CheckRankType(index);
        Tab();
    }

    void onClickBtn_Share() {
        Debug.Log("ClickedShare");
    }

    void onClickBtn_Detail() {
        Debug.Log("ClickedSwitch");
    }

    void onClickBtn_Reward() {
        // Claims the rewards, then reloads the best rank, then the current list and the red
        // points. Each step runs in the previous one's callback, so it sees the updated data.
        DataRank.TakeRankRewards(DataRank.rankType[curRankTypeIndex],()=> {
            DataRank.GetUserBestRank(DataRank.rankType[curRankTypeIndex],()=> {
                DataRank.GetRankList(DataRank.rankType[curRankTypeIndex], DataRank.locationType[curTabIndex], location[curTabIndex], RefreshRankList);
                RefreshRedPointStatus();
            });
        });
    }

    void onClickBtn_Tab() {//按下标签页
        Tab();
        // The button sits under its tab object, so the parent's sibling index is the tab index.
        var index = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.GetSiblingIndex();
        ChangeTabStatus(index);
        CheckTab(index);
    }

    void onClickBtn_Add() {
        ViewCurrencyTips.Open(ViewCurrencyTips.TipType.beStronger);
    }
    #endregion

    protected override void OpenAnima() {
        // Starts at x -670 and slides to 0 while the mask fades in over the same duration.
        content.anchoredPosition = new Vector2(-670, 58);
        tween = content.DOAnchorPosX(0, duration).SetEase(ICurve);
        mask.DOFade(1, duration);
    }

    /// <summary>
    /// Slides out to x -750 while fading the mask, and runs callBack only after the slide
    /// completes.
    /// </summary>
    protected override void OutAnim(Action callBack = null) {
        mask.DOFade(0, duration);
        content.DOAnchorPosX(-750, duration).SetEase(ICurve).OnComplete(() => {
            if (callBack != null)
                callBack();
        });
    }

    void initRankList() { }

    static void RefreshMe() { }

    static void RefreshList() { }
}
