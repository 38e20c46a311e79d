/*
 * Shows a horizontally scrolling set of activity pages built from the list fetched by
 * DataActiveFallBack. Init finds one template page per activity type in the scene and seeds a
 * per-type pool with it. Each Show runs EnterView, which returns the previous visit's pages to
 * their pools, fetches the activity list, takes one page per activity (cloning the template when
 * the pool is empty), marks completion, sorts, lays the pages out and sends each its data.
 * selectedIndex points into the sorted activities list and is shared by the arrow buttons, the
 * CenterOnChild callback and Refresh. StashSelectedPage keeps the current activity id so the next
 * EnterView can reopen on it.
 */
using com.melretra.jxtz.protobuf;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ViewFallBack : View
{
    /// <summary>
    /// Serializable so the lists can be filled in the inspector; it pairs an id with a sprite for
    /// GetPropSpriteById and GetShopSpriteById.
    /// </summary>
    [Serializable]
    public class IconInfo
    {
        public int id;
        public Sprite icon;
    }

    /// <summary>
    /// A page transform with its activity type, which is its pool key, and a completion flag that
    /// CheckActivitiesIsCompleted writes and SortActivities reads.
    /// </summary>
    private class ActivityPage
    {
        public int pageType;
        public Transform page;
        public bool isCompleted;
    }

    public List<IconInfo> propIconInfoList;
    public List<IconInfo> shopIconInfoList;

    /// <summary>
    /// Set by Init, so GetInstance returns null until some instance has been initialised.
    /// </summary>
    private static ViewFallBack instance;
    private Tween tw_arrow_left;
    private Tween tw_arrow_right;

    /// <summary>
    /// Horizontal spacing between pages and the width each page adds to the scroll content; with
    /// three activities the content is 2280 wide and the pages sit at x 0, 760 and 1520.
    /// </summary>
    public float itemInterval = 760f;
    /// <summary>
    /// Holds the fetched activities in display order once SortActivities has run.
    /// </summary>
    private List<ActivityInfo> activities = new List<ActivityInfo>();
    /// <summary>
    /// Template page per activity type, looked up by fixed child paths; PopFreePage clones these
    /// when a type's pool is empty.
    /// </summary>
    private Dictionary<int, ActivityPage> activityPages = new Dictionary<int, ActivityPage>();
    /// <summary>
    /// Idle pages per activity type. Each pool starts out holding its template, so the first
    /// activity of a type reuses the scene object itself.
    /// </summary>
    private Dictionary<int, List<ActivityPage>> acvitityPagePool = new Dictionary<int, List<ActivityPage>>();
    /// <summary>
    /// Keyed by activity id, not type, so two activities of the same type each get their own page.
    /// </summary>
    private Dictionary<int, ActivityPage> currentActivityPages = new Dictionary<int, ActivityPage>();

    private int selectedIndex;
    /// <summary>
    /// -1 means no page is stashed.
    /// </summary>
    private int stashPageId = -1;

    private GameObject arrowLeftButton;
    private GameObject arrowRightButton;
    private ScrollRect scrollRect;
    private RectTransform scrollContent;

    public static ViewFallBack GetInstance()
    {
        return instance;
    }

    public override void Init()
    {
        instance = this;
        // Children are found by fixed path names; if one is missing, Find returns null and the
        // following member access throws.
        arrowLeftButton = content.transform.Find("arrow_left").gameObject;
        arrowLeftButton.GetComponent<Button>().onClick.AddListener(OnClickBtnLeft);
        arrowRightButton = content.transform.Find("arrow_right").gameObject;
        arrowRightButton.GetComponent<Button>().onClick.AddListener(OnClickBtnRight);

        scrollRect = content.transform.Find("scrollview").GetComponent<ScrollRect>();
        // When the scroll view settles on a child, CenterOnChildCallback maps that child back to
        // selectedIndex.
        scrollRect.GetComponent<CenterOnChild>().onCenterChange += CenterOnChildCallback;
        scrollContent = content.transform.Find("scrollview/content").GetComponent<RectTransform>();

        // pages
        activityPages.Add(9, new ActivityPage { page = content.transform.Find("scrollview/content/charge"), isCompleted = false, pageType = 9 });
        activityPages.Add(7, new ActivityPage { page = content.transform.Find("scrollview/content/pass"), isCompleted = false, pageType = 7 });
        activityPages.Add(11, new ActivityPage { page = content.transform.Find("scrollview/content/draw"), isCompleted = false, pageType = 11 });
        activityPages.Add(10, new ActivityPage { page = content.transform.Find("scrollview/content/sign"), isCompleted = false, pageType = 10 });
        activityPages.Add(6, new ActivityPage { page = content.transform.Find("scrollview/content/upgrade"), isCompleted = false, pageType = 6 });
        activityPages.Add(12, new ActivityPage { page = content.transform.Find("scrollview/content/prestore"), isCompleted = false, pageType = 12 });

        // Template pages enter the pools here, so later pops hand out the scene objects before any
        // clone is made.
        acvitityPagePool.Add(9, new List<ActivityPage> { activityPages[9] });
        acvitityPagePool.Add(7, new List<ActivityPage> { activityPages[7] });
        acvitityPagePool.Add(11, new List<ActivityPage> { activityPages[11] });
        acvitityPagePool.Add(10, new List<ActivityPage> { activityPages[10] });
        acvitityPagePool.Add(6, new List<ActivityPage> { activityPages[6] });
        acvitityPagePool.Add(12, new List<ActivityPage> { activityPages[12] });

        foreach (var page in activityPages)
        {
            // Only the templates are wired here; clones get their exit listener in PopFreePage.
            page.Value.page.Find("btn_exit").GetComponent<Button>().onClick.AddListener(OnClickBtnExit);
        }
    }

    private void OnScroll(Vector2 v2)
    {
        // v2.x is the normalised horizontal scroll position, 0 at the left end and 1 at the right.
        // The arrows hide within these margins of the ends. The listener is only added when there
        // is more than one activity.
        arrowLeftButton.transform.gameObject.SetActive(v2.x > 0.01f);
        arrowRightButton.transform.gameObject.SetActive(v2.x < 0.95f);
    }

    private void CenterOnChildCallback(GameObject obj)
    {
        int selectedPageId = -1;
        foreach (var pageId in currentActivityPages.Keys)
        {
            // Pages are matched by GameObject name. If no page matches, selectedPageId stays -1,
            // and FindIndex then returns -1 unless some activity has that id.
            if (currentActivityPages[pageId].page.name.CompareTo(obj.name) == 0)
            {
                selectedPageId = pageId;
                break;
            }
        }

        selectedIndex = activities.FindIndex(info => info.activityId == selectedPageId);
        RefreshArrow();
    }

    // ------------------------------------------------------------------
    public override void Show()
    {
        // EnterView may call Back straight away when offline, yet the arrow tweens below still
        // start.
        base.Show();

        EnterView();

        (arrowLeftButton.transform as RectTransform).anchoredPosition = new Vector2(-342.0f, 03.0f);
        (arrowRightButton.transform as RectTransform).anchoredPosition = new Vector2(342.0f, 03.0f);
        // The arrows are reset to ±342 and then tween to ±320 over 0.4 s, yoyoing forever until
        // Hide kills them.
        this.tw_arrow_left = (arrowLeftButton.transform as RectTransform).DOAnchorPosX(-320.0f, 0.4f).
            SetLoops(-1, LoopType.Yoyo);
        this.tw_arrow_right = (arrowRightButton.transform as RectTransform).DOAnchorPosX(320.0f, 0.4f).
            SetLoops(-1, LoopType.Yoyo);
    }

    public override void Hide()
    {
        // The tweens are killed and nulled so that the next Show starts fresh ones rather than
        // stacking on the old ones.
        base.Hide();
        if (this.tw_arrow_left != null)
        {
            this.tw_arrow_left.Kill();
            this.tw_arrow_left = null;
        }
        if (this.tw_arrow_right != null)
        {
            this.tw_arrow_right.Kill();
            this.tw_arrow_right = null;
        }

    }

    public void StashSelectedPage()
    {
        // Stores the activity id rather than the index, so the choice survives the re-sort on the
        // next visit. It needs a non-empty activities list and a valid selectedIndex.
        stashPageId = activities[selectedIndex].activityId;
    }

    public void ClearStashPage()
    {
        stashPageId = -1;
    }

    // ------------------------------------------------------------------

    private void EnterView()
    {
        // Offline: the view leaves before touching any pages and shows a message.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            OnClickBtnExit();
            ViewMsg.Open("您没有联网，无法体验所有内容", "提示", null, 36, TextAnchor.MiddleCenter);
            return;
        }

        // This must run before activities is cleared in the callback. It walks the old list to
        // return pages to their pools and empty currentActivityPages; otherwise the Add below
        // would throw on an activity id kept from the last visit.
        HidePages();
        arrowLeftButton.gameObject.SetActive(false);
        arrowRightButton.gameObject.SetActive(false);

        // Everything below runs once the fetch completes and reads
        // DataActiveFallBack.activityInfos.
        DataActiveFallBack.GetUserActivityInfo(() =>
        {
            if (DataActiveFallBack.activityInfos == null || DataActiveFallBack.activityInfos.Count == 0)
            {
                OnClickBtnExit();
                ViewMsg.Open("当前没有可参与的返利活动！", "提示", null, 36, TextAnchor.MiddleCenter);
                return;
            }

            // With a single activity the scroll listener is removed, so OnScroll cannot show
            // arrows that RefreshArrow leaves hidden.
            if (DataActiveFallBack.activityInfos.Count <= 1)
            {
                scrollRect.onValueChanged.RemoveListener(OnScroll);
            }
            else
            {
                scrollRect.onValueChanged.AddListener(OnScroll);
            }


            activities.Clear();
            activities.AddRange(DataActiveFallBack.activityInfos);

            for (int i = 0; i < activities.Count; i++)
            {
                // Pages are popped by activity type; a type not registered in Init throws
                // KeyNotFoundException at the pool lookup.
                currentActivityPages.Add(activities[i].activityId, PopFreePage(activities[i].activityType));
            }

            // Completion has to be known before sorting, because the comparer reads isCompleted.
            CheckActivitiesIsCompleted();
            SortActivities();

            scrollContent.localPosition = new Vector3(0.0f, scrollContent.localPosition.y, scrollContent.localPosition.z);
            scrollContent.sizeDelta = new Vector2(itemInterval * activities.Count, scrollContent.sizeDelta.y);
            for (int i = 0; i < activities.Count; i++)
            {
                Transform page = currentActivityPages[activities[i].activityId].page;
                page.gameObject.SetActive(true);
                // Positions are assigned after sorting, so the on-screen order matches activities.
                page.localPosition = new Vector3(itemInterval * i, page.localPosition.y, page.localPosition.z);
                // SendMessage calls methods named SetRootView and Show on the page's components;
                // with DontRequireReceiver, pages lacking them are skipped without an error.
                page.SendMessage("SetRootView", gameObject, SendMessageOptions.DontRequireReceiver);
                page.SendMessage("Show", activities[i], SendMessageOptions.DontRequireReceiver);
            }

            selectedIndex = 0;
            // The stashed id is restored only if that activity is still in the list, and the stash
            // is cleared either way.
            if (stashPageId != -1)
            {
                int findIndex = activities.FindIndex(info => info.activityId == stashPageId);
                if (findIndex != -1)
                {
                    selectedIndex = findIndex;
                }
                ClearStashPage();
            }

            if (activities.Count > 0)
            {
                Refresh();
                RefreshArrow();
            }
            else
            {
                Debug.Log("No activity active!!!");
            }
        });
    }

    private void HidePages()
    {
        // On the first Show, activities is empty, so nothing is returned to the pools.
        for (int i = 0; i < activities.Count; i++)
        {
            ActivityPage page = currentActivityPages[activities[i].activityId];
            page.page.gameObject.SetActive(false);
            PushFreePage(page.pageType, page);
            currentActivityPages.Remove(activities[i].activityId);
        }
    }

    private ActivityPage PopFreePage(int type)
    {
        ActivityPage result = null;

        // The first pooled page is reused. Otherwise the template is cloned under the same parent,
        // and the clone joins the pool on the next HidePages, so the pool grows to the largest
        // count of one type seen.
        if (acvitityPagePool[type].Count > 0)
        {
            result = acvitityPagePool[type][0];
            acvitityPagePool[type].RemoveAt(0);
        }
        else
        {
            GameObject obj = Instantiate(activityPages[type].page.gameObject, activityPages[type].page.parent);
            obj.transform.Find("btn_exit").GetComponent<Button>().onClick.AddListener(OnClickBtnExit);
            result = new ActivityPage { page = obj.transform, isCompleted = false, pageType = type };
        }

        return result;
    }

    private void PushFreePage(int type, ActivityPage page)
    {
        acvitityPagePool[type].Add(page);
    }

    private long GetEndTime(ActivityInfo info)
    {
        // Returns the time that orders activities: the first detail's expiredTime for types 7 and
        // 6, rewardsTime for type 12 once reached, endTime for the other known types, and 0 for
        // any other type. Indexing [0] requires a non-empty detail list.
        switch (info.activityType)
        {
            case 7://通行证
                return info.activityPassDetail[0].expiredTime;

            case 6://升级
                return info.activityHeroDetail[0].expiredTime;

            case 12://钻石银行
                if (info.activityDiamondBankDetail[0].isReach == true)
                {
                    return info.activityDiamondBankDetail[0].rewardsTime;
                }
                else
                {
                    return info.endTime;
                }

            case 9://充值
            case 10://英雄
            case 11://夺宝
                return info.endTime;
        }

        return 0L;
    }

    private void SortActivities()
    {
        // Incomplete activities come before completed ones. Among incomplete ones, the sooner
        // remaining time comes first, then the lower priority; completed ones are ordered by
        // remaining time only. Example: incomplete A with 100 left, incomplete B with 50 left and
        // completed C with 10 left sort as B, A, C.
        activities.Sort((left, right) =>
        {
            bool isLeftCompleted = currentActivityPages[left.activityId].isCompleted;
            bool isRightCompleted = currentActivityPages[right.activityId].isCompleted;
            long leftEndTime = GetEndTime(left) - NetHelper.SysTime;
            long rightEndTime = GetEndTime(right) - NetHelper.SysTime;

            if (isLeftCompleted == true && isRightCompleted == false)
            {
                return 1;
            }
            else if (isLeftCompleted == false && isRightCompleted == false)
            {
                if (leftEndTime > rightEndTime)
                {
                    return 1;
                }
                else if (leftEndTime < rightEndTime)
                {
                    return -1;
                }
                else
                {
                    if (left.priority > right.priority)
                    {
                        return 1;
                    }
                    else if (left.priority < right.priority)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            else if (isLeftCompleted == false && isRightCompleted == true)
            {
                return -1;
            }
            else
            {
                if (leftEndTime > rightEndTime)
                {
                    return 1;
                }
                else if (leftEndTime < rightEndTime)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        });
    }

    private void Refresh()
    {
        // Requires selectedIndex to be within activities; the scroll view is centred on that
        // activity's page.
        scrollRect.GetComponent<CenterOnChild>().CenterOn(currentActivityPages[activities[selectedIndex].activityId].page);
    }

    // ------------------------------------------------------------------

    private void OnClickBtnExit()
    {
        // Clearing the stash first means that leaving through an exit button reopens on the first
        // page next time.
        ClearStashPage();
        Back();
    }

    private void OnClickBtnLeft()
    {
        // These guards keep selectedIndex within 0 to Count-1.
        if (selectedIndex > 0)
        {
            selectedIndex--;
            Refresh();
            RefreshArrow();
        }
    }

    private void OnClickBtnRight()
    {
        if (selectedIndex < activities.Count - 1)
        {
            selectedIndex++;
            Refresh();
            RefreshArrow();
        }
    }

    private void RefreshArrow()
    {
        // With one activity or none, the arrows keep the hidden state set in EnterView. Example:
        // with three activities, index 1 shows both arrows, index 0 only the right arrow and index
        // 2 only the left.
        if (activities.Count > 1)
        {
            if (selectedIndex == 0)
            {
                arrowLeftButton.SetActive(false);
                arrowRightButton.SetActive(true);
            }
            else if (selectedIndex == activities.Count - 1)
            {
                arrowLeftButton.SetActive(true);
                arrowRightButton.SetActive(false);
            }
            else
            {
                arrowLeftButton.SetActive(true);
                arrowRightButton.SetActive(true);
            }
        }
    }

    // ------------------------------------------------------------------

    private void CheckActivitiesIsCompleted()
    {
        // Each activity type keeps its progress in its own detail list, so the helper is chosen by
        // activityType.
        for (int i = 0; i < activities.Count; i++)
        {
            ActivityInfo info = activities[i];
            switch (info.activityType)
            {
                case 9:
                    currentActivityPages[activities[i].activityId].isCompleted = IsRechargeCompleted(info.activityRechargeDetail);
                    break;

                case 7:
                    currentActivityPages[activities[i].activityId].isCompleted = IsPassCompleted(info.activityPassDetail);
                    break;

                case 11:
                    currentActivityPages[activities[i].activityId].isCompleted = IsDrawCompleted(info.activityDrawDetail);
                    break;

                case 10:
                    currentActivityPages[activities[i].activityId].isCompleted = IsSignCompleted(info.activityBuyHeroDetail);
                    break;

                case 6:
                    currentActivityPages[activities[i].activityId].isCompleted = IsLevelUpCompleted(info.activityHeroDetail);
                    break;

                case 12:
                    currentActivityPages[activities[i].activityId].isCompleted = IsPrestoreCompleted(info.activityDiamondBankDetail);
                    break;
            }
        }
    }

    private bool IsRechargeCompleted(List<ActivityRechargeDetail> list)
    {
        // An empty list counts as not completed; otherwise the activity is completed only when
        // every entry has isReach set.
        if (list != null && list.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].isReach == false)
            {
                return false;
            }
        }

        return true;
    }

    private bool IsPassCompleted(List<ActivityPassDetail> list)
    {
        if (list != null && list.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].isReach == false)
            {
                return false;
            }
        }

        return true;
    }

    private bool IsDrawCompleted(List<ActivityDrawDetail> list)
    {
        if (list != null && list.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].isReach == false)
            {
                return false;
            }
        }

        return true;
    }

    private bool IsSignCompleted(List<ActivityBuyHeroDetail> list)
    {
        if (list != null && list.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].isReach == false)
            {
                return false;
            }
        }

        return true;
    }

    private bool IsLevelUpCompleted(List<ActivityHeroDetail> list)
    {
        if (list != null && list.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].isReach == false)
            {
                return false;
            }
        }

        return true;
    }

    private bool IsPrestoreCompleted(List<ActivityDiamondBankDetail> list)
    {
        if (list != null && list.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < list.Count; i++)
        {
            // Unlike the other helpers, each entry counts as done here only when its rewardsTime
            // is positive.
            if (list[i].rewardsTime <= 0)
            {
                return false;
            }
        }

        return true;
    }

    // ------------------------------------------------------------------

    public Sprite GetPropSpriteById(int id)
    {
        // Linear search of the inspector list; the first entry with a matching id wins, and null
        // is returned when none matches.
        IconInfo info = propIconInfoList.Find(info1 => info1.id == id);
        if (info != null)
        {
            return info.icon;
        }

        return null;
    }

    public Sprite GetShopSpriteById(int id)
    {
        IconInfo info = shopIconInfoList.Find(info1 => info1.id == id);
        if (info != null)
        {
            return info.icon;
        }

        return null;
    }

    public string GetCHSNameById(int id)
    {
        // Returns a fixed display name for a handful of prop ids and an empty string for any other
        // id.
        string name = string.Empty;
        switch (id)
        {
            case Consts.PROP_GOLD:
                name = "金条";
                break;
            case Consts.PROP_DIAMOND:
                name = "钻石";
                break;
            case Consts.PROP_DRAW_CARD:
                name = "夺宝券";
                break;
            case PropId.SCORE:
                name = "知名度";
                break;
            case Consts.PROP_VIP_EXP:
                name = "VIP";
                break;
        }

        return name;
    }
}
