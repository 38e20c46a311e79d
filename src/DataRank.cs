/*
 * Holds leaderboard data in static fields: a reward table that Init reads from a JSON file, server
 * rank lists and best ranks per type fetched as request/reply pairs, and an HTTP-fetched PvP
 * ranking built by a coroutine. Each request stores the caller's callback in the shared callBack
 * field, and the matching reply handler fills a static property and then calls it, so only the
 * latest pending request's callback runs. CheckRankRewards chains three best-rank requests to
 * decide whether any reward from yesterday is still unclaimed. Init must run before
 * GetRewardsInfo, which searches the reward table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.melretra.jxtz.protobuf;
using UnityEngine;
using UnityEngine.UI;

public class DataRank
{ //静态构造函数

    /// <summary>
    /// Maps each location key to its display label, using the same keys as locationType.
    /// </summary>
    public static Dictionary<string, string> locationTypeContent;
    public static string[] locationType;

    /// <summary>
    /// Labels line up by index with rankType; for example, index 1 pairs TOTAL_STAR with its label.
    /// </summary>
    public static string[] rankTypeContent;
    public static string[] rankType;

    static DataRank()
    {
        locationTypeContent = new Dictionary<string, string> { { "CITY", "城市" }, { "PROVINCE", "省份" }, { "COUNTRY", "全国" } };
        locationType = new string[] { "CITY", "PROVINCE", "COUNTRY" };

        rankTypeContent = new string[] { "经纪公司市值排行", "闯关星数排行", "无尽模式得分排行" };
        rankType = new string[] { "COMPANY_VALUE", "TOTAL_STAR", "INFINITY_SCORE" };
    }

    #region 新排行榜

    /// <summary>
    /// One reward band: ranks startIndex through endIndex inclusive, for one rank type and one
    /// location type.
    /// </summary>
    public class RankRewards
    {
        public int id;
        public int startIndex;
        public int endIndex;
        public string locationType;
        public string rankType;
        public Prop[] rewards;
    }

    static bool isInit = false;

    /// <summary>
    /// Filled by LoadFromLocal, which only appends.
    /// </summary>
    static List<Ranker> rankers = new List<Ranker>();
    static int myRank = 0;

    public static int MyRank
    {
        get { return myRank; }
    }

    /// <summary>
    /// The four name-pool arrays that LoadNamePool fills.
    /// </summary>
    static ArrayList strArr_a;
    static ArrayList strArr_b;
    static ArrayList strArr_c;
    static ArrayList strArr_d;

    public static PVPRanker[] pvpRankerData;
    public static PVPRanker pvpRankerMe;
    public delegate void onRankData(PVPRanker[] pvpRankers);
    /// <summary>
    /// Only one pending callback is kept. A second GetPVPRankList call before the first finishes
    /// replaces it, and both runs then report to the latest caller.
    /// </summary>
    private static onRankData _onRankData;
    /// <summary>
    /// top sets how many ranks the first request asks for. The rest happens asynchronously in
    /// WWWUtil.
    /// </summary>
    public static void GetPVPRankList(onRankData onDataCallback, int top = 100)
    {
        _onRankData = onDataCallback;
        string url = "http://open.matchvs.com/wc4/getItemRank.do?gameID=YOUR_MATCHVS_GAME_ID&item=extend_0&top=" + top;
        CoroutineRunner.StartCoroutineRunner(WWWUtil(url));
    }
    static IEnumerator WWWUtil(string url)
    {
        WWW www = new WWW(url);
        // Yields until the download completes.
        yield return www;
        if (www.error != null)
        {
            Debug.Log("Err:" + www.error);
            // On error the callback gets the previous array, which is null before any success.
            _onRankData(pvpRankerData);
        }
        else
        {
            string data = www.text.Trim();
            Debug.Log("respond:" + data);
            Hashtable json = (Hashtable)MiniJSON.jsonDecode(data);
            Hashtable rankData = (Hashtable)json["data"];
            ArrayList result = (ArrayList)rankData["result"];
            Debug.Log("arr len=" + result.Count);
            // The array is reused when the length matches and is cleared first. Skipped entries leave
            // trailing slots holding null, so readers must handle null slots.
            if (pvpRankerData == null || pvpRankerData.Length != result.Count)
            {
                pvpRankerData = new PVPRanker[result.Count];
            }
            Array.Clear(pvpRankerData, 0, pvpRankerData.Length);
            // total counts filled slots. Skipped entries do not advance it, so filled slots stay
            // packed at the front.
            int total = 0;
            pvpRankerMe = null;
            for (int i = 0; i < result.Count; i++)
            {
                PVPRanker ranker = new PVPRanker();
                Hashtable user = (Hashtable)result[i];
                // Entries with fewer than five keys are skipped before any field is read.
                if (user.Keys.Count < 5)
                {
                    continue;
                }
                ranker.headimgurl = user["headimgurl"].ToString();
                ranker.nickname = user["nickname"].ToString();
                ranker.rank = int.Parse(user["rank"].ToString());
                ranker.userid = int.Parse(user["userid"].ToString());
                ranker.value = int.Parse(user["value"].ToString());
                // One extra request per listed user, run one after another, so a list of 100 makes
                // at least 101 requests before the callback.
                www = new WWW("http://open.matchvs.com/wc4/getUserBattleInfo.do?gameID=YOUR_MATCHVS_GAME_ID&userID=" + ranker.userid);
                yield return www;
                // If this request fails, the ranker is still listed with zero scores.
                if (www.error == null)
                {
                    data = www.text.Trim();
                    json = (Hashtable)MiniJSON.jsonDecode(data);
                    Hashtable item = (Hashtable)((Hashtable)json["data"])["score"];
                    ranker.score_a = int.Parse(item["scoreA"].ToString());
                    ranker.score_b = int.Parse(item["scoreB"].ToString());
                    ranker.score_c = int.Parse(item["scoreC"].ToString());
                }
                pvpRankerData[total] = ranker;
                // Matched against the id saved under USER_ID; 0 is the default when nothing is
                // saved.
                if (ranker.userid == DataHelper.LoadInt("USER_ID", 0))
                {
                    pvpRankerMe = ranker;
                }
                total++;
            }
            Debug.LogError("USER_ID=" + DataHelper.LoadInt("USER_ID", 0));
            // When the player is not in the list, their own record is fetched. rank is then fixed
            // at 1000 because this reply carries no rank.
            if (pvpRankerMe == null && DataHelper.LoadInt("USER_ID", 0) != 0)
            {
                www = new WWW("http://open.matchvs.com/wc4/getUserBattleInfo.do?gameID=YOUR_MATCHVS_GAME_ID&userID=" + DataHelper.LoadInt("USER_ID", 0));
                yield return www;
                if (www.error == null)
                {
                    data = www.text.Trim();
                    json = (Hashtable)MiniJSON.jsonDecode(data);
                    Hashtable item = (Hashtable)((Hashtable)json["data"])["score"];
                    pvpRankerMe = new PVPRanker();
                    pvpRankerMe.score_a = int.Parse(item["scoreA"].ToString());
                    pvpRankerMe.score_b = int.Parse(item["scoreB"].ToString());
                    pvpRankerMe.score_c = int.Parse(item["scoreC"].ToString());
                    pvpRankerMe.value = int.Parse(item["extend_0"].ToString());
                    item = (Hashtable)((Hashtable)json["data"])["userinfo"];
                    pvpRankerMe.nickname = item["nickname"].ToString();
                    pvpRankerMe.headimgurl = item["headimgurl"].ToString();
                    pvpRankerMe.userid = int.Parse(item["userid"].ToString());
                    pvpRankerMe.rank = 1000;
                }
            }
            // Runs when the first request succeeds; after an error the callback is invoked with the
            // existing data.
            _onRankData(pvpRankerData);
        }
    }
    static void LoadFromLocal(string dataStr)
    {
        // Appends to rankers without clearing them first.
        ArrayList arrayList = (ArrayList)MiniJSON.jsonDecode(dataStr);
        for (int i = 0; i < arrayList.Count; i++)
        {
            Hashtable item = (Hashtable)arrayList[i];

            int id = int.Parse(item["id"].ToString());

            int rank = int.Parse(item["rank"].ToString());
            string name = item["name"].ToString();
            int kills = int.Parse(item["kills"].ToString());
            int score = int.Parse(item["score"].ToString());
            Ranker ranker = new Ranker(id, rank, name, kills, score);
            rankers.Add(ranker);
        }
    }
    /// <summary>
    /// 预加载Json文件保存的名字
    /// </summary>
    static void LoadNamePool()
    {
        // Loaded from the Resources folder. The four arrays are kept in the static fields.
        TextAsset textAsset = Resources.Load<TextAsset>("File/Name");
        Hashtable data = (Hashtable)MiniJSON.jsonDecode(textAsset.text);

        strArr_a = (ArrayList)data["arr_a"];
        strArr_b = (ArrayList)data["arr_b"];
        strArr_c = (ArrayList)data["arr_c"];
        strArr_d = (ArrayList)data["arr_d"];
    }
    /// <summary>
    ///  随机取名
    /// </summary>
    /// <returns></returns>
    public static string RandomName()
    {
        return "1";
    }
    /// <summary>
    ///  保存昵称
    /// </summary>
    /// <param name="nameStr"></param>
    public static void SetName(string nameStr)
    {
        // Saved locally under "nickName" only; no request is sent.
        DataHelper.Save("nickName", nameStr);
    }
    #endregion

    #region 在使用的Rank方法

    /// <summary>
    /// Shared by GetRankList, GetUserBestRank and TakeRankRewards. Each request overwrites it.
    /// </summary>
    public static System.Action callBack;

    public static List<RankItem> rankItems { get; private set; }
    public static GetUserBestRankResp userBestRankInfo { get; private set; }
    public static int maxRankNum { get; private set; }
    public static string curUserBestRankType { get; private set; }
    /// <summary>
    /// One pending-reward flag per rank type, set by GetUserBestRankResp and again inside
    /// CheckRankRewards.
    /// </summary>
    public static bool havReward_compValue { get; private set; }
    public static bool havReward_totalStar { get; private set; }
    public static bool havReward_infinityScore { get; private set; }

    static List<RankRewards> rankRewards;
    public static void Init()
    {
        //初始化记录排行榜的奖励信息
        rankRewards = new List<RankRewards>();
        // Each row's rewards field is itself a JSON array parsed by DataProp.GenPropArr. If
        // DataProp.Init has not filled the templates first, those reward items come back null.
        string localStr = DataHelper.ReadFile("RankRewards");
        ArrayList listLR = (ArrayList)MiniJSON.jsonDecode(localStr);
        for (int i = 0; i < listLR.Count; i++)
        {
            Hashtable lrHashtable = (Hashtable)listLR[i];
            RankRewards lr = new RankRewards()
            {
                id = int.Parse(lrHashtable["id"].ToString()),
                startIndex = int.Parse(lrHashtable["start_index"].ToString()),
                endIndex = int.Parse(lrHashtable["end_index"].ToString()),
                locationType = lrHashtable["location_type"].ToString(),
                rankType = lrHashtable["rank_type"].ToString(),
                rewards = DataProp.GenPropArr(lrHashtable["rewards"].ToString()),//道具json信息
            };
            rankRewards.Add(lr);
        }
        //初始化记录排行榜上限数量
        maxRankNum = int.Parse(DataSysConfig.getConfigVal("rank.max.on.rank.player"));

        LoadNamePool();
    }

    public static Prop[] GetRewardsInfo(int rank, string rankType, string locationType)
    {
        // A rank of zero or below is sent past the top band: with maxRankNum 100 the search uses
        // rank 101, so only a band covering 101 can match.
        rank = rank <= 0 ? maxRankNum + 1 : rank;
        // Find returns the first matching band, so overlapping bands resolve in file order. No
        // match gives null.
        RankRewards lr = rankRewards.Find((RankRewards item) =>
        {
            return rank >= item.startIndex && rank <= item.endIndex && rankType.Equals(item.rankType) && locationType.Equals(item.locationType);
        });
        return lr == null ? null : lr.rewards;
    }

    public static void GetRankList(string rankType, string locationType, string location, Action call)
    {
        GetRankListReq req = new GetRankListReq()
        {
            rankType = rankType,
            locationType = locationType,
            location = location,
        };
        // The reply goes to GetRankListResp.
        NetHelper.Request<GetRankListReq, GetRankListResp>(UriConsts.GET_RANK_LIST, req, GetRankListResp, true);
        callBack = call;
    }
    static void GetRankListResp(GetRankListResp resp)
    {
        // Replaces the whole list with the reply's items.
        rankItems = resp.rankItems;
        if (callBack != null)
        { callBack(); }
    }
    public static void GetUserBestRank(string rankType, Action call)
    {
        // Remembered so the reply sets the matching flag. A second call before the reply arrives
        // changes which flag gets set.
        curUserBestRankType = rankType;
        GetUserBestRankReq req = new GetUserBestRankReq()
        {
            rankType = rankType
        };
        NetHelper.Request<GetUserBestRankReq, GetUserBestRankResp>(UriConsts.GET_USER_BEST_RANK, req, GetUserBestRankResp, true);
        callBack = call;
    }
    static void GetUserBestRankResp(GetUserBestRankResp resp)
    {
        userBestRankInfo = resp;
        if (curUserBestRankType.Equals("COMPANY_VALUE"))
        {
            // A reward is pending when yesterday's ranking is above zero and the reward has not
            // been taken.
            havReward_compValue = !userBestRankInfo.isTakeRewards && userBestRankInfo.yesterdayRank.ranking > 0;
        }
        else if (curUserBestRankType.Equals("TOTAL_STAR"))
        {
            havReward_totalStar = !userBestRankInfo.isTakeRewards && userBestRankInfo.yesterdayRank.ranking > 0;
        }
        else
        {
            havReward_infinityScore = !userBestRankInfo.isTakeRewards && userBestRankInfo.yesterdayRank.ranking > 0;
        }

        if (callBack != null)
        { callBack(); }
    }
    public static void TakeRankRewards(string rankType, Action call)
    {
        TakeRankRewardsReq req = new TakeRankRewardsReq()
        {
            rankType = rankType
        };
        NetHelper.Request<TakeRankRewardsReq, TakeRankRewardsResp>(UriConsts.TAKE_RANK_REWARDS, req, TakeRankRewardsResp, true);
        callBack = call;
    }
    static void TakeRankRewardsResp(TakeRankRewardsResp resp)
    {
        // DataProp.Obtain shows the rewards and requests a fresh item list.
        DataProp.Obtain(resp.propCounts, "获得", null);
        if (callBack != null)
        { callBack(); }
    }
    public static void CheckRankRewards(Action<bool> action)
    {
        // The calls are nested so each request waits for the previous reply, because all three
        // share callBack and userBestRankInfo.
        GetUserBestRank("COMPANY_VALUE", delegate ()
        {
            // Recomputes the flag GetUserBestRankResp has just set, from the same data, so the
            // value is unchanged.
            havReward_compValue = !userBestRankInfo.isTakeRewards && userBestRankInfo.yesterdayRank.ranking > 0;
            GetUserBestRank("TOTAL_STAR", delegate ()
            {
                havReward_totalStar = !userBestRankInfo.isTakeRewards && userBestRankInfo.yesterdayRank.ranking > 0;
                GetUserBestRank("INFINITY_SCORE", delegate ()
                {
                    havReward_infinityScore = !userBestRankInfo.isTakeRewards && userBestRankInfo.yesterdayRank.ranking > 0;
                    if (action != null)
                    {
                        // True if any of the three rank types has an unclaimed reward.
                        action(havReward_compValue || havReward_totalStar || havReward_infinityScore);
                    }
                });
            });
        });
    }

    #endregion
}

#region 在使用的Rank数据结构
/// <summary>
/// A value type, so copies read from rankers are independent of the list.
/// </summary>
public struct Ranker
{
    public int id;
    public int rank;
    public string name;
    public int kills;
    public int score;

    public Ranker(int id, int rank, string name, int kills, int score)
    {
        this.id = id;
        this.rank = rank;
        this.name = name;
        this.kills = kills;
        this.score = score;
    }
}
/// <summary>
/// score_a to score_c come from the per-user request and stay zero if that request fails.
/// </summary>
public class PVPRanker
{
    public string headimgurl;
    public string nickname;
    public int rank;
    public int userid;
    public int value;
    public int score_a;
    public int score_b;
    public int score_c;
}
#endregion
