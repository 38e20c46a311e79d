/*
 * Loads game tables from JSON text via DataHelper.ReadFile and MiniJSON into static lookups, and
 * wraps several server requests whose responses update that state. DataScene builds every Level
 * from the level and boss tables, groups the levels per city into normal and hard DataLevel sets,
 * and tracks the selected city and level; SelectCity must run before any member that reads the
 * current city. DataSign and DataStarBox combine locally loaded reward tables with status fetched
 * through NetHelper.Request, keeping the caller's callback in a static field that the response
 * handler invokes, so a newer request replaces the callback of an older one. ShopItem and SignItem
 * hold plain records, and DataSysConfig maps config keys to strings.
 */
using System.Collections;
using System.Collections.Generic;
using com.melretra.jxtz.protobuf;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 场景数据
/// </summary>
public class DataScene
{
    static System.Action callBack;

    static int curCityID;
    static CityInfo curCity;

    /// <summary>
    /// Every parsed level, keyed by its id, across all cities and both difficulties; Dictionary.Add
    /// throws ArgumentException if two rows share an id.
    /// </summary>
    static Dictionary<int, Level> totalLeveDic = new Dictionary<int, Level>();

    /// <summary>
    /// Ten cities indexed by city id and filled by Init; SelectCity indexes this array directly, so
    /// an id outside 0 to 9 throws IndexOutOfRangeException.
    /// </summary>
    public static CityInfo[] cityInfos;

    static Level curLevel;

    public static CityInfo CurrentCity
    {
        get { return curCity; }
    }

    public static Level CurrentLevel
    {
        get { return curLevel; }
    }

    /// <summary>
    /// Whichever DataLevel the current city last switched to with SetNormalData or SetHardData;
    /// throws NullReferenceException before any SelectCity.
    /// </summary>
    public static DataLevel CurrentData
    {
        get { return curCity.currentData; }
    }

    /// <summary>
    /// Set only by SelectMode; setting it does not switch the current city's data set, which
    /// SetHardData and SetNormalData do.
    /// </summary>
    public static bool isHard
    {
        get; private set;
    }

    public static int TargetCityID
    {
        get { return 0; }
    }

    /// <summary>
    /// Returns -1 when the active set is null, as happens after SetHardData on cities 5 to 9, whose
    /// hard set is null.
    /// </summary>
    public static int TargetLevID
    {
        get
        {
            if (curCity.currentData == null)
            {
                return -1;
            }
            return curCity.currentData.targetLevID;
        }
    }

    public static void Init()
    {


        // The level table must be parsed before grouping, because the loop below reads
        // totalLeveDic.
        ParseLevelFile("Pass");

        cityInfos = new CityInfo[10];

        // Twenty buckets indexed by cityID: a level with city_id 20 or above throws
        // IndexOutOfRangeException at Add, and levels with ids 10 to 19 stay in totalLeveDic but
        // are given to no city below.
        var normalDatas = new List<Level>[20];
        var hardDatas = new List<Level>[20];
        for (int i = 0; i < normalDatas.Length; i++)
        {
            normalDatas[i] = new List<Level>();
        }

        for (int i = 0; i < hardDatas.Length; i++)
        {
            hardDatas[i] = new List<Level>();
        }

        foreach (var kv in totalLeveDic)
        {
            Level level_kv = kv.Value;
            if (!level_kv.isHard)
            {
                normalDatas[level_kv.cityID].Add(level_kv);
            }
            else
            {
                hardDatas[level_kv.cityID].Add(level_kv);
            }
        }

        // Cities 0 to 4 receive both a normal and a hard set; cities 5 to 9 receive null for hard
        // data.
        cityInfos[0] = new CityInfo(0, "上海陆家嘴", new DataLevel(0, normalDatas[0]), new DataLevel(0, hardDatas[0]));
        cityInfos[1] = new CityInfo(1, "垦丁白沙湾", new DataLevel(1, normalDatas[1]), new DataLevel(1, hardDatas[1]));
        cityInfos[2] = new CityInfo(2, "杭州苏堤", new DataLevel(2, normalDatas[2]), new DataLevel(2, hardDatas[2]));
        cityInfos[3] = new CityInfo(3, "丽江古镇", new DataLevel(3, normalDatas[3]), new DataLevel(3, hardDatas[3]));
        cityInfos[4] = new CityInfo(4, "佛山武馆", new DataLevel(4, normalDatas[4]), new DataLevel(4, hardDatas[4]));
        cityInfos[5] = new CityInfo(5, "上海外滩", new DataLevel(5, normalDatas[5]), null);
        cityInfos[6] = new CityInfo(6, "垦丁大街", new DataLevel(6, normalDatas[6]), null);
        cityInfos[7] = new CityInfo(7, "杭州白堤", new DataLevel(7, normalDatas[7]), null);
        cityInfos[8] = new CityInfo(8, "丽江木府", new DataLevel(8, normalDatas[8]), null);
        cityInfos[9] = new CityInfo(9, "佛山祖庙", new DataLevel(9, normalDatas[9]), null);
    }

