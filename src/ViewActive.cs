/*
 * Drives a daily mission panel: a scrolling list of mission rows and a strip of chest buttons tied
 * to an activity score. Show clears the remembered row ids and requests daily mission data; the
 * callback rebuilds the rows, refreshes the chests, and then sizes the progress bar. Missions of
 * type 17 feed the chests, and all other missions feed the rows. Click and press handlers map a
 * button's name or sibling index back to a mission. Claiming any reward sends a new request, so
 * the whole panel redraws after each claim.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using DG.Tweening;
using com.melretra.jxtz.protobuf;

public class ViewActive : View
{
    RectTransform rect_proccess;
    ScrollRect scroll;
    GridLayoutGroup grid;
    List<Button> chests;
    List<RectTransform> items;
    List<int> preMissions;
    /// <summary>
    /// Indices into items whose mission id changed on the current refresh; Anim_RefreshItem
    /// animates only these rows.
    /// </summary>
    List<int> needRefreshMissions;
    /// <summary>
    /// Full scale and current value of the progress bar, both taken from the last type-17 mission
    /// in RefreshChests.
    /// </summary>
    float totalActVal;
    float curActVal;

    public override void Init()
    {
        rect_proccess = transform.Find("proccess/val") as RectTransform;
        scroll = transform.Find("Scroll View").GetComponent<ScrollRect>();
        grid = scroll.content.GetComponent<GridLayoutGroup>();
        chests = new List<Button>();
        Transform trans_chests = transform.Find("chests");
        for (int i = 0, length = trans_chests.childCount; i < length; i++)
        {
            Button btn = trans_chests.GetChild(i).GetComponent<Button>();
            // Listeners are added once here. RefreshChests later renames each chest to its mission
            // id, and onClickBtnChest parses that name.
            btn.onClick.AddListener(onClickBtnChest);
            chests.Add(btn);
        }
    }

    public override void Show()
    {
        base.Show();
        if (preMissions == null)
        {
            preMissions = new List<int>();
        }
        // With the list emptied, every row counts as changed on the next RefreshMission, so all
        // rows play the pop-in tween each time the panel opens.
        preMissions.Clear();
        GetMissionInfoReq();
        //重置scrollRect的位置为0
        (grid.transform as RectTransform).anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Empty override, so this view defines no opening animation of its own.
    /// </summary>
    protected override void OpenAnima() { }

    private void GetMissionInfoReq()
    {
        DataTask.GetMissionInfo(Consts.MISSION_EFF_TYPE_DAILY, GetMissionInfoCallBack);
    }
    private void GetMissionInfoCallBack()
    {
        ViewCareer.RefreshRedPoints();
        // Order matters: rows must exist in items before RefreshMission fills them, and
        // RefreshChests must set curActVal and totalActVal before the bar width is computed.
        InitAndCacheMissionItems();
        RefreshMission();
        RefreshChests();
        Debug.Log("proccessVal " + curActVal + " require " + totalActVal);
        // Bar width is 594 times the ratio of current to required score; for example, progress 60
        // of 120 gives a width of 297.
        rect_proccess.sizeDelta = new Vector2(594 * curActVal / totalActVal, rect_proccess.sizeDelta.y);
    }
    private void TakeMissionRewardCallBack()
    {
        // Re-requesting mission info redraws rows, chests and the bar with the post-claim state.
        GetMissionInfoReq();
    }
    //刷新活跃度宝箱
    private void RefreshChests()
    {
        // Chests pair with type-17 missions by order. Chests beyond the number of such missions
        // are left as they were.
        List<MissionStatus> status = DataTask.missions.FindAll((MissionStatus c) => { return c.missionInfo.missionType == 17; });
        for (int i = 0, length = chests.Count; i < length; i++)
        {
            if (i >= status.Count)
            {
                break;
            }
            var btn = chests[i];
            var cursta = status[i];
            btn.transform.name = cursta.missionInfo.missionId.ToString();
            // A claimed chest is made non-interactable. An unclaimed one is enabled only once
            // progress reaches required; for example, 40 of 60 leaves it disabled.
            if (cursta.isTakeRewards)
            {
                btn.interactable = false;
            }
            else
            {
                btn.enabled = !(cursta.isTakeRewards || cursta.myProgress < cursta.missionInfo.required);
            }
            btn.transform.Find("txt_score").GetComponent<Text>().text = cursta.missionInfo.required.ToString();
            // The glow effect shows only when the chest is claimable: progress has reached
            // required and the reward is not taken.
            btn.transform.Find("effect_box").gameObject.SetActive(!(cursta.isTakeRewards || cursta.myProgress < cursta.missionInfo.required));
        }
        // The last chest mission's values serve as the bar's full scale.
        curActVal = status[status.Count - 1].myProgress;
        totalActVal = status[status.Count - 1].missionInfo.required;
    }

    /// <summary>
    /// The missions the rows show, in row order: all but the type-17 chest missions.
    /// </summary>
    static List<MissionStatus> RowMissions()
    {
        return DataTask.missions.FindAll((MissionStatus c) => { return !(c.missionInfo.missionType == 17); });
    }

    private void InitAndCacheMissionItems()
    {
        List<MissionStatus> status = RowMissions();
        if (items == null)
        {
            items = new List<RectTransform>();
        }
        items.Clear();
        // Child 0 acts as the template that is cloned when more rows are needed than children
        // exist.
        GameObject tempObj = grid.transform.GetChild(0).gameObject;
        int siblings = grid.transform.childCount;
        // Existing children are reused by index and new ones are cloned after them. All start
        // hidden until RefreshMission fills and shows them.
        for (int i = 0, length = status.Count; i < length; i++)
        {
            Transform item = null;
            if (i >= siblings)
            {
                item = GameObject.Instantiate(tempObj, grid.transform).transform;
            }
            else
            {
                item = grid.transform.GetChild(i);
            }
            item.gameObject.SetActive(false);
            items.Add(item as RectTransform);
        }
        // Surplus children are removed from the end. Child 0 is hidden rather than destroyed so a
        // template remains for later refreshes; Unity's Destroy takes effect at the end of the
        // frame.
        for (int i = siblings - 1, length = status.Count; i >= length; i--)
        {
            if (i == 0)
            {
                tempObj.SetActive(false);
            }
            else
            {
                GameObject.Destroy(grid.transform.GetChild(i).gameObject);
            }
        }
    }

    private void RefreshMission()
    {
        if (needRefreshMissions == null)
        {
            needRefreshMissions = new List<int>();
        }
        needRefreshMissions.Clear();
        List<MissionStatus> status = RowMissions();
        // items was built to match the row mission count, so status[i] lines up with items[i].
        for (int i = 0, length = items.Count; i < length; i++)
        {
            var info = status[i].missionInfo;
            long myprog = status[i].myProgress;
            string txt = info.name;
            string txt2 = info.des;

            // The icon comes from the second reward when there is more than one, otherwise from
            // the first.
            Sprite icon = GameRes.GetIcon(info.rewards[info.rewards.Count > 1 ? 1 : 0].propId);
            // The row's name holds the mission id, which onClickBtnReward reads back from the
            // button's parent.
            items[i].transform.name = info.missionId.ToString();
            items[i].Find("icon").GetComponent<Image>().sprite = icon;
            items[i].Find("txt_content").GetComponent<Text>().text = txt;
            // Fill is the progress ratio; for example, 3 of 5 gives 0.6.
            items[i].Find("proccess_bg/proccess_val").GetComponent<Image>().fillAmount = (float)myprog / (float)info.required;
            items[i].Find("proccess_bg/Text").GetComponent<Text>().text = string.Format("{0}/{1}", myprog, info.required);
            items[i].Find("txt_rewardActVal").GetComponent<Text>().text = string.Format("活跃度+{0}", info.aliveReward);

            Button btn_go = items[i].Find("btn_go").GetComponent<Button>();
            // Rows are reused across refreshes, so old listeners are removed first to keep clicks
            // from stacking.
            btn_go.onClick.RemoveAllListeners();
            btn_go.onClick.AddListener(onClickBtnGetMission);
            // Exactly one of the go and reward buttons shows: go below the requirement, reward at
            // or above it.
            btn_go.gameObject.SetActive(myprog < info.required);

            Button btn_reward = items[i].Find("btn_reward").GetComponent<Button>();
            btn_reward.onClick.RemoveAllListeners();
            btn_reward.onClick.AddListener(onClickBtnReward);
            btn_reward.gameObject.SetActive(myprog >= info.required);
            // A claimed reward stays visible but disabled, and its label switches to the claimed
            // text.
            btn_reward.enabled = !status[i].isTakeRewards;
            btn_reward.transform.Find("Text").GetComponent<Text>().text = status[i].isTakeRewards ? "已领取" : "领取奖励";

            items[i].gameObject.SetActive(true);
            // A row counts as changed when it is new or its mission id differs from the one shown
            // at that position last time.
            if (i >= preMissions.Count || preMissions[i] != info.missionId)
            {
                if (i >= preMissions.Count)
                {
                    preMissions.Add(info.missionId);
                }
                preMissions[i] = info.missionId;
                needRefreshMissions.Add(i);
            }
        }
        for (int i = items.Count - 1, length = status.Count; i >= length; i--)
        {
            items[i].gameObject.SetActive(false);
        }
        Anim_RefreshItem();
    }

    void onClickBtnExit()
    {
        Back();
    }

    private void onClickBtnGetMission()
    {
        // The selected object is the clicked button, and its parent is the row whose sibling index
        // is read next.
        var obj = EventSystem.current.currentSelectedGameObject;
        // The row's sibling index is used as an index into the mission list without type-17
        // missions, which is the same list the rows are built from.
        int missionIndex = obj.transform.parent.GetSiblingIndex();
        MissionInfo info = RowMissions()[missionIndex].missionInfo;
        Debug.Log("MissionType " + info.missionType);
        switch (info.missionType)
        {
            case 17:
                onClickBtnExit();
                break;
            case Consts.MISSION_TYPE_COMPANY_LEVEL:
                // When DataLevel.guideIsLock(7) is false, the handler returns without opening a
                // view and without the final log.
                if (!DataLevel.guideIsLock(7))
                    return;
                ViewManage.Show("ViewCompany_Administration", View.ViewType.Undefined);
                break;
            case Consts.MISSION_TYPE_COMPANY_VALUES:
                if (!DataLevel.guideIsLock(7))
                    return;
                ViewManage.Show("ViewCompany_Administration", View.ViewType.Undefined);
                break;
            case Consts.MISSION_TYPE_COMPLETE_COMPANY_MISSION:
                if (!DataLevel.guideIsLock(7))
                    return;
                ViewManage.Show("ViewCompany_Stroke", View.ViewType.Undefined);
                break;
            case Consts.MISSION_TYPE_COMPLETE_HARD_FIGHT_TIMES:
                ViewCity.Open(true);
                break;
            case Consts.MISSION_TYPE_COMPLETE_NORMAL_FIGHT_TIMES:
            case Consts.MISSION_TYPE_COMPLETE_PASSES:
            case Consts.MISSION_TYPE_TIME_FIGHT_TIMES:
            case Consts.MISSION_TYPE_KILL_BLACK_MAN_TIMES:
            case Consts.MISSION_TYPE_GOLD_FIGHT_TIMES:
            case Consts.MISSION_TYPE_KILL_BOSS_TIMES:
                ViewCity.Open(false);
                break;
            case Consts.MISSION_TYPE_INFINITY_SCORE:
            case Consts.MISSION_TYPE_INFINITY_FIGHT_TIMES:
                DataScene.GoToInfinity();
                break;
            case Consts.MISSION_TYPE_CONSUME_TIMES:
                ViewManage.Show("ViewShop", View.ViewType.Undefined);
                break;
            case Consts.MISSION_TYPE_HAVE_HEROS:
            case Consts.MISSION_TYPE_SOME_HERO_GOT_LEVEL:
                if (!DataLevel.guideIsLock(7))
                    return;
                ViewManage.Show("ViewCompany_Artist", View.ViewType.Undefined);
                break;
        }
        Debug.Log("MissionType finished" + info.missionType);
    }
    private void onClickBtnReward()
    {
        var obj = EventSystem.current.currentSelectedGameObject;
        // The id comes from the row name set in RefreshMission, not from the list position.
        int missionID = int.Parse(obj.transform.parent.name);
        DataTask.TakeMissionReward(missionID, TakeMissionRewardCallBack);
    }
    private void onClickBtnChest()
    {
        var obj = EventSystem.current.currentSelectedGameObject;
        // The chest's own name was set to its mission id in RefreshChests.
        int missionID = int.Parse(obj.transform.name);
        DataTask.TakeMissionReward(missionID, TakeMissionRewardCallBack);
    }

    public void onPressDownChest(GameObject obj)
    {
        List<MissionStatus> status = DataTask.missions.FindAll((MissionStatus c) => { return c.missionInfo.missionType == 17; });
        // The sibling index matches the chest order used in RefreshChests, so it indexes the same
        // type-17 list.
        int index = obj.transform.GetSiblingIndex();
        MissionInfo info = status[index].missionInfo;
        Prop[] rewards = new Prop[status[index].missionInfo.rewards.Count];
        for (int i = 0, length = rewards.Length; i < length; i++)
        {
            // Each reward's prop is looked up by id and given the reward's count for display in
            // the tips view.
            rewards[i] = DataProp.GetProp(status[index].missionInfo.rewards[i].propId);
            rewards[i].num = status[index].missionInfo.rewards[i].count;
        }
        ViewTips.Open(rewards);
    }

    public void onPressDownMissionItem(GameObject obj)
    {
        // Here obj is the row itself, so its own sibling index is used rather than its parent's.
        int missionIndex = obj.transform.GetSiblingIndex();
        // Same index mapping as onClickBtnGetMission: the sibling index is taken against the
        // mission list without type-17 missions.
        MissionInfo info = RowMissions()[missionIndex].missionInfo;
        Prop[] rewards = new Prop[info.rewards.Count];
        for (int i = 0, length = rewards.Length; i < length; i++)
        {
            rewards[i] = DataProp.GetProp(info.rewards[i].propId);
            rewards[i].num = info.rewards[i].count;
        }
        ViewTips.Open(rewards);
    }


    /// <summary>
    /// Changed rows scale from zero to one over 0.2 s with an OutBack ease, staggered by 0.1 s in
    /// list order; for example, the third changed row starts at 0.2 s.
    /// </summary>
    private void Anim_RefreshItem()
    {
        float duration = 0.2f;
        float time = 0.1f;
        for (int i = 0, length = needRefreshMissions.Count; i < length; i++)
        {
            var tr = items[needRefreshMissions[i]];
            tr.localScale = Vector3.zero;
            tr.DOScale(Vector3.one, duration).SetEase(Ease.OutBack).SetDelay(time * i);
        }
    }

}
