/*
 * Builds every server endpoint URL as a static string the first time the class is used. Four
 * lazily cached properties each choose a base address by checking for a park path four levels
 * above Util.DataPath: if the path is found they use the test host, otherwise the public host. The
 * endpoint fields at the end join a base with a path. Most of them use HTTPSERVER, the order and
 * gift-code ones use GAMECOMMONSERVER, and SYSTIME and Notice read ReleaseURL directly. Those
 * fields are computed once during type initialization, so the host choice behind them stays fixed
 * for the rest of the run.
 */
using UnityEngine;

public class UriConsts
{

    /// <summary>
    /// http server
    /// </summary>
    static string httpServer;
    /// <summary>
    /// The first read stores the chosen base in httpServer, and later reads return it without
    /// checking the path again. The endpoint initializers read this property while the type
    /// initializes.
    /// </summary>
    private static string HTTPSERVER
    {
        get
        {
            // The test is IsNullOrEmpty, so a cached empty string would not count as cached and
            // the path check would run again on the next read.
            if (string.IsNullOrEmpty(httpServer))
            {
                string testDirectory = string.Empty;
                // The four ".." segments climb above DataPath. For example, a DataPath of
                // /w/x/y/z/Assets resolves to /w/park.
                testDirectory = Util.DataPath + "/../../../../park";
                // The result of FileManager.Exits alone picks the environment: test hosts when it
                // reports the path, public hosts otherwise.
                if (FileManager.Exits(testDirectory))
                {
                    httpServer = testServer;
                }
                else
                {
                    httpServer =  publicServer;
                }
            }
          return httpServer;
        }
    }
    
    /// <summary>
    /// testServer and publicServer must be declared above the endpoint fields. Static initializers
    /// run in textual order and HTTPSERVER is first read during them, so if these moved lower they
    /// would still be null, and every HTTPSERVER endpoint would become a bare path.
    /// </summary>
    private static string testServer = "http://test.example:10206/game-jxtz";

    private static string publicServer = "http://gameservice.example:8000/game-jxtz";

    static string assetServer;

    /// <summary>
    /// ASSETSERVER is public and no initializer here reads it. Its first read therefore triggers
    /// type initialization, so the asset base fields are already set when the getter runs.
    /// </summary>
    public static string ASSETSERVER 
    {
        get
        {
            // This is the same park-path test as HTTPSERVER, but each property runs and caches its
            // own check independently.
            if (string.IsNullOrEmpty(assetServer)){
                string testDirectory = string.Empty;
                testDirectory = Util.DataPath + "/../../../../park";
                if (FileManager.Exits(testDirectory)){
                    assetServer = testAssetServer;
                }
                else
                {
                    assetServer = publicAssetServer;
                }
            }
           return assetServer; 
        }
    }

    private static string testGameCommon = "http://test.example:10206";

    /// <summary>
    /// Appends DataAppInfo.appVersion as the last path segment. For example, a version of 1.0.3
    /// ends the URL in goFightingRelease/1.0.3. The version is read once, when this field
    /// initializes.
    /// </summary>
    private static string testAssetServer = "http://test.example:10206/game-web-resource/goFightingRelease/" + DataAppInfo.appVersion;

    private static string devServer = "http://172.16.8.30:8822/game-jxtz";

    private static string publicGameCommon = "http://gameservice.example:8000";

    /// <summary>
    /// This is the public counterpart of testAssetServer, built the same way with the version
    /// appended.
    /// </summary>
    private static string publicAssetServer = "http://gameservice.example:8000/game-web-resource/goFightingRelease/" + DataAppInfo.appVersion;

    static string blackServer;
    /// <summary>
    /// Returns a bare host with port and no game path, chosen between DevelopURL and ReleaseURL by
    /// the same park-path test.
    /// </summary>
    public static string BLACKSERVER
    {
        get
        {
            if (string.IsNullOrEmpty(blackServer))
            {
                string testDirectory = string.Empty;
                // The path is rebuilt here rather than shared, so a change to the park location
                // has to be made in each of the four properties.
                testDirectory = Util.DataPath + "/../../../../park";

                if (FileManager.Exits(testDirectory)){
                    blackServer = DevelopURL;
                }
                else
                {
                    blackServer = ReleaseURL;
                }
            }
          return blackServer;  
        }
    }

    /// <summary>
    /// These two hold the same hosts as testGameCommon and publicGameCommon but are separate
    /// fields, so changing one pair does not change the other.
    /// </summary>
    private static string DevelopURL = "http://test.example:10206";