    /// <summary>
    /// Reads the boss table first, always from "Boss" whatever fileName is, so each level row can
    /// be linked to its boss row by id; then reads the named level table.
    /// </summary>
    private static void ParseLevelFile(string fileName)
    {
        var text = DataHelper.ReadFile("Boss");
        ArrayList jsonArr = (ArrayList)MiniJSON.jsonDecode(text);  //array
        Dictionary<int, BossData> BossDic = new Dictionary<int, BossData>();
        for (int i = 0; i < jsonArr.Count; i++)
        {
            Hashtable item = (Hashtable)jsonArr[i];
            // Each field is read through ToString and parsed, so a missing key throws
            // NullReferenceException and non-numeric text throws FormatException.
            int id = int.Parse(item["id"].ToString());
            float tornadoFreq = float.Parse(item["tornado_freq"].ToString());
            float dartFreq = float.Parse(item["dart_freq"].ToString());
            int lines = int.Parse(item["tornado_lines"].ToString());
            int speed = int.Parse(item["tornado_speed"].ToString());
            int min = int.Parse(item["tornado_cnt"].ToString());
            // Both bounds come from the single tornado_cnt field, so tornado_cnt_h always equals
            // tornado_cnt_l.
            int max = min;
            // Boss rows are keyed by the level id they belong to; a repeated id throws
            // ArgumentException.
            BossDic.Add(id, new BossData
            {
                tornado_freq = tornadoFreq,
                tornado_lines = lines,
                tornado_speed = speed,
                dart_freq = dartFreq,
                tornado_cnt_h = max,
                tornado_cnt_l = min
            }) ;
        }

        text = DataHelper.ReadFile(fileName);
        jsonArr = (ArrayList)MiniJSON.jsonDecode(text);  //array

        for (int i = 0; i < jsonArr.Count; i++)
        {
            Hashtable item = (Hashtable)jsonArr[i];
            int lev_id = int.Parse(item["id"].ToString());
            // The last two digits of the id, minus one, give the position in the city: id 1203
            // gives 3 - 1 = 2, and an id ending in 00 gives -1.
            int lev_index = lev_id % 100 - 1;
            byte city_id = byte.Parse(item["city_id"].ToString());
            // Any nonzero is_hard value marks the level as hard.
            bool isHard = byte.Parse(item["is_hard"].ToString()) == 0 ? false : true;
            string lev_name = item["name"].ToString();
            float speed = float.Parse(item["speed"].ToString());
            int fileID = int.Parse(item["file_id"].ToString());
            /*	null,经典关卡,生存,BOSS*/
            Level.Mode mode = (Level.Mode)byte.Parse(item["mode"].ToString());
            int ticket_cost = int.Parse(item["ticket_cost"].ToString());
            int length = int.Parse(item["length"].ToString());
            int total_score = int.Parse(item["total_score"].ToString());
            int star_num = int.Parse(item["star_num"].ToString());
            int star_score = int.Parse(item["star_score"].ToString());
            int prop_score = int.Parse(item["prop_score"].ToString());
            int score_rate = int.Parse(item["score_rate"].ToString());
            float phy_rate = float.Parse(item["phy_rate"].ToString());
            int boss_score = int.Parse(item["boss_score"].ToString());
            int boss_hp = int.Parse(item["boss_hp"].ToString());
            int atk = int.Parse(item["atk"].ToString());
            int time = int.Parse(item["time"].ToString());
            int obs_hurt = int.Parse(item["obs_hurt"].ToString());
            int[] goals = new int[3];
            goals[0] = int.Parse(item["goal_0"].ToString());
            goals[1] = int.Parse(item["goal_1"].ToString());
            goals[2] = int.Parse(item["goal_2"].ToString());
            int collect_Id = int.Parse(item["collect_Id"].ToString());
            // Parsed as float and truncated toward zero, so "37.9" becomes 37.
            int percentage = (int)float.Parse(item["Percentage"].ToString());
            int recommend = int.Parse(item["recommend"].ToString());

            // Stays null unless the boss table has a row with this level's id.
            BossData bossData = null;
            if (BossDic.ContainsKey(lev_id))
            {
                bossData = BossDic[lev_id];
            }
            Level lev = new Level
            {
                id = lev_id,
                index = lev_index,
                cityID = city_id,
                isHard = isHard,
                name = lev_name,
                speed = speed,
                fileID = fileID,
                mode = mode,
                ticketCost = ticket_cost,
                length = length,
                totalScore = total_score,
                starNum = star_num,
                starScore = star_score,
                propScore = prop_score,
                scoreRate = score_rate,
                phyRate = phy_rate,
                bossScore = boss_score,
                bossHP = boss_hp,
                atk = atk,
                time = time,
                obsHurt = obs_hurt,
                goal = goals,
                collectId = collect_Id,
                bossData = bossData,
                percentage=percentage,
                recommend =recommend
            };

            totalLeveDic.Add(lev_id, lev);
        }
    }

