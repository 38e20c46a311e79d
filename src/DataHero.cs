using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.melretra.jxtz.protobuf;

/// <summary>
/// 英雄数据
/// The heroes of the "Hero" table, their per-level stats from the "HeroLevel" table, and what the
/// server says the player owns (GET_USER_HERO_DETAIL).
/// </summary>
public class DataHero
{
    private static Dictionary<int, HeroInfo> heros = new Dictionary<int, HeroInfo>();
    /// <summary>
    /// Per hero, the level rows in file order, so row i is level i + 1.
    /// </summary>
    private static Dictionary<int, List<HeroLevelInfo>> heroLevels = new Dictionary<int, List<HeroLevelInfo>>();

    /// <summary>
    /// Every hero id in table order, owned or not; the views mark the unowned ones themselves.
    /// </summary>
    public static List<int> heroList = new List<int>();
    public static int[] AllHero { get { return heroList.ToArray(); } }
    //已签约的艺人数量
    public static int heroNum { get; private set; }
    /// <summary>
    /// The hero the talent view edits; -1 until a view chooses one.
    /// </summary>
    public static int curHeroId = -1;

    public static void Init()
    {
        string json = DataHelper.ReadFile("Hero");
        ArrayList arr = (ArrayList)MiniJSON.jsonDecode(json);
        for (int i = 0; i < arr.Count; i++)
        {
            Hashtable ht = (Hashtable)arr[i];
            HeroInfo hero = new HeroInfo()
            {
                id = int.Parse(ht["hero_id"].ToString()),
                name = ht["name"].ToString(),
                des = ht["des"].ToString(),
                talentName = ht["talent_name"].ToString(),
                talentDes = ht["talent_des"].ToString(),
                cd = int.Parse(ht["cd"].ToString()),
                flyPlus = float.Parse(ht["fly_plus"].ToString()),
                helmetPlus = float.Parse(ht["helmet_plus"].ToString()),
                magnetPlus = float.Parse(ht["magnet_plus"].ToString())
            };
            heros.Add(hero.id, hero);
            heroList.Add(hero.id);
            heroLevels.Add(hero.id, new List<HeroLevelInfo>());
        }

        // Levels must be listed ascending from 1 for each hero; the last one is its top level.
        Dictionary<int, int> topLevels = new Dictionary<int, int>();
        json = DataHelper.ReadFile("HeroLevel");
        arr = (ArrayList)MiniJSON.jsonDecode(json);
        for (int i = 0; i < arr.Count; i++)
        {
            Hashtable ht = (Hashtable)arr[i];
            int heroId = int.Parse(ht["hero_id"].ToString());
            topLevels[heroId] = int.Parse(ht["level"].ToString());
            heroLevels[heroId].Add(new HeroLevelInfo()
            {
                phy = int.Parse(ht["phy"].ToString()),
                acting = int.Parse(ht["acting"].ToString()),
                song = int.Parse(ht["song"].ToString()),
                variety = int.Parse(ht["variety"].ToString()),
                popular = int.Parse(ht["popular"].ToString()),
                cost = DataProp.GenPropArr(ht["cost"].ToString())
            });
        }
        foreach (KeyValuePair<int, List<HeroLevelInfo>> pair in heroLevels)
        {
            for (int i = 0; i < pair.Value.Count; i++)
            {
                pair.Value[i].maxLvel = topLevels[pair.Key];
            }
        }

        foreach (HeroInfo hero in heros.Values)
        {
            ResetHero(hero);
        }
        Debug.Log("heros:" + heros.Count);
    }

    //未签约状态：1级，道具等级为0
    private static void ResetHero(HeroInfo hero)
    {
        HeroLevelInfo top = GetBaseHeroInfo(hero.id, heroLevels[hero.id][0].maxLvel);
        hero.IsOwn = false;
        hero.maxLevel = top.maxLvel;
        hero.maxPhy = top.phy;
        hero.maxActing = top.acting;
        hero.maxSong = top.song;
        hero.maxVariety = top.variety;
        hero.maxPopularity = top.popular;
        hero.talentLev = 0;
        hero.rushLev = 0;
        hero.phyBottleLev = 0;
        hero.magnetLev = 0;
        hero.helmetLev = 0;
        hero.flyLev = 0;
        hero.doubleGoldLev = 0;
        SetLevel(hero, 1);
    }

    private static void SetLevel(HeroInfo hero, int level)
    {
        HeroLevelInfo info = GetBaseHeroInfo(hero.id, level);
        hero.level = level;
        hero.phy = info.phy;
        hero.acting = info.acting;
        hero.song = info.song;
        hero.variety = info.variety;
        hero.popular = info.popular;
        hero.cost = info.cost;
    }

