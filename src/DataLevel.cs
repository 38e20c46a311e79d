/*
 * Holds the level list for one city and difficulty, tracks each level's stars, the star total and
 * the furthest reached level, and mirrors them to local storage under keys built from the city ID
 * and the difficulty flag. The constructor restores stars from storage. GetAllUserPassReq then
 * asks the server for pass results, and GetAllUserPassResp overwrites stars and the target level
 * before calling Save and the stored callback. Static helpers check unlock progress against a
 * city's stored target level, and queue finished-level requests so that loadLocalLeveInfo can
 * batch them and delLocalLeveInfo can clear them.
 */
using System;
using System.Collections.Generic; 
using System.Text;
using com.melretra.jxtz.protobuf;
using UnityEngine;
using UnityEngine.Events;
 
public class DataLevel
{
    /// <summary>
    /// Last constructed instance; each construction replaces it.
    /// </summary>
    public static DataLevel instance;
    /// <summary>
    /// A level's position in this list is its level number minus one, which GetAllUserPassResp and
    /// Save rely on.
    /// </summary>
    protected List<Level> leveList = new List<Level>(); 
    private int cityID;
    /// <summary>
    /// Number of the furthest level reached, counted from 1, where 0 means none; stored under the
    /// -TargetLevID key and advanced by LevelForward.
    /// </summary>
    public int targetLevID = 0;
    // 关卡难度
    private int ishard;
    /// <summary>
    /// Rebuilt by LoadLocalStar and GetAllUserPassResp only; the Star property recomputes the sum
    /// from the list instead.
    /// </summary>
    public int totleStar = 0; 
    /// <summary>
    /// Holds a single pending callback, so a second request sent before the reply replaces the
    /// first callback.
    /// </summary>
    private Action getLevelCallBack;    // 获取回调
    /// <summary>
    /// When set, Save stores every level with three stars.
    /// </summary>
    public static bool unLockAll = false;
     
    public DataLevel(int cityID, List<Level> levels)
        { 
        instance = this;
        // Read before the early return, so the flag is loaded even for an empty list.
        unLockAll = DataHelper.LoadBool("unLockAllLv", false);
        this.cityID = cityID;
        leveList = levels;
        // levels[0] is read only when the list has entries, so an empty list reaches the early
        // return below.
        ishard = (byte)(levels.Count > 0 && levels[0].isHard ? 1 : 0); 
  
        // With no levels, stored stars are not loaded and targetLevID stays 0.
        if (leveList.Count < 1)
        {
            return;
        }
        Debug.Log("cityID:" + cityID + "  targetLevID:" + targetLevID + " total:" + leveList.Count);
        // LoadLocalStar builds its key from cityID and ishard, so both must be set before this
        // call.
        LoadLocalStar();
    }

    public List<Level> LeveList { get { return leveList; } }

    #region 引导

 public static bool guideIsLock(int level)
    {
        // Reads the target level stored for city 0 at normal difficulty, or -1 when nothing is
        // saved. Returns false after showing a message while the level is not reached, and true
        // otherwise.
        var savedTargetLevID = DataHelper.LoadInt(0 + "-" + 0 + "-TargetLevID", -1);
        // The check applies only while DataCompany.level is 1 or less; above that, every level
        // passes.
        if (savedTargetLevID < level && DataCompany.level <= 1)
        {
            ViewMsg.Open("完成上海陆家嘴普通" + level+ "关卡解锁", "提示", delegate { }, 36, TextAnchor.MiddleCenter);
            return false;
        }
        return true;
    }
    #endregion

    public static bool isForceGuide(int level)
    {

        // Same test as guideIsLock, but no message is shown.
        var savedTargetLevID = DataHelper.LoadInt(0 + "-" + 0 + "-TargetLevID", -1);
        if (savedTargetLevID < level && DataCompany.level <= 1)
        {
            return false;
        }
        return true;
    }

    #region 锁定
 
    public static bool moduleIsLock(int level, int City = 0)
    {
        // The key uses City with difficulty 0, which matches the key Save writes for that city's
        // normal levels.
        var savedTargetLevID = DataHelper.LoadInt(City + "-" + 0 + "-TargetLevID", -1);
        if (savedTargetLevID < level && DataCompany.level <= 1)
        {
            // City indexes this ten-entry array, so it must lie between 0 and 9.
            var cityNames = new string[] { "上海陆家嘴", "垦丁白沙湾", "杭州苏堤", "丽江古镇", "佛山武馆", "上海外滩", "垦丁大街", "杭州白堤", "丽江木府","佛山祖庙" };
            ViewMsg.Open("完成" + cityNames[City] + "第" + level + "关解锁", "提示", null, 36, TextAnchor.MiddleCenter);
            return false;
        }
        return true;
    }
    #endregion
    /// <summary>
    /// 获取所以关卡状态
    /// </summary>
    public void GetAllUserPassReq(Action callback = null)
    {
        // Local stars are loaded first; GetAllUserPassResp later overwrites them with server
        // values.
        LoadLocalStar();
        var req = new GetAllUserPassReq
        {
            cityId = cityID, isHard = ishard == 1
        };
        NetHelper.Request<GetAllUserPassReq,
            GetAllUserPassResp>(UriConsts.GET_MY_ALL_PASS_INFO, req, this.GetAllUserPassResp);
        // The callback is set after Request is called, so it reaches GetAllUserPassResp only if
        // the reply handler runs after Request returns.
        getLevelCallBack = callback;
    }