    /// <summary>
    /// Selects city 1 and a freshly built classic level, then opens the station view in style 1.
    /// </summary>
    public static void GoToInfinity()
    {
        SelectCity(1);
        SelectClassicLevel();
        ViewStation station = (ViewStation)ViewManage.Show("ViewStation", View.ViewType.Undefined);
        station.SetStyle(1);//生存模式
    }

    public static void GoToPVP()
    {
        // Shows only a message dialog, with font size 36 and centred text passed to ViewMsg.Open;
        // no mode is entered.
        ViewMsg.Open("功能尚未解锁", "提示", null, 36, TextAnchor.MiddleCenter);
    }

    /// <summary>
    /// Replaces the current city without resetting its data set, so the city keeps whichever of
    /// normal or hard it was last switched to.
    /// </summary>
    public static CityInfo SelectCity(int id)
    {
        Debug.Log("SelectCity:" + id);
        curCityID = id;
        curCity = cityInfos[id];
        return curCity;
    }


    public static void SelectMode(bool isHard)
    {
        DataScene.isHard = isHard;
    }

    public static void SetNormalData()
    {
        Debug.Log("SetNormalData");
        curCity.SetNormalData();
    }

    public static void SetHardData()
    {
        Debug.Log("SetHardData");
        curCity.SetHardData();
    }

    /// <summary>
    /// 教学关卡数据
    /// </summary>
    public static Level SelectGuideLevel()
    {
        // Built from fixed values instead of the level table, replacing curLevel on every call;
        // fields not assigned here keep Level's defaults.
        curLevel = new Level();
        curLevel.speed = 16;
        curLevel.fileID = 0;
        curLevel.id = 1;
        curLevel.index = -1;
        curLevel.goal[1] = 1;
        curLevel.goal[2] = 50;
        curLevel.phyRate = 0;
        return curLevel;
    }

    /// <summary>
    /// 经典模式数据
    /// </summary>
    public static Level SelectClassicLevel()
    {
        // A new level on each call with fixed speed, damage and scoring values; fields not set
        // keep Level's defaults.
        curLevel = new Level();
        curLevel.speed = 16;
        curLevel.fileID = 0;
        curLevel.phyRate = 0;
        curLevel.obsHurt = 20;
        curLevel.starScore = 10;
        curLevel.scoreRate = 5;
        return curLevel;
    }

    //选择关卡(闯关关卡)
    public static Level SelectLevel(int id)
    {
        // Looks up the id in the active data set of the current city and keeps it as the current
        // level; GetLevel below does the same lookup without changing curLevel.
        curLevel = curCity.currentData.GetLevel(id);
        return curLevel;
    }