    /// <summary>
    /// ReleaseURL must stay above SYSTIME and Notice, which concatenate it directly. Those two
    /// therefore point at the public host whether or not the park path exists.
    /// </summary>
    private static string ReleaseURL = "http://gameservice.example:8000";

    static string gameCommonServer;
    /// <summary>
    /// GAMECOMMONSERVER gives a host without the game path. The payment-order and gift-code
    /// endpoints use it because their paths start at the service root.
    /// </summary>
    private static string GAMECOMMONSERVER
    {
        get
        {
            // On the first read, every field it can choose from is already set, because it is
            // first read by ORDERDELIVERREQ, which is declared after testGameCommon and
            // publicGameCommon.
            if (string.IsNullOrEmpty(gameCommonServer))
            {
                string testDirectory = string.Empty;
                testDirectory = Util.DataPath + "/../../../../park";
                if (FileManager.Exits(testDirectory))
                {
                    gameCommonServer = testGameCommon;
                }
                else
                {
                    gameCommonServer = publicGameCommon;
                }
            }
            // The cached value is shared by every later GAMECOMMONSERVER read, so both endpoints
            // built on it agree on the host.
            return gameCommonServer;
        }
    }

    /// <summary>
    /// timestamp
    /// </summary>
    public static string SYSTIME = ReleaseURL + "/game-common-mis/get/json/userttl/heartbeat.do";

    /// <summary>
    /// announcementlist
    /// </summary>
    public static string Notice = ReleaseURL + "/game-common-mis/json/announcement/getAllAnnouncement.do";

    /// <summary>
    /// paypoint req
    /// </summary>
    public static string ORDERDELIVERREQ = GAMECOMMONSERVER + "/game-pay-mis/json/order/orderDelivery.do";

    /// <summary>
    /// diamondRedeen
    /// </summary>
    public static string EXCHANGEREQ = GAMECOMMONSERVER + "/game-common-mis/json/giftcode/exchange.do";

    /// <summary>
    /// keep_alive 
    /// </summary>
    public static string KEEP_ALIVE = HTTPSERVER + "/player/keepAlive.do";

    /// <summary>
    /// login
    /// </summary>
    public static string LOGIN = HTTPSERVER + "/player/auth/login.do";

    /// <summary>
    /// 注册
    /// </summary>
    public static string REGIST = HTTPSERVER + "/player/auth/regist.do";

    /// <summary>
    /// 改变位置
    /// </summary>
    public static string CHANGE_LOCATION = HTTPSERVER + "/player/auth/changeLocation.do";


    /// <summary>
    /// 拥有道具列表
    /// </summary>
    public static string GET_MY_ALL_PROPS = HTTPSERVER + "/player/prop/getMyAllProp.do";

    /// <summary>
    /// 任务状态
    /// </summary>
    public static string GET_MISSION_STATUS = HTTPSERVER + "/player/mission/getMyMission.do";

    /// <summary>
    /// 领取任务奖励
    /// </summary>
    public static string TAKE_MISSION_REWARDS = HTTPSERVER + "/player/mission/takeMissionRewards.do";

    /// <summary>
    /// 获取签到状态
    /// </summary>
    public static string GET_SIGN_STATUS = HTTPSERVER + "/player/sign/getSignStatus.do";

    /// <summary>
    /// 领取每日签到
    /// </summary>
    public static string TAKE_SIGN_DAILY_REWARD = HTTPSERVER + "/player/sign/takeSignDailyReward.do";

    /// <summary>
    /// 领取累积签到
    /// </summary>
    public static string TAKE_SIGN_DAY_COUNT_REWARD = HTTPSERVER + "/player/sign/takeSignDayCountReward.do";

    //闯关
    /// <summary>
    /// 获取所有Pass
    /// </summary>
    public static string GET_MY_ALL_PASS_INFO = HTTPSERVER + "/player/pass/getMyPassInfo.do";

    /// <summary>
    /// pass消息回执
    /// </summary>
    public static string PASS_FINISH_REQ = HTTPSERVER + "/player/pass/common/finish.do";

    /// <summary>
    /// 一次性闯关
    /// </summary>
    public static string BATCH_PASS_FINISH_REQ = HTTPSERVER + "/player/pass/common/batchfinish.do";

    /// <summary>
    /// 闯关星级奖励
    /// </summary>
    public static string GET_PASS_STAR_BOX = HTTPSERVER + "/player/pass/getShowStarBox.do";

    /// <summary>
    /// 领取闯关奖励
    /// </summary>
    public static string TAKE_PASS_STAR_BOX_REWARDS = HTTPSERVER + "/player/pass/takeStarBoxRewards.do";

