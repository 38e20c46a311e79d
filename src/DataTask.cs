/*
 * Caches mission status from the server and derives reward flags and mission dialog state from it.
 * GetMissionInfo records the requested type, sends the request and stores the callback. The
 * response handler sorts the missions, rebuilds talkInfo, sets the reward flag or flags for that
 * type, and then runs the callback. TakeMissionReward follows the same request, response and
 * callback pattern. CheckRewardStatus chains a full fetch and recomputes both flags from the
 * effect type. Dialog progress is kept as JSON under "missionTalk" through DataHelper and is
 * advanced by SetTalkStatusTalked.
 */
using com.melretra.jxtz.protobuf;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DataTask
{
    /// <summary>
    /// 当前任务信息
    /// </summary>
    public static List<MissionStatus> missions { get; private set; }

    /// <summary>
    /// Each callback is a single static slot, so a second request made before a response replaces
    /// the earlier callback.
    /// </summary>
    private static Action callBack_getMissions;
    private static Action callBack_takeReward;
    public static void GetMissionInfo(int _effectType, Action callBack)
    {
        // Stored before the request because GetMissionInfoResp reads it to decide which reward
        // flags to update.
        curMissionType = _effectType;
        GetMissionStatusReq req = new GetMissionStatusReq() { effectType = _effectType };
        NetHelper.Request<GetMissionStatusReq, GetMissionStatusResp>(UriConsts.GET_MISSION_STATUS, req, GetMissionInfoResp, true);
        callBack_getMissions = callBack;
    }
    static void GetMissionInfoResp(GetMissionStatusResp resp)
    {
        missions = resp.missionStatus;

        // Completed but unclaimed missions come first, then other unclaimed ones, then claimed
        // ones. For example, if left is done and unclaimed and right is not yet done, the result
        // is -1 and left sorts first.
        Sortter.Sort<MissionStatus>(missions, (left, right) =>
        {
            // Any pair involving mission type 17 or a forever-effect mission compares as equal,
            // and the stable merge is requested for the sort.
            if (left.missionInfo.missionType == 17 || right.missionInfo.missionType == 17 || left.missionInfo.effectType == Consts.MISSION_EFF_TYPE_FOREVER || right.missionInfo.effectType == Consts.MISSION_EFF_TYPE_FOREVER)
            {
                return 0;
            }
            else
            {
                bool true_left = left.myProgress >= left.missionInfo.required;
                bool true_right = right.myProgress >= right.missionInfo.required;
                bool isGetReward_left = left.isTakeRewards;
                bool isGetReward_right = right.isTakeRewards;
                bool trueDone_left = true_left && !isGetReward_left;
                bool trueDone_right = true_right && !isGetReward_right;
                //完成但没领取--done--none=><----------to---------+
                if (trueDone_left && !trueDone_right)
                {
                    return -1;
                }
                if (!trueDone_left && trueDone_right)
                {
                    return 1;
                }
                if (!isGetReward_left && isGetReward_right)
                {
                    return -1;
                }
                if (isGetReward_left && !isGetReward_right)
                {
                    return 1;
                }
                return 0;
            }

        }, Sortter.Algorithm.Stable_merge);
        GenTalkInfo();
        // Only the flag or flags for the requested type are updated; the other flag keeps its last
        // value. For the "all" type, missionType 2 feeds the achievement flag and missionType 1
        // feeds the active flag.
        if (curMissionType == Consts.MISSION_EFF_TYPE_FOREVER)
        {
            havReward_achive = missions.Find(c => !c.isTakeRewards && c.myProgress >= c.missionInfo.required) != null;
        }
        else if (curMissionType == Consts.MISSION_EFF_TYPE_DAILY)
        {
            havReward_active = missions.Find(c => !c.isTakeRewards && c.myProgress >= c.missionInfo.required) != null;
        }
        else if (curMissionType == Consts.MISSION_EFF_TYPE_ALL)
        {
            havReward_achive = missions.Find(c => !c.isTakeRewards && c.myProgress >= c.missionInfo.required && c.missionInfo.missionType == 2) != null;
            havReward_active = missions.Find(c => !c.isTakeRewards && c.myProgress >= c.missionInfo.required && c.missionInfo.missionType == 1) != null;
        }
        if (callBack_getMissions != null) callBack_getMissions();
    }
    public static bool havReward_achive { get; private set; }
    public static bool havReward_active { get; private set; }
    public static int curMissionType { get; private set; }

    public static void TakeMissionReward(int _missionId, Action callBack)
    {
        TakeMissionRewardsReq req = new TakeMissionRewardsReq() { missionId = _missionId };
        NetHelper.Request<TakeMissionRewardsReq, TakeMissionRewardsResp>(UriConsts.TAKE_MISSION_REWARDS, req, TakeMissionRewardResp, true);
        callBack_takeReward = callBack;
    }
    static void TakeMissionRewardResp(TakeMissionRewardsResp resp)
    {
        DataProp.Obtain(resp.rewards, "获得", null);
        if (callBack_takeReward != null) { callBack_takeReward(); }
    }

    public static void CheckRewardStatus(Action<bool> action)
    {
        // GetMissionInfoResp sets the flags by missionType before this callback runs. The callback
        // then overwrites both flags using effectType instead.
        GetMissionInfo(Consts.MISSION_EFF_TYPE_ALL, () =>
        {
            havReward_achive = missions.Find(c => !c.isTakeRewards && c.myProgress >= c.missionInfo.required && c.missionInfo.effectType == Consts.MISSION_EFF_TYPE_FOREVER) != null;
            havReward_active = missions.Find(c => !c.isTakeRewards && c.myProgress >= c.missionInfo.required && c.missionInfo.effectType == Consts.MISSION_EFF_TYPE_DAILY) != null;

            if (action != null) action(havReward_active || havReward_achive);
        });
    }
    /// <summary>
    /// Every mission with a dialog reads the same single "missionTalk" record, which is not keyed
    /// by mission. The record is created with all flags false on first use. talkInfo is replaced on
    /// each pass, so it ends up holding the last mission with a dialog.
    /// </summary>
    static void GenTalkInfo()
    {
        for (int i = 0, max = missions.Count; i < max; i++)
        {
            if (string.IsNullOrEmpty(missions[i].missionInfo.dialog))
                continue;
            Debug.Log("dialog " + missions[i].missionInfo.dialog);
            string save = DataHelper.LoadString("missionTalk", null);
            bool before = false;
            bool complete = false;
            bool finished = false;
            if (!string.IsNullOrEmpty(save))
            {
                Hashtable json = MiniJSON.jsonDecode(save) as Hashtable;
                // The stored record must hold the keys before, completed and finished, each with a
                // parsable bool.
                before = bool.Parse(json["before"].ToString());
                complete = bool.Parse(json["completed"].ToString());
                finished = bool.Parse(json["finished"].ToString());
            }
            else
            {
                Hashtable save_t = new Hashtable();
                save_t.Add("before", before);
                save_t.Add("completed", complete);
                save_t.Add("finished", finished);
                string data = MiniJSON.jsonEncode(save_t);
                DataHelper.Save("missionTalk", data);
            }
            Debug.Log("bool " + before + " " + complete + " " + finished);
            talkInfo = new MissionTalkInfo() { missionId = missions[i].missionInfo.missionId, before = before, complete = complete, finished = finished };
            // The dialog must decode to a JSON object. Its optional arrays "before", "completed"
            // and "finished" each hold objects with name and content fields.
            Hashtable json_info = MiniJSON.jsonDecode(missions[i].missionInfo.dialog) as Hashtable;
            if (json_info == null)
            {
                Debug.Log("table null ");
                // If the dialog is not an object, talkInfo is left without any talk lists.
                continue;
            }
            ArrayList before_list = json_info.ContainsKey("before") ? json_info["before"] as ArrayList : null;
            ArrayList complete_list = json_info.ContainsKey("completed") ? json_info["completed"] as ArrayList : null;
            ArrayList finished_list = json_info.ContainsKey("finished") ? json_info["finished"] as ArrayList : null;
            if (before_list != null)
            {
                talkInfo.talk_before = new List<TalkItem>();
                for (int x = 0, xmax = before_list.Count; x < xmax; x++)
                {
                    Hashtable item = before_list[x] as Hashtable;
                    TalkItem talkItem = new TalkItem() { name = item["name"].ToString(), content = item["content"].ToString() };
                    talkInfo.talk_before.Add(talkItem);
                }
            }
            if (complete_list != null)
            {
                talkInfo.talk_complete = new List<TalkItem>();
                for (int x = 0, xmax = complete_list.Count; x < xmax; x++)
                {
                    Hashtable item = complete_list[x] as Hashtable;
                    TalkItem talkItem = new TalkItem() { name = item["name"].ToString(), content = item["content"].ToString() };
                    talkInfo.talk_complete.Add(talkItem);
                }
            }
            if (finished_list != null)
            {
                talkInfo.talk_finished = new List<TalkItem>();
                for (int x = 0, xmax = finished_list.Count; x < xmax; x++)
                {
                    Hashtable item = finished_list[x] as Hashtable;
                    TalkItem talkItem = new TalkItem() { name = item["name"].ToString(), content = item["content"].ToString() };
                    talkInfo.talk_finished.Add(talkItem);
                }
            }
        }
    }
    public static MissionTalkInfo talkInfo { get; private set; }
    /// <summary>
    /// "before" and "completed" set their flag and save the record again. Any other key marks the
    /// dialog finished, deletes the record and clears talkInfo, so the next GenTalkInfo starts with
    /// all flags false. A null key throws on Equals.
    /// </summary>
    public static void SetTalkStatusTalked(string key)
    {
        if (talkInfo == null)
            return;
        if (key.Equals("before"))
        {
            talkInfo.before = true;
        }
        else if (key.Equals("completed"))
        {
            talkInfo.complete = true;
        }
        else
        {
            talkInfo.finished = true;
            //清除缓存数据
            DataHelper.DeleteData("missionTalk");
            talkInfo = null;
            return;
        }
        Hashtable save = new Hashtable();
        save.Add("before", talkInfo.before);
        save.Add("completed", talkInfo.complete);
        save.Add("finished", talkInfo.finished);
        string data = MiniJSON.jsonEncode(save);
        DataHelper.Save("missionTalk", data);
    }
    /// <summary>
    /// Each talk list stays null when the dialog has no matching array.
    /// </summary>
    public class MissionTalkInfo
    {
        public long missionId;
        public bool before;
        public bool complete;
        public bool finished;
        public List<TalkItem> talk_before;
        public List<TalkItem> talk_complete;
        public List<TalkItem> talk_finished;
    }
    public class TalkItem
    {
        public string name;
        public string content;
    }
}