    //闯关模式
    public static Level GetLevel(int id)
    {
        return curCity.currentData.GetLevel(id);
    }

    //闯关模式
    public static Level GetUniqueLevel(int id)
    {
        // Searches all cities and difficulties; the indexer throws KeyNotFoundException for an id
        // absent from the level table.
        return totalLeveDic[id];
    }

    public static int GetCurStar()
    {
        return curCity.currentData.Star;
    }

    public static void UpdateLevelStar(int levID, int star)
    {
        Debug.Log("lev index:" + levID);
        // Forwards the id to the active data set only, so stars go to normal or hard depending on
        // the city's last switch.
        curCity.currentData.UpdateLevelStar(levID, star);
    }

    //领取免费宝箱
    public static Level ReceiveFreeBox(int id)
    {
        return curCity.currentData.ReceiveFreeBox(id);
    }

    //领取RMB宝箱
    public static Level ReceiveRMBBox(int id)
    {
        return curCity.currentData.ReceiveRMBBox(id);
    }

    /// <summary>
    /// 闯关模式的下一个关卡
    /// </summary>
    public static bool LevelForward(int levID)
    {
        return curCity.currentData.LevelForward(levID);
    }

    /// <summary>
    /// An instance member, so a DataScene object is needed to call it even though it only changes
    /// static city state.
    /// </summary>
    public void UnLockCity(int id)
    {
        cityInfos[id].UnLock();
    }
}

/// <summary>
/// A city's normal and hard level sets plus a reference to the one in use.
/// </summary>
public class CityInfo
{
    public byte id;
    public string name;
    public DataLevel normalData;
    public DataLevel hardData;
    public DataLevel currentData;

    /// <summary>
    /// 城市是否可用
    /// </summary>
    int locked;

    public CityInfo(byte id, string name, DataLevel normalData, DataLevel hardData)
    {
        this.id = id;
        this.name = name;
        this.normalData = normalData;
        this.hardData = hardData;

        // Starting on the normal set keeps currentData non-null for every city after construction.
        SetNormalData();
    }

    public bool Locked
    {
        // Any nonzero value counts as locked; the field starts at 0, so a new city is unlocked
        // until Lock is called.
        get { return locked == 0 ? false : true; }
    }

    public void SetNormalData()
    {
        currentData = normalData;
    }

    public void SetHardData()
    {
        currentData = hardData;
    }

    public void UnLock()
    {
        locked = 0;
    }

    public void Lock()
    {
        locked = 1;
    }

    public void Save()
    {
        // Saves only the active set; after SetHardData on a city without a hard set this throws
        // NullReferenceException.
        currentData.Save();
    }
}

/// <summary>
/// One shop entry, with its cost prop, the props granted and a validity window.
/// </summary>
public class ShopItem
{
    /// <summary>
    /// 价格类型
    /// </summary>
    public enum PriceType
    {
        gold = 0,
        diamond = 1,
        rmb = 2,
        coin = 3
    }
    public int id;
    public int iconId;
    public string payCode;
    public Tab tab;
    public string name;
    public string des;
    public byte vipLevel;//VerLev 需要VIP等级
    public int totalLimit;
    public long StartTime;
    public long EndTime;
    public Prop costProp;
    public Prop[] props;

    public enum Tab
    {
        //12C1 - 12C5
        ROLE = 1,
        CURRENCY = 2,
        GIFT = 3,
        PROP = 4,
        VIPSALE = 5
    }

    /// <summary>
    /// pid is stored as payCode.
    /// </summary>
    public ShopItem(int id, string pid, int iconId, Tab tab, string name, string des, byte vipLevel,int totalLimit, Prop costProp, Prop[] props, string eff_start, string eff_end)
    {
        this.id = id;
        this.payCode = pid;
        this.iconId = iconId;
        this.tab = tab;
        this.name = name;
        this.des = des;
        this.vipLevel = vipLevel;
        this.totalLimit = totalLimit;
        this.costProp = costProp;
        this.props = props;
        // The start and end text must match the fourteen-digit pattern from year down to second,
        // or ParseExact throws FormatException; the parsed time is then converted by
        // Util.CovertDateTimeInt.
        this.StartTime = Util.CovertDateTimeInt(System.DateTime.ParseExact(eff_start, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture));
        this.EndTime = Util.CovertDateTimeInt(System.DateTime.ParseExact(eff_end, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture));
    }