    /// <summary>
    /// 获取所以关卡状态
    /// </summary>
    public void GetAllUserPassReq(int city,bool hard,Action callback = null)
    {
        // This still uses the previous cityID and ishard, because both are replaced only after
        // this call.
        LoadLocalStar();
        var req = new GetAllUserPassReq
        {
            cityId = city,
            isHard = hard,
        }; 

        // Replacing cityID and ishard redirects Save, so the reply's stars are stored under the
        // new city and difficulty keys.
        cityID = city;
        ishard = Convert.ToInt32(hard);
        NetHelper.Request<GetAllUserPassReq,
            GetAllUserPassResp>(UriConsts.GET_MY_ALL_PASS_INFO, req, this.GetAllUserPassResp);
        getLevelCallBack = callback; 
 
    }
     
    private void GetAllUserPassResp(GetAllUserPassResp resp)
    { 
        // A null pass list leaves stars untouched and skips the callback.
        if (resp.userPassList != null)
        { 
            this.totleStar = 0;
            targetLevID = 0;
             
            for (int i = 0; i < resp.userPassList.Count; i++)
            { 
                // An entry is applied only when passId % 100 - 1 equals its list position. For
                // example, passId 305 at index 4 matches. Each matching entry supplies its own
                // star count.
                if (resp.userPassList[i].passId % 100 - 1 == i)
                { 
                    leveList[i].star = resp.userPassList[i].starCount;
                    totleStar += leveList[i].star;
                    // Ends as the highest matched position plus one. For example, passIds 101 at
                    // index 0 and 103 at index 2 give 3.
                    targetLevID = Mathf.Max(targetLevID, (i + 1));
                }  
            }
            Save();
            if (getLevelCallBack != null) { getLevelCallBack(); }
        }
    }
    private void LoadLocalStar()
    {
        // Star counts are joined by '&' in list order, as Save writes them, for example "3&2&0".
        var starStr = DataHelper.LoadString(cityID + "-" + ishard + "-StarData", string.Empty);
        if (!string.IsNullOrEmpty(starStr))
        {
            totleStar = 0;
            var incre = 0;
            var data = starStr.Split("&".ToCharArray());
            targetLevID = 0;  
            for (int i = 0; i < data.Length; i++)
            { 
                // A level takes a value only when its index field equals its position. The cursor
                // incre advances only on a match, so a skipped level does not consume a value.
                if (leveList[i].index == i)
                {
                    leveList[i].star = int.Parse(data[incre]);
                    incre++;
                    totleStar += leveList[i].star; 
                    if (leveList[i].star != 0)
                    {
                        // Ends as the position after the last level with stars; for "3&0&1" it
                        // becomes 3.
                        targetLevID = i + 1;
                    }
                }
            }  
            Save();
        }
    }
    /// <summary>
    /// Sums the live values on every call, so it includes changes from UpdateLevelStar and the box
    /// methods that totleStar misses.
    /// </summary>
    public int Star
    {
        get
        { 
            var totleStar = 0;
            for (int i = 0; i < leveList.Count; i++)
            {
                totleStar += leveList[i].star;
            } 
            return totleStar;
        }
    }
    /// <summary>
    /// id is a zero-based list position, not the Level.id field.
    /// </summary>
    public Level GetLevel(int id)
    {
    
        return leveList[id];
    }

    /// <summary>
    /// Stars only rise. A result lower than or equal to the stored value leaves it unchanged and
    /// skips Save.
    /// </summary>
    public void UpdateLevelStar(int index, int star)
    {
         Debug.Log("levID:" + index + " leveList:" + leveList.Count);
        if (index < 0)
            return;
      
        if (star > leveList[index].star)
        {
            leveList[index].star = star;
            Save();
        }
    }

    /// <summary>
    /// Position 4 gets three stars and any other position two, replacing the current value even
    /// when it is higher. No Save follows, so storage changes only at a later Save.
    /// </summary>
    public Level ReceiveFreeBox(int id)
    {
        var level = leveList[id];
        if (id == 4)
        {
            level.star = 3;
        }
        else
        { 
            level.star = 2;
        }
      
        return level;
    }

