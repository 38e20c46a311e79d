/*
 * Drives a results screen. Init wires the buttons and builds the rank tabs and the score-threshold
 * rows once. Open(score) then animates the score counter, selects the first rank tab and marks the
 * thresholds reached. Show places the buttons and starts a clone of the current hero model after
 * 0.3 s, and Hide stops coroutines, destroys the clone and kills tweens. Rank data arrives
 * asynchronously from DataRank and is laid into a pooled grid, while ShowReward swaps the
 * encouragement panel for a reward grid. The three grids share one pattern: reuse existing
 * children, clone child 0 for extra rows and hide surplus children.
 */
using System.Collections;
using System.Collections.Generic;
using com.melretra.jxtz.protobuf;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ViewResultClassic : View
{
    /// <summary>
    /// Shown by img_tip_strong_reward once ShowReward has rewards to display; sp_strong is the
    /// default that Open sets.
    /// </summary>
    public Sprite sp_award;
    public Sprite sp_strong;

    private Button btn_restart;
    private Button btn_quit;
    private Text txt_score;
    private Text txt_myrank;
    private GameObject breakMark;
    private Transform trans_stronger;
    private Transform trans_reward;
    private Transform trans_rank;
    private Transform trans_breaks;
    private Transform tab_rank;
    private Transform tab_break;
    private Image img_tip_strong_reward;
    private List<Button> rankTabs;
    private ScrollRect scroll_rank;
    private ScrollRect scroll_breaks;
    private GridLayoutGroup grid_rewards;
    private GridLayoutGroup grid_rank;
    private GridLayoutGroup grid_break;
    /// <summary>
    /// Tweens started by Open; Hide kills them and empties the list through ClearTween.
    /// </summary>
    private List<Tween> tweens;
    /// <summary>
    /// Cached rows of grid_rank, kept in step with the grid's children by RefreshRankList.
    /// </summary>
    private List<Transform> rankItems;
    private List<Transform> breakItems;
    private Camera guiCam;
    /// <summary>
    /// Labels for the rank tabs: city, province and a fixed last entry. The same index picks the
    /// DataRank.locationType passed to GetRankList.
    /// </summary>
    private string[] location;
    /// <summary>
    /// Index of the selected rank tab; it starts at 0, which CheckRankTab relies on for its first
    /// call.
    /// </summary>
    private int curRanktabIndex;
    /// <summary>
    /// Index of the last threshold row reached, computed by RefreshBreakInfos and used by
    /// LocationBreakInfos to scroll to it.
    /// </summary>
    private int breakIndex;

    private int myScore;
    /// <summary>
    /// Hero model clone created by ShowCurHero and destroyed by ResetCurHero.
    /// </summary>
    private GameObject model_clone;

    public override void Init()
    {
        tweens = new List<Tween>();
        rankItems = new List<Transform>();
        guiCam = GameObject.Find("ViewRoot/GUI Camera").GetComponent<Camera>();
        txt_score = content.Find("txt_score").GetComponent<Text>();
        img_tip_strong_reward = content.Find("award_strongTip").GetComponent<Image>();
        breakMark = content.Find("mark_break").gameObject;

        btn_quit = content.Find("bottom/btn_quit").GetComponent<Button>();
        btn_restart = content.Find("bottom/btn_restart").GetComponent<Button>();
        btn_restart.onClick.AddListener(ClickRestart);
        btn_quit.onClick.AddListener(ClickQuit);

        trans_stronger = content.Find("strongers");
        trans_reward = content.Find("rewards");

        trans_stronger.transform.Find("btn_upgradeHero").GetComponent<Button>().onClick.AddListener(ClickUpgradeHero);
        trans_stronger.transform.Find("btn_sign").GetComponent<Button>().onClick.AddListener(ClickSignHero);
        trans_stronger.transform.Find("btn_prop").GetComponent<Button>().onClick.AddListener(ClickBuyProp);
        trans_stronger.transform.Find("btn_comp").GetComponent<Button>().onClick.AddListener(ClickComp);

        tab_rank = content.Find("tabs/tab1");
        tab_rank.Find("check").GetComponent<Button>().onClick.AddListener(onClickTab_rank);
        tab_break = content.Find("tabs/tab2");
        tab_break.Find("check").GetComponent<Button>().onClick.AddListener(onClickTab_break);
        trans_rank = content.Find("rank");
        trans_breaks = content.Find("breaks");
        txt_myrank = trans_rank.Find("txt_myRank").GetComponent<Text>();
        // InitRankTas needs trans_rank and InitBreakRewards needs grid_break, so both run only
        // after those lookups.
        InitRankTas();

        scroll_breaks = trans_breaks.Find("Scroll View").GetComponent<ScrollRect>();
        grid_break = scroll_breaks.content.GetComponent<GridLayoutGroup>();
        scroll_rank = trans_rank.Find("Scroll View").GetComponent<ScrollRect>();
        grid_rank = scroll_rank.content.GetComponent<GridLayoutGroup>();
        grid_rewards = trans_reward.GetComponent<GridLayoutGroup>();
        InitBreakRewards();
    }

    /// <summary>
    /// Reads Player.City and Player.Province once at Init, so the labels keep those values. Each
    /// child of rank/tabs gets its unselected 'check' button wired to onClickRankTab; indexing
    /// location[i] requires at most three tab children. Every tab starts unselected until Open
    /// calls CheckRankTab(0).
    /// </summary>
    private void InitRankTas()
    {
        location = new string[] { Player.City, Player.Province, "全国" };
        rankTabs = new List<Button>();
        Transform trans_tabs = trans_rank.Find("tabs");
        for (int i = 0, max = trans_tabs.childCount; i < max; i++)
        {
            Transform tab = trans_tabs.GetChild(i);
            Transform free = tab.Find("check");
            Transform sel = tab.Find("checked");
            free.GetComponent<Button>().onClick.AddListener(onClickRankTab);
            free.gameObject.SetActive(true);
            sel.gameObject.SetActive(false);
            free.Find("txt_location").GetComponent<Text>().text = location[i];
            sel.Find("txt_location").GetComponent<Text>().text = location[i];
            // rankTabs holds the 'check' buttons in sibling order, matching the index that
            // onClickRankTab derives.
            rankTabs.Add(free.GetComponent<Button>());
        }
    }

    /// <summary>
    /// Builds one row per DataClassic.rewardInfos entry. Each row shows the threshold score and
    /// only the gold, diamond or SCORE amounts among its rewards; other prop ids stay hidden. Rows
    /// start with bg_mark hidden, and RefreshBreakInfos later turns it on.
    /// </summary>
    private void InitBreakRewards()
    {
        breakItems = new List<Transform>();
        // Child 0 must exist; it is both the first row and the template cloned for extra rows.
        GameObject protoItem = grid_break.transform.GetChild(0).gameObject;
        for (int i = 0, max = DataClassic.rewardInfos.Count; i < max; i++)
        {
            Transform item = null;
            if (i >= grid_break.transform.childCount)
            {
                item = Instantiate(protoItem, grid_break.transform).transform;
            }
            else
            {
                item = grid_break.transform.GetChild(i);
            }

            DataClassic.ClassicRewardInfo info = DataClassic.rewardInfos[i];
            item.Find("txt_score").GetComponent<Text>().text = string.Format("突破:{0}分", info.score);
            // All three amount labels are hidden first, so a reused row shows only the amounts its
            // own rewards set.
            item.Find("txt_reward/text_gold").gameObject.SetActive(false);
            item.Find("txt_reward/text_diamond").gameObject.SetActive(false);
            item.Find("txt_reward/text_zhimingdu").gameObject.SetActive(false);
            for (int j = 0; j < info.rewards.Length; j++)
            {
                Prop reward = info.rewards[j];
                if (reward.id == PropId.GOLD)
                {
                    item.Find("txt_reward/text_gold").GetComponent<Text>().text = string.Empty + reward.num;
                    item.Find("txt_reward/text_gold").gameObject.SetActive(true);
                }
                else if (reward.id == PropId.DIAMOND)
                {
                    item.Find("txt_reward/text_diamond").GetComponent<Text>().text = string.Empty + reward.num;
                    item.Find("txt_reward/text_diamond").gameObject.SetActive(true);
                }
                else if(reward.id == PropId.SCORE)
                {
                    item.Find("txt_reward/text_zhimingdu").GetComponent<Text>().text = string.Empty + reward.num;
                    item.Find("txt_reward/text_zhimingdu").gameObject.SetActive(true);
                }
            }
            item.Find("txt_reward").GetComponent<Text>().text = "奖励:";

            item.Find("bg_mark").gameObject.SetActive(false);

            item.gameObject.SetActive(true);
            breakItems.Add(item);
        }
        // Walks from the last child down to the entry count, hiding surplus rows; e.g. 7 children
        // and 5 entries hides children 6 and 5.
        for (int i = grid_break.transform.childCount - 1, endI = DataClassic.rewardInfos.Count; i >= endI; i--)
        {
            grid_break.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public override void Show()
    {
        base.Show();

        // While ViewGuide.CheckGuideLevel(1) holds, only quit is shown, placed at x 350; otherwise
        // quit sits at x 204 and restart is shown too.
        if (ViewGuide.CheckGuideLevel(1))
        {
            btn_quit.gameObject.SetActive(true);
            btn_quit.GetComponent<RectTransform>().anchoredPosition = new Vector3(350, -8);
            btn_restart.gameObject.SetActive(false);
        }
        else
        {
            btn_quit.gameObject.SetActive(true);
            btn_quit.GetComponent<RectTransform>().anchoredPosition = new Vector3(204, -8);
            btn_restart.gameObject.SetActive(true);
        }

        // The hero clone appears after a 0.3 s delay; Hide undoes it through ResetCurHero.
        CoroutineRunner.DelayRun(ShowCurHero, 0.3f);
        AndroidInterface.Instance.adBannerRemove();

        if (BlackPackageManage.BlackGiftShow("ProbabilityClassicLevel"))
        {
            ViewGift.Open(ViewGift.GiftType.Pass);
        }
    }

    public override void Hide()
    {
        // Stops the PlayPos loop before ResetCurHero destroys the clone it animates.
        StopAllCoroutines();
        base.Hide();
        ResetCurHero();
        ClearTween();
    }

    /// <summary>
    /// Kills each live tween so its setter stops writing to txt_score, then empties the list.
    /// </summary>
    private void ClearTween()
    {
        if (tweens != null)
        {
            for (int i = 0, max = tweens.Count; i < max; i++)
            {
                if (tweens[i] != null)
                {
                    tweens[i].Kill();
                }
                tweens[i] = null;
            }
        }
        tweens.Clear();
    }

    /// <summary>
    /// Uses tweens and the panel references, so Init must have run first.
    /// </summary>
    public void Open(int score)
    {
        myScore = score;

        // The count-up duration depends on the score. Under 200000 it is 2 s; from 200000 to
        // 499999 it is score/100000, so 300000 gives 3 s; 500000 or more gives 5 s.
        int temp_score = 0;
        float duration = 1f;
        if (myScore < 200000)
        {
            duration = 2f;
        }
        else if (myScore < 500000)
        {
            duration = (float)myScore / 100000;
        }
        else
        {
            duration = 5f;
        }

        // Counts temp_score from 0 up to myScore after a 0.5 s delay, writing each step to
        // txt_score; the tween is stored so Hide can kill it.
        tweens.Add(DOTween.To(() => temp_score,
                              (int x) =>
                              {
                                  temp_score = x;
                                  txt_score.text = temp_score.ToString();
                              },
                              myScore, duration)
                  .SetDelay(0.5f)
                  );

        // Resets the panels to the encouragement state; ShowReward may switch them afterwards.
        img_tip_strong_reward.sprite = sp_strong;
        breakMark.SetActive(false);

        trans_stronger.gameObject.SetActive(true);
        trans_reward.gameObject.SetActive(false);
        // Forces the rank panel visible, then reloads the list for tab 0.
        onClickTab_rank();
        CheckRankTab(0);

        // Marks thresholds against the higher of this score and DataClassic.scoreStatus.score when
        // that status exists; e.g. score 3000 with a stored 8000 marks rows up to 8000.
        if (DataClassic.scoreStatus != null && score < DataClassic.scoreStatus.score)
        {
            RefreshBreakInfos(DataClassic.scoreStatus.score);
        }
        else
        {
            RefreshBreakInfos(score);
        }

        CoroutineRunner.DelayRun(() =>
                                 {
                                     AndroidInterface.Instance.adIntervalShow();
                                 }, 0.5f);
    }

    #region

    private void ShowCurHero()
    {
        // Mask 33 adds layer 0 to layer 5, so the GUI camera also draws layer-0 objects while the
        // clone is shown; ResetCurHero sets it back to layer 5 only.
        guiCam.cullingMask = 1 << 0 | 1 << 5;
        GameObject heroPrefab = HeroAgent.curHero.transform.Find("model").gameObject;
        // Clones the current hero's 'model' child under content, removes its RoleAni component and
        // scales it up 120 times.
        model_clone = Instantiate(heroPrefab, content);
        Destroy(model_clone.GetComponent<RoleAni>());
        model_clone.transform.localScale = Vector3.one * 120;
        PlayRunToPos(model_clone.GetComponent<Animator>(), HeroAgent.HERO_IDS[HeroAgent.curID]);
    }

    /// <summary>
    /// Turns the model 180 degrees, starts it at local x -485 and slides it to x -160 in 0.3 s on
    /// unscaled time while the entrance state plays. Any coroutine running on this view is stopped
    /// first, so only one PlayPos sequence drives the animator.
    /// </summary>
    public void PlayRunToPos(Animator animator, int id)
    {
        animator.transform.rotation = Quaternion.Euler(0, -180, 0);
        animator.transform.localPosition = new Vector3(-485, 315, -320);
        animator.Play(id + "_idle");
        animator.Play(id + "_entrance_R");
        animator.transform.DOLocalMoveX(-160, 0.3f).SetUpdate(true);
        animator.gameObject.SetActive(true);

        StopAllCoroutines();
        StartCoroutine(PlayPos(animator, id));
    }

    /// <summary>
    /// Timed performance loop. After 1 s it sets the 'idle' parameter to the hero id, plays
    /// perform1 5 s later and perform2 9 s after that; hero Consts.HEROID_WANGPAILITTLESHEEP waits
    /// 5 s more before each. After that, every 13 s it plays perform1 or perform2 at random,
    /// because integer Random.Range excludes 3. The waits use scaled time and repeat until Hide
    /// stops coroutines.
    /// </summary>
    IEnumerator PlayPos(Animator animator, int id)
    {
        yield return new WaitForSeconds(1f);
        animator.SetInteger("idle", id);
        yield return new WaitForSeconds(5f);
        if(id == Consts.HEROID_WANGPAILITTLESHEEP)
        {
            yield return new WaitForSeconds(5f);
        }
        animator.Play(id + "_perform1");
        if(id == Consts.HEROID_WANGPAILITTLESHEEP)
        {
            yield return new WaitForSeconds(5f);
        }
        yield return new WaitForSeconds(9f);
        animator.Play(id + "_perform2");
        while (true)
        {
            yield return new WaitForSeconds(13f);
            animator.Play(id + "_perform" + Random.Range(1, 3));
        }
    }

    /// <summary>
    /// Restores the camera mask to layer 5 and destroys the clone only if one exists.
    /// </summary>
    private void ResetCurHero()
    {
        guiCam.cullingMask = 1 << 5;
        if (model_clone != null)
        {
            Destroy(model_clone);
        }
    }

    #endregion

    /// <summary>
    /// An empty list returns early and leaves the encouragement panel from Open in place. Otherwise
    /// it fills grid_rewards with an icon and count per entry, reusing and cloning rows like
    /// InitBreakRewards. It then swaps to the reward panel and shows breakMark.
    /// </summary>
    public void ShowReward(List<PropCount> propCounts)
    {
        if (propCounts.Count <= 0)
        {
            return;
        }

        GameObject protoItem = grid_rewards.transform.GetChild(0).gameObject;
        for (int i = 0, max = propCounts.Count; i < max; i++)
        {
            Transform item = null;
            if (i >= grid_rewards.transform.childCount)
            {
                item = Instantiate(protoItem, grid_rewards.transform).transform;
            }
            else
            {
                item = grid_rewards.transform.GetChild(i);
            }

            item.Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(propCounts[i].propId);
            item.Find("txt_num").GetComponent<Text>().text = "x" + propCounts[i].count;

            item.gameObject.SetActive(true);
        }
        for (int i = grid_rewards.transform.childCount - 1, endI = propCounts.Count; i >= endI; i--)
        {
            grid_rewards.transform.GetChild(i).gameObject.SetActive(false);
        }

        img_tip_strong_reward.sprite = sp_award;
        trans_reward.gameObject.SetActive(true);
        trans_stronger.gameObject.SetActive(false);
        breakMark.SetActive(true);
    }

    public void ShowNoNetTip()
    {

    }

    /// <summary>
    /// Marks rows in order until the first threshold above score, so it expects rewardInfos in
    /// ascending score order. breakIndex becomes the last row reached, floored at 0. With
    /// thresholds 1000, 5000 and 10000, score 6000 marks rows 0 and 1 and sets breakIndex to 1,
    /// while score 500 marks none and gives 0.
    /// </summary>
    private void RefreshBreakInfos(int score)
    {
        int i = 0;
        int imax = DataClassic.rewardInfos.Count;

        for (i = 0; i < imax; i++)
        {
            Transform item = breakItems[i];
            DataClassic.ClassicRewardInfo info = DataClassic.rewardInfos[i];

            if (info.score > score)
            {
                break;
            }

            item.Find("bg_mark").gameObject.SetActive(true);
        }
        breakIndex = i - 1 < 0 ? 0 : i - 1;
    }

    #region rank

    /// <summary>
    /// Restores the old tab before selecting the new one, so when both share an index, as on Open's
    /// first call, the tab still ends up selected. Selecting hides the tab's 'check' button and
    /// shows its sibling 'checked'. The list then loads asynchronously for that index's location
    /// type and label; the callback scrolls to the top and refreshes the rows.
    /// </summary>
    private void CheckRankTab(int index)
    {
        int old = curRanktabIndex;
        rankTabs[old].enabled = true;
        rankTabs[old].gameObject.SetActive(true);
        rankTabs[old].transform.parent.Find("checked").gameObject.SetActive(false);

        rankTabs[index].enabled = false;
        rankTabs[index].gameObject.SetActive(false);
        rankTabs[index].transform.parent.Find("checked").gameObject.SetActive(true);
        curRanktabIndex = index;

        DataRank.GetRankList("INFINITY_SCORE",
                             DataRank.locationType[curRanktabIndex],
                             location[curRanktabIndex],
                             () =>
        {
            ResetScroll(scroll_rank, grid_rank);
            RefreshRankList();
        });
    }

    /// <summary>
    /// Lays DataRank.rankItems into grid_rank in three cases. Rows beyond the existing children are
    /// cloned from child 0; rows present in the grid but not yet cached are added to rankItems; the
    /// rest reuse cached rows.
    /// </summary>
    private void RefreshRankList()
    {
        if (rankItems == null)
        {
            rankItems = new List<Transform>();
        }
        GameObject protoItem = grid_rank.transform.GetChild(0).gameObject;
        for (int i = 0, max = DataRank.rankItems.Count; i < max; i++)
        {
            Transform item = null;
            if (i >= grid_rank.transform.childCount)
            {
                item = Instantiate(protoItem, grid_rank.transform).transform;
                rankItems.Add(item);
            }
            else if (i >= rankItems.Count)
            {
                item = grid_rank.transform.GetChild(i);
                rankItems.Add(item);
            }
            else
            {
                item = rankItems[i];
            }

            RankItem info = DataRank.rankItems[i];
            item.Find("txt_name").GetComponent<Text>().text = info.companyName.ToString();
            item.Find("txt_score").GetComponent<Text>().text = info.rankValue.ToString();


            // The first three ranks show the matching medal icon under 'rank'; lower ranks show
            // their 1-based position as text, so index 4 shows 5.
            if (i < 3)
            {
                for (int j = 0; j < 3; j++)
                {
                    item.Find("rank/icon_rank_" + (j + 1)).gameObject.SetActive(j == i);
                }
                item.Find("txt_rank").gameObject.SetActive(false);
                item.Find("rank").gameObject.SetActive(true);
            }
            else
            {
                Text txt_rank = item.Find("txt_rank").GetComponent<Text>();
                txt_rank.text = (i + 1).ToString();
                txt_rank.gameObject.SetActive(true);
                item.Find("rank").gameObject.SetActive(false);
            }

            item.gameObject.SetActive(true);
        }
        // Descending order hides surplus rows and lets RemoveAt trim rankItems without shifting
        // the indices still to visit.
        for (int i = grid_rank.transform.childCount - 1, endI = DataRank.rankItems.Count; i >= endI; i--)
        {
            grid_rank.transform.GetChild(i).gameObject.SetActive(false);
            if (i < rankItems.Count)
            {
                rankItems.RemoveAt(i);
            }
        }

        // If the player is in the list, the rank is their 1-based position. Otherwise a
        // placeholder shows until GetUserBestRank returns; then it shows DataRank.maxRankNum with
        // a plus sign and today's best value.
        int selfIndex = DataRank.rankItems.FindIndex(c => c.userId == Player.UserID);
        if (selfIndex >= 0)
        {
            RankItem info = DataRank.rankItems[selfIndex];

            txt_myrank.text = string.Format("我的排名 {0}   我的得分 {1}", selfIndex + 1, info.rankValue);
        }
        else
        {
            txt_myrank.text = "正在计算排名...请稍候...";
            DataRank.GetUserBestRank("INFINITY_SCORE", () =>
            {
                txt_myrank.text = string.Format("我的排名 {0}   我的得分 {1}", DataRank.maxRankNum + "+", DataRank.userBestRankInfo.todayRank.rankValue);
            });
        }
    }

    /// <summary>
    /// Stops inertia and puts the grid content back at its top anchor position.
    /// </summary>
    private void ResetScroll(ScrollRect scroll, GridLayoutGroup grid)
    {
        scroll.StopMovement();
        (grid.transform as RectTransform).anchoredPosition = Vector2.zero;
    }
    #endregion

    /// <summary>
    /// Ends the current game and pops straight to ViewStation; ClickQuit and Back do the same but
    /// go to ViewHome.
    /// </summary>
    private void ClickRestart()
    {
        Game.curController.GameQuit();
        ViewManage.DirectPop("ViewStation");
    }

    private void ClickSignHero()
    {
        ViewManage.Show("ViewCompany_Artist");
    }

    private void ClickUpgradeHero()
    {
        ViewCompany_Artist.OpenWithHeroId(HeroAgent.HERO_IDS[HeroAgent.curID]);
    }

    private void ClickBuyProp()
    {
        ViewShop.JumpTargetTabAndProp(ShopItem.Tab.PROP, 100);
    }

    private void ClickComp()
    {
        ViewManage.Show("ViewCompany_Administration");
    }

    private void ClickQuit()
    {
        Game.curController.GameQuit();
        ViewManage.DirectPop("ViewHome");
    }

    private void ClickScoreAdd()
    {
        ViewCurrencyTips.Open(ViewCurrencyTips.TipType.beStronger);
    }

    /// <summary>
    /// Shows the rank panel and flips the tab graphics; the breaks panel is hidden, not cleared.
    /// </summary>
    private void onClickTab_rank()
    {
        trans_rank.gameObject.SetActive(true);
        trans_breaks.gameObject.SetActive(false);

        tab_rank.Find("check").gameObject.SetActive(false);
        tab_rank.Find("checked").gameObject.SetActive(true);
        tab_break.Find("check").gameObject.SetActive(true);
        tab_break.Find("checked").gameObject.SetActive(false);
        scroll_rank.StopMovement();
    }

    private void onClickTab_break()
    {
        trans_rank.gameObject.SetActive(false);
        trans_breaks.gameObject.SetActive(true);

        tab_rank.Find("check").gameObject.SetActive(true);
        tab_rank.Find("checked").gameObject.SetActive(false);
        tab_break.Find("check").gameObject.SetActive(false);
        tab_break.Find("checked").gameObject.SetActive(true);

        // Calls LocationBreakInfos by name 0.02 s later, so the scroll position is set after the
        // breaks panel has been activated rather than within this call.
        Invoke("LocationBreakInfos", 0.02f);
    }

    /// <summary>
    /// Scrolls the breaks list so row breakIndex sits at the top. Content y is the row's negated y,
    /// capped at content height minus view height; e.g. row y -600, content 1000 and view 500 give
    /// 500.
    /// </summary>
    private void LocationBreakInfos()
    {
        RectTransform content = grid_break.transform as RectTransform;
        RectTransform view = scroll_breaks.transform as RectTransform;

        Vector2 pos = content.anchoredPosition;
        pos.y = -(grid_break.transform.GetChild(breakIndex) as RectTransform).anchoredPosition.y;
        if (pos.y > content.sizeDelta.y - view.sizeDelta.y)
        {
            pos.y = content.sizeDelta.y - view.sizeDelta.y;
        }

        (grid_break.transform as RectTransform).anchoredPosition = pos;
        scroll_breaks.StopMovement();
    }

    private void onClickRankTab()
    {
        // The clicked button is the selected object; its parent's sibling index is the tab index,
        // matching the order of rankTabs.
        int index = EventSystem.current.currentSelectedGameObject.transform.parent.GetSiblingIndex();
        CheckRankTab(index);
    }

    public override void Back()
    {
        Game.curController.GameQuit();
        ViewManage.DirectPop("ViewHome");
    }
}
