/*
 * Holds the compile-time constants the client shares for server keys and ids: registration types,
 * leaderboard keys, item ids, reward types, mission types, power-up ids, draw types, push message
 * types, rename types, shop ids and special hero ids. Because each value is const, it is copied
 * into calling code at compile time, so changing one means rebuilding that code. MsgBoxMgr uses
 * the BDC message type values as keys when it decodes server push messages. Some groups reuse
 * numbers from other groups, so a bare value does not reveal which group it belongs to.
 */
using UnityEngine;
using com.melretra.jxtz.protobuf;
public class Consts
{
	/// <summary>
	/// 用户注册类型：0 未编辑，游客用户 , 1--游客， 2--第三方渠道
	/// </summary>
	public const int REGISTER_TYPE_GUEST = 1;
	/// <summary>
	/// Only these two registration types have constants; the value 0 named in the summary above has
	/// none.
	/// </summary>
	public const int REGISTER_TYPE_THIRD = 2;
	#region 排行榜相关
	/// 国服
	public const string RANK_LC_COUNTRY = "COUNTRY";
	/// 省服
	public const string RANK_LC_PROVINCE = "PROVINCE";
	/// 市服
	public const string RANK_LC_CITY = "CITY";
	/// 无限模式排行榜，参数：
	public const string RANK_INFINITY_SCORE = "INFINITY_SCORE";
	/// 公司排行榜
	public const string RANK_COMPANY_VALUE = "COMPANY_VALUE";
	/// 星级排行榜
	public const string RANK_TOTAL_STAR = "TOTAL_STAR";
	/// 无限趣味模式
	public const string ACTIVITY_RANK_START_GAME_INIFINITY_SCORE = "INFINITY_SCORE";
	/// 主题公司
	public const string ACTIVITY_RANK_START_GAME_COMPANY_VALUE = "COMPANY_VALUE";
	/// 趣味模式活动关卡排行
	public const string ACTIVITY_RANK_START_GAME_FINISH_PASS = "FINISH_PASS";
	#endregion
	
	#region 道具id
	/// <summary>
	/// 道具id常量，其中金币钻石在此有32位的Hashcode值，玩家拥有的所有道具都会有一个hashcode值。
	/// </summary>
	public const int PROP_GOLD = 1000;
	/// <summary>
	/// Item ids here range from 1000 to 1013 but are declared out of numeric order, and some
	/// numbers in that range are not declared at all.
	/// </summary>
	public const int PROP_DIAMOND = 1001;
	public const int PROP_RMB = 1012;
	public const int PROP_MISSION_CARD = 1008;
	/// <summary>
	/// DRAW_TYPE_CARD below reuses this 1013, just as DRAW_TYPE_GOLD reuses PROP_GOLD's 1000.
	/// </summary>
	public const int PROP_DRAW_CARD = 1013;
	/// <summary>
	/// PlayCount below holds this same value, 1002.
	/// </summary>
	public const int PROP_CHALLENG_CARD = 1002;
	public const int PROP_POPULARITY_CARD = 1010;
	public const int PROP_MONTH_CARD = 1006;
	public const int PROP_WEEK_CARD = 1007;//周卡
	public const int PROP_VIP_EXP= 1011;//vip经验
	
	#endregion
	
	#region takerewardresp
	
	/// <summary>
	/// These reward types start at 6; no smaller value is declared in this region.
	/// </summary>
	public const int TAKE_REWARD_TYPE_ACTIVITY_HERO_LEVEL_UP = 6;//英雄等级提升
	public const int TAKE_REWARD_TYPE_ACTIVITY_PASS = 7;//闯关
	public const int TAKE_REWARD_TYPE_NEW_PLAYER_LEAD = 8;//新手指引
	public const int TAKE_REWARD_TYPE_ACTIVITY_RECHARGE = 9;//累积充值
	public const int TAKE_REWARD_TYPE_ACTIVITY_SIGN_HERO = 10;//累积英雄签到
	public const int TAKE_REWARD_TYPE_ACTIVITY_DRAW = 11;//抽奖活动，允诺送奖品活动
	public const int TAKE_REWARD_TYPE_ACTIVITY_DIAMOND_BANK = 12;//超值钻石银行
	
