/*
 * Tracks the player's company missions and the heroes assigned to them. It mirrors the server
 * through NetHelper request/response pairs that share one static callback slot. GenFalseMission
 * builds a local tutorial mission, which the mission-list response injects into the server list.
 * When that mission is started or claimed, the work happens on the client with no request sent.
 * StartCompanyMissionResp reads curMission, so callers must set it to the mission being started
 * before that response arrives.
 */
using System;
using System.Collections.Generic;
using com.melretra.jxtz.protobuf;
using UnityEngine;
using UnityEngine.UI;

public static class DataCompanyMission
{
    public static Prop missionCard { get { return DataProp.GetProp(Consts.PROP_MISSION_CARD); } }
    /// <summary>
    /// This is the value RefreshUserCompanyMissions compares against to pick the analytics flag.
    /// </summary>
    public static int refreshFeePropId { get { return 1001; } }
    public static int meanwhileTaskNum { get { return DataCompany.meanwhileTaskNum; } }
    public static int maxTakeHeroNum = 3;
    public static readonly int refreshFee = 100;
    public static DateTime nextRefreshTime { get; private set; }
    public static List<CompanyMissionStatus> missions { get; private set; }
    /// <summary>
    /// Maps a hero ID to the missionId of its mission; rebuilt from scratch on each mission-list
    /// response.
    /// </summary>
    public static Dictionary<int, int> herosInMission { get; private set; }
    /// <summary>
    /// Starts at 9. Only TakeCompanyMissionRewardResp changes it, and only for rates 100, 200 or
    /// 300; any other rate keeps the previous value.
    /// </summary>
    public static int buyType = 9;