    /// <summary>
    /// 无尽消息回执
    /// </summary>
    public static string INFINITY_PASS_FINISH_REQ = HTTPSERVER + "/player/pass/inifinity/finish.do";

    /// <summary>
    /// 无尽分数
    /// </summary>
    public static string GET_USER_INFINITY_SCORE = HTTPSERVER + "/player/pass/inifinity/getScore.do";

    /// <summary>
    /// 领取昨日无尽分数奖励
    /// </summary>
    public static string TAKE_YESTERDAY_INFINITY_SCORE_REWARDS = HTTPSERVER + "/player/pass/inifinity/takeYesterdayRewards.do";

    /// <summary>
    /// 购买道具
    /// </summary>
    public static string BUY_SHOP_ITEM = HTTPSERVER + "/player/shop/buyItem.do";

    /// <summary>
    /// 商店购买信息
    /// </summary>
    public static string USER_PAYPOINT_BUY_COUNT = HTTPSERVER + "/player/shop/getPaypointBuyCounts.do";

    /// <summary>
    /// 订单请求
    /// </summary>
    public static string SHOP_CREATE_ORDER = HTTPSERVER + "/player/shop/createOrder.do";

    /// <summary>
    /// 购买结果验证
    /// </summary>
    public static string SHOP_ORDER_PAY_RESULT = HTTPSERVER + "/player/shop/payNotify.do";

    /// <summary>
    /// 公司列表
    /// </summary>
    public static string GET_MY_COMPANY_INFO = HTTPSERVER + "/player/company/getMyCompanyInfo.do";

    /// <summary>
    /// 升级公司
    /// </summary>
    public static string UP_PLAYER_COMPANY_LEVEL = HTTPSERVER + "/player/company/upPlayerCompanyLevel.do";

    /// <summary>
    /// 公司每小时收益
    /// </summary>
    public static string GET_PLAYER_COMPANY_HOURLY_INCOME = HTTPSERVER + "/player/company/getPlayerCompanyHourlyIncome.do";

    /// <summary>
    /// 排行榜信息
    /// </summary>
    public static string GET_RANK_LIST = HTTPSERVER + "/rank/getRankList.do";

    /// <summary>
    /// 最佳排名
    /// </summary>
    public static string GET_USER_BEST_RANK = HTTPSERVER + "/rank/getUserBestRank.do";

    /// <summary>
    /// 领取排行榜奖励
    /// </summary>
    public static string TAKE_RANK_REWARDS = HTTPSERVER + "/rank/takeRewards.do";

    /// <summary>
    /// 任务列表
    /// </summary>
    public static string GET_MY_COMPANY_MISSION_LIST = HTTPSERVER + "/player/company/mission/getMyCompanyMission.do";

    /// <summary>
    /// 刷新任务
    /// </summary>
    public static string REFRESH_MY_COMPANY_MISSION_LIST = HTTPSERVER + "/player/company/mission/refreshMyCompanyMission.do";

    /// <summary>
    /// 开始公司任务
    /// </summary>
    public static string START_PLAYER_COMPANY_MISSION = HTTPSERVER + "/player/company/mission/startCompanyMission.do";

    /// <summary>
    /// 领取任务奖励
    /// </summary>
    public static string TAKE_COMPANY_MISSION_REWARD = HTTPSERVER + "/player/company/mission/takeCompanyMissionReward.do";

    /// <summary>
    /// 宠物详情
    /// </summary>
    public static string GET_USER_HERO_DETAIL = HTTPSERVER + "/player/hero/getUserHeroDetail.do";

    /// <summary>
    /// 宠物升级
    /// </summary>
    public static string USER_HERO_LEVEL_UP = HTTPSERVER + "/player/hero/userHeroLvUp.do";

    /// <summary>
    /// 宠物技能升级
    /// </summary>
    public static string USER_HERO_SKILL_LEVEL_UP = HTTPSERVER + "/player/hero/userHeroSkillLvUp.do";

    /// <summary>
    /// VIP等级信息
    /// </summary>
    public static string USER_VIP_LEVEL_INFO = HTTPSERVER + "/player/vip/tookRewardsLevels.do";

    /// <summary>
    /// 领取VIP奖励
    /// </summary>
    public static string TAKE_VIP_REWARDS = HTTPSERVER + "/player/vip/takeRewards.do";
    #region 夺宝
    /// <summary>
    /// 获取用户夺宝信息
    /// </summary>
    public static string GET_USER_DRAW_LUCKY_INDIANA_INFO = HTTPSERVER + "/player/draw/getUserLuckyIndianaInfo.do";