	#endregion
	
	#region CompanyMissionType
	/// <summary>
	/// Mission types are declared out of numeric order; the five values run from 1 to 5.
	/// </summary>
	public const int COMPANY_MISSION_TYPE_SIMPLE = 4;
	public const int COMPANY_MISSION_TYPE_CONCERT = 5;
	public const int COMPANY_MISSION_TYPE_MOVIE = 1;
	public const int COMPANY_MISSION_TYPE_VARIETY = 3;
	public const int COMPANY_MISSION_TYPE_TV = 2;
    /// <summary>
    /// START (95) and END (105) form a pair of bounds, with START below END.
    /// </summary>
    public const int COMPANY_MISSION_REWARD_RANDOM_START = 95;
    public const int COMPANY_MISSION_REWARD_RANDOM_END = 105;
	#endregion
	
	#region missioneffType
	public const int MISSION_EFF_TYPE_ALL = 0;
	public const int MISSION_EFF_TYPE_DAILY = 1;
	public const int MISSION_EFF_TYPE_FOREVER = 2;
	#endregion
	
	#region MissionType任务类型枚举
	/// 公司等级
	public const int MISSION_TYPE_COMPANY_LEVEL = 1;
	/// 公司评分
	public const int MISSION_TYPE_COMPANY_VALUES = 2;
	/// 拥有英雄
	public const int MISSION_TYPE_HAVE_HEROS = 3;
	/// 完成公司任务
	public const int MISSION_TYPE_COMPLETE_COMPANY_MISSION = 4;
	/// 分享次数
	public const int MISSION_TYPE_SHARE_TIMES = 5;
	/// 经典模式战斗次数
	public const int MISSION_TYPE_COMPLETE_NORMAL_FIGHT_TIMES = 6;
	/// 困难模式战斗次数
	public const int MISSION_TYPE_COMPLETE_HARD_FIGHT_TIMES = 7;
	/// 无尽模式最高得分
	public const int MISSION_TYPE_INFINITY_SCORE = 9;
	/// 时间模式战斗次数
	public const int MISSION_TYPE_TIME_FIGHT_TIMES = 10;
	/// 杀死特殊敌人数
	public const int MISSION_TYPE_KILL_BLACK_MAN_TIMES = 11;
	/// 消费次数
	public const int MISSION_TYPE_CONSUME_TIMES = 12;
	/// 有几个英雄等级大于某个值
	public const int MISSION_TYPE_SOME_HERO_GOT_LEVEL = 13;
	/// 金币模式战斗次数
	public const int MISSION_TYPE_GOLD_FIGHT_TIMES = 14;
	/// 无尽模式战斗次数
	public const int MISSION_TYPE_INFINITY_FIGHT_TIMES = 15;
	/// 累计击杀boss数
	public const int MISSION_TYPE_KILL_BOSS_TIMES = 16;
	/// 通关总关数
	public const int MISSION_TYPE_COMPLETE_PASSES = 8;
	/// 累积生存分数
	public const int MISSION_TYPE_ALIVE_SCORE = 17;
	#endregion
	
	#region PowerUpId
	/// <summary>
	/// Power-up ids fall between 100 and 107 and are listed out of numeric order; 102 is not used
	/// here.
	/// </summary>
	public const int POWERUP_ID_TALENT = 105;//天赋
	public const int POWERUP_ID_MAGNET = 101;//吸铁石
	public const int POWERUP_ID_FLY = 104;//《沈腾飞刀数量提升》
	public const int POWERUP_ID_HELMET = 103;//安全帽
	public const int POWERUP_ID_PHY = 100;//策划
	public const int POWERUP_ID_DOUBLEGOLD = 106;//双倍金币杯具
	public const int POWERUP_ID_RUSHTIME = 107;//加速倍数
	#endregion
	
