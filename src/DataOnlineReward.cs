/*
 * Loads the online reward tiers from the OnlineRewards data file and tracks which tiers have been
 * taken. getNextRefreshTime computes when the next untaken tier opens, from a base time plus the
 * minute gap since the last taken tier. TakeOnlineReward sends a claim only once that time has
 * passed, and the reply resets the base time to the current server time. GetOnlineRewardStatus
 * marks tiers as taken from the server's list of claimed minute counts. Both requests share one
 * callback, which Dispatch invokes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.melretra.jxtz.protobuf;
using UnityEngine;

public class DataOnlineReward
{
    private static Action callBack;
    static List<OnLineRewardInfo> onlineRewards;
    public static void Init()
    {
        // Replaces the whole list, so a repeated Init resets every taken flag.
        onlineRewards = new List<OnLineRewardInfo>();
        string content = DataHelper.ReadFile("OnlineRewards");
        ArrayList List = (ArrayList)MiniJSON.jsonDecode(content);
        for (int i = 0, count = List.Count; i < count; i++)
        {
            Hashtable hashtable = List[i] as Hashtable;
            OnLineRewardInfo table = new OnLineRewardInfo()
            {
                id = int.Parse(hashtable["id"].ToString()),
                online_time = int.Parse(hashtable["online_time"].ToString()),
                rewards = DataProp.GenPropArr(hashtable["rewards"].ToString()),
                isTakeReward = false,
            };
            onlineRewards.Add(table);
        }
    }

    public class OnLineRewardInfo
    {
        public int id;
        public int online_time;//在线时间(单位:分钟)
        public Prop[] rewards;//奖励
        public bool isTakeReward = false;//是否已领取
    }

    public static OnLineRewardInfo getNextRewardsItem()
    {
        // Returns the first untaken tier in file order, or null once all tiers are taken.
        return onlineRewards.Find(c => c.isTakeReward == false);
    }

    /// <summary>
    /// Null until first needed, when it takes Player.onlineTime; after each claim it holds the
    /// reply time.
    /// </summary>
    static Nullable<long> lastRewardTime;

    /// <summary>
    /// 获取下次可领取时间
    /// </summary>
    /// <returns></returns>
    public static long getNextRefreshTime()
    {
        OnLineRewardInfo r = getNextRewardsItem();
        if (r == null)
        {
            // -1 means no tier is left, and TakeOnlineReward treats it as not claimable.
            return -1;
        }
        // The last taken tier in list order gives the minutes already counted.
        OnLineRewardInfo LastR = onlineRewards.FindLast(c => c.isTakeReward == true);
        int lastTime;
        if (LastR == null)
        {
            lastTime = 0;
        }
        else
        {
            lastTime = LastR.online_time;
        }
        lastRewardTime = lastRewardTime ?? Player.onlineTime;
        // Converts the minute gap to milliseconds. With a base of 1,000,000, a next tier at 10
        // minutes and the last taken at 5, the result is 1,000,000 + 5 × 60,000 = 1,300,000.
        return lastRewardTime.Value + ((r.online_time - lastTime) * (60 * 1000));
    }

    /// <summary>
    /// 领取在线奖励
    /// </summary>
    public static void TakeOnlineReward(Action call)
    {
        long t = getNextRefreshTime();
        // Returns without sending a request or setting a callback when the next tier is not yet
        // due or none is left.
        if (NetHelper.SysTime < t || t < 0)
            return;

        OnLineRewardInfo r = onlineRewards.Find(c => c.isTakeReward == false);
        if (r == null)
            return;

        // The claim identifies the tier by its minute count.
        TakeOnlineRewardsReq req = new TakeOnlineRewardsReq { min = r.online_time };
        NetHelper.Request<TakeOnlineRewardsReq, TakeOnlineRewardsResp>(UriConsts.TAKE_ONLINE_REWARDS, req, TakeOnlineRewardsResp);
        callBack = call;
    }
    private static void TakeOnlineRewardsResp(com.melretra.jxtz.protobuf.TakeOnlineRewardsResp resp)
    {
        // Moves the base time to now, so the next gap is measured from this claim.
        lastRewardTime = NetHelper.SysTime;
        DataProp.Obtain(resp.propCounts, "获得", null);
        Dispatch();
    }



    public static void GetOnlineRewardStatus(Action call)
    {
        Debug.LogWarning("GetOnlineRewardStatus");
        GetUserOnlineRewardsStatusReq req = new GetUserOnlineRewardsStatusReq();
        NetHelper.Request<GetUserOnlineRewardsStatusReq, GetUserOnlineRewardsStatusResp>(UriConsts.GET_ONLINE_REWARDS_STATUS, req, GetOnlineRewardsStatusResp);
        callBack = call;
    }
    private static void GetOnlineRewardsStatusResp(com.melretra.jxtz.protobuf.GetUserOnlineRewardsStatusResp resp)
    {
        for (int i = 0, count = resp.rewardsStatus.Count; i < count; i++)
        {
            // Each claimed minute count must match a tier in the table.
            onlineRewards.Find(c => c.online_time == resp.rewardsStatus[i]).isTakeReward = true;
        }
        Dispatch();
    }


    private static void Dispatch()
    {
        if (callBack != null)
            callBack();
    }
}