    /// <summary>
    /// 抽奖
    /// </summary>
    public static string GET_USER_DRAW_LUCKY_INDIANA = HTTPSERVER + "/player/draw/getUserLuckyIndiana.do";
    #endregion

    #region 通天塔
    /// <summary>
    /// 我的通天塔排名
    /// </summary>
    public static string GET_MY_ACTIVITY_START_GAME_RANK = HTTPSERVER + "/player/activity/startgame/getMyRank.do";

    /// <summary>
    /// 通天塔排行榜
    /// </summary>
    public static string GET_ACTIVITY_START_GAME_RANK = HTTPSERVER + "/player/activity/startgame/getRankList.do";

    /// <summary>
    /// 领取排名奖励
    /// </summary>
	public static string TAKE_ACTIVITY_START_GAME_RANK_REWARDS = HTTPSERVER + "/player/activity/startgame/takeRankRewards.do";

    /// <summary>
    /// 领取通天塔基础奖励
    /// </summary>
	public static string TAKE_ACTIVITY_START_GAME_BASE_REWARDS = HTTPSERVER + "/player/activity/startgame/takeBaseRewards.do";

    /// <summary>
    /// 通天塔基础奖励领取的进度
    /// </summary>
	public static string GET_ACTIVITY_START_GAME_BASE_STATUS = HTTPSERVER + "/player/activity/startgame/getBaseStatus.do";

    #region 开服活动
    /// <summary>
    /// /获取玩家活动信息
    /// </summary>
    public static string GET_PLAYER_ACTIVITY_INFO = HTTPSERVER + "/player/activity/getPlayerActivityInfos.do";

    /// <summary>
    /// 开启活动界面 
    /// </summary>
    public static string GET_PLAYER_ACTIVITY_EXIST_INFO = HTTPSERVER + "/player/activity/getPlayerActivityInfosExist.do";

    /// <summary>
    /// 领取活动奖励
    /// </summary>
    public static string GET_PLAYER_ACTIVITY_REWARD = HTTPSERVER + "/player/activity/getPlayerActivityReward.do";
    /// <summary>
    /// 领取周储奖励
    /// </summary>
    public static string SAVE_PLAYER_ACTIVITY_REWARD_DIAMOND_BANK = HTTPSERVER + "/player/activity/savePlayerActivityDiamondBankReward.do";
    #endregion
    /// <summary>
    /// 获取新提示
    /// </summary>
    public static string GET_USER_BDC_MSG = HTTPSERVER + "/player/bdc/getUserBdcList.do";
    #endregion
    #region 卡牌奖励
    /// <summary>
    /// 领取卡牌奖励
    /// </summary>
    public static string TAKE_CARD_REWARDS = HTTPSERVER + "/player/card/takeCardRewards.do";

    /// <summary>
    /// 获取卡牌奖励
    /// </summary>
    public static string GET_USER_CARD_REWARDS_STATUS = HTTPSERVER + "/player/card/getUserCardRewardsStatus.do";
    #endregion

    #region 改名
    /// <summary>
    /// 改名
    /// </summary>
    public static string CHANGE_PLAYER_NAME = HTTPSERVER + "/player/company/changePlayerName.do";

    /// <summary>
    /// 改名
    /// </summary>
    public static string CHANGE_PLAYER_COMPANY_NAME = HTTPSERVER + "/player/company/changePlayerCompanyName.do";

    /// <summary>
    /// 获取随机名
    /// </summary>
    public static string GET_PLAYER_RANDOM_NAME = HTTPSERVER + "/player/company/getPlayerRandomName.do";


    #endregion

    #region 在线奖励
    /// <summary>
    /// 获取在线奖励的状态
    /// </summary>
    public static string GET_ONLINE_REWARDS_STATUS = HTTPSERVER + "/player/online/getOnlineRewardsStatus.do";

    /// <summary>
    /// 领取在线奖励
    /// </summary>
    public static string TAKE_ONLINE_REWARDS = HTTPSERVER + "/player/online/takeOnlineRewards.do";
    #endregion

    #region 万元奖励

    /// <summary>
    /// 获取万元奖励的状态
    /// </summary>
    public static string GET_NEW_PLAYER_MILLION_REWARD = HTTPSERVER + "/player/getNewPlayerMillionReward.do";
    #endregion

    #region 月卡
    /// <summary>
    /// 领取月卡钻石
    /// </summary>
    public static string TAKE_MONTHLY_REWARDS = HTTPSERVER + "/player/monthly/takeMonthlyRewards.do";
    #endregion
}
