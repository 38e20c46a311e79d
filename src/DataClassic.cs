/*
 * Keeps the classic-mode records: best score, furthest section and running total, stored locally
 * through DataHelper. It also holds the score reward tiers read from a config file and the last
 * infinity score status fetched from the server. Init loads the three counters and parses the
 * tiers. GetEndlessModeData requests the status and runs the supplied callback once the response
 * is stored. UpdateHistoryValue raises the records and adds to the total after a run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.melretra.jxtz.protobuf;
using UnityEngine.Events;

/// <summary>
/// 经典模式
/// </summary>
public class DataClassic
{
    #region 属性api
    /// <summary>
    /// 领取奖励信息描述
    /// </summary>
    public class ClassicRewardInfo
    {
        public int id;
        public int score;
        /// <summary>
        /// Parsed from the row's first_reach_rewards string.
        /// </summary>
        public Prop[] rewards;
    }

    /// <summary>
    /// A single slot: a second GetEndlessModeData before the first response replaces the first
    /// caller's callback.
    /// </summary>
    static Action callBack;

    //历史值=云端存储的历史值并本地化储存
    static int historySection, historyScore, totalScore;
    public static int HistorySection { get { return historySection; } }
    public static int HistoryScore { get { return historyScore; } }
    public static GetInfinityScoreResp scoreStatus { get; private set; }
    //奖励信息描述
    public static List<ClassicRewardInfo> rewardInfos { get; private set; }
    #endregion

    #region api 初始化
    public static void Init()
    {
        // Keys not saved yet start at 0.
        historySection = DataHelper.LoadInt("historySection", 0);
        historyScore = DataHelper.LoadInt("historyScore", 0);
        totalScore = DataHelper.LoadInt("totalScore", 0);
        //配置数据解析
        rewardInfos = new List<ClassicRewardInfo>();
        string conf = DataHelper.ReadFile("PassInfinity");
        // The config must be a JSON array of objects with id, score and first_reach_rewards.
        // int.Parse throws on non-numeric values.
        ArrayList rewardRows = (ArrayList)(MiniJSON.jsonDecode(conf));
        for (int i = 0; i < rewardRows.Count; i++)
        {
            Hashtable single = (Hashtable)rewardRows[i];
            ClassicRewardInfo temp = new ClassicRewardInfo();
            temp.id = int.Parse((single["id"]).ToString());
            temp.score = int.Parse((single["score"]).ToString());
            temp.rewards = DataProp.GenPropArr(single["first_reach_rewards"].ToString());
            rewardInfos.Add(temp);
        }
    }
    #endregion

    #region api 网络请求
    public static void GetEndlessModeData(Action call)
    {
        GetInfinityScoreReq req = new GetInfinityScoreReq();
        NetHelper.Request<GetInfinityScoreReq, GetInfinityScoreResp>(UriConsts.GET_USER_INFINITY_SCORE, req, GetInfinityResp);
        callBack = call;
    }
    private static void GetInfinityResp(GetInfinityScoreResp resp)
    {
        scoreStatus = resp;
        if (callBack != null)
        {
            callBack();
        }
    }
    #endregion

    #region api 数据本地化
    /// <summary>
    /// 历史记录更新
    /// </summary>
    /// <returns>是不是新纪录</returns>
    public static bool UpdateHistoryValue(int score, int section)
    {
        bool isforceUpate = false;//默认不是刷新新纪录
        // Strictly greater, so equalling the best score is not a new record.
        if (score > historyScore)
        {
            historyScore = score;
            DataHelper.Save("historyScore", historyScore);
            isforceUpate = true;//分数刷新
        }
        // The section record is raised independently and never affects the return value.
        if (section > historySection)
        {
            historySection = section;
            DataHelper.Save("historySection", historySection);
        }
        // Every call adds the score, record or not. Example: best 100, score 120, section 3
        // against best 5 gives best 120, section still 5, total +120, and returns true.
        totalScore += score;

        DataHelper.Save("totalScore", totalScore);
        return isforceUpate;
    }
    /// <summary>
    /// 保存关卡状态
    /// </summary>
    private static void Save()
    {
        // Writes all three counters unconditionally, whereas UpdateHistoryValue saves a best value
        // only when it rises.
        DataHelper.Save("historySection", historySection);
        DataHelper.Save("historyScore", historyScore);
        DataHelper.Save("totalScore", totalScore);
    }
    #endregion
}