    public PriceType priceType
    {
        get{
            // Maps the cost prop id: 1000 gives gold, 1001 gives diamond, and any other id gives
            // rmb.
            if (costProp.id == 1000)
            {
                return PriceType.gold;
            }
            else if (costProp.id == 1001)
            {
                return PriceType.diamond;
            }
            else
            {
                return PriceType.rmb;
            }
        }
    }

    public int price
    {
        // The cost prop's count; throws NullReferenceException when the item has no cost prop.
        get { return costProp.num; }
    }
}

//sign: 12D1 - 12D6

/// <summary>
/// 签到管理
/// </summary>
public class DataSign
{
    /// <summary>
    /// Filled by Init in table order and never cleared, so each call to Init appends another copy.
    /// </summary>
    static List<SignItem> signList = new List<SignItem>();

    public static bool signFinshed
    {
        // True from day 15 onward, counting the registration day as day 1.
        get { return CurDays > 14; }
    }

    public static int CurDays
    {
        get
        {
            // Days between registration and server time, plus one: a difference of 3 days gives
            // day 4.
            return Util.DateDiffOfDay(Player.RegistTime, NetHelper.SysTime) + 1;
        }
    }

    public static List<SignItem> SignList { get { return signList; } }
    /// <summary>
    /// 累签的奖励
    /// </summary>
    public static List<int> BigSignDay { get; private set; }/// <summary>
                                                            /// 签到领取状态
                                                            /// </summary>
    public static Dictionary<int, int> signedDays { get; private set; }/// <summary>
                                                                       /// 累签领取状态
                                                                       /// </summary>
    public static Dictionary<int, int> signedBigDays { get; private set; }

    public static void Init()
    {
        BigSignDay = new List<int>();
        var text = DataHelper.ReadFile("Sign");
        ArrayList jsonArr = (ArrayList)MiniJSON.jsonDecode(text);  //array
        //  DayTime, Rewards, ExtroRewards, QianDao, Cost
        for (int i = 0; i < jsonArr.Count; i++)
        {
            Hashtable item = (Hashtable)jsonArr[i];
            int dayIndex = int.Parse(item["day_index"].ToString());
            string rewards = item["rewards"].ToString();
            string extraRewards = item["extra_rewards"].ToString();
            string resignCost = item["resign_cost"].ToString();
            // Empty extra rewards become the text of an empty JSON array before being parsed.
            if (string.IsNullOrEmpty(extraRewards))
            {
                extraRewards = "[]";
            }
            Prop[] rewards_arr = DataProp.GenPropArr(rewards);
            Prop[] extraRewards_arr = DataProp.GenPropArr(extraRewards);
            Prop resignCost_prop = DataProp.GenProp(resignCost);
            signList.Add(new SignItem(dayIndex, rewards_arr, extraRewards_arr, resignCost_prop));
            // Only days that carry at least one extra reward are counted as cumulative-reward
            // days.
            if (extraRewards_arr != null && extraRewards_arr.Length > 0)
            {
                BigSignDay.Add(dayIndex);
            }
        }
    }

    public static bool CheckSignAvaible()
    {
        // No day after 14 can be signed.
        if (CurDays > 14)
        {
            return false;
        }
        // True unless today's day number is recorded as 1; signedDays is set only by
        // GetSignStatusResp, so the status must be fetched first or this throws.
        return !signedDays.ContainsKey(CurDays) || signedDays[CurDays] != 1;
    }

    public static void CheckReward(System.Action<bool> action)
    {
        GetSignStatus(() =>
        {
            // A reward is pending if today is unsigned or a cumulative day c is reached and
            // untaken: with 7 signed days, BigSignDay [7, 14] and nothing taken, day 7 qualifies
            // and the result is true.
            bool signaward = CheckSignAvaible() || BigSignDay.FindIndex(c => (signedDays.Count >= c && !signedBigDays.ContainsKey(c))) >= 0;
            if (action != null)
            {
                action(signaward);
            }
        });
    }

