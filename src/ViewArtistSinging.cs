/*
 * Lets the player pick artists for the current company mission and shows what that mission costs
 * and pays. Init binds the UI once. Show copies the hero id list, clears the selection and
 * rebuilds everything through Refresh. The hero cells and their buttons are index-aligned with
 * heroList, and the head slots under grid_heads follow the order of choosedHero, so the click
 * handlers turn a clicked button's position back into a hero id. Each selection change refreshes
 * one hero cell, then the reward slots and the attribute-condition text, and the start button runs
 * its checks before asking DataCompanyMission to start the mission.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using com.melretra.jxtz.protobuf;

public class ViewArtistSinging : View
{
    /// <summary>
    /// Shows how many artists the mission needs; txt_condition shows the selected artists' summed
    /// attribute against the mission minimum.
    /// </summary>
    private Text txt_ConditionTip;
    private Text txt_condition;

    /// <summary>
    /// Rewritten by RefreshCondition with the guaranteed multiplier and the chance of a higher one.
    /// </summary>
    private Text profit_txt_title;

    private Button btn_start;
    private Button btn_back;

    private ScrollRect scroll;
    private GridLayoutGroup grid;
    private CenterOnChild center;
    /// <summary>
    /// Child 0 of grid_cost holds the time estimate and children 1 onward hold one cost entry each;
    /// grid_rewards has one child per reward; grid_heads has one slot per chosen artist.
    /// </summary>
    private GridLayoutGroup grid_cost;
    private GridLayoutGroup grid_rewards;
    private GridLayoutGroup grid_heads;


    /// <summary>
    /// Hero ids in display order. Position i matches items[i], herobtns[i] and child i of the hero
    /// grid.
    /// </summary>
    private List<int> heroList;

    //缓存类
    private List<RectTransform> items;
    /// <summary>
    /// Rebuilt on every Refresh by InitAndCacheItems, in the same order as heroList.
    /// </summary>
    private List<Button> herobtns;
    /// <summary>
    /// Ids of selected artists in the order they were picked. Position k matches the k-th head slot
    /// under grid_heads.
    /// </summary>
    private List<int> choosedHero;
    /// <summary>
    /// Set in RefreshCostItem's loop, so it holds the count of the last cost entry; onClickBtnStart
    /// compares it with the player's coupon balance.
    /// </summary>
    private int CouponCount;
    private string condition_name;
    private int condition_val;
    /// <summary>
    /// Set only inside RefreshCondition's switch, so a mission type with no matching case keeps the
    /// value from the previous call.
    /// </summary>
    private int condition_require;//称号要求

    /// <summary>
    /// Finds the UI nodes under content by fixed paths and wires the two buttons. It must run
    /// before Show, which uses every field bound here.
    /// </summary>
    public override void Init()
    {
        txt_ConditionTip = content.Find("choosed/txt_title").GetComponent<Text>();
        txt_condition = content.Find("choosed/txt_condition").GetComponent<Text>();
        profit_txt_title = content.Find("profit/txt_title").GetComponent<Text>();
        grid_cost = content.Find("profit/cost").GetComponent<GridLayoutGroup>();
        grid_rewards = content.Find("reward").GetComponent<GridLayoutGroup>();
        grid_heads = content.Find("choosed/heads").GetComponent<GridLayoutGroup>();

        btn_start = content.Find("btns/btn_start").GetComponent<Button>();
        btn_start.onClick.AddListener(onClickBtnStart);

        btn_back = content.Find("btns/btn_back").GetComponent<Button>();
        btn_back.onClick.AddListener(onClickBtnBack);

        this.scroll = content.Find("stage/Scroll View").GetComponent<ScrollRect>();
        // The scroll content's first child is the template hero cell that InitAndCacheItems
        // clones.
        this.grid = scroll.content.GetComponent<GridLayoutGroup>();
        this.center = scroll.GetComponent<CenterOnChild>();
    }


    /// <summary>
    /// Order matters here: the hero list is copied and the selection cleared before Refresh, so the
    /// marks, rewards and condition text reflect an empty selection.
    /// </summary>
    public override void Show()
    {
        base.Show();

        // FindAll with an always-true predicate returns a new list. Later changes to
        // DataHero.heroList don't shift this view's indices until Show runs again.
        this.heroList = DataHero.heroList.FindAll(c => true);

        RefreshChoosedHeroItems();
        Refresh();
        // Delayed by 0.1 seconds rather than called directly, so centering happens after Refresh
        // has rebuilt the grid in this frame.
        Invoke("CenterFirstItem", 0.1f);
    }

    private void CenterFirstItem() {
        // Relies on the template child 0, which InitAndCacheItems keeps in the grid.
        center.CenterOn(grid.transform.GetChild(0));
    }

    /// <summary>
    /// Rebuilds the whole panel: the title, the hero grid, then the cost and reward slots.
    /// RefreshItemsData already ends with RefreshRewardsItem, so the reward slots are built twice
    /// per Refresh.
    /// </summary>
    private void Refresh()
    {
        txt_ConditionTip.text = string.Format("本次任务需要[{0}]名艺人参加", DataCompanyMission.curMission.companyMissionInfo.minArtistNum);

        // Must come before RefreshItemsData, which indexes items and herobtns by position.
        InitAndCacheItems();
        RefreshItemsData();

        RefreshCostItem();
        RefreshRewardsItem();
    }

    /// <summary>
    /// Fills the time card and the cost cards from the current mission. Missing cost cards are
    /// cloned from child 0.
    /// </summary>
    private void RefreshCostItem()
    {
        int allSecond = DataCompanyMission.curMission.companyMissionInfo.timeCost;

        // For the special mission (bFalsMission with missionId -1), timeCost is used as seconds.
        // Otherwise it is minutes and becomes seconds below.
        if (DataCompanyMission.bFalsMission && DataCompanyMission.curMission.companyMissionInfo.missionId == -1)
        { }
        else {
            allSecond *= 60;
        }

        // taskTimePlus is a percent reduction. Example: timeCost 90 gives 5400 s; taskTimePlus 10
        // gives 5400 × 0.9 = 4860 s, shown as 01:21:00.
        allSecond = (int)(allSecond * (1f - DataCompany.taskTimePlus / 100f));
        // Hours are not capped at 24, so 90000 s shows as 25:00:00.
        string timeCost = string.Format("{0:00}:{1:00}:{2:00}", allSecond / 3600, allSecond % 3600 / 60, allSecond % 60);
        GameObject first = grid_cost.transform.GetChild(0).gameObject;

        first.transform.Find("txt_val").GetComponent<Text>().text = "预计耗时: " + timeCost;

        List<PropCount> costList = DataCompanyMission.curMission.companyMissionInfo.cost;
        int max = grid_cost.transform.childCount;
        first.SetActive(true);//隐藏的只有第一个card，其他新添加的都设置成显示
        for (int i = 0, len = costList.Count; i < len; i++)
        {
            Transform node = null;
            // Cost i goes to child i+1, because child 0 is the time card. A clone is made only
            // when child i+1 does not exist yet, i.e. when i+1 reaches childCount.
            if ((i + 1) >= max)
            {
                node = GameObject.Instantiate(first, grid_cost.transform).transform;
            }
            else
            {
                node = grid_cost.transform.GetChild(i+1);
            }

            node.Find("txt_val").GetComponent<Text>().text = "需要："+costList[i].count + DataProp.GetProp(costList[i].propId).name;
            // Overwritten on each pass, so only the last cost's count remains once the loop ends.
            CouponCount = costList[i].count;
            node.gameObject.SetActive(true);
        }

        //隐藏多余的
        for (int i = grid_cost.transform.childCount - 1, j = costList.Count + 1; i >= j; i--)
        {
            // Hides leftovers from an earlier, longer cost list. Example: 2 costs with 5 children
            // hides children 4 and 3, keeping the time card and two cost cards.
            grid_cost.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    //这一次随机的奖励值
    private void RefreshRewardsItem()
    {
        // Shows one slot per reward prop, reusing child i or cloning child 0, then hides extra
        // slots and refreshes the condition text.
        List<PropCount> rewardsList = DataCompanyMission.curMission.companyMissionInfo.rewards;
        int max = grid_rewards.transform.childCount;
        GameObject first = grid_rewards.transform.GetChild(0).gameObject;
        for (int i = 0, len = rewardsList.Count; i < len; i++)
        {
            Transform node = null;
            // Slots map one-to-one to rewards here, with no reserved first card as in the cost
            // grid.
            if (i >= max)
            {
                node = GameObject.Instantiate(first, grid_rewards.transform).transform;
            }
            else {
                node = grid_rewards.transform.GetChild(i);
            }

            if (i < len)
            {
                //道具奖励
                Image icon = node.Find("icon").GetComponent<Image>();
                icon.sprite = GameRes.GetIcon(rewardsList[i].propId);

                int rewardCount = rewardsList[i].count;
                // Zero or negative counts display as "-" instead of a number.
                node.Find("txt_num").GetComponent<Text>().text = rewardCount > 0 ? rewardCount.ToString() : "-";

                // Each used slot shows the prop icon and hides the alternate icon_pop image, which
                // a reused slot may still have active.
                icon.gameObject.SetActive(true);
                node.Find("icon_pop").gameObject.SetActive(false);
            }
            else {
                //人气奖励
                if (DataCompanyMission.bFalsMission && DataCompanyMission.curMission.companyMissionInfo.missionId == -1)
                {
                    node.gameObject.SetActive(false);
                    continue;
                }
                else {
                    int rewardCount1 = rewardsList[i].count;
                    node.Find("txt_num").GetComponent<Text>().text = rewardCount1 > 0 ? rewardCount1.ToString() : "-";
                    node.Find("icon").gameObject.SetActive(false);
                    node.Find("icon_pop").gameObject.SetActive(true);
                }

                
            }

            // Reactivates slots that an earlier call hid as extras.
            node.gameObject.SetActive(true);
        }
        //隐藏多余的
        for (int i = grid_rewards.transform.childCount - 1, j = rewardsList.Count; i >= j; i--)
        {
            // Example: 3 rewards and 5 children hide children 4 and 3.
            grid_rewards.transform.GetChild(i).gameObject.SetActive(false);
        }

        // Called at the end so every reward refresh also updates the condition and bonus text.
        RefreshCondition();
    }


    /// <summary>
    /// Sums one attribute over the selected artists, picked by mission type, and stores the sum,
    /// the attribute label and its minimum. It then writes the bonus text from how far the sum
    /// exceeds the minimum.
    /// </summary>
    private void RefreshCondition()
    {
        CompanyMissionInfo missionInfo = DataCompanyMission.curMission.companyMissionInfo;
        // With no artists selected, the sum stays 0 and the first branch below applies.
        int cur = 0;
        // Type 4 sums popular, type 5 song, type 3 variety, and types 1 and 2 both sum acting
        // against minActing.
        switch (missionInfo.type)
        {
            case 4:
                //人气
                for (int i = 0, len = choosedHero.Count; i < len; i++)
                {
                    HeroInfo hero = DataHero.GetHero(choosedHero[i]);
                    cur += hero.popular;
                }

                condition_name = "人气";
                condition_val = cur;
                condition_require = missionInfo.minPopular;
                txt_condition.text = string.Format("人气达到:{0}/{1}", cur, missionInfo.minPopular);
                break;
            case 5:
                //歌艺
                for (int i = 0, len = choosedHero.Count; i < len; i++)
                {
                    HeroInfo hero = DataHero.GetHero(choosedHero[i]);
                    cur += hero.song;
                }

                condition_name = "歌艺";
                condition_val = cur;
                condition_require = missionInfo.minSong;
                txt_condition.text = string.Format("歌艺达到:{0}/{1}", cur, missionInfo.minSong);
                break;
            case 3:
                //综艺
                for (int i = 0, len = choosedHero.Count; i < len; i++)
                {
                    HeroInfo hero = DataHero.GetHero(choosedHero[i]);
                    cur += hero.variety;
                }

                condition_name = "综艺";
                condition_val = cur;
                condition_require = missionInfo.minVariety;
                txt_condition.text = string.Format("综艺达到:{0}/{1}", cur, missionInfo.minVariety);
                break;
            case 2:
                //演技
                for (int i = 0, len = choosedHero.Count; i < len; i++)
                {
                    HeroInfo hero = DataHero.GetHero(choosedHero[i]);
                    cur += hero.acting;
                }

                condition_name = "演技";
                condition_val = cur;
                condition_require = missionInfo.minActing;
                txt_condition.text = string.Format("演技达到:{0}/{1}", cur, missionInfo.minActing);
                break;
            case 1:
                //演技
                for (int i = 0, len = choosedHero.Count; i < len; i++)
                {
                    HeroInfo hero = DataHero.GetHero(choosedHero[i]);
                    cur += hero.acting;
                }

                condition_name = "演技";
                condition_val = cur;
                condition_require = missionInfo.minActing;
                txt_condition.text = string.Format("演技达到:{0}/{1}", cur, missionInfo.minActing);
                break;
            default:
                break;
        }
        // Three bands: up to the minimum; above it up to 1.5 times the minimum; beyond that. The
        // percentage grows across each band's width of half the minimum.
        if (cur <= condition_require)
        {
            profit_txt_title.text = string.Format("奖励内容(任务成功率100%)");
        }
        else if (cur > condition_require && cur <= condition_require * 1.5)
        {
            // Example: minimum 100 and sum 130 gives (130 − 100) / 50 × 100 = 60 percent.
            profit_txt_title.text = string.Format("奖励内容(保底1倍奖励)\n2倍奖励概率{0}%", (int)((cur - condition_require) / ((float)condition_require * 0.5f) * 100));
        }
        else if (cur > condition_require * 1.5)
        {
            // Example: minimum 100 and sum 170 gives (170 − 150) / 50 × 100 = 40 percent. At 250
            // it reads 200, since this band has no upper bound.
            profit_txt_title.text = string.Format("奖励内容(保底2倍奖励)\n4倍奖励概率{0}%", (int)((cur - condition_require * 1.5f) / ((float)condition_require * 0.5f) * 100));
        }
    }

    //人气恒定奖励，
    private int CalRewardPopularityCount()
    {
        var temp = DataCompanyMission.curMission.companyMissionInfo;
        float factor = 1;
        float cur = 0;
        float require = 0;
        switch (temp.type)
        {
            
            case 3:
                //综艺
                for (int i = 0, len = heroList.Count; i < len; i++)
                {
                    HeroInfo hero = DataHero.GetHero(heroList[i]);
                    cur += hero.variety;
                }
                require = temp.minVariety;
                factor = 1.1f;
                break;
            case 4:
                //人气
                for (int i = 0, len = heroList.Count; i < len; i++)
                {
                    HeroInfo hero = DataHero.GetHero(heroList[i]);
                    cur += hero.popular;
                }
                require = temp.minPopular;
                factor = 1.05f;
                break;
            case 2:
                //演技
                for (int i = 0, len = heroList.Count; i < len; i++)
                {
                    HeroInfo hero = DataHero.GetHero(heroList[i]);
                    cur += hero.acting;
                }
                require = temp.minActing;
                factor = 1.15f;
                break;
            case 5:
                //歌艺
                for (int i = 0, len = heroList.Count; i < len; i++)
                {
                    HeroInfo hero = DataHero.GetHero(heroList[i]);
                    cur += hero.song;
                }
                require = temp.minSong;
                factor = 1.2f;
                break;
            case 1:
                //演技
                for (int i = 0, len = heroList.Count; i < len; i++)
                {
                    HeroInfo hero = DataHero.GetHero(heroList[i]);
                    cur += hero.acting;
                }
                require = temp.minActing;
                factor = 1.25f;
                break;
            default:
                break;
        }

        float level_factor = (temp.level / 100f) + 1;

        float popular_counts = 0;
        for (int i = 0, j = choosedHero.Count; i < j; i++)
        {
            popular_counts += DataHero.GetHero(choosedHero[i]).popular;
        }

        int totalPopular = choosedHero.Count < temp.minArtistNum ? 0 : (int)(level_factor * 2 * factor * (popular_counts / choosedHero.Count) * 5);
        return totalPopular;
    }

    private int CalRewardItemCount(int propId, int costCount)
    {
        var temp = DataCompanyMission.curMission.companyMissionInfo;

        int total = 0;
        bool bFalseMission = DataCompanyMission.bFalsMission;
        if (bFalseMission && temp.missionId == -1)
        {
            total = costCount;
        }
        else {
            float factor = 1;
            float cur = 0;
            float require = 0;
            switch (temp.type)
            {

                case 3:
                    //综艺
                    for (int i = 0, len = choosedHero.Count; i < len; i++)
                    {
                        HeroInfo hero = DataHero.GetHero(choosedHero[i]);
                        cur += hero.variety;
                    }
                    require = temp.minVariety;
                    factor = 1.1f;
                    break;
                case 4:
                    //人气
                    for (int i = 0, len = choosedHero.Count; i < len; i++)
                    {
                        HeroInfo hero = DataHero.GetHero(choosedHero[i]);
                        cur += hero.popular;
                    }
                    require = temp.minPopular;
                    factor = 1.05f;
                    break;
                case 2:
                    //演技
                    for (int i = 0, len = choosedHero.Count; i < len; i++)
                    {
                        HeroInfo hero = DataHero.GetHero(choosedHero[i]);
                        cur += hero.acting;
                    }
                    require = temp.minActing;
                    factor = 1.15f;
                    break;
                case 5:
                    //歌艺
                    for (int i = 0, len = choosedHero.Count; i < len; i++)
                    {
                        HeroInfo hero = DataHero.GetHero(choosedHero[i]);
                        cur += hero.song;
                    }
                    require = temp.minSong;
                    factor = 1.2f;
                    break;
                case 1:
                    //演技
                    for (int i = 0, len = choosedHero.Count; i < len; i++)
                    {
                        HeroInfo hero = DataHero.GetHero(choosedHero[i]);
                        cur += hero.acting;
                    }
                    require = temp.minActing;
                    factor = 1.25f;
                    break;
                default:
                    break;
            }

            float level_factor = (temp.level / 100f) + 1;

            total = choosedHero.Count < temp.minArtistNum ? 0 : (int)(factor * costCount * (1 + ((cur - require) / 10) * 0.02f) * level_factor * 95/100);
        }
        return total;
    }

    /// <summary>
    /// Matches the hero grid's children to heroList. Child i is reused, or child 0 is cloned when
    /// the grid is short, and the rest are hidden. items and herobtns are rebuilt in the same
    /// order.
    /// </summary>
    private void InitAndCacheItems()
    {
        if (this.items == null)
        {
            this.items = new List<RectTransform>();
        }

        if (this.herobtns == null)
        {
            this.herobtns = new List<Button>();
        }

        // Cleared rather than replaced, so both lists are rebuilt from position 0 and stay aligned
        // with heroList.
        this.items.Clear();
        this.herobtns.Clear();

        GameObject first = grid.transform.GetChild(0).gameObject;

        // Child 0 may have been hidden by an earlier call with an empty list, and clones copy its
        // active state.
        first.gameObject.SetActive(true);

        int count = grid.transform.childCount;

        int len = this.heroList.Count;

        for (int i = 0; i < len; i++)
        {
            Transform node = null;
            if (i >= count)
            {
                // A clone copies the template's current visuals. RefreshItemsData overwrites them
                // afterwards.
                node = GameObject.Instantiate(first, grid.transform).transform;
            }
            else
            {
                node = grid.transform.GetChild(i);
            }

            Button btn = (herobtns == null || i >= herobtns.Count) ? node.Find("content/hero").GetComponent<Button>() : herobtns[i];

            // Removing before adding keeps repeated Shows from stacking several
            // onClickBtnChooseHero calls on one button.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(onClickBtnChooseHero);

            this.items.Add(node as RectTransform);
            this.herobtns.Add(btn);
        }

        //隐藏多余的
        for (int i = grid.transform.childCount - 1; i >= len; i--)
        {
            // Runs from the last child down to len. An empty heroList hides child 0 too.
            grid.transform.GetChild(i).gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// With an index, refreshes only that hero cell; with null, refreshes every cached cell. Either
    /// way it ends by rebuilding the rewards and condition text.
    /// </summary>
    private void RefreshItemsData(int? index = null)
    {
        Action<int> handle = (_index) =>
        {
            // _index is a position in heroList, which equals the cell's position in items and
            // herobtns.
            HeroInfo hero = DataHero.GetHero(this.heroList[_index]);

            Sprite head = GameRes.GetHead("big_" + hero.id);
            string name = hero.name;

            Button heroBtn = herobtns[_index];
            heroBtn.image.sprite = head;

            items[_index].Find("content/txt_name").GetComponent<Text>().text = name;
            // The three marks follow choosedHero, DataCompanyMission.herosInMission and
            // hero.IsOwn, so a single-cell refresh is enough after a selection change.
            items[_index].Find("content/select_mark").gameObject.SetActive(choosedHero.Contains(hero.id));
            items[_index].Find("content/busy_mark").gameObject.SetActive(DataCompanyMission.herosInMission.ContainsKey(hero.id));
            items[_index].Find("content/unsigned_mark").gameObject.SetActive(!hero.IsOwn);
        };

        if (index.HasValue)
        {
            handle.Invoke(index.Value);
        }
        else
        {
            for (int i = 0, len = this.items.Count; i < len; i++)
            {
                handle.Invoke(i);
            }
        }
        RefreshRewardsItem();
    }

    /// <summary>
    /// Empties the selection and hides every head slot. AppendHeroItem later reuses the hidden
    /// slots in order.
    /// </summary>
    private void RefreshChoosedHeroItems()
    {
        if (this.choosedHero == null)
        {
            this.choosedHero = new List<int>();
        }

        this.choosedHero.Clear();

        for (int i = 0, count = grid_heads.transform.childCount; i < count; i++)
        {
            grid_heads.transform.GetChild(i).gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// Adds a hero to the selection and shows its head in the slot at its new position. Nothing is
    /// added once maxTakeHeroNum is reached; a message is shown instead.
    /// </summary>
    private void AppendHeroItem(int heroId)
    {
        if (choosedHero.Count >= DataCompanyMission.maxTakeHeroNum)
        {
            ViewMsg.Open("最多只能派遣" + DataCompanyMission.maxTakeHeroNum + "名艺人", "提示", null, 36, TextAnchor.MiddleCenter);
            return;
        }

        choosedHero.Add(heroId);

        int count = grid_heads.transform.childCount;
        Transform node = null;
        // Clones child 0 only when the selection has grown past the number of existing slots.
        if (choosedHero.Count > count)
        {
            GameObject first = grid_heads.transform.GetChild(0).gameObject;
            node = GameObject.Instantiate(first, grid_heads.transform).transform;
        }
        else
        {
            // The slot for the k-th pick is child k−1. For example, the third pick uses child 2.
            node = grid_heads.transform.GetChild(choosedHero.Count - 1);
        }

        Button headBtn = node.Find("btn_head").GetComponent<Button>();
        headBtn.image.sprite = GameRes.GetHead("head_" + heroId);
        node.gameObject.SetActive(true);

        headBtn.onClick.RemoveAllListeners();
        // Listeners are replaced so a reused slot triggers onClickBtnRemoveHero only once.
        headBtn.onClick.AddListener(onClickBtnRemoveHero);

    }

    /// <summary>
    /// Hides the head slot at index and removes the hero at the same position in choosedHero.
    /// onClickBtnRemoveHero relies on slot order and list order matching.
    /// </summary>
    private void RemoveHeroItem(int index)
    {
        Transform node = grid_heads.transform.GetChild(index);

        //移到末尾并隐藏
        node.SetSiblingIndex(grid.transform.childCount - 1);

        node.gameObject.SetActive(false);

        choosedHero.RemoveAt(index);
    }

    /// <summary>
    /// Back closes this view; it is also the completion callback passed to StartCompanyMission.
    /// </summary>
    private void onClickBtnBack()
    {
        Back();
    }
    /// <summary>
    /// Checks run in order and only the first failure is shown: an unsigned or busy artist, too few
    /// artists, the concurrent-mission cap, then the coupon balance against CouponCount.
    /// </summary>
    private void onClickBtnStart()
    {
        if (choosedHero.FindIndex(c => !DataHero.GetHero(c).IsOwn || DataCompanyMission.herosInMission.ContainsKey(c)) >= 0)
        {
            ViewMsg.Open("存在未签约或已经在执行其他任务的艺人", "提示", null, 36, TextAnchor.MiddleCenter);
        }
        else if (choosedHero.Count < DataCompanyMission.curMission.companyMissionInfo.minArtistNum)
        {
            ViewCurrencyTips.Open(ViewCurrencyTips.TipType.companyMission_condition, "至少需要" + DataCompanyMission.curMission.companyMissionInfo.minArtistNum + "名艺人参与", "签约明星");
        }
        else if (DataCompany.meanwhileTaskNum <= ViewCompany_Stroke.inMisssionNum)
        {
            ViewMsg.Open("已经到达当前公司等级能够同时进行的任务上限", "提示", null, 36, TextAnchor.MiddleCenter);
        }
        else if (DataProp.getCouponCount() < CouponCount)
        {
            ViewMsg.Open("挑战券不足", "提示", null, 36, TextAnchor.MiddleCenter);
        }
        else
        {
            // The selection is passed as an array in pick order.
            DataCompanyMission.StartCompanyMission(DataCompanyMission.curMission.companyMissionInfo.missionId, choosedHero.ToArray(), onClickBtnBack);
        }
    }

    /// <summary>
    /// Toggles a hero in or out of the selection. A hero that is unsigned or already on a mission
    /// opens the gift view instead.
    /// </summary>
    private void onClickBtnChooseHero()
    {
        // The clicked button is found as the EventSystem's current selection, then its position in
        // herobtns is taken.
        int index = herobtns.FindIndex(c => c.transform == UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform);
        // herobtns and heroList share positions, so the button's index gives the hero id.
        int heroId = heroList[index];
        HeroInfo hero = DataHero.GetHero(heroId);

        //此艺人未加入任务中&&已签约
        bool isSelectable = hero.IsOwn && (!DataCompanyMission.herosInMission.ContainsKey(hero.id));
        if (isSelectable)
        {
            //已选择，取消选择此艺人（从choosedHero中移除）;否则，添加选择此艺人（在choosedHero中添加）
            int index2 = choosedHero.FindIndex(c => c == heroId);

            // A hero already selected is removed; otherwise it is appended.
            if (index2 >= 0)
            {
                RemoveHeroItem(index2);
            }
            else
            {
                AppendHeroItem(heroId);
            }

            // Only this hero's cell is refreshed, followed by the rewards and condition.
            RefreshItemsData(index);
        }
        else
        {
            // Once the gift view reports back, hero data is reloaded after DelayRun's delay of 1.
            // Show then runs again, which also clears the current selection.
            ViewGift.OpenWithHeroID(heroId, () =>
            {
                CoroutineRunner.DelayRun(() =>
                {
                    DataHero.InitHerosInfo(() =>
                    {
                        this.Show();
                    });
                }, 1);
            });
        }
    }

    /// <summary>
    /// Deselects the hero whose head was clicked and refreshes that hero's cell in the grid.
    /// </summary>
    private void onClickBtnRemoveHero()
    {
        // The clicked button's parent is its head slot, and the slot's sibling index is the hero's
        // position in choosedHero.
        int index = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.GetSiblingIndex();
        // Looked up before RemoveHeroItem, because that call removes the entry being read here.
        int index2 = heroList.FindIndex(c => c == choosedHero[index]);

        RemoveHeroItem(index);
        RefreshItemsData(index2);
    }
}