	#region DrawType
	/// <summary>
	/// Draw types are item ids: 1000 equals PROP_GOLD and 1013 equals PROP_DRAW_CARD, so a draw
	/// type compares directly with an item id.
	/// </summary>
	public const int DRAW_TYPE_GOLD = 1000;
	public const int DRAW_TYPE_CARD = 1013;
	/// <summary>
	/// Unlike the two entries above, this is a count of draws, not an id.
	/// </summary>
	public const int DRAW_COUNT_10 = 10;
	#endregion
	/// <summary>
	/// Same value as PROP_CHALLENG_CARD.
	/// </summary>
	public const int PlayCount = 1002;//用来记录挑战劵使用个数	
	#region BDC_MSG_TYPE
	/// 道具过期
	public const int BDC_MSG_TYPE_PROP_EXPIRE = 1;
	/// 充值结果推送
	public const int BDC_MSG_TYPE_CHARGE_RESULT = 2;
	#endregion
	
	#region UpdeteNameType
	/// ceo类型
	public const int NAME_TYPE_CEO = 1;
	/// 公司类型
	public const int NAME_TYPE_COMPANY = 2;
	#endregion
	
	#region 实时商店 KEY
	/// <summary>
	/// A string key, unlike the numeric shop ids that follow.
	/// </summary>
	public const string SHOPBUY_KEY_HERO_ID = "SHOP_HERO_ID";
	#endregion
	#region 商店道具 Id
	public const int SHOPID_DIAMOND_30 = 205;//触发礼包钻石购买id，策划失误，命名错误
	public const int SHOPID_GIFT_GROWUP = 304;//提升属性
	public const int SHOPID_GIFT_PASS = 404;//闯关触发礼包id
	public const int SHOPID_GIFT_ODDS = 305;//概率钻石礼包id
	public const int SHOPID_GIFT_FIGHTTING = 405;//对战触发礼包id
	public const int SHOPID_GIFT_LITTLESHEEP = 104;//小绵羊触发礼包id
	public const int SHOPID_GIFT_JXSJ = 301;//姜希士杰
	public const int SHOPID_GIFT_HONGXING = 302;//孙宏雷红星
	public const int SHOPID_GIFT_REVIVE = 603;//钻石复活
	public const int SHOPID_ONEKEY_FULLLEVEL = 600;//一键满级黑包id
	public const int SHOPID_DRAWCARD = 406;//抽卡
	public const int SHOPID_GIFT_SHUAILEILEI = 103;//道具形式的帅磊磊英雄
	public const int SHOPID_GIFT_YIXING = 104;//道具形式的亦兴英雄
	public const int SHOPID_GIFT_HUANGBO = 102;//道具形式的黄渤英雄
	public const int SHOPID_GIFT_HUANGLEI = 101;//道具形式的黄磊英雄
	public const int SHOPID_GIFT_LUOZHIXIANG = 100;//道具形式的罗志祥英雄
	public const int SHOPID_GIFT_WANGPAISHEEP = 107;//道具形式的网拍小绵羊英雄
	public const int SHOPID_BAOYUE = 700;//包月
	
	#endregion
	
	#region 特殊英雄Id
	/// 限时黑包英雄，小绵羊
	public const int HEROID_LITTLESHEEP = 204;
	/// 王迅（黑包）
	public const int HEROID_WANGXUN = 200;
	/// 罗志祥（黑包）
	public const int HEROID_LUOZHIXIANG  = 201;
	/// 黄磊
	public const int HEROID_HUANGLEI = 205;
	/// 孙红雷
	public const int HEROID_SUNHONGLEI  = 202;
	/// 黄渤
	public const int HEROID_HUANGBO = 203;
	/// 林志玲
	public const int HEROID_LINZHILING = 206;
	/// 网拍小绵羊
	public const int HEROID_WANGPAILITTLESHEEP = 208;
	#endregion
}
