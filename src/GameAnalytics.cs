/*
 * Sends game events to the Umeng analytics SDK through static helpers and keeps no state of its
 * own. Init starts the SDK with an app key and channel and turns SDK logging off; nothing else
 * here starts the SDK. Each other method turns a game action into either a named custom event
 * through Analytics.Event or a built-in GA call for player level, purchases, item use and stage
 * start, finish and failure.
 */
using Umeng;
using UnityEngine;

public class GameAnalytics
{
    public static void Init( string key,string channel)
    {
        Debug.Log ("GameAnalytics Start");
            Analytics.StartWithAppKeyAndChannelId (key, channel);

        Analytics.SetLogEnabled (false);
    }

    /// <summary>
    /// 等级
    /// </summary>
    /// <param name="level"></param>
    public static void CompanyLevel(int level)
    {
        GA.SetUserLevel (level);
    }

    /// <summary>
    /// 商店（钻石，物品）-1.购买成功 2.购买失败
    /// </summary>
    /// <param name="state">State.</param>
    public static void Buy(int id, int state)
    {
        // Every purchase attempt is sent as "shop_<id>" with the state as its value, so id 5 with
        // state 2 sends "shop_5" with "2".
        Analytics.Event ("shop_" + id, state +"");

        if (state==1) {
            // Only state 1 is also recorded as a purchase of one unit at price 10, whatever the
            // item.
            GA.Buy(id+"", 1, 10);   
        }
    }

    /// <summary>
    /// 英雄升级
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="level">Level.</param>
    public static void HeroLevel(int id, int level)
    {
        // This uses the same "prop_" prefix as Use, so id 3 at level 4 sends "prop_3" with "4".
        Analytics.Event ("prop_" + id, level +"");
    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="isDiamond">If set to <c>true</c> is diamond.</param>
    public static void CompanyTaskRefresh(bool isDiamond)
    {
        if (isDiamond) {
            Analytics.Event ("diamondRefresh");
        } 

        else {
            Analytics.Event ("taskCardRefresh");
        }
    }

    /// <summary>
    /// 签到
    /// </summary>
    public static void Sign()
    {
        Analytics.Event ("totalSign");
    }

    /// <summary>
    /// 补签
    /// </summary>
    public static void RepairSign()
    {
        Analytics.Event ("repairSign");
    }

    /// <summary>
    /// 签到宝箱
    /// </summary>
    public static void GetSignBox(int id)
    {
        Analytics.Event ("signBox", id+"");
    }

    /// <summary>
    /// 抽卡
    /// </summary>
    public static void GoldDraw(int count)
    {
        // Counts below 10 log a single draw: 1 gives goldDrawOne, while 10 or 12 give goldDrawTen.
        if (count < 10) {
            Analytics.Event ("goldDrawOne");
        } else {
            Analytics.Event ("goldDrawTen");
        }
    }

    /// <summary>
    /// 许愿
    /// </summary>
    public static void VoucherDraw(int count)
    {
        if (count < 10) {
            Analytics.Event ("voucherDrawOne");
        } else {
            Analytics.Event ("voucherDrawTen");
        }
    }

    /// <summary>
    /// VIP
    /// </summary>
    public static void VIP(int level)
    {
        Analytics.Event ("vip", level + "");
    }

    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="prop"></param>
    public static void ReadyPropUse(string prop)
    {
        // The caller's string becomes the event name, so each distinct prop is its own event.
        Analytics.Event (prop);
    }

    /// <summary>
    /// 关卡
    /// </summary>
    public static void StartLevel(string level)
    {
        // Start, finish and fail each take a level string; pass the same string for one level
        // across all three calls.
        GA.StartLevel (level);
    }

    public static void FinishLevel(string level)
    {
        GA.FinishLevel (level);
    }

    public static void FailLevel(string level)
    {
        GA.FailLevel (level);
    }

    public static void FinishGuideLevel()
    {
        Analytics.Event ("finishGuideLevel");
    }

    public static void Use(int id)
    {
        // Records one unit of "prop_<id>" used, at price 0.
        GA.Use ("prop_" + id, 1, 0);
    }

    public static void ActivityAward(string ID)
    {
        Analytics.Event (ID);
    }
}