    public static HeroInfo GetHero(int heroId)
    {
        return heros[heroId];
    }

    /// <summary>
    /// 英雄在某等级的基础属性; level runs from 1 to maxLvel.
    /// </summary>
    public static HeroLevelInfo GetBaseHeroInfo(int heroId, int level)
    {
        return heroLevels[heroId][level - 1];
    }

    /// <summary>
    /// 获取玩家的英雄信息. Heroes the server does not list are unowned. Each call keeps its own
    /// callback, which runs only when the reply arrives.
    /// </summary>
    public static void InitHerosInfo(Action callback = null)
    {
        GetUserHeroDetailReq req = new GetUserHeroDetailReq();
        NetHelper.Request<GetUserHeroDetailReq, GetUserHeroDetailResp>(UriConsts.GET_USER_HERO_DETAIL, req, resp =>
        {
            foreach (HeroInfo hero in heros.Values)
            {
                ResetHero(hero);
            }
            int num = 0;
            for (int i = 0; i < resp.UserHeroInfo.Count; i++)
            {
                UserHeroInfo userHero = resp.UserHeroInfo[i];
                if (!heros.ContainsKey(userHero.heroId))
                {
                    continue;
                }
                HeroInfo hero = heros[userHero.heroId];
                hero.IsOwn = true;
                SetLevel(hero, userHero.level);
                hero.talentLev = userHero.talentLevel;
                hero.rushLev = userHero.rushLevel;
                hero.phyBottleLev = userHero.phyLevel;
                hero.magnetLev = userHero.magnetLevel;
                hero.helmetLev = userHero.helmetLevel;
                hero.flyLev = userHero.flyLevel;
                hero.doubleGoldLev = userHero.doubleCoinLevel;
                num++;
            }
            heroNum = num;
            if (callback != null)
            {
                callback();
            }
        }, false);
    }

    /// <summary>
    /// 英雄升级. The caller has checked the cost (hero.cost); the server deducts it, and the props
    /// are reloaded before onDone.
    /// </summary>
    public static void HeroUpgrade(int heroId, Action onDone)
    {
        UserHeroLevelUpReq req = new UserHeroLevelUpReq() { heroId = heroId };
        NetHelper.Request<UserHeroLevelUpReq, UserHeroLevelUpResp>(UriConsts.USER_HERO_LEVEL_UP, req, resp =>
        {
            DataProp.GetPropInfo();
            if (onDone != null)
            {
                onDone();
            }
        });
    }

    /// <summary>
    /// 英雄道具（天赋）升级. skillId is the power-up's id; the server deducts that power-up's cost
    /// for the next level, and the props are reloaded before onDone.
    /// </summary>
    public static void UserHeroSkillLevelUp(int heroId, int skillId, Action onDone)
    {
        UserHeroSkillLevelUpReq req = new UserHeroSkillLevelUpReq() { heroId = heroId, propId = skillId };
        NetHelper.Request<UserHeroSkillLevelUpReq, UserHeroSkillLevelUpResp>(UriConsts.USER_HERO_SKILL_LEVEL_UP, req, resp =>
        {
            DataProp.GetPropInfo();
            if (onDone != null)
            {
                onDone();
            }
        });
    }

    /// <summary>
    /// 签约英雄: buys the hero's ROLE item in the shop, which takes its payment.
    /// </summary>
    public static void SignHero(int heroId, Action onDone)
    {
        ShopItem item = Shop.GetItemByPropId(heroId);
        if (item == null)
        {
            ViewMsg.Open("商品不存在", "提示");
            return;
        }
        Shop.Buy(item.id, onDone, new KeyValuePair<string, string>(Consts.SHOPBUY_KEY_HERO_ID, heroId.ToString()));
    }

    /// <summary>
    /// 一键满级: buys the one-key full-level item for this hero in the shop.
    /// </summary>
    public static void OneKeyFullLevel(int heroId, Action onDone)
    {
        Shop.Buy(Consts.SHOPID_ONEKEY_FULLLEVEL, onDone, new KeyValuePair<string, string>(Consts.SHOPBUY_KEY_HERO_ID, heroId.ToString()));
    }

    /// <summary>
    /// 临时满级（调试）: raises the hero to its top level on this client only, until the next
    /// InitHerosInfo.
    /// </summary>
    public static void TempFullGrade(int heroId)
    {
        HeroInfo hero = heros[heroId];
        SetLevel(hero, hero.maxLevel);
    }
}
