/*
 * Loads lucky-draw pool entries from the "Draw" data file, and draw fees and free-draw counts from
 * DataSysConfig. It then mirrors the server's draw status and draw results through NetHelper
 * requests that share one static callback slot. Draw results wait in rewards until ObtainRewards
 * grants them. CheckFreeTime fetches fresh status before deciding whether any free draw remains.
 */
using System.Collections;
using System.Collections.Generic;
using com.melretra.jxtz.protobuf;
using UnityEngine;
using System;
using UnityEngine.UI;

public class DataDraw
{
    public class DrawInfo
    {
        public int id;
        public int type;
        public Prop prop;
        public int weight;
    }
    static Action callBack;
    public static List<DrawInfo> rewardsPool_gold { get; private set; }
    public static List<DrawInfo> rewardsPool_card { get; private set; }
    public static List<PropCount> rewards { get; private set; }
    public static Prop card { get { return DataProp.GetProp(Consts.PROP_DRAW_CARD); } }
    public static GetLuckyIndianaUserInfoResp DrawStatus { get; private set; }
    public static int DrawFee_Gold_one { get; private set; }
    public static int DrawFee_Gold_ten { get; private set; }
    public static int DrawFee_Card_one { get; private set; }
    public static int DrawFee_Card_ten { get; private set; }
    public static int totalFreeTime_gold { get; private set; }
    public static int totalFreeTime_card { get; private set; }

    public static void Init()
    {
        // Both pools are recreated on each call, so a repeat Init replaces entries instead of
        // appending them.
        rewardsPool_gold = new List<DrawInfo>();
        rewardsPool_card = new List<DrawInfo>();
        string json = DataHelper.ReadFile("Draw");
        System.Collections.ArrayList arr = (System.Collections.ArrayList)MiniJSON.jsonDecode(json);
        for (int i = 0; i < arr.Count; i++)
        {
            Hashtable ht = (Hashtable)arr[i];
            DrawInfo draw = new DrawInfo()
            {
                id = int.Parse(ht["id"].ToString()),
                type = int.Parse(ht["type"].ToString()),
                prop = DataProp.GenPropArr(ht["prop"].ToString())[0],
                weight = int.Parse(ht["weight"].ToString()),
            };
            // Type 1 goes to the gold pool; any other type, unknown ones included, goes to the
            // card pool.
            if (draw.type == 1)
            {
                rewardsPool_gold.Add(draw);
            }
            else
            {
                rewardsPool_card.Add(draw);
            }
        }
        // Each config value must parse as an integer; otherwise int.Parse throws and the fields
        // after it stay unset.
        DrawFee_Gold_one = int.Parse(DataSysConfig.getConfigVal("draw.gold.one.cost"));
        DrawFee_Gold_ten = int.Parse(DataSysConfig.getConfigVal("draw.gold.ten.cost"));
        DrawFee_Card_one = int.Parse(DataSysConfig.getConfigVal("draw.card.one.cost"));
        DrawFee_Card_ten = int.Parse(DataSysConfig.getConfigVal("draw.card.ten.cost"));
        totalFreeTime_gold = int.Parse(DataSysConfig.getConfigVal("draw.gold.free.num"));
        totalFreeTime_card = int.Parse(DataSysConfig.getConfigVal("draw.card.free.num"));
    }
    
    public static void GetLuckDrawStatus(Action call)
    {
        GetLuckyIndianaUserInfoReq req = new GetLuckyIndianaUserInfoReq();
        NetHelper.Request<GetLuckyIndianaUserInfoReq, GetLuckyIndianaUserInfoResp>(UriConsts.GET_USER_DRAW_LUCKY_INDIANA_INFO, req, GetLuckDrawStatusResp, true);
        callBack = call;
    }
    static void GetLuckDrawStatusResp(GetLuckyIndianaUserInfoResp resp)
    {
        DrawStatus = resp;
        if (callBack != null)
        {
            callBack();
        }
    }

    public static void GetLuckDrawReq(int drawType, int drawCount, Action call)
    {
        GetLuckyIndianaReq req = new GetLuckyIndianaReq() { type = drawType, count = drawCount };
        NetHelper.Request<GetLuckyIndianaReq, GetLuckyIndianaResp>(UriConsts.GET_USER_DRAW_LUCKY_INDIANA, req, GetLuckDrawResp, true);
        callBack = call;

        // Draw type 1001 (the gold pool, paid with diamonds) counts as a gold draw; every other type is logged as a voucher draw.
        if (drawType == 1001)
        {
            GameAnalytics.GoldDraw(drawCount);
        }
        else
        {
            GameAnalytics.VoucherDraw(drawCount);
        }

    }
    static void GetLuckDrawResp(GetLuckyIndianaResp resp)
    {
        // Props are refreshed before rewards is stored, and the callback runs after both.
        DataProp.GetPropInfo();
        rewards = resp.propCounts;
        if (callBack != null)
        {
            callBack();
        }
    }

    public static void ObtainRewards()
    {
        // Only null is checked; an empty list is still passed to DataProp.Obtain and then cleared.
        if (rewards == null)
        {
            return;
        }
        DataProp.Obtain(rewards, "获得");
        rewards = null;
    }

    /// <summary>
    /// 检查免费抽奖次数
    /// </summary>
    public static void CheckFreeTime(Action<bool> action)
    {
        // Goes through GetLuckDrawStatus, so it replaces any pending callBack and always sends a
        // fresh status request.
        GetLuckDrawStatus(() =>
        {
            //--免费次数有剩余
            bool isHaveFreeTime = (DrawStatus.cardFreeNum < totalFreeTime_card && NetHelper.SysTime >= DrawStatus.cardFreeTime)
                || (DrawStatus.goldFreeNum < totalFreeTime_gold && NetHelper.SysTime >= DrawStatus.goldFreeTime);
            if (action != null)
            {
                action(isHaveFreeTime);
            }
        });
    }
}