    /// <summary>
    /// 检查签到
    /// </summary>
    public static void CheckSignPop()
    {
        if (!signFinshed)
        {
            // The last popup time defaults to 0 when nothing is saved, so a first run counts as a
            // new day.
            lastCheckSignTime = DataHelper.LoadLong(EnumDataKey.lastCheckSignTime.ToString(), 0);
            if (Util.DateDiffOfDay(lastCheckSignTime, NetHelper.SysTime) > 0)
            {
                // Without fetched status, the view opens only if today can still be signed; with
                // status already held, it opens without that check.
                if (signedDays == null)
                {
                    GetSignStatus(() =>
                    {
                        if (CheckSignAvaible())
                        {
                            // The ad call is delayed half a second, while the view opens at once.
                            CoroutineRunner.DelayRun(() =>
                            {
                                AndroidInterface.Instance.adIntervalShow();
                            }, 0.5f);
                            ViewManage.Show("ViewSign", View.ViewType.Undefined);
                            // Saving the time makes the popup wait until the next calendar day.
                            lastCheckSignTime = NetHelper.SysTime;
                            DataHelper.Save(EnumDataKey.lastCheckSignTime.ToString(), lastCheckSignTime);
                        }
                    });
                }
                else
                {
                    CoroutineRunner.DelayRun(() =>
                    {
                        AndroidInterface.Instance.adIntervalShow();
                    }, 0.5f);
                    ViewManage.Show("ViewSign", View.ViewType.Undefined);
                    lastCheckSignTime = NetHelper.SysTime;
                    DataHelper.Save(EnumDataKey.lastCheckSignTime.ToString(), lastCheckSignTime);
                }
            }
        }
    }

    /// <summary>
    /// One callback shared by all three DataSign requests, invoked by whichever response handler
    /// runs.
    /// </summary>
    static System.Action callBack;
    static long lastCheckSignTime;

    /// <summary>
    /// 12D1获取签到状态
    /// POST /SignReward/queryState
    /// </summary>
    public static void GetSignStatus(System.Action callBack)
    {
        GetSignStatusReq req = new GetSignStatusReq();
        NetHelper.Request<GetSignStatusReq, GetSignStatusResp>(
            UriConsts.GET_SIGN_STATUS,
            req, GetSignStatusResp,
            true
          );
        DataSign.callBack = callBack;
    }

    static void GetSignStatusResp(GetSignStatusResp resp)
    {
        // The dictionaries are created on the first response and cleared on each one, so they
        // reflect only the latest server state.
        signedDays = signedDays ?? new Dictionary<int, int>();
        signedBigDays = signedBigDays ?? new Dictionary<int, int>();
        signedDays.Clear();
        signedBigDays.Clear();
        for (int i = 0, j = resp.takedDaily.Count; i < j; i++)
        {
            // Add throws ArgumentException if the server lists the same day twice.
            signedDays.Add(resp.takedDaily[i], 1);
        }
        for (int i = 0, j = resp.takedDayCount.Count; i < j; i++)
        {
            signedBigDays.Add(resp.takedDayCount[i], 1);
        }
        if (callBack != null)
        {
            callBack();
        }
    }

    /// <summary>
    /// 12D2领取签到奖励
    /// POST /SignReward/takeDailyReward
    /// </summary>
    public static void TakeSignDaily(int day, System.Action callBack)
    {
        TakeSignDailyRewardReq req = new TakeSignDailyRewardReq()
        {
            day = day
        };
        NetHelper.Request<TakeSignDailyRewardReq, TakeSignDailyRewardResp>(
            UriConsts.TAKE_SIGN_DAILY_REWARD,
            req, TakeSignDailyResp,
            true);
        DataSign.callBack = callBack;
    }

    static void TakeSignDailyResp(TakeSignDailyRewardResp resp)
    {
        // Grants the props returned by the server before running the caller's callback.
        DataProp.Obtain(resp.propCounts, "获得");
        if (callBack != null)
        {
            callBack();
        }
    }