    static Action callBack;
    public static void GetMyCompanyMissions(Action call)
    {
        GetMyCompanyMissionReq req = new GetMyCompanyMissionReq();
        NetHelper.Request<GetMyCompanyMissionReq, GetMyCompanyMissionResp>(UriConsts.GET_MY_COMPANY_MISSION_LIST, req, GetMyCompanyMissionsResp, true);
        callBack = call;
    }
    static void GetMyCompanyMissionsResp(GetMyCompanyMissionResp resp)
    {
        if (herosInMission == null)
        {
            herosInMission = new Dictionary<int, int>();
        }
        // Cleared before refilling, so heroes absent from the new list drop out.
        herosInMission.Clear();
        // While the tutorial mission is active it takes the place of the first server mission, or
        // is added when the server list is empty.
        if (bFalsMission)
        {
            if (resp.companyMissionStatus.Count > 0)
                resp.companyMissionStatus[0] = FalseMission;
            else
                resp.companyMissionStatus.Add(FalseMission);
        }
        // missions is the response's own list, so the tutorial mission inside it is the same
        // object that StartCompanyMission later changes.
        missions = resp.companyMissionStatus;
        for (int i = 0, cnt = missions.Count; i < cnt; i++)
        {
            List<int> heros = missions[i].heroIds;
            for (int i2 = 0, cnt2 = heros.Count; i2 < cnt2; i2++)
            {
                // A hero listed under two missions ends up mapped to the later one in list order.
                if (herosInMission.ContainsKey(heros[i2]))
                {
                    herosInMission[heros[i2]] = missions[i].companyMissionInfo.missionId;
                }
                else
                {
                    herosInMission.Add(heros[i2], missions[i].companyMissionInfo.missionId);
                }
            }

        }
        nextRefreshTime = Util.CovertIntDateTime(resp.nextRefreshTime);
        if (callBack != null)
        {
            callBack();
        }

    }
    public static void RefreshUserCompanyMissions(int propId, Action call)
    {
        RefreshUserCompanyMissionReq req = new RefreshUserCompanyMissionReq();
        req.propId = propId;
        NetHelper.Request<RefreshUserCompanyMissionReq, RefreshUserCompanyMissionResp>(UriConsts.REFRESH_MY_COMPANY_MISSION_LIST, req, RefreshUserCompanyMissionsResp, true);
        callBack = call;
        // A propId of 1001, the value refreshFeePropId returns, logs true; any other prop logs
        // false.
        if (propId == 1001)
        {
            GameAnalytics.CompanyTaskRefresh(true);
        }
        else
        {
            GameAnalytics.CompanyTaskRefresh(false);
        }
    }
    static void RefreshUserCompanyMissionsResp(RefreshUserCompanyMissionResp resp)
    {
        // Only props are refreshed; missions and herosInMission keep the old list until
        // GetMyCompanyMissions runs again.
        DataProp.GetPropInfo();
        if (callBack != null)
        {
            callBack();
        }
    }
    public static void StartCompanyMission(int missionId, int[] heros, Action call)
    {
        // --假任务id
        if (bFalsMission && missionId == FalseMission.companyMissionInfo.missionId)
        {
            FalseMission.isReceive = true;
            FalseMission.startMissionTime = NetHelper.SysTime;
            FalseMission.takeAwardTime = NetHelper.SysTime + 5000;
            // 添加经理人
            for (int _i = 0, _cnt = heros.Length; _i < _cnt; _i++)
            {
                FalseMission.heroIds.Add(heros[_i]);
            }
            DataProp.FalseReduceProp(FalseMission.companyMissionInfo.cost[0].propId, FalseMission.companyMissionInfo.cost[0].count);
            if (call != null)
                call();
            return;
        }
        StartCompanyMissionReq req = new StartCompanyMissionReq();
        req.missionId = missionId;
        if (heros != null)
        {
            for (int i = 0, cnt = heros.Length; i < cnt; i++)
            {
                req.heroIds.Add(heros[i]);
            }
        }
        NetHelper.Request<StartCompanyMissionReq, StartCompanyMissionResp>(UriConsts.START_PLAYER_COMPANY_MISSION, req, StartCompanyMissionResp, true);

        callBack = call;
    }
    static void StartCompanyMissionResp(StartCompanyMissionResp resp)
    {
        DataProp.GetPropInfo();
        // Only the first cost entry is checked; when its propId is 1002, the coupon count drops by
        // its count, e.g. a count of 30 gives ModifyCoupon(-30).
        List<PropCount> list = curMission.companyMissionInfo.cost;
        if (list[0].propId == 1002)
        {
            DataProp.ModifyCoupon(-list[0].count);
        }
        if (callBack != null)
        {
            callBack();
        }
    }
    public static void TakeCompanyMissionReward(int missionId, Action call)
    {
        // --假任务id
        if (bFalsMission && missionId == FalseMission.companyMissionInfo.missionId)
        {
            // Grants the tutorial mission's cost list, 500 of prop 1000 as GenFalseMission builds
            // it. Then the flag and the object are cleared, so later mission-list responses stop
            // injecting it.
            DataProp.Obtain(FalseMission.companyMissionInfo.cost, "获得");
            bFalsMission = false;
            FalseMission = null;
            if (call != null)
            {
                call();
            }
            return;
        }
        TakeCompanyMissionRewardsReq req = new TakeCompanyMissionRewardsReq() { missionId = missionId };
        NetHelper.Request<TakeCompanyMissionRewardsReq, TakeCompanyMissionRewardsResp>(UriConsts.TAKE_COMPANY_MISSION_REWARD, req, TakeCompanyMissionRewardResp, true);
        callBack = call;
    }
    static void TakeCompanyMissionRewardResp(TakeCompanyMissionRewardsResp resp)
    {
        // Rate 100 gives buyType 0, 200 gives 1, and 300 gives 2.
        if (resp.rate == 100)
        {
            buyType = 0;
        }
        else if (resp.rate == 200)
        {
            buyType = 1;
        }
        else if (resp.rate == 300)
        {
            buyType = 2;
        }
        // 奖励飞入动画覆盖了UI 为了 返回任务时刷新UI  ,延迟1s钟获得奖励
        CoroutineRunner.DelayRun(delegate {
            DataProp.Obtain(resp.propCounts, "获得");
        }, 1f);

        // callBack runs at once, about a second before the delayed Obtain grants the rewards.
        if (callBack != null)
        {
            callBack();
        }
    }




    /// <summary>
    /// Replaces any existing tutorial mission. missionId -1 is the value StartCompanyMission and
    /// TakeCompanyMissionReward compare against to take the local path. The single cost entry added
    /// here is the one those methods read at index 0.
    /// </summary>
    public static void GenFalseMission()
    {
        bFalsMission = true;
        FalseMission = new CompanyMissionStatus()
        {
            companyMissionInfo = new CompanyMissionInfo(),
            isReceive = false,
            startMissionTime = 0,
            takeAwardTime = 0
        };
        FalseMission.companyMissionInfo.cost.Add(new PropCount() { propId = 1000, count = 500 });
        FalseMission.companyMissionInfo.des = "这是一个引导任务";
        FalseMission.companyMissionInfo.level = 1;
        FalseMission.companyMissionInfo.minActing = 0;
        FalseMission.companyMissionInfo.minArtistNum = 1;
        FalseMission.companyMissionInfo.minPopular = 0;
        FalseMission.companyMissionInfo.minSong = 0;
        FalseMission.companyMissionInfo.minVariety = 0;
        FalseMission.companyMissionInfo.missionId = -1;
        FalseMission.companyMissionInfo.name = "引导任务";
        FalseMission.companyMissionInfo.timeCost = 5;
        FalseMission.companyMissionInfo.type = 4;

    }

    public static CompanyMissionStatus curMission = null;
    public static bool bFalsMission = false;
    private static CompanyMissionStatus FalseMission = null;
}
