/*
 * Holds configuration and server data for a ranking activity tied to the player's registration
 * day. It has three leaderboards (levels cleared, endless score, company value), indexed 0 to 2 in
 * the parallel arrays tabContents, tabTypes and rewards_rankType. Init must run first: it parses
 * the reward tiers file, builds base rewards and the condition and rule texts from system config,
 * and reads maxRank. Each request method stores a callback in the shared callBack and sends a
 * protobuf request through NetHelper. Its handler saves rankItems or myRank, or grants props
 * through DataProp.Obtain, before running the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DataActiveRank
{
    #region 属性api
    //显示活动时间
    static readonly public int activeTime = 3;
    //展示挑战类型标题
    static readonly public string[] typeTtileContents = new string[] { "通关关卡", "无尽模式得分", "公司市值" }; //挑战类型
    //tab标签条目
    static readonly public string[] tabContents = new string[] { "闯关大挑战", "无尽大比拼", "公司大比拼" };//tab 标签
    //tab标签对应的服务端排行榜名称
    static readonly public string[] tabTypes = new string[] { "FINISH_PASS", "INFINITY_SCORE", "COMPANY_VALUE" }; //type 类型
    //对应的排行榜奖励类型
    readonly static public string[] rewards_rankType = new string[] { "FINISH_PASS", "INFINITY_SCORE", "COMPANY_VALUE" };

    /// <summary>
    /// 开启全民活动后的奖励配置
    /// </summary>
    static List<ActiveRankRewardsInfo> rewards;

    /// <summary>
    /// 活动是否在有效期内 策划要求，只要刷新后就更新时间
    /// </summary>
    public static bool isFinished
    {
        get
        {
            RefreshActivingRankIndex();
            // Every read recomputes the day index first. A day difference of 3 returns false; 4 or
            // more returns true.
            return curRankIndex >= 4;
        }
    }
    /// <summary>
    /// 当日注册，开启活动的天数 满足3天 赠送翻牌获得钻石  1：*（活动开启不满3天的，正常结束）
    /// </summary>
    public static int curRankIndex { get; private set; }

    /// <summary>
    /// 最大排名
    /// </summary>
    public static int maxRank { get; private set; }
    /// <summary>
    /// 排行榜过期时间
    /// </summary>
    public static DateTime endTime { get; private set; }

    /// <summary>
    /// 当前角色排名
    /// </summary>
    public static com.melretra.jxtz.protobuf.GetMyActivityStartGameRankResp myRank { get; private set; }
    /// <summary>
    /// 当前排行榜数据
    /// </summary>
    public static List<com.melretra.jxtz.protobuf.RankItem> rankItems { get; private set; }
    /// <summary>
    /// 注册基础奖励
    /// </summary>
    public static List<Prop[]> baseRewards { get; private set; }
    /// <summary>
    /// 全民奖励入围条件
    /// </summary>
    public static string[] quanminAwardCondition { get; private set; }
    public static string[] rules { get; private set; }
    #endregion

    #region 请求api

    public static void Init()
    {
        // Creating a new list means a repeated Init replaces the earlier tiers instead of
        // appending to them.
        rewards = new List<ActiveRankRewardsInfo>();
        string conf = DataHelper.ReadFile("ActivityStartGameReward");
        // The file must decode to a JSON array of objects, each with start_index, end_index,
        // rank_type and rewards. int.Parse throws on a non-numeric index.
        ArrayList indexs = (ArrayList)(MiniJSON.jsonDecode(conf));
        for (int i = 0; i < indexs.Count; i++)
        {
            Hashtable single = (Hashtable)indexs[i];
            ActiveRankRewardsInfo temp = new ActiveRankRewardsInfo();
            temp.startIndex = int.Parse(single["start_index"].ToString());
            temp.endIndex = int.Parse(single["end_index"].ToString());
            temp.rankType = single["rank_type"].ToString();
            temp.rewards = DataProp.GenPropArr(single["rewards"].ToString());
            rewards.Add(temp);
        }
        // Only entries of the same rank type are compared by startIndex; a pair with different
        // types returns 0. The Stable_merge option is chosen for this sort.
        Sortter.Sort<ActiveRankRewardsInfo>(rewards, delegate (ActiveRankRewardsInfo left, ActiveRankRewardsInfo right)
        {
            if (!left.rankType.Equals(right.rankType))
            {
                return 0;
            }
            else
            {
                // Equal startIndex values return 1, not 0.
                return left.startIndex < right.startIndex ? -1 : 1;
            }
        }, Sortter.Algorithm.Stable_merge);

        // Pass, infinity, company follows the same order as tabTypes, so baseRewards is indexed
        // like the tabs.
        baseRewards = new List<Prop[]>();
        Prop[] pass = DataProp.GenPropArr(DataSysConfig.getConfigVal("rank.same.day.regist.pass.base.rewards"));
        Prop[] infinity = DataProp.GenPropArr(DataSysConfig.getConfigVal("rank.same.day.regist.infinity.base.rewards"));
        Prop[] company = DataProp.GenPropArr(DataSysConfig.getConfigVal("rank.same.day.regist.company.base.rewards"));
        baseRewards.Add(pass);
        baseRewards.Add(infinity);
        baseRewards.Add(company);
        // The config value is a level id. The name from DataScene.GetUniqueLevel is what shows in
        // the texts built below.
        string cp = DataScene.GetUniqueLevel(int.Parse(DataSysConfig.getConfigVal("rank.same.day.regist.on.rank.min.pass"))).name;
        int si = int.Parse(DataSysConfig.getConfigVal("rank.same.day.regist.on.rank.min.infinity.score"));
        int cv = int.Parse(DataSysConfig.getConfigVal("rank.same.day.regist.on.rank.min.company.value"));
        // quanminAwardCondition and rules use the same three thresholds, in tab order.
        quanminAwardCondition = new String[3]{
            String.Format("只需要通关{0}即可领取全民奖励",cp),
            String.Format("只需要无尽模式分数{0}即可领取全民奖励",si),
            String.Format("只需要公司市值达到{0}即可领取全民奖励",cv)
        };
        rules = new string[3] {
            string.Format("活动规则:\n通关{0}即可领取全民奖励！\n排名前20名的玩家更可领取超值大奖！",cp),
            string.Format("活动规则:\n无尽模式分数达到{0}即可领取全民奖励！\n排名前20名的玩家更可领取超级大礼包!",si),
            string.Format("活动规则:\n公司市值达到{0}即可领取全民奖励！\n排名前20名的玩家更可领取超级大礼包!",cv)
        };
        // Read straight from config; int.Parse throws if the value is not an integer.
        maxRank = int.Parse(DataSysConfig.getConfigVal("rank.same.day.regist.on.rank.max.player"));
    }
    private static Action callBack;
    /// <summary>
    /// 活动奖励信息
    /// </summary>
    public class ActiveRankRewardsInfo
    {
        /// <summary>
        /// Taken from the row's start_index and used as the sort key within a rank type.
        /// </summary>
        public int startIndex;
        public int endIndex;
        public string rankType;
        /// <summary>
        /// Parsed from the row's rewards string by DataProp.GenPropArr.
        /// </summary>
        public Prop[] rewards;
    }
    /// <summary>
    /// 获取奖励配置信息
    /// </summary>
    /// <param name="rankType"></param>
    /// <returns></returns>
    public static List<ActiveRankRewardsInfo> GetRewardsInfos(string rankType)
    {
        // Returns a new list of the tiers whose rankType matches the argument exactly, in sorted
        // order. An unknown type yields an empty list. Calling this before Init throws, because
        // rewards is still null.
        List<ActiveRankRewardsInfo> res = rewards.FindAll(delegate (ActiveRankRewardsInfo value)
        {
            if (value.rankType.Equals(rankType))
            {
                return true;
            }
            else
            {
                return false;
            }
        });
        return res;
    }
    /// <summary>
    /// 注册全服活动排名信息
    /// </summary>
    public static void GetActivityRanksInfo(string rankType, Action call)
    {
        com.melretra.jxtz.protobuf.GetActivityStartGameRankReq req = new com.melretra.jxtz.protobuf.GetActivityStartGameRankReq()
        {
            rankType = rankType
        };
        Debug.Log("GetActivity RankList");
        // callBack is stored after the request is sent, and the handler reads the slot when it
        // runs. Any newer rank request therefore replaces this caller's callback.
        NetHelper.Request<com.melretra.jxtz.protobuf.GetActivityStartGameRankReq, com.melretra.jxtz.protobuf.GetActivityStartGameRankResp>(UriConsts.GET_ACTIVITY_START_GAME_RANK, req, GetActivityRankInfoResp);
        callBack = call;
    }
    private static void GetActivityRankInfoResp(com.melretra.jxtz.protobuf.GetActivityStartGameRankResp resp)
    {
        // The server's list replaces the previous one whole; nothing is merged.
        rankItems = resp.rankItems;
        DispatchCallBack();
    }
    /// <summary>
    /// 注册角色活动排行信息
    /// </summary>
    public static void GetMyActivityRankInfo(string rankType, Action call)
    {
        com.melretra.jxtz.protobuf.GetMyActivityStartGameRankReq req = new com.melretra.jxtz.protobuf.GetMyActivityStartGameRankReq()
        {
            rankType = rankType
        };
        NetHelper.Request<com.melretra.jxtz.protobuf.GetMyActivityStartGameRankReq, com.melretra.jxtz.protobuf.GetMyActivityStartGameRankResp>(UriConsts.GET_MY_ACTIVITY_START_GAME_RANK, req, GetMyActivityRankInfoResp);
        callBack = call;
    }
    private static void GetMyActivityRankInfoResp(com.melretra.jxtz.protobuf.GetMyActivityStartGameRankResp resp)
    {
        myRank = resp;
        DispatchCallBack();
    }
    /// <summary>
    /// 请求全民排名奖励信息
    /// </summary>
    public static void TakeActivityRankRewards(string rankType, Action call)
    {
        com.melretra.jxtz.protobuf.TakeActivityStartGameRankRewardsReq req = new com.melretra.jxtz.protobuf.TakeActivityStartGameRankRewardsReq()
        {
            rankType = rankType
        };
        NetHelper.Request<com.melretra.jxtz.protobuf.TakeActivityStartGameRankRewardsReq, com.melretra.jxtz.protobuf.TakeActivityStartGameRankRewardsResp>(UriConsts.TAKE_ACTIVITY_START_GAME_RANK_REWARDS, req, TakeActivityRankRewardsResp);
        callBack = call;
    }
    private static void TakeActivityRankRewardsResp(com.melretra.jxtz.protobuf.TakeActivityStartGameRankRewardsResp resp)
    {
        // The response's props are granted with the label "获得" before the callback runs.
        DataProp.Obtain(resp.propCounts, "获得");
        DispatchCallBack();
    }
    /// <summary>
    /// 领取排名基础奖励
    /// </summary>
    public static void TakeActivityStartGameBaseRewards(string rankType, Action call)
    {
        com.melretra.jxtz.protobuf.TakeActivityStartGameBaseRewardsReq req = new com.melretra.jxtz.protobuf.TakeActivityStartGameBaseRewardsReq()
        {
            rankType = rankType
        };
        NetHelper.Request<com.melretra.jxtz.protobuf.TakeActivityStartGameBaseRewardsReq, com.melretra.jxtz.protobuf.TakeActivityStartGameBaseRewardsResp>(UriConsts.TAKE_ACTIVITY_START_GAME_BASE_REWARDS, req, TakeActivityStartGameBaseRewardsResp);
        callBack = call;
    }
    private static void TakeActivityStartGameBaseRewardsResp(com.melretra.jxtz.protobuf.TakeActivityStartGameBaseRewardsResp resp)
    {
        DataProp.Obtain(resp.propCounts, "获得");
        // Behaves the same as DispatchCallBack, written inline.
        if (callBack != null)
        {
            callBack();
        }
    }
    #endregion

    #region public api
    /// <summary>
    /// 判定全民开启天数，以及结束日期凌晨
    /// </summary>
    public static void RefreshActivingRankIndex()
    {
        // curRankIndex is the day gap between registration time and current server time, as
        // Util.DateDiffOfDay computes it.
        curRankIndex = Util.DateDiffOfDay(Player.RegistTime, NetHelper.SysTime);
        //下一个凌晨 时间点
        DateTime reset = Util.CovertIntDateTime(NetHelper.SysTime).AddDays(1);
        // Example: if server time converts to 14:30 on day D, reset is 14:30 on day D+1 and
        // endTime becomes 00:00 of day D+1, the next midnight.
        endTime = new DateTime(reset.Year, reset.Month, reset.Day, 0, 0, 0);
    }
    #endregion

    #region 数据分发
    private static void DispatchCallBack()
    {
        if (callBack != null)
        {
            callBack();
        }
    }
    #endregion
}
