/*
 * Talks to the server about a player's return activity: fetching its activity list, checking
 * whether one exists, claiming a reward and saving into the activity's diamond bank. Each public
 * request stores the caller's callback in the shared static callBack and sends a protobuf request
 * through NetHelper. The matching private handler updates static state, then runs that callback
 * through Dispatch. The reward claim is the exception: it hands the callback to DataProp.Obtain
 * instead. Because there is one callback slot, a request made while another is pending replaces
 * the earlier caller's callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DataActiveFallBack
{
    #region 属性api
    /// <summary>
    /// 回归请求奖励的时候的提示回调
    /// </summary>
    static UnityAction callBack;

    public static List<com.melretra.jxtz.protobuf.ActivityInfo> activityInfos { get; private set; }
    public static bool IsExistActivity { get; private set; }
    #endregion

    #region 请求api
    /// <summary>
    /// 获取玩家回归活动信息
    /// </summary>
    /// <param name="call"></param>
    public static void GetUserActivityInfo(UnityAction call)
    {
        com.melretra.jxtz.protobuf.GetUserActivityInfoReq req = new com.melretra.jxtz.protobuf.GetUserActivityInfoReq();
        NetHelper.Request<com.melretra.jxtz.protobuf.GetUserActivityInfoReq, com.melretra.jxtz.protobuf.GetUserActivityInfoResp>(UriConsts.GET_PLAYER_ACTIVITY_INFO, req, GetUserActivityInfoResp);
        callBack = call;
    }
    private static void GetUserActivityInfoResp(com.melretra.jxtz.protobuf.GetUserActivityInfoResp resp)
    {
        // A null response and a null list both leave activityInfos null, so readers must check for
        // null. The callback still runs in either case.
        if (resp == null || resp.activityInfos == null)
        {
            activityInfos = null;
        }
        else
        {
            activityInfos = resp.activityInfos;
        }
        Dispatch();
    }

    /// <summary>
    /// 领取回归奖励的请求
    /// </summary>
    public static void GetRewardReq(int activityId, int itemId, UnityAction callback)
    {
        callBack = callback;
        com.melretra.jxtz.protobuf.TakeUserActivityRewardsReq req = new com.melretra.jxtz.protobuf.TakeUserActivityRewardsReq();
        req.activityId = activityId;
        req.itemId = itemId;
        NetHelper.Request<com.melretra.jxtz.protobuf.TakeUserActivityRewardsReq, com.melretra.jxtz.protobuf.TakeUserActivityRewardsResp>(UriConsts.GET_PLAYER_ACTIVITY_REWARD, req, GetRewardResp);
    }
    private static void GetRewardResp(com.melretra.jxtz.protobuf.TakeUserActivityRewardsResp resp)
    {
        // The stored callback goes to DataProp.Obtain along with the label "获得" rather than
        // through Dispatch.
        DataProp.Obtain(resp.rewards, "获得",callBack);
    }

    /// <summary>
    /// 领取回归活动钻石储蓄奖励的请求
    /// </summary>
    public static void PrestoreReq(int activityId, int itemId, UnityAction callback)
    {
        callBack = callback;
        com.melretra.jxtz.protobuf.SaveActivityDiamondBankReq req = new com.melretra.jxtz.protobuf.SaveActivityDiamondBankReq();
        req.activityId = activityId;
        req.itemId = itemId;
        NetHelper.Request<com.melretra.jxtz.protobuf.SaveActivityDiamondBankReq, com.melretra.jxtz.protobuf.SaveActivityDiamondBankResp>(UriConsts.SAVE_PLAYER_ACTIVITY_REWARD_DIAMOND_BANK, req, PrestoreResp);
    }
    private static void PrestoreResp(com.melretra.jxtz.protobuf.SaveActivityDiamondBankResp resp)
    {
        // The response body is not read: activityInfos keeps whatever the last GetUserActivityInfo
        // stored, and only the callback runs.
        Dispatch();
    }

    /// <summary>
    /// 检查是不是有回归活动开启
    /// </summary>
    public static void CheckFallBackActivityOpen(UnityAction action)
    {
        com.melretra.jxtz.protobuf.GetUserActivityInfoExistReq req = new com.melretra.jxtz.protobuf.GetUserActivityInfoExistReq();
        NetHelper.Request<com.melretra.jxtz.protobuf.GetUserActivityInfoExistReq, com.melretra.jxtz.protobuf.GetUserActivityInfoExistResp>(UriConsts.GET_PLAYER_ACTIVITY_EXIST_INFO, req, GetUserActivityExistResp);
        callBack = action;
    }
    private static void GetUserActivityExistResp(com.melretra.jxtz.protobuf.GetUserActivityInfoExistResp resp)
    {
        // IsExistActivity starts false and keeps its previous value until this response arrives.
        IsExistActivity = resp.isExist;
        Dispatch();
    }
    #endregion

    #region 回调分发
    private static void Dispatch()
    {
        // The null check lets callers pass null when they need no notification.
        if (callBack != null)
        {
            callBack();
        }
    }
    #endregion
}