    /// <summary>
    /// 12D3领取签到总奖励
    /// POST /SignReward/takeDayCountReward
    /// </summary>
    public static void TakeBigSignDay(int totalDay, System.Action callBack)
    {
        TakeSignDayCountRewardReq req = new TakeSignDayCountRewardReq()
        {
            totalDay = totalDay
        };
        NetHelper.Request<TakeSignDayCountRewardReq, TakeSignDayCountRewardResp>(
            UriConsts.TAKE_SIGN_DAY_COUNT_REWARD,
            req, TakeBigSignDayResp,
            true);
        DataSign.callBack = callBack;

        // Analytics is recorded when the request is sent, not when the response arrives.
        GameAnalytics.GetSignBox(totalDay);
    }

    static void TakeBigSignDayResp(TakeSignDayCountRewardResp resp)
    {
        DataProp.Obtain(resp.propCounts, "获得");
        if (callBack != null)
        {
            callBack();
        }
    }
}

/// <summary>
/// One row of the sign table: the day, its rewards, its extra rewards and the cost of signing it
/// late.
/// </summary>
public struct SignItem
{
    public int dayIndex;
    public Prop[] rewards;
    public Prop[] extraRewards;
    public Prop resignCost;

    public SignItem(int dayIndex, Prop[] rewards, Prop[] extraRewards, Prop resignCost)
    {
        this.dayIndex = dayIndex;
        this.rewards = rewards;
        this.extraRewards = extraRewards;
        this.resignCost = resignCost;
    }
}


/// <summary>
/// 星级宝箱管理
/// </summary>
public class DataStarBox
{
    /// <summary>
    /// Listeners called after every box-status response, after the per-request callback.
    /// </summary>
    static System.Action starBoxStatusNotify;
    public class StarBoxInfo
    {
        public int id;          //宝箱id

        public int city_id;     //城市id
        public int star_count;  //领取宝箱需要关卡总星级>此值
        public Prop[] rewards;  //宝箱奖励
    }

    /// <summary>
    ///城市星级宝箱信息 
    /// </summary>
    public static Dictionary<int, List<StarBoxInfo>> cityStarBoxInfo { get; private set; }
    /// <summary>
    /// 宝箱领取状态
    /// </summary>
    public static Dictionary<int, bool> TakedBox { get; private set; }

    /// <summary>
    /// Builds per-city box lists and marks every box as untaken; a repeated box id throws
    /// ArgumentException at TakedBox.Add.
    /// </summary>
    public static void Init()
    {
        cityStarBoxInfo = new Dictionary<int, List<StarBoxInfo>>();
        TakedBox = new Dictionary<int, bool>();
        //id  city_id star_count  rewards
        string text = DataHelper.ReadFile("StarBox");
        ArrayList jsonArr = (ArrayList)MiniJSON.jsonDecode(text);  //array
        for (int i = 0; i < jsonArr.Count; i++)
        {
            Hashtable item = (Hashtable)jsonArr[i];
            StarBoxInfo starbox_item = new StarBoxInfo
            {
                id = int.Parse(item["id"].ToString()),
                city_id = int.Parse(item["city_id"].ToString()),
                star_count = int.Parse(item["star_count"].ToString()),
                rewards = DataProp.GenPropArr(item["rewards"].ToString()),
            };
            TakedBox.Add(starbox_item.id, false);
            if (cityStarBoxInfo.ContainsKey(starbox_item.city_id))
            {
                cityStarBoxInfo[starbox_item.city_id].Add(starbox_item);
            }
            else
            {
                cityStarBoxInfo.Add(starbox_item.city_id, new List<StarBoxInfo>() { starbox_item });
            }
        }
    }

    /// <summary>
    /// Shared by getBoxReg and TakePassStarBoxReq; a later request replaces the callback of an
    /// earlier one.
    /// </summary>
    static System.Action callBack;

    /// <summary>
    /// 13C1.查看关卡星级宝箱信息
    /// POST /PassStarBox/fetchTookState
    /// </summary>
    public static void getBoxReg(System.Action call = null)
    {
        // Asks about the current city, so SelectCity must have run first.
        GetPassStartBoxReq req = new GetPassStartBoxReq()
        {
            cityId = DataScene.CurrentCity.id
        };
        NetHelper.Request<GetPassStartBoxReq, GetPassStartBoxResp>(
            UriConsts.GET_PASS_STAR_BOX,
            req, getBoxResp,
            true);
        callBack = call;
    }

