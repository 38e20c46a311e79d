/*
 * Holds the player's company state in static fields and serves per-level figures from a table that
 * Init loads. The table is a zero-based list in file order, while level is one-based.
 * Current-level getters therefore read index level - 1, and next-level getters read index level.
 * GetCompanyInfo, UpGradeCompany, GetHourlyInComeReward and the two name-change methods each send
 * a NetHelper request and store the caller's Action in one shared static slot; the matching
 * response handler invokes it after updating state. Hourly income rewards wait in rewards until
 * ObtainRewards grants and clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.melretra.jxtz.protobuf;
using UnityEngine;
using UnityEngine.UI;

public class DataCompany
{
    /// <summary>
    /// One row of the level table; its Prop arrays come from DataProp.GenPropArr applied to the
    /// row's strings.
    /// </summary>
    public struct CompanyLevelInfo
    {
        public int level;
        public string level_name;
        public Prop[] hourly_income;
        public Prop[] cost;
        public int popularity_require;
        public int actor_num_require;
        public int meanwhile_task;
        public int game_gold_plus;
        public int classic_score_plus;
        public int task_time_plus;
        public int phy_bottle_plus;
        public float double_score_time_plus;
        public float rush_time_plus;
    }
    public static string defaultName_com = "未注册公司";
    public static string defaultName_ceo = "player";
    /// <summary>
    /// ceoName and companyName keep these literals until GetCompanyInfoResp overwrites them with
    /// server values.
    /// </summary>
    public static string ceoName = "ceo";
    public static string companyName = "Company";
    /// <summary>
    /// One-based; GetCompanyInfoResp raises a server value of 0 or below to 1, so level - 1 is
    /// never negative.
    /// </summary>
    public static int level = 1;
    public static int popularity = 0;
    public static long marketValue = 0;
    /// <summary>
    /// Recomputed on every read from Player.RegistTime.
    /// </summary>
    public static DateTime buildTime
    {
        get
        {
            return Util.CovertIntDateTime(Player.RegistTime);
        }
    }
    /// <summary>
    /// This field and the four unicom fields below are written only by GetCompanyInfoResp.
    /// </summary>
    public static int vipScore = 0;
    public static int unicomMonthlyAdd_score = 0;
    public static int unicomMonthlyAdd_gold = 0;
    public static int unicomMonthlyAdd_phy = 0;
    public static bool unicomMonthlyAdd_enable = false;
    public static bool isCompanyNameChanged { get; private set; }
    public static DateTime lastHourlyIncomeTime { get; private set; }
    /// <summary>
    /// Index i holds the level i + 1 row only if the file lists levels in ascending order from 1;
    /// Init neither sorts the rows nor uses a row's level field to place it.
    /// </summary>
    private static List<CompanyLevelInfo> companyLevelInfos = new List<CompanyLevelInfo>();
    /// <summary>
    /// Current-level lookup: at level 3 it reads index 2, and it throws if fewer than level rows
    /// are loaded.
    /// </summary>
    public static Prop[] hourlyInCome { get { return companyLevelInfos[level - 1].hourly_income; } }
    public static int popularityRequire { get { return companyLevelInfos[level - 1].popularity_require; } }
    public static int actorNumRequire { get { return companyLevelInfos[level - 1].actor_num_require; } }
    /// <summary>
    /// Reads the next row, guarded by isFullLevel; for example, with 10 rows, level 4 reads index
    /// 4, which is the level-5 row.
    /// </summary>
    public static int upGradeRequire_pop { get { return isFullLevel ? 0 : companyLevelInfos[level].popularity_require; } }
    public static int upGradeRequire_actor { get { return isFullLevel ? 0 : companyLevelInfos[level].actor_num_require; } }
    /// <summary>
    /// Set by GetCompanyInfoResp by comparing the server level with the row count; with 10 rows, a
    /// server level of 10 gives true.
    /// </summary>
    public static bool isFullLevel = false;
    /// <summary>
    /// Does its own bound check and falls back to the last row's cost at or above the top: with 10
    /// rows, level 9 and level 10 both read index 9.
    /// </summary>
    public static Prop[] upGradeCost { get { return level >= companyLevelInfos.Count ? companyLevelInfos[companyLevelInfos.Count - 1].cost : companyLevelInfos[level].cost; } }
    public static int gameGoldPlus { get { return companyLevelInfos[level - 1].game_gold_plus; } }
    public static int classicScorePlus { get { return companyLevelInfos[level - 1].classic_score_plus; } }
    public static int taskTimePlus { get { return companyLevelInfos[level - 1].task_time_plus; } }
    public static int phyBottlePlus { get { return companyLevelInfos[level - 1].phy_bottle_plus; } }
    public static float doubleScoreTimePlus { get { return companyLevelInfos[level - 1].double_score_time_plus; } }
    public static float rushTimePlus { get { return companyLevelInfos[level - 1].rush_time_plus; } }
    public static int meanwhileTaskNum { get { return companyLevelInfos[level - 1].meanwhile_task; } }
    /// <summary>
    /// 3600, the number of seconds in an hour.
    /// </summary>
    public static int inComeSec = 60 * 60;
    public static Prop[] costProps { get { return companyLevelInfos[level - 1].cost; } }

    public static Dictionary<long, UserCompany> userCompanys { get; private set; }
    public static List<PropCount> rewards { get; private set; }

    /// <summary>
    /// Each value goes through int.Parse or float.Parse, so a missing key or a non-numeric value
    /// throws and loading stops partway. Rows are appended without clearing the list, so calling
    /// Init twice doubles the table.
    /// </summary>
    public static void Init()
    {
        string json = DataHelper.ReadFile("Company");
        System.Collections.ArrayList arr = (System.Collections.ArrayList)MiniJSON.jsonDecode(json);
        for (int i = 0; i < arr.Count; i++)
        {
            Hashtable ht = (Hashtable)arr[i];
            int _level = int.Parse(ht["level"].ToString());
            string _level_name = ht["level_name"].ToString();

            string str_Income = ht["hourly_income"].ToString();
            Prop[] _hourly_income = DataProp.GenPropArr(str_Income);

            str_Income = ht["cost"].ToString();
            Prop[] _cost = DataProp.GenPropArr(str_Income);

            int _popularity_require = int.Parse(ht["popularity_require"].ToString());
            int _actor_num_require = int.Parse(ht["actor_num_require"].ToString());
            int _meanwhile_task = int.Parse(ht["meanwhile_task"].ToString());
            int _game_gold_plus = int.Parse(ht["game_gold_plus"].ToString());
            int _classic_score_plus = int.Parse(ht["classic_score_plus"].ToString());
            int _task_time_plus = int.Parse(ht["task_time_plus"].ToString());
            // The file key phy_rate_plus feeds the phy_bottle_plus field.
            int _phy_bottle_plus = int.Parse(ht["phy_rate_plus"].ToString());
            float _double_score_time_plus = float.Parse(ht["double_score_time_plus"].ToString());
            float _rush_time_plus = float.Parse(ht["rush_time_plus"].ToString());

            CompanyLevelInfo companyInfo = new CompanyLevelInfo()
            {
                level = _level,
                level_name = _level_name,
                hourly_income = _hourly_income,
                cost = _cost,
                popularity_require = _popularity_require,
                actor_num_require = _actor_num_require,
                meanwhile_task = _meanwhile_task,
                game_gold_plus = _game_gold_plus,
                classic_score_plus = _classic_score_plus,
                task_time_plus = _task_time_plus,
                phy_bottle_plus = _phy_bottle_plus,
                double_score_time_plus = _double_score_time_plus,
                rush_time_plus = _rush_time_plus
            };
            companyLevelInfos.Add(companyInfo);
        }
        Debug.Log("companyLevelInfos:" + companyLevelInfos.Count);
    }

    /// <summary>
    /// Takes a zero-based index, not a level, so 0 returns the level-1 row. An index at or past the
    /// row count returns a default struct with null arrays and string and zero numbers.
    /// </summary>
    public static CompanyLevelInfo GetCompanyLevelInfo(int level)
    {
        if (companyLevelInfos != null && level < companyLevelInfos.Count)
        {
            return companyLevelInfos[level];
        }
        return new CompanyLevelInfo();
    }

    /// <summary>
    /// One slot shared by every request in this class; a second request started before the first
    /// response arrives replaces the first caller's Action.
    /// </summary>
    static Action callBack;
    public static void GetCompanyInfo(Action call)
    {
        GetMyCompanyInfoReq req = new GetMyCompanyInfoReq();
        NetHelper.Request<GetMyCompanyInfoReq, GetMyCompanyInfoResp>(UriConsts.GET_MY_COMPANY_INFO, req, GetCompanyInfoResp, true);
        callBack = call;
    }
    /// <summary>
    /// Every field is written before callBack runs, so the caller sees the new values; the
    /// analytics event is sent after the callback.
    /// </summary>
    static void GetCompanyInfoResp(GetMyCompanyInfoResp resp)
    {
        UserCompany uc = resp.userCompany;
        level = uc.level <= 0 ? 1 : uc.level;
        ceoName = uc.name;
        companyName = uc.companyName;
        popularity = uc.famous;
        marketValue = uc.companyValue;
        vipScore = uc.vipScore;
        // Any nonzero unicomMonthlyLevel gives the same fixed bonuses: score 20, gold 10, phy 10.
        unicomMonthlyAdd_score = uc.unicomMonthlyLevel == 0 ? 0 : 20;
        unicomMonthlyAdd_gold = uc.unicomMonthlyLevel == 0 ? 0 : 10;
        unicomMonthlyAdd_phy = uc.unicomMonthlyLevel == 0 ? 0 : 10;
        unicomMonthlyAdd_enable = uc.unicomMonthlyLevel != 0;
        isCompanyNameChanged = resp.userCompany.changedCompName;
        // Uses the raw uc.level, not the clamped level, in the comparison.
        isFullLevel = uc.level >= companyLevelInfos.Count;
        lastHourlyIncomeTime = Util.CovertIntDateTime(resp.lastTime);
        if (callBack != null)
        {
            callBack();
        }
        GameAnalytics.CompanyLevel(level);

    }
    public static void UpGradeCompany(Action call)
    {
        PlayerCompanyUpLevelReq req = new PlayerCompanyUpLevelReq();
        NetHelper.Request<PlayerCompanyUpLevelReq, PlayerCompanyUpLevelResp>(UriConsts.UP_PLAYER_COMPANY_LEVEL, req, UpGradeCompanyResp, true);
        callBack = call;
    }
    /// <summary>
    /// The response body is not read, and only props are refreshed. level and the per-level getters
    /// keep the old level until GetCompanyInfo runs again.
    /// </summary>
    static void UpGradeCompanyResp(PlayerCompanyUpLevelResp resp)
    {
        DataProp.GetPropInfo();
        if (callBack != null)
        {
            callBack();
        }
    }
    public static void GetHourlyInComeReward(Action call)
    {
        TakePlayerHourlyInomeReq req = new TakePlayerHourlyInomeReq();
        NetHelper.Request<TakePlayerHourlyInomeReq, TakePlayerHourlyInomeResp>(UriConsts.GET_PLAYER_COMPANY_HOURLY_INCOME, req, GetHourlyInComeRewardResp, true);
        callBack = call;
    }
    static void GetHourlyInComeRewardResp(TakePlayerHourlyInomeResp resp)
    {
        // Stored but not yet granted; ObtainRewards hands them to DataProp later.
        rewards = resp.propCounts;
        if (callBack != null)
        {
            callBack();
        }
    }
    public static void GetUserCompanysInfo(List<long> userIds, Action call)
    {
        callBack = call;
    }
    static void GetUserCompanyInfosResp()
    {
        if (userCompanys == null)
        {
            userCompanys = new Dictionary<long, UserCompany>();
        }
        List<UserCompany> list = null;

        for (int i = 0, cnt = list.Count; i < cnt; i++)
        {
            long userId = list[i].userId;

            if (userCompanys.ContainsKey(userId))
            {
                userCompanys[userId] = list[i];
            }
            else
            {
                userCompanys.Add(userId, userCompanys[i]);
            }
        }
        if (callBack != null)
        {
            callBack();
        }
    }
    //--修改公司名称
    public static void ChangeCompanyName(string name, Action call)
    {
        UserChangeCompanyNameReq req = new UserChangeCompanyNameReq() { companyName = name };
        NetHelper.Request<UserChangeCompanyNameReq, UserChangeCompanyNameResp>(UriConsts.CHANGE_PLAYER_COMPANY_NAME, req, ChangeCompanyNameResp, true);
        callBack = call;
    }
    /// <summary>
    /// companyName and isCompanyNameChanged are not updated here; they change only when
    /// GetCompanyInfoResp runs.
    /// </summary>
    static void ChangeCompanyNameResp(UserChangeCompanyNameResp resp)
    {
        DataProp.GetPropInfo();
        if (callBack != null)
        {
            callBack();
        }
    }
    //--修改CEO名称
    public static void ChangeCEOName(string name, Action call)
    {
        UserChangeNameReq req = new UserChangeNameReq() { name = name };
        NetHelper.Request<UserChangeNameReq, UserChangeNameResp>(UriConsts.CHANGE_PLAYER_NAME, req, ChangeCEONameResp, true);
        callBack = call;
    }
    /// <summary>
    /// ceoName is likewise left as it was until the next GetCompanyInfoResp.
    /// </summary>
    static void ChangeCEONameResp(UserChangeNameResp resp)
    {
        DataProp.GetPropInfo();
        if (callBack != null)
        {
            callBack();
        }
    }

    /// <summary>
    /// Returns without action on a null or empty list. Clearing rewards afterward stops a second
    /// call from granting the same props twice.
    /// </summary>
    public static void ObtainRewards()
    {
        if (rewards == null || rewards.Count <= 0)
        {
            return;
        }
        DataProp.Obtain(rewards, "获得");
        rewards = null;
    }
}