    /// <summary>
    /// Sets three stars and persists them at once.
    /// </summary>
    public Level ReceiveRMBBox(int id)
    {
        var level = leveList[id];
        level.star = 3;
        Save();
        return level;
    }

    /// <summary>
    /// 闯关增加点击
    /// </summary>
    /// <param name="curID"></param>
    /// <returns></returns>
    public bool LevelForward(int curID)
    {
        // Advances only when called with the current target and while it is below the level count.
        // With 10 levels and targetLevID 10, it returns false.
        if (curID != targetLevID)
            return false;
        if (targetLevID < leveList.Count)
        {
            targetLevID++;
            Save();
            return true;
        }

        return false;
    }

    public void Save()
    { 
        var starStr = new StringBuilder(256);
        for (int i = 0; i < leveList.Count; i++)
        {
            if (unLockAll){ leveList[i].star = 3; targetLevID = 10;}
            starStr.Append(leveList[i].star + "&");
        }
        // Drops the trailing '&' after the last count.
        starStr.Remove(starStr.Length - 1, 1);

        DataHelper.Save(cityID + "-" + ishard + "-StarData", starStr.ToString());
        
        DataHelper.Save(cityID + "-" + ishard + "-TargetLevID", targetLevID);
    }

    /// <summary>
    /// Serializes each non-null argument and appends it to its own stored string array, so repeated
    /// calls build up two queues.
    /// </summary>
    public static void saveLocalLeveInfo(PassFinishReq pass, InfinityPassFinishReq infPass)
    {
        if(pass != null){
            Debug.LogError(pass.passId);
            string key = "NoNetPassInfo";
            string strPass = DataHelper._Serialize<PassFinishReq>(pass);
            string[] pasArr = DataHelper.GetStringArray(key);
            List<string> list = new List<string>(pasArr);
            list.Add(strPass);
            DataHelper.SetStringArray(key, list.ToArray());
           
        } 
        if(infPass != null)
        {
            string key = "NoNetInfPassInfo";
            string strPass = DataHelper._Serialize<InfinityPassFinishReq>(infPass);
            string[] pasArr = DataHelper.GetStringArray(key);
            List<string> list = new List<string>(pasArr);
            list.Add(strPass);
            DataHelper.SetStringArray(key, list.ToArray());
        }
    }

    /// <summary>
    /// Deserializes both queues in stored order and packs them into one batch request.
    /// </summary>
    public static BatchPassFinishReq loadLocalLeveInfo()
    {
        List<PassFinishReq> passList = new List<PassFinishReq>();
        List<InfinityPassFinishReq> infPassList = new List<InfinityPassFinishReq>();
        string[] pasArr = DataHelper.GetStringArray("NoNetPassInfo");
        string[] infPasArr = DataHelper.GetStringArray("NoNetInfPassInfo");

        for (int i = 0; i < pasArr.Length; i++)
        {
            var pass = DataHelper._DeSerialize<PassFinishReq>(pasArr[i]);
            passList.Add(pass);
        }

        for (int i = 0; i < infPasArr.Length; i++)
        {
            var infPass = DataHelper._DeSerialize<InfinityPassFinishReq>(infPasArr[i]);
            infPassList.Add(infPass);
        }
        BatchPassFinishReq req = new BatchPassFinishReq();
        req.InfinityPassFinishReq.AddRange(infPassList);
        req.passFinishList.AddRange(passList);
        return req;
    }

    public static void delLocalLeveInfo()
    {
        PlayerPrefs.DeleteKey("NoNetPassInfo");
        PlayerPrefs.DeleteKey("NoNetInfPassInfo");
    }
}

public class BossData
{
    public BossData()
    {
    }

    public float tornado_freq;
    public float dart_freq;
    public int tornado_speed;
    public int tornado_lines;
    public int tornado_cnt_l;
    public int tornado_cnt_h;
}

/// <summary>
/// Per-level settings read from data. star is the field DataLevel changes, and index is compared
/// with the level's list position in LoadLocalStar.
/// </summary>
public class Level
{
    public enum Mode
    {
        Normal,
        Rob,
        GoldRank,
        RobTime,
        Boss,
        /// <summary>
        /// CLASSIC and Challenge share Normal's value, so they compare equal to it.
        /// </summary>
        CLASSIC = Normal, Challenge = Normal,
    }

    public int id,index;
    public byte cityID;
    public bool isHard;
    public string name;
    public float speed;
    public int fileID;
    public Mode mode;
    public int ticketCost;
    public int length;
    public int totalScore; //通关需求
    public int starNum; 
    public int starScore;
    public int propScore;
    public int scoreRate;
    public float phyRate;
    public int bossScore;
    public int bossHP;
    public int atk;
    public int time; //关卡时长
    public int[] goal = new int[3]; //通关需求
    public int obsHurt;
    public int collectId;
    public int star;
    public BossData bossData;
    public int percentage;
    public int recommend;
}
