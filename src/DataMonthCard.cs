/*
 * Wraps card purchase and card reward requests. BuyCard maps a card type to a shop item through
 * cardMap and passes it to Shop.Buy. The two request methods store one shared callback, and their
 * reply handlers update state before invoking it through Dispatch. The status reply also refreshes
 * the cached weekCard and monthCard props.
 */
using com.melretra.jxtz.protobuf;
using System;
using System.Collections.Generic;

public class DataMonthCard
{
    /// <summary>
    /// Keys are card types. Any other type makes the indexer in BuyCard throw KeyNotFoundException.
    /// </summary>
    private static Dictionary<int, int> cardMap = new Dictionary<int, int> {
        { 1007, 601 },// 免费体验周会员卡 
        { 1006, 602 },// 终身会员卡 
    };
    /// <summary>
    /// Shared by both requests, so a second request sent before a reply replaces the earlier
    /// callback.
    /// </summary>
    private static Action callBack;
    /// <summary>
    /// 领取类型
    /// 1、限时礼包1，2、限时礼包2，3、顶部滚动2次钻石红色礼包，4、月卡物品，5、彩妆优惠券，
    /// 6、免费体验周卡，7、终身月卡
    /// </summary>
    public static GetUserCardRewardsStatusResp cardStatus { get; private set; }
    public static Prop weekCard { get; private set; }
    public static Prop monthCard { get; private set; }

    /// <summary>
    /// 购买月卡，终身卡
    /// </summary>
    /// <param name="cardType"></param>
    /// <param name="call"></param>
    public static void BuyCard(int cardType, Action call)
    {
        Shop.Buy(cardMap[cardType], call);
    }


    /// <summary>
    /// 领取月卡终身卡奖励
    /// </summary>
    /// <param name="cardType"></param>
    public static void TakeCardRewards(int cardType, Action call)
    {
        TakeCardRewardsReq req = new TakeCardRewardsReq();
        req.cardType = cardType;
        NetHelper.Request<TakeCardRewardsReq, TakeCardRewardsResp>(UriConsts.TAKE_CARD_REWARDS, req, TakeCardRewardsResp);
        callBack = call;
    }
    private static void TakeCardRewardsResp(com.melretra.jxtz.protobuf.TakeCardRewardsResp resp)
    {
        // Rewards from the reply are granted before the callback runs.
        DataProp.Obtain(resp.propCounts, "获得", null);
        Dispatch();
    }

    /// <summary>
    /// 查看月卡，终身卡领取状态
    /// </summary>
    public static void GetCardRewardsStatus(Action call)
    {
        GetUserCardRewardsStatusReq req = new GetUserCardRewardsStatusReq();
        NetHelper.Request<GetUserCardRewardsStatusReq, GetUserCardRewardsStatusResp>(UriConsts.GET_USER_CARD_REWARDS_STATUS, req, GetCardRewardsStatusResp);
        callBack = call;
    }
    private static void GetCardRewardsStatusResp(com.melretra.jxtz.protobuf.GetUserCardRewardsStatusResp resp)
    {
        cardStatus = resp;

        // These prop ids match the cardMap keys.
        weekCard = DataProp.GetProp(1007);
        monthCard = DataProp.GetProp(1006);
        Dispatch();
    }

    private static void Dispatch()
    {
        if (callBack != null)
            callBack();
    }

}
