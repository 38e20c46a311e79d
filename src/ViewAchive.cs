/*
 * Shows permanent missions in a fixed pool of rows under "grid". Show hides every row and requests
 * the mission list. The callback fills one row per mission, selects the first row and lists that
 * mission's rewards. preMissions keeps the mission id drawn in each row across refreshes, so only
 * rows whose mission changed pop in with a staggered tween. Claiming a reward re-requests the
 * list, which redraws the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using com.melretra.jxtz.protobuf;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ViewAchive : View
{
    /// <summary>
    /// Rows in grid child order. btns, preMissions and DataTask.missions are all read with the same
    /// index.
    /// </summary>
    List<Transform> items;
    List<Transform> rewardItems;

    List<Button> btns;

    /// <summary>
    /// Holds the mission id last drawn in each row. Show empties it so every row counts as changed
    /// when the view opens.
    /// </summary>
    List<int> preMissions;
    /// <summary>
    /// Holds the row indices whose mission id changed in the latest RefreshMission;
    /// Anim_RefreshItem consumes them.
    /// </summary>
    List<int> needRefreshMissions;

    int curIndex;
    /// <summary>
    /// Row pop-in tweens, which build up across refreshes until Hide kills them in ClearTweens.
    /// </summary>
    List<Tween> tweens = new List<Tween>();

    public override void Init()
    {
        items = new List<Transform>();
        btns = new List<Button>();

        Transform grid = transform.Find ("grid");
        for (int i = 0, len = grid.childCount; i < len; i++)
        {
            items.Add (grid.GetChild(i));
            items[i].Find("btn_bg").GetComponent<Button>().onClick.AddListener(onClickBtnItemBg);
            items[i].Find("btn_go").GetComponent<Button>().onClick.AddListener(onClickBtnGetMission);
            btns.Add(items[i].Find("btn_reward").GetComponent<Button>());
            btns[i].onClick.AddListener(onClickBtnReward);
        }

        rewardItems = new List<Transform>();
        Transform rewards = transform.Find ("rewards/rewards");
        for (int i = 0, len = rewards.childCount; i < len; i++)
        {
            rewardItems.Add(rewards.GetChild(i));
        }
    }

    public override void Show ()
    {
        base.Show ();
        if(preMissions == null)
        {
            preMissions = new List<int>();
        }
        preMissions.Clear();
        // Rows stay hidden until the mission list arrives and RefreshMission turns on the filled
        // ones.
        for (int i = 0, len = items.Count; i < len; i++)
        {
            items[i].gameObject.SetActive(false);
        }
        GetMissionInfoReq();
    }

    public override void Hide ()
    {
        base.Hide ();
        ClearTweens();
    }

    /// <summary>
    /// Left empty so the base scale-in of content does not run; the rows animate individually
    /// instead. As a result the base tween stays null for OutAnim.
    /// </summary>
    protected override void OpenAnima()
    {
    }

//请求任务列表信息
    void GetMissionInfoReq ()
    {
        // The callback redraws the list.
        DataTask.GetMissionInfo (Consts.MISSION_EFF_TYPE_FOREVER, GetMissionInfoCallBack);
    }

    /// <summary>
    /// RefreshMission runs before CheckItem because RefreshRewards reads DataTask.missions for the
    /// selected row. The selection returns to the first row on every refresh, including after a
    /// reward is claimed.
    /// </summary>
    void GetMissionInfoCallBack ()
    {
        ViewCareer.RefreshRedPoints ();
        RefreshMission ();
        CheckItem (0);
    }

    void CheckItem (int index)
    {
        // The old curIndex is used to clear the previous mark before switching, so only one row
        // shows chooseMark.
        items[curIndex].Find ("chooseMark").gameObject.SetActive (false);
        curIndex = index;
        items[curIndex].Find ("chooseMark").gameObject.SetActive (true);

        RefreshRewards ();
    }

//刷新当前页成就信息
    void RefreshMission ()
    {
        if(needRefreshMissions == null)
        {
            needRefreshMissions = new List<int>();
        }
        needRefreshMissions.Clear();
        // The loop is bounded by both counts, so missions beyond the number of rows are not shown.
        for (int i = 0, len = DataTask.missions.Count; i < len && i < items.Count; i++)
        {
            MissionInfo info = DataTask.missions[i].missionInfo;
            long myProgress = DataTask.missions[i].myProgress;

            string name = info.name;
            string desc = info.des;

            SwitchMarkIcon (info.missionType, items[i].Find("icons"));

            items[i].Find("txt_name").GetComponent<Text>().text = name;

            // Only one of the two buttons shows. With progress 3 of 5 it is the go button; with 5
            // of 5 or more it is the reward button.
            items[i].Find("btn_go").gameObject.SetActive (myProgress < info.required);
            btns[i].gameObject.SetActive (myProgress >= info.required);
            // The reward button's name carries the mission id, which onClickBtnReward parses back.
            btns[i].gameObject.name = info.missionId.ToString ();

            // This is the fraction done, e.g. 3 / 5 = 0.6. Image clamps fillAmount to 0..1, so
            // progress past required shows a full bar while the text still reads e.g. 7/5.
            items[i].Find("proccess/val").GetComponent<Image>().fillAmount = (float)DataTask.missions [i].myProgress / (float)info.required;
            items[i].Find("proccess/Text").GetComponent<Text>().text = DataTask.missions[i].myProgress + "/" + info.required;

            items[i].gameObject.SetActive (true);
            // A row is queued for animation when it had no earlier mission or a different one.
            // With earlier ids [5, 6] and new ids [5, 7], only row 1 is queued.
            if(i >= preMissions.Count || preMissions[i] != info.missionId)
            {
                if(i >= preMissions.Count)
                {
                    preMissions.Add(info.missionId);
                }
                preMissions[i] = info.missionId;
                needRefreshMissions.Add(i);
            }

        }

        // Walks down from the last row and hides every row at or past the mission count.
        for (int i = items.Count - 1; i >= DataTask.missions.Count; i--)
        {
            items[i].gameObject.SetActive(false);
        }
        Anim_RefreshItem();
    }

//切换标记
    void SwitchMarkIcon (int missionType, Transform icons)
    {
        // All icons are hidden first, so a mission type that matches no case shows no icon.
        for (int i = 0, len = icons.childCount; i < len; i++)
        {
            icons.GetChild(i).gameObject.SetActive(false);
        }

        switch (missionType)
        {
            case Consts.MISSION_TYPE_COMPANY_LEVEL:
            case Consts.MISSION_TYPE_COMPANY_VALUES:
                icons.Find("icon_comp").gameObject.SetActive(true);
                break;
            case Consts.MISSION_TYPE_COMPLETE_COMPANY_MISSION:
            case Consts.MISSION_TYPE_CONSUME_TIMES:
                icons.Find("icon_stroke").gameObject.SetActive(true);
                break;
            case Consts.MISSION_TYPE_COMPLETE_NORMAL_FIGHT_TIMES:
            case Consts.MISSION_TYPE_COMPLETE_HARD_FIGHT_TIMES:
            case Consts.MISSION_TYPE_COMPLETE_PASSES:
            case Consts.MISSION_TYPE_TIME_FIGHT_TIMES:
            case Consts.MISSION_TYPE_KILL_BLACK_MAN_TIMES:
            case Consts.MISSION_TYPE_GOLD_FIGHT_TIMES:
            case Consts.MISSION_TYPE_KILL_BOSS_TIMES:
                icons.Find("icon_point").gameObject.SetActive(true);
                break;
            case Consts.MISSION_TYPE_INFINITY_SCORE:
            case Consts.MISSION_TYPE_INFINITY_FIGHT_TIMES:
                icons.Find("icon_infinity").gameObject.SetActive(true);
                break;
            case Consts.MISSION_TYPE_HAVE_HEROS:
            case Consts.MISSION_TYPE_SOME_HERO_GOT_LEVEL:
                icons.Find("icon_artist").gameObject.SetActive(true);
                break;
        }

    }

    void RefreshRewards ()
    {
        MissionInfo mission = DataTask.missions[curIndex].missionInfo;
        List<PropCount> rewards = mission.rewards;

        // Slots past the mission's reward count are hidden, and rewards past the slot count are
        // not shown.
        for (int i = 0, len = rewardItems.Count; i < len; i++)
        {

            if (i >= rewards.Count)
            {
                rewardItems[i].gameObject.SetActive(false);
            }
            else
            {
                rewardItems[i].gameObject.SetActive(true);
                rewardItems[i].Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(rewards[i].propId);
                rewardItems[i].Find("txt_num").GetComponent<Text>().text = "x" + rewards[i].count;
                rewardItems[i].Find("txt_name").GetComponent<Text>().text = DataProp.GetProp(rewards[i].propId).name;
            }
        }
    }

    void onClickBtnExit()
    {
        Back();
    }

    void onClickBtnItemBg()
    {
        // The clicked button's parent is the row. Its sibling index under grid serves as both the
        // items index and the missions index.
        int index = EventSystem.current.currentSelectedGameObject.transform.parent.GetSiblingIndex();
        CheckItem(index);
    }

//跳转添加成就任务
    void onClickBtnGetMission()
    {
        int index = EventSystem.current.currentSelectedGameObject.transform.parent.GetSiblingIndex();
        MissionInfo info = DataTask.missions [index].missionInfo;
        // Opens a screen chosen by mission type. Several types first require
        // DataLevel.guideIsLock(7) to be true and otherwise do nothing; case 17 calls Back, which
        // pops ViewManage.
        switch (info.missionType)
        {
            case 17:
                onClickBtnExit ();
                break;
            case Consts.MISSION_TYPE_COMPANY_LEVEL:
                if (!DataLevel.guideIsLock(7))
                    return;
                ViewManage.Show("ViewCompany_Administration");
                break;
            case Consts.MISSION_TYPE_COMPANY_VALUES:
                if (!DataLevel.guideIsLock(7))
                    return;
                ViewManage.Show("ViewCompany_Administration");
                break;
            case Consts.MISSION_TYPE_COMPLETE_COMPANY_MISSION:
                if (!DataLevel.guideIsLock(7))
                    return;
                ViewManage.Show("ViewCompany_Stroke");
                break;
            case Consts.MISSION_TYPE_COMPLETE_HARD_FIGHT_TIMES:
                ViewCity.Open (true);
                break;
            case Consts.MISSION_TYPE_COMPLETE_NORMAL_FIGHT_TIMES:
            case Consts.MISSION_TYPE_COMPLETE_PASSES:
            case Consts.MISSION_TYPE_TIME_FIGHT_TIMES:
            case Consts.MISSION_TYPE_KILL_BLACK_MAN_TIMES:
            case Consts.MISSION_TYPE_GOLD_FIGHT_TIMES:
            case Consts.MISSION_TYPE_KILL_BOSS_TIMES:
                ViewCity.Open (false);
                break;
            case Consts.MISSION_TYPE_INFINITY_SCORE:
            case Consts.MISSION_TYPE_INFINITY_FIGHT_TIMES:
                DataScene.GoToInfinity ();
                break;
            case Consts.MISSION_TYPE_CONSUME_TIMES:
                ViewManage.Show("ViewShop");
                break;
            case Consts.MISSION_TYPE_HAVE_HEROS:
            case Consts.MISSION_TYPE_SOME_HERO_GOT_LEVEL:
                if (!DataLevel.guideIsLock(7))
                    return;
                ViewManage.Show("ViewCompany_Artist");
                break;
        }
    }

//领取成就奖励
    void onClickBtnReward()
    {
        // Reads the mission id that RefreshMission wrote into the reward button's name.
        int missionId = int.Parse(EventSystem.current.currentSelectedGameObject.transform.name);
        DataTask.TakeMissionReward(missionId, TakeMissionRewardCallBack);
    }

    /// <summary>
    /// preMissions is kept, so when the list comes back only rows whose mission changed animate.
    /// </summary>
    void TakeMissionRewardCallBack()
    {
        GetMissionInfoReq ();
    }

    void ClearTweens()
    {
        if(tweens.Count == 0)
        {
            return;
        }
        foreach(var item in tweens)
        {
            item.Kill(false);
        }
        tweens.Clear();
    }

    void Anim_RefreshItem()
    {
        float tweenTime = 0.2f;
        float tweenDelayTime = 0.1f;
        for (int i = 0, len = needRefreshMissions.Count; i < len; i++)
        {
            Transform tr = items[needRefreshMissions[i]];
            tr.localScale = Vector3.zero;
            // The k-th queued row waits 0.1 * k seconds, so three changed rows start at 0, 0.1 and
            // 0.2 s. Each grows from zero scale over 0.2 s with OutBack.
            tweens.Add(tr.DOScale(Vector3.one, tweenTime).SetEase(Ease.OutBack).SetDelay(tweenDelayTime*i));
        }
    }
}
