/*
 * Loads the VIP level table from the local "Vip" file and sorts it by required experience. It
 * tracks the player's current VIP entry and the set of levels whose rewards were already taken.
 * RefreshVipStatus gets the score through DataCompany, GetUserVIPLevelInfo fetches the claimed
 * levels, and TakeVIPRewards claims one level. CheckVIPRewardStatus chains the first two and
 * reports whether any level up to the current one is unclaimed. All three requests share one
 * callback slot.
 */
using com.melretra.jxtz.protobuf;
using System;
using System.Collections;
using System.Collections.Generic;

public static class DataVip
{
    public static VIP curVipInfo { get; private set; }
    public static List<VIPInfo> vipInfos { get; private set; }
    /// <summary>
    /// Used as a set of claimed levels; each stored value is 1.
    /// </summary>
    public static Dictionary<int, byte> TookVipRewardsLevels { get; private set; }

    public static void Init()
    {
        if (vipInfos == null) vipInfos = new List<VIPInfo>();
        vipInfos.Clear();
        var readStr = DataHelper.ReadFile("Vip");
        // The file must decode to a JSON array of objects, or this cast throws.
        ArrayList jsonCell = (ArrayList)MiniJSON.jsonDecode(readStr);
        for (int i = 0, max = jsonCell.Count; i < max; i++)
        {
            Hashtable _fields = (Hashtable)jsonCell[i];
            VIPInfo vipInfo = new VIPInfo()
            {
                level = int.Parse(_fields["vip_level"].ToString()),
                require_exp = int.Parse(_fields["exp"].ToString()),
                sign_gold_plus = int.Parse(_fields["sign_gold_plus"].ToString()),
                classic_score_plus = int.Parse(_fields["classic_score_plus"].ToString()),
                month_card_plus = int.Parse(_fields["month_card_plus"].ToString()),
                popular_plus = int.Parse(_fields["popular_plus"].ToString()),
                phy_plus = int.Parse(_fields["phy_plus"].ToString()),
                pass_gold_plus = int.Parse(_fields["pass_gold_plus"].ToString()),
                company_income_plus = int.Parse(_fields["company_income_plus"].ToString()),
                rewards = DataProp.GenPropArr(_fields["rewards"].ToString()),
                desc = _fields["des"].ToString(),
            };
            vipInfos.Add(vipInfo);
        }
        // Sorts ascending by require_exp; equal entries return 1, because the comparer never
        // returns 0.
        Sortter.Sort<VIPInfo>(vipInfos, (x, y) =>
        {
            if (x.require_exp < y.require_exp)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }, Sortter.Algorithm.unStable_quick);
        curVipInfo = new VIP();
        curVipInfo.exp = 0;
        // With exp 0, this is the highest entry needing no experience, or null if every entry
        // needs some.
        curVipInfo.vipInfo = vipInfos.FindLast(c => c.require_exp <= curVipInfo.exp);
    }

    /// <summary>
    /// Looks up by list position rather than by the level field, so the two match only when the
    /// sorted levels run 0, 1, 2 and so on.
    /// </summary>
    public static VIPInfo GetVIPInfoWithLevel(int level)
    {
        if (vipInfos == null || level < 0 || level >= vipInfos.Count)
        {
            return null;
        }
        else
        {
            return vipInfos[level];
        }
    }
    /// <summary>
    /// Shared by RefreshVipStatus, GetUserVIPLevelInfo and TakeVIPRewards; the latest request's
    /// callback wins.
    /// </summary>
    private static Action callBack;
    public static void RefreshVipStatus(Action call = null)
    {
        DataCompany.GetCompanyInfo(RefreshCurVIPResp);
        callBack = call;
    }
    static void RefreshCurVIPResp()
    {
        if (curVipInfo == null)
        {
            curVipInfo = new VIP();
        }
        VIPInfo info = null;
        if (vipInfos != null)
            info = vipInfos.FindLast(c => c.require_exp <= DataCompany.vipScore);
        curVipInfo.exp = DataCompany.vipScore;
        curVipInfo.vipInfo = info;
        // The callback runs before the analytics call. If no level matched, the analytics call
        // is skipped.
        if (callBack != null) { callBack(); }
        if (info != null) GameAnalytics.VIP(info.level);
    }

    public class VIP
    {
        public int exp;
        public VIPInfo vipInfo;
    }
    public class VIPInfo
    {
        public int level;
        public int require_exp;
        public int sign_gold_plus;
        public int classic_score_plus;
        public int month_card_plus;
        public int popular_plus;
        public int phy_plus;
        public int pass_gold_plus;
        public int company_income_plus;
        public Prop[] rewards;
        public string desc;
    }

    public static void GetUserVIPLevelInfo(Action call)
    {
        GetTookVipRewardsLevelsReq req = new GetTookVipRewardsLevelsReq();
        NetHelper.Request<GetTookVipRewardsLevelsReq, GetTookVipRewardsLevelsResp>(UriConsts.USER_VIP_LEVEL_INFO, req, GetUserVIPLevelInfoResp, true);
        callBack = call;
    }
    static void GetUserVIPLevelInfoResp(GetTookVipRewardsLevelsResp resp)
    {
        if (TookVipRewardsLevels == null) TookVipRewardsLevels = new Dictionary<int, byte>();
        TookVipRewardsLevels.Clear();
        for (int i = 0, max = resp.vipLevels.Count; i < max; i++)
        {
            // Add throws if the response lists the same level twice.
            TookVipRewardsLevels.Add(resp.vipLevels[i], 1);
        }
        if (callBack != null)
        {
            callBack();
        }
    }

    public static void TakeVIPRewards(int level, Action call)
    {
        TakeVipRewardsReq req = new TakeVipRewardsReq() { vipLevel = level };
        NetHelper.Request<TakeVipRewardsReq, TakeVipRewardsResp>(UriConsts.TAKE_VIP_REWARDS, req, TakeVIPRewardsResp, true);
        callBack = call;
    }
    static void TakeVIPRewardsResp(TakeVipRewardsResp resp)
    {
        DataProp.Obtain(resp.rewards, "获得", null);
        if (callBack != null) { callBack(); }
    }

    public static void CheckVIPRewardStatus(Action<bool> func)
    {
        RefreshVipStatus(() =>
        {
            GetUserVIPLevelInfo(() =>
            {
                bool haveReceive = false;
                // Checks levels 1 up to the current level; level 0 is never checked. For example,
                // at level 3 with levels {1, 3} taken, level 2 is missing and the result is true.
                // With no current entry, the loop does not run and the result is false.
                for (int i = 1, max = curVipInfo.vipInfo != null ? curVipInfo.vipInfo.level : 0; i <= max; i++)
                {
                    if (!TookVipRewardsLevels.ContainsKey(i) || TookVipRewardsLevels[i] == 0)
                    {
                        haveReceive = true;
                        break;
                    }
                }
                if (func != null) func(haveReceive);
            });
        });
    }
}
