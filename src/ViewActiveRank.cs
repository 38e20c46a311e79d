/*
 * Drives a two-panel activity ranking screen: an index panel showing one activity's status,
 * countdown, the player's rank and reward tiers, and a ranks panel listing the leaderboard. Init
 * looks up every widget by hierarchy path and wires the buttons, so it must run before Show or any
 * refresh. Selecting an index tab asks DataActiveRank for the player's rank data and redraws only
 * in the Refresh callback. Selecting a rank tab, or pressing the show-rank button, loads
 * leaderboard data and then swaps panels. Claim buttons call the server and then re-request the
 * status, so the page redraws from fresh data. curTabIndex and curRankTabIndex hold the two
 * selections, and bCount with lastTime gate the per-second countdown in Update.
 */
using com.melretra.jxtz.protobuf;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ViewActiveRank : View
{
    private Text txt_timeTip;
    private Text txt_leftTime;
    private Text txt_rule;
    private Text txt_tips;
    private Text txt_myRank;
    private Text txt_typeTitle;
    private Button btn_showRank;
    /// <summary>
    /// Index-panel tab buttons; a tab's position is the index used into DataActiveRank.tabContents,
    /// tabTypes, rules, baseRewards and the other per-tab tables.
    /// </summary>
    private Button[] tabs;
    private ScrollRect scroll;
    private GridLayoutGroup grid;
    /// <summary>
    /// Reward-tier rows taken from the scene; RefreshRewardsList reads rewards[i] for each row, so
    /// the tier list for a tab needs at least this many entries.
    /// </summary>
    private List<Transform> rewardItems;
    private Transform trans_ranks, trans_index;
    private List<DataActiveRank.ActiveRankRewardsInfo> rewards;
    private List<Transform> baseRewardsItems;
    private Button btn_baseReward;
    private Transform trans_baseRewardMark;

    /// <summary>
    /// Leaderboard-panel tab buttons, indexed the same way as tabs, so rank tab i and index tab i
    /// refer to the same activity type.
    /// </summary>
    private Button[] rankTabs;
    public override void Init()
    {
        trans_index = content.Find("index");
        trans_ranks = content.Find("ranks");
        trans_ranks.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickBtnRankExit);

        txt_timeTip = content.Find("index/infos/txt_leftTimeTips").GetComponent<Text>();
        txt_leftTime = content.Find("index/infos/txt_leftTime").GetComponent<Text>();
        txt_rule = content.Find("index/infos/txt_rule").GetComponent<Text>();
        txt_tips = content.Find("index/txt_tips").GetComponent<Text>();
        txt_myRank = content.Find("index/bottom/txt_rank").GetComponent<Text>();
        btn_showRank = content.Find("index/bottom/btn_showRank").GetComponent<Button>();
        btn_showRank.onClick.AddListener(onClickBtnShowRank);
        txt_typeTitle = content.Find("ranks/line/txt_typeTitle").GetComponent<Text>();

        content.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);

        scroll = content.Find("ranks/scroll").GetComponent<ScrollRect>();
        grid = scroll.content.GetComponent<GridLayoutGroup>();

        // Every tier row shares one handler, because claiming is done per activity type (the
        // current tab), not per row.
        rewardItems = new List<Transform>();
        Transform rewards1 = content.Find("index/rewards");
        for (int i = 0, max = rewards1.childCount; i < max; i++)
        {
            rewardItems.Add(rewards1.GetChild(i));
            rewardItems[i].Find("btn_reward").GetComponent<Button>().onClick.AddListener(onClickBtnReward);
        }

        baseRewardsItems = new List<Transform>();
        rewards1 = content.Find("index/baseRewards/rewards");
        for (int i = 0, max = rewards1.childCount; i < max; i++)
        {
            baseRewardsItems.Add(rewards1.GetChild(i));
        }

        btn_baseReward = content.Find("index/baseRewards/btn_reward").GetComponent<Button>();
        btn_baseReward.onClick.AddListener(onClickBtnBaseRewards);
        trans_baseRewardMark = content.Find("index/baseRewards/rewarded");
        InitAndCacheTabs();
        InitAndCacheRankTabs();
    }

    private void InitAndCacheTabs()
    {
        Transform tabsTrans = trans_index.Find("tabs");
        tabs = new Button[tabsTrans.childCount];
        for (int i = 0, max = tabsTrans.childCount; i < max; i++)
        {
            Transform child = tabsTrans.GetChild(i);
            // Labels come from tabContents[i], so that array needs at least as many entries as
            // there are tab children.
            child.Find("btn/txt").GetComponent<Text>().text = DataActiveRank.tabContents[i];
            child.Find("btn/Checkmark/txt").GetComponent<Text>().text = DataActiveRank.tabContents[i];

            Button btn = child.Find("btn").GetComponent<Button>();
            // Enabled with the checkmark hidden is the unselected state; CheckTab disables the
            // selected button so it cannot be clicked again.
            btn.enabled = true;
            btn.onClick.AddListener(onClickBtnTab);
            btn.transform.Find("Checkmark").gameObject.SetActive(false);
            tabs[i] = btn;
        }
    }

    private void InitAndCacheRankTabs()
    {
        Transform tabsTrans = trans_ranks.Find("tabs");
        rankTabs = new Button[tabsTrans.childCount];
        for (int i = 0, max = tabsTrans.childCount; i < max; i++)
        {
            Transform child = tabsTrans.GetChild(i);
            child.Find("btn/txt").GetComponent<Text>().text = DataActiveRank.tabContents[i];
            child.Find("btn/Checkmark/txt").GetComponent<Text>().text = DataActiveRank.tabContents[i];

            Button btn = child.Find("btn").GetComponent<Button>();
            btn.enabled = true;
            btn.onClick.AddListener(onClickBtnRankTabs);
            btn.transform.Find("Checkmark").gameObject.SetActive(false);
            rankTabs[i] = btn;
        }
    }

    public override void Show()
    {
        base.Show();

        // Updates curRankIndex first, since the tab choice below and every status branch compare
        // against it.
        DataActiveRank.RefreshActivingRankIndex();

        // Clamps the running index to the last tab: with activeTime 3 and curRankIndex 3 (all
        // finished), tab 2 is selected; with curRankIndex 1, tab 1.
        int index = DataActiveRank.curRankIndex >= DataActiveRank.activeTime ? DataActiveRank.activeTime - 1 : DataActiveRank.curRankIndex;
        CheckTab(index);
    }

    private int curTabIndex;
    private void CheckTab(int index)
    {
        // Restores the previous tab only if it differs and is in range; reselecting the same index
        // still re-requests data below.
        if (curTabIndex != index && curTabIndex >= 0 && curTabIndex < tabs.Length)
        {
            tabs[curTabIndex].enabled = true;
            tabs[curTabIndex].transform.Find("Checkmark").gameObject.SetActive(false);
        }

        curTabIndex = index;
        tabs[curTabIndex].enabled = false;
        tabs[curTabIndex].transform.Find("Checkmark").gameObject.SetActive(true);
        ReGetActivityRewardsStatus();
    }

    private void ReGetActivityRewardsStatus()
    {
        // Refresh runs only when the data arrives, so nothing on the page changes until then.
        DataActiveRank.GetMyActivityRankInfo(DataActiveRank.tabTypes[curTabIndex], Refresh);
    }


    private int curRankTabIndex;
    private void CheckRankTab(int index)
    {
        if (curRankTabIndex != index && curRankTabIndex >= 0 && curRankTabIndex < rankTabs.Length)
        {
            rankTabs[curRankTabIndex].enabled = true;
            rankTabs[curRankTabIndex].transform.Find("Checkmark").gameObject.SetActive(false);
        }

        curRankTabIndex = index;
        rankTabs[curRankTabIndex].enabled = false;
        rankTabs[curRankTabIndex].transform.Find("Checkmark").gameObject.SetActive(true);

        // The panel swap happens inside the callback, so the ranks panel only opens once its data
        // is loaded.
        DataActiveRank.GetActivityRanksInfo(DataActiveRank.tabTypes[curRankTabIndex], delegate
        {
            ResetScroll();
            RefreshRank();
            RefreshRankTabStatus();
            trans_ranks.gameObject.SetActive(true);
            trans_index.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Tabs up to the running activity stay clickable and coloured; later ones are greyed. With
    /// curRankIndex 1, rank tabs 0 and 1 are active and tab 2 is grey.
    /// </summary>
    private void RefreshRankTabStatus()
    {
        int curAcrivity = DataActiveRank.curRankIndex;
        for (int i = 0, imax = rankTabs.Length; i < imax; i++)
        {
            if (i <= curAcrivity)
            {
                rankTabs[i].interactable = true;
                rankTabs[i].transform.Find("txt").GetComponent<Text>().color = new Color(80.0f / 255.0f, 64.0f / 255.0f, 189.0f / 255.0f);
                rankTabs[i].transform.Find("txt").GetComponent<Outline>().enabled = true;
            }
            else
            {
                rankTabs[i].interactable = false;
                rankTabs[i].transform.Find("txt").GetComponent<Text>().color = new Color(201.0f / 255.0f, 201.0f / 255.0f, 201.0f / 255.0f);
                rankTabs[i].transform.Find("txt").GetComponent<Outline>().enabled = false;
            }
        }
    }

    private void Update()
    {
        // Runs at most once per second and only while bCount is set, which happens only for the
        // running activity.
        if (bCount && Time.time - lastTime >= 1)
        {
            lastTime = Time.time;
            // Remaining time is the activity end time minus the server time converted by
            // Util.CovertIntDateTime, shown as hours:minutes:seconds.
            TimeSpan span = DataActiveRank.endTime.Subtract(Util.CovertIntDateTime(NetHelper.SysTime));
            txt_leftTime.text = string.Format("{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
        }
    }

    bool bCount = false;
    float lastTime;
    /// <summary>
    /// Chooses the status by comparing the selected tab with the running index: lower means ended,
    /// higher means not started, equal means running. With curRankIndex 1, tab 0 is ended, tab 1
    /// running and tab 2 not started.
    /// </summary>
    private void Refresh()
    {
        // Cleared first so that moving from the running tab to another one stops Update from
        // overwriting the ended or not-started text.
        bCount = false;
        if (curTabIndex < DataActiveRank.curRankIndex)//已结束
        {
            txt_leftTime.text = "已结束";
            trans_index.Find("marks/ended").gameObject.SetActive(true);
            trans_index.Find("marks/notStart").gameObject.SetActive(false);
            trans_index.Find("marks/ing").gameObject.SetActive(false);
        }
        else if (curTabIndex > DataActiveRank.curRankIndex)//未开启
        {
            txt_leftTime.text = "还未开启";
            trans_index.Find("marks/ended").gameObject.SetActive(false);
            trans_index.Find("marks/notStart").gameObject.SetActive(true);
            trans_index.Find("marks/ing").gameObject.SetActive(false);
        }
        else//进行中
        {
            // The running branch leaves the time text to Update, which fills it on its next tick.
            bCount = true;
            trans_index.Find("marks/ended").gameObject.SetActive(false);
            trans_index.Find("marks/notStart").gameObject.SetActive(false);
            trans_index.Find("marks/ing").gameObject.SetActive(true);
        }

        txt_rule.text = DataActiveRank.rules[curTabIndex];

        // Tab 0 and tab 1 have their own colour sets; every later tab shares the last one.
        if (curTabIndex == 0)
        {
            txt_timeTip.color = new Color(83.0f / 255.0f, 64.0f / 255.0f, 189.0f / 255.0f);
            txt_leftTime.color = new Color(83.0f / 255.0f, 64.0f / 255.0f, 189.0f / 255.0f);
            txt_rule.color = new Color(93.0f / 255.0f, 100.0f / 255.0f, 115.0f / 255.0f);
        }
        else if (curTabIndex == 1)
        {
            txt_timeTip.color = new Color(255.0f / 255.0f, 186.0f / 255.0f, 103.0f / 255.0f);
            txt_leftTime.color = new Color(255.0f / 255.0f, 186.0f / 255.0f, 103.0f / 255.0f);
            txt_rule.color = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
        }
        else
        {
            txt_timeTip.color = new Color(245.0f / 255.0f, 255.0f / 255.0f, 130.0f / 255.0f);
            txt_leftTime.color = new Color(254.0f / 255.0f, 255.0f / 255.0f, 150.0f / 255.0f);
            txt_rule.color = new Color(243.0f / 255.0f, 243.0f / 255.0f, 243.0f / 255.0f);
        }

        RefreshMyRank();

        RefreshRewardsList();

        // Refresh always ends on the index panel, so a claim, which re-runs Refresh through its
        // callback, returns the user there.
        trans_ranks.gameObject.SetActive(false);
        trans_index.gameObject.SetActive(true);
    }

    private void RefreshMyRank()
    {
        // Only a not-started activity disables the show-rank button; ended and running ones can
        // open their leaderboard.
        if (curTabIndex > DataActiveRank.curRankIndex)//活动未开启
        {
            // The Button component is disabled rather than made non-interactable, so it stops
            // reacting while its greyed look is set by hand.
            btn_showRank.enabled = false;
            txt_myRank.text = "活动未开启";
            btn_showRank.image.color = new Color(0.0f,0.0f,0.0f);
            btn_showRank.transform.Find("Text").GetComponent<Text>().color = new Color(107.0f / 255.0f, 107.0f / 255.0f, 107.0f / 255.0f);
        }
        else
        {
            btn_showRank.enabled = true;
            int rank = DataActiveRank.myRank.ranking;
            // A negative ranking is shown as the cap plus a plus sign: with maxRank 100 and
            // ranking -1 the text is 100+.
            txt_myRank.text = rank < 0 ? DataActiveRank.maxRank + "+" : rank.ToString() ;
            btn_showRank.image.color = new Color(1.0f, 1.0f, 1.0f);
            btn_showRank.transform.Find("Text").GetComponent<Text>().color = new Color(159.0f / 255.0f, 36.0f / 255.0f, 0.0f);
        }

    }
    /// <summary>
    /// Fills each tier row from the tier list of the current tab's reward type, then the base
    /// rewards, their claim button and the tips text.
    /// </summary>
    private void RefreshRewardsList()
    {
        GetMyActivityStartGameRankResp myRank = DataActiveRank.myRank;
        rewards = DataActiveRank.GetRewardsInfos(DataActiveRank.rewards_rankType[curTabIndex]);
        for (int i = 0, max = rewardItems.Count; i < max; i++)
        {
            Transform trans = rewardItems[i];
            DataActiveRank.ActiveRankRewardsInfo info = rewards[i];

            int start = info.startIndex;
            int end = info.endIndex;
            // A single-place tier reads as the Nth-place reward (start 3, end 3 gives place 3); a
            // range shows both ends (start 4, end 10 gives 4~10).
            string content = string.Format("{0}名奖励", start == end ? "第" + start : start + "~" + end);

            trans.Find("txt_tips").GetComponent<Text>().text = content;
            Button btnTake = trans.Find("btn_reward").GetComponent<Button>();
            Transform trans_rewarded = trans.Find("rewarded");

            // A tier can be claimed only for an ended activity whose tier contains the player's
            // ranking; the server flag then chooses between the claim button and the claimed mark.
            if (curTabIndex < DataActiveRank.curRankIndex && myRank.ranking >= start && myRank.ranking <= end)
            {
                btnTake.enabled = true;
                btnTake.image.color = new Color(1, 1, 1);
                btnTake.transform.Find("Text").GetComponent<Text>().color = new Color(158.0f / 255.0f, 84.0f / 255.0f, 17.0f / 255.0f);
                btnTake.transform.Find("Text").GetComponent<Text>().text = "领取";

                bool isTake = myRank.isTakeRewards;
                btnTake.gameObject.SetActive(!isTake);
                trans_rewarded.gameObject.SetActive(isTake);
            }
            else
            {
                btnTake.enabled = false;
                btnTake.image.color = new Color(0,0,0);
                btnTake.transform.Find("Text").GetComponent<Text>().color = new Color(107.0f / 255.0f, 107.0f / 255.0f, 107.0f / 255.0f);
                btnTake.gameObject.SetActive(true);
                trans_rewarded.gameObject.SetActive(false);

                // A disabled tier shows the in-progress text for the running tab and the claim
                // text, greyed, for ended or not-started tabs.
                btnTake.transform.Find("Text").GetComponent<Text>().text =
                    (curTabIndex == DataActiveRank.curRankIndex ? "进行中" : "领取");
            }

            Transform trans_rewardsContainer = trans.Find("rewards");
            Prop[] infoRewards = info.rewards;
            // Needs at least as many child slots as props; slots past the prop count are hidden by
            // the next loop.
            for (int j = 0; j < infoRewards.Length; j++)
            {
                Transform child = trans_rewardsContainer.GetChild(j);
                child.Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(infoRewards[j].id);
                child.Find("txt_num").GetComponent<Text>().text = infoRewards[j].num.ToString();
                child.gameObject.SetActive(true);
            }
            for (int j = trans_rewardsContainer.childCount - 1; j >= infoRewards.Length; j--)
            {
                trans_rewardsContainer.GetChild(j).gameObject.SetActive(false);
            }
        }

        // Base rewards follow the same show-then-hide-surplus pattern over a fixed set of scene
        // slots.
        Prop[] baseRewards = DataActiveRank.baseRewards[curTabIndex];
        for (int i = 0, max = baseRewards.Length; i < max; i++)
        {
            Transform child = baseRewardsItems[i];
            Prop prop = baseRewards[i];
            child.Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(prop.id);
            child.Find("txt_num").GetComponent<Text>().text = prop.num.ToString();
            child.gameObject.SetActive(true);
        }

        for (int i = baseRewardsItems.Count - 1, max = baseRewards.Length; i >= max; i--)
        {
            baseRewardsItems[i].gameObject.SetActive(false);
        }

        // Base-reward claimability comes from the server flag alone, not from whether the tab's
        // activity has ended.
        if (myRank.isCanTakeBaseRewards)
        {
            btn_baseReward.enabled = true;
            btn_baseReward.image.color = new Color(1, 1, 1);
            btn_baseReward.transform.Find("Text").GetComponent<Text>().color = new Color(158.0f / 255.0f, 84.0f / 255.0f, 17.0f / 255.0f);
            btn_baseReward.transform.Find("Text").GetComponent<Text>().text = "领取";

            bool isTake = myRank.isTakeBaseRewards;
            btn_baseReward.gameObject.SetActive(!isTake);
            trans_baseRewardMark.gameObject.SetActive(isTake);
        }
        else
        {
            btn_baseReward.enabled = false;
            btn_baseReward.image.color = new Color(0, 0, 0);
            Text txtTip = btn_baseReward.transform.Find("Text").GetComponent<Text>();
            txtTip.text = (curTabIndex == DataActiveRank.curRankIndex ? "进行中" : "领取");
            txtTip.color = new Color(107.0f / 255.0f, 107.0f / 255.0f, 107.0f / 255.0f);
            btn_baseReward.gameObject.SetActive(true);
            trans_baseRewardMark.gameObject.SetActive(false);
        }

        txt_tips.text = DataActiveRank.quanminAwardCondition[curTabIndex];
    }

    private void RefreshRank()
    {
        RefreshRankList();
    }

    /// <summary>
    /// The grid's first child is the template: items beyond the existing children are cloned from
    /// it and never destroyed, and surplus children are hidden. With 5 children and 8 items, 3
    /// clones are made; a later list of 4 hides children 4 to 7.
    /// </summary>
    private void RefreshRankList()
    {
        txt_typeTitle.text = DataActiveRank.typeTtileContents[curRankTabIndex];

        GameObject temp = grid.transform.GetChild(0).gameObject;
        int grid_children_count = grid.transform.childCount;

        for (int i = 0, imax = DataActiveRank.rankItems.Count; i < imax; i++)
        {
            Transform item = null;
            if (i >= grid_children_count)
            {
                item = UnityEngine.Object.Instantiate(temp, grid.transform).transform;
            }
            else
            {
                item = grid.transform.GetChild(i);
            }
            FillRankItemData(i, item);
            item.gameObject.SetActive(true);
        }

        for (int i = grid.transform.childCount - 1, imax = DataActiveRank.rankItems.Count; i >= imax; i--)
        {
            grid.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Places 0 to 2 show one of three images under "rank" (child i for place i); later places show
    /// the number index + 1, so index 3 shows 4.
    /// </summary>
    private void FillRankItemData(int index, Transform item)
    {
        if (index < 0 || index >= DataActiveRank.rankItems.Count)
        {
            return;
        }
        RankItem data = DataActiveRank.rankItems[index];

        if (index < 3)
        {
            Transform optionTrans = item.Find("rank");
            for (int i = 0; i < 3; i++)
            {
                optionTrans.GetChild(i).gameObject.SetActive(i == index);
            }
            item.Find("txt_rank").GetComponent<Text>().gameObject.SetActive(false);
            optionTrans.gameObject.SetActive(true);
        }
        else
        {
            Text txtIndex = item.Find("txt_rank").GetComponent<Text>();
            txtIndex.text = (index + 1).ToString();
            txtIndex.gameObject.SetActive(true);
            item.Find("rank").gameObject.SetActive(false);
        }
        item.Find("txt_name").GetComponent<Text>().text = data.companyName.ToString();

        // On rank tab 0 the rank value is read as a level id and shown as that level's name; other
        // tabs show the raw value.
        if (curRankTabIndex == 0)
        {
            item.Find("txt_score").GetComponent<Text>().text = DataScene.GetUniqueLevel((int)data.rankValue).name;
        }
        else
        {
            item.Find("txt_score").GetComponent<Text>().text = data.rankValue.ToString();
        }
    }

    /// <summary>
    /// Returns the list to its start and stops inertia so a newly loaded leaderboard is not shown
    /// mid-scroll.
    /// </summary>
    private void ResetScroll()
    {
        (grid.transform as RectTransform).anchoredPosition = Vector2.zero;
        scroll.StopMovement();
    }

    private void onClickBtnExit()
    {
        Back();
    }

    /// <summary>
    /// Switches panels without reloading, so the index panel keeps the data it last showed.
    /// </summary>
    private void onClickBtnRankExit()
    {
        trans_ranks.gameObject.SetActive(false);
        trans_index.gameObject.SetActive(true);
    }

    private void onClickBtnTab()
    {
        Tab();
        // The tab index is the sibling index of the clicked button's parent, so the tab
        // containers' order must match the per-tab tables.
        int index = EventSystem.current.currentSelectedGameObject.transform.parent.GetSiblingIndex();
        CheckTab(index);
    }


    private void onClickBtnRankTabs()
    {
        Tab();
        int index = EventSystem.current.currentSelectedGameObject.transform.parent.GetSiblingIndex();
        CheckRankTab(index);
    }

    private void onClickBtnShowRank()
    {
        // Opens the leaderboard of the same activity type as the selected index tab.
        CheckRankTab(curTabIndex);
    }

    private void onClickBtnReward()
    {
        // After the claim call, re-requests the status so Refresh redraws the tier rows with the
        // new claimed state.
        DataActiveRank.TakeActivityRankRewards(DataActiveRank.tabTypes[curTabIndex], ReGetActivityRewardsStatus);
    }

    private void onClickBtnBaseRewards()
    {
        // Uses the same re-request path as tier claims, so the base-reward button and mark update
        // from the server's flags.
        DataActiveRank.TakeActivityStartGameBaseRewards(DataActiveRank.tabTypes[curTabIndex], ReGetActivityRewardsStatus);
    }
}