    static void getBoxResp(GetPassStartBoxResp resp)
    {
        // Box ids missing from the local table are ignored, and flags are never reset to false, so
        // taken boxes accumulate.
        for (int i = 0, j = resp.tookBoxIds.Count; i < j; i++)
        {
            if (TakedBox.ContainsKey(resp.tookBoxIds[i]))
            {
                TakedBox[resp.tookBoxIds[i]] = true;
            }
        }
        if (callBack != null)
        {
            callBack();
        }
        if (starBoxStatusNotify != null)
        {
            starBoxStatusNotify();
        }
    }

    /// <summary>
    /// 13C2领取星级宝箱奖励
    /// POST /PassStarBox/takeReward
    /// </summary>
    public static void TakePassStarBoxReq(int starBoxId, System.Action call)
    {
        TakePassStarBoxReq req = new TakePassStarBoxReq()
        {
            boxId = starBoxId
        };
        NetHelper.Request<TakePassStarBoxReq, TakePassStarBoxResp>(
            UriConsts.TAKE_PASS_STAR_BOX_REWARDS,
            req, TakePassStarBoxResp,
            true);
        callBack = call;
    }

    static void TakePassStarBoxResp(TakePassStarBoxResp resp)
    {
        // A null response skips the prop grant, but the callback still runs; TakedBox changes only
        // in getBoxResp.
        if (resp != null)
        {
            DataProp.Obtain(resp.propCounts, "获得");
        }
        if (callBack != null)
        {
            callBack();
        }
    }

    /// <summary>
    /// 13C3获取累积在线时长宝箱
    /// </summary>
    public static void TakeOnlineReward(System.Action call)
    {
    }

    static void TakeOnlineRewardsResp(TakeOnlineRewardsResp resp)
    {
        DataProp.Obtain(resp.propCounts, "获得");
    }


    /// <summary>
    /// 注册星级宝箱可领取状态通知
    /// </summary>
    public static void RegisterStarBoxStatusNotify(System.Action notify)
    {
        // Adds the listener only if it is not already in the invocation list, so registering the
        // same delegate twice has no further effect.
        if (starBoxStatusNotify == null || System.Array.IndexOf(starBoxStatusNotify.GetInvocationList(), notify) < 0)
        {
            starBoxStatusNotify += notify;
        }

    }
    /// <summary>
    /// 移除星级宝箱可领取状态通知
    /// </summary>
    public static void RemoveStarBoxStatusNotify(System.Action notify)
    {
        // Removes the listener only if it is present.
        if (starBoxStatusNotify != null && System.Array.IndexOf(starBoxStatusNotify.GetInvocationList(), notify) >= 0)
        {
            starBoxStatusNotify -= notify;
        }
    }
}

/// <summary>
/// 线上配置数据管理
/// </summary>
public class DataSysConfig
{
    public class ConfigItem
    {
        public string key;
        public string value;
        public string introduce;
    }
    private static Dictionary<string, ConfigItem> configItems;
    public static void Init()
    {
        // Rebuilt on each Init; a repeated key throws ArgumentException, and the getters throw
        // NullReferenceException before Init runs.
        configItems = new Dictionary<string, ConfigItem>();
        string text = DataHelper.ReadFile("SystemConfig");
        ArrayList jsonArr = (ArrayList)MiniJSON.jsonDecode(text);  //array
        for (int i = 0; i < jsonArr.Count; i++)
        {
            Hashtable item = (Hashtable)jsonArr[i];
            ConfigItem config_item = new ConfigItem
            {
                key = item["key"].ToString(),
                value = item["value"].ToString(),
                introduce = item["introduce"].ToString(),
            };
            configItems.Add(config_item.key, config_item);
        }
    }

    /// <summary>
    /// 获取配置值
    /// </summary>
    public static string getConfigVal(string key)
    {
        // An unknown key returns an empty string rather than throwing.
        if (!configItems.ContainsKey(key))
        {
            return string.Empty;
        }
        return configItems[key].value;
    }

    public static string getConfigIntroduce(string key)
    {
        // Same rule as getConfigVal: an unknown key returns an empty string.
        if (!configItems.ContainsKey(key))
        {
            return string.Empty;
        }
        return configItems[key].introduce;
    }
}
