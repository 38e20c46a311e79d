/*
 * Runs in-game purchases: items priced in gold or diamonds are bought with one server request,
 * while real-money items go through order creation, a native payment call and a delivery check.
 * Buy picks the route; CreateOrder sends the order, CreateOrderResp hands it to the native side
 * (or feeds a success result straight back when not on Android), and PayResult takes the native
 * answer, queuing the order in verifyOrders, persisting it and asking the server to deliver.
 * DeliverBDC handles the server's delivery broadcast, runs callbacks registered for that order id
 * and removes the order from the queue, while DeliverCountSec re-requests delivery for orders
 * still waiting. All state is static and shared, and Init registers the broadcast handler that
 * this flow depends on.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using com.melretra.jxtz.protobuf;
using DG.Tweening;

public class Shop
{
  /// <summary>
  /// When true, the next purchase result skips showing obtained items through DataProp.Obtain;
  /// result handlers and failure paths set it back to false.
  /// </summary>
  static bool isHide = false;
  /// <summary>
  /// A paid order awaiting delivery; verifyTime is decremented once per second by DeliverCountSec
  /// and reset to deliverOverTime after each retry.
  /// </summary>
  public class verifyItem{
    public string orderId;
    public float verifyTime;
	public verifyItem(string orderId,float time){
	  this.orderId = orderId;
	  this.verifyTime = time;
	}
  }
  /// <summary>
  /// One shared slot for the callback of whichever request was sent last, so a second request
  /// before the first response replaces it.
  /// </summary>
  private static Action callBack;
  /// <summary>
  /// Last real-money item, kept so PayResult can retry it through the third-party platform after an
  /// SMS failure.
  /// </summary>
  private static int ShopId;
  private static List<verifyItem> verifyOrders= new List<verifyItem>();
  /// <summary>
  /// Ids of orders already confirmed by a successful broadcast; values are always 1 and only the
  /// keys are checked.
  /// </summary>
  private static Dictionary<string,int> ordersDelivered = new Dictionary<string, int>();
  /// <summary>
  /// Callbacks per order id, run once and removed when the success broadcast for that id arrives.
  /// </summary>
  private static Dictionary<string, Action> deliverNotify = new Dictionary<string, Action>();

  /// <summary>
  /// Filtered and sorted item ids, rebuilt by RefreshShopItems.
  /// </summary>
  public static List<int> shopItem{ get; private set;}
  /// <summary>
  /// Purchase counts keyed by pay code; null until the first count response arrives.
  /// </summary>
  public static Dictionary<string,int> ShopBuyCount{ get; private set;}

  /// <summary>
  /// Seconds between delivery retries, because DeliverCountSec lowers verifyTime by 1 each
  /// real-time second.
  /// </summary>
  private static int deliverOverTime = 10;
  /// <summary>
  /// Route of the last created order, read by CreateOrderResp and by the failure fallback in
  /// PayResult.
  /// </summary>
  private static bool useSMS = false;
  public static void Init()
  {
    DataShop.Init();
    MsgBoxMgr.RegisterNotify(typeof(OrderResultBdc), DeliverBDC);
  }

  /// <summary>
  /// For real money, isPayShow 0 lets the configured platforms decide (a platform equal to "empty"
  /// counts as unavailable), 1 forces SMS and any other value forces third-party. For other price
  /// types the callback is stored and a direct buy request is sent when the player can afford it.
  /// </summary>
  public static void Buy(int id,Action func = null,params KeyValuePair<string,string>[] kvs)
  {
    ShopItem shopInfo = DataShop.GetShopItem(id);
    if (shopInfo == null)
    {
        ViewMsg.Open("商品不存在", "提示");
        isHide = false;
        return;
    }
    if (shopInfo.vipLevel > DataVip.curVipInfo.vipInfo.level)
    {
        ViewMsg.Open("当前VIP等级不足", "提示");
        isHide = false;
        return;
    }
    Debug.Log("buy:"+shopInfo.id+" name:"+shopInfo.name+" pricetype "+shopInfo.priceType);
    if (shopInfo.priceType == ShopItem.PriceType.rmb)
    {
	  int showtype = BlackPackageManage.isPayShow();
      ShopId = id;
	  if(showtype == 0)//控制黑名单支付方式
	  {
	    // With both platforms available, the chooser view defers CreateOrder until the player
	    // picks, so Buy returns before any order exists.
	    if(!DataAppInfo.SmsPayPlat.Equals("empty") && !DataAppInfo.ThirdPayPlat.Equals("empty"))
		{
          ViewChoosePayPlat viewPlat = ViewManage.Show("ViewChoosePayPlat") as ViewChoosePayPlat;
          viewPlat.onChooseSMS = ()=>{CreateOrder(id,true,func,kvs);};
          viewPlat.onChooseThird = ()=>{CreateOrder(id,false,func,kvs);};
		}else if(!DataAppInfo.SmsPayPlat.Equals("empty"))
		{
          CreateOrder(id,true,func,kvs);
		}
		else if(!DataAppInfo.ThirdPayPlat.Equals("empty"))
		{
           CreateOrder(id,false,func,kvs);
		}else
		{
          ViewMsg.Open("没有可用的支付方式!请检查设备或联系管理员!", "提示");
          isHide = false;
		}
	  }else if(showtype == 1)//短代
	  {
	    CreateOrder(id,true,func,kvs);
	  }else//通用
	  {
	    CreateOrder(id,false,func,kvs);
	  }
    }
    else
    {
      // Stored before the request so BuyShopItemResp can run it.
      callBack = func;
      // Gold prices are checked against gold; every other non-money price type is checked against
      // diamonds.
      bool isEnough = shopInfo.priceType == ShopItem.PriceType.gold ? (DataProp.GoldEnough(shopInfo.price)) : (DataProp.DiamondEnough(shopInfo.price));
      if (isEnough)
      {
        BuyShopItemReq shopItem = new BuyShopItemReq()
        {
          itemId = shopInfo.id
        };
        NetHelper.Request<BuyShopItemReq, BuyShopItemResp>(UriConsts.BUY_SHOP_ITEM, shopItem, BuyShopItemResp);
      }else {
        isHide = false;
        return ;
      }
    }
    GameAnalytics.Buy(shopInfo.id,0);
  }

  /// <summary>
  /// Sets isHide first so the result handlers skip displaying the obtained items; no extra
  /// key-value pairs are passed.
  /// </summary>
  public static void BuyNotAutoShow(int id,Action func){
    isHide = true;
    Buy (id, func);
  }
  /// <summary>
  /// Runs the caller's callback before rewards are applied, then clears isHide so the next purchase
  /// displays normally.
  /// </summary>
  private static void BuyShopItemResp(BuyShopItemResp resp)
  {
    if (callBack != null)
    {
      callBack();
    }
	if(!isHide)
	{
     List<PropCount> hadGet = resp.propCounts;
     DataProp.Obtain(hadGet);
	}
	isHide = false;
  }

  /// <summary>
  /// callBack is assigned after Request returns, so the response handler sees it only if Request
  /// does not answer synchronously.
  /// </summary>
  public static void GetShopsBuyCountInfo(Action call)
  {
    GetPaypointBuyCountReq req = new GetPaypointBuyCountReq();
    NetHelper.Request<GetPaypointBuyCountReq,GetPaypointBuyCountResp>(UriConsts.USER_PAYPOINT_BUY_COUNT,req,GetShopBuyCountResp);
    callBack = call;
  }

  public static void GetBaoYueReward(Action call)
  {
    TakeMonthlyRewardsReq req = new TakeMonthlyRewardsReq();
    NetHelper.Request<TakeMonthlyRewardsReq,TakeMonthlyRewardsResp>(UriConsts.TAKE_MONTHLY_REWARDS,req,GetBaoYueRewardResp);
    callBack = call;
  }
  /// <summary>
  /// A null or empty reward list shows a notice instead of granting anything; the callback runs in
  /// both cases.
  /// </summary>
  private static void GetBaoYueRewardResp(TakeMonthlyRewardsResp resp)
  {
    List<PropCount> hadGet = resp.rewards;
 
    if(hadGet != null && hadGet.Count > 0){
		DataProp.Obtain(hadGet);
	} else {
		ViewMsg.Open("今日已兑换，请明天再来", "提示");
	}
    if(callBack != null)
    {
      callBack();
    }
  }
  /// <summary>
  /// Overwrites counts for pay codes in the response and adds new ones, keeping entries the
  /// response omits, then rebuilds the visible list before the callback.
  /// </summary>
  private static void GetShopBuyCountResp(GetPaypointBuyCountResp resp)
  {
    if (ShopBuyCount == null)
    {
      ShopBuyCount = new Dictionary<string, int>();
    }
    for (int i = 0, iMax = resp.paypointBuyCount.Count; i < iMax; ++i)
    {
      PaypointBuyCount buyCountInfo = resp.paypointBuyCount[i];
      if (ShopBuyCount.ContainsKey(buyCountInfo.paypoint))
      {
        ShopBuyCount[buyCountInfo.paypoint] = buyCountInfo.count;
      }else
      {
        ShopBuyCount.Add(buyCountInfo.paypoint,buyCountInfo.count);
      }
    }
	RefreshShopItems();
    if(callBack != null)
    {
      callBack();
    }
  }

  /// <summary>
  /// Sends an order with device and channel details plus an extension string built natively from
  /// the pay code and route; useSMS is set here so later steps know the route, and an unknown item
  /// returns without sending.
  /// </summary>
  private static void CreateOrder(int shopId,bool isSMS,Action call ,params KeyValuePair<string,string>[] kvs)
  {
    ShopItem shop = GetItem(shopId);
    if (shop == null)
    {
      return;
    }
    useSMS = isSMS;
    Hashtable ht = new Hashtable{{"skyPayCode",shop.payCode},{"useSMS",useSMS}};
    string extInfo = MiniJSON.jsonEncode(ht);
    CreateOrderReq req = new CreateOrderReq()
    {
      itemId = shopId,
      appVersion = DataAppInfo.appVersion,
      channelId = DataAppInfo.channelId,
      payPlat = isSMS?DataAppInfo.SmsPayPlat:DataAppInfo.ThirdPayPlat,
      imei = DataAppInfo.imei,
      imsi = DataAppInfo.imsi,
      macAddr = DataAppInfo.macAddr,
      platExtInfo = AndroidInterface.Instance.getPayPlatExtInfo(extInfo)
    };
    // When no extra pairs are given, kvs is an empty array and nothing is appended to
    // clientExtInfo.
    for (int i = 0,iMax = kvs.Length; i < iMax; ++i)
    {
      req.clientExtInfo.Add(new KeyValueMapper(){
        key = kvs[i].Key,
          value = kvs[i].Value});
    }
    NetHelper.Request<CreateOrderReq,CreateOrderResp>(UriConsts.SHOP_CREATE_ORDER,req,CreateOrderResp);
    callBack = call;
  }


  /// <summary>
  /// Shows the busy ring and ties the pending callback to the new order id so it runs on successful
  /// delivery. On Android the native payment starts; elsewhere PayResult gets a synthetic result 1
  /// with the same order id, running the success path without a payment SDK.
  /// </summary>
  private static void CreateOrderResp(CreateOrderResp resp)
  {
    Debug.Log("CreateOrderResp orderId "+resp.notifyId+" payCode "+resp.spPayPoint+" exitInfo "+resp.extInfo);
    
    ViewWidget.ShowRing(true);
    RegisterDeliverNotify(resp.notifyId,callBack);
    if(Application.platform == RuntimePlatform.Android)
    {
      // The native call receives the order id, pay points, fee, descriptions and the chosen route
      // as one JSON string.
      Hashtable ht = new Hashtable{{"orderId",resp.notifyId},{"extInfo",resp.extInfo},{"payCode",resp.spPayPoint},
	  							   {"skyPayCode",resp.skyPayPoint},{"fee",resp.fee},{"feeDesp",resp.productDesc},
								   {"productName",resp.productName},{"useSMS",useSMS}};
      string args = MiniJSON.jsonEncode(ht);
      AndroidInterface.Instance.Pay(args);
    }else{//测试用
      Hashtable tt = new Hashtable{{"result","1"},{"orderId",resp.notifyId},{"desp","编辑器测试支付"},{"payCode",resp.spPayPoint}};
      PayResult(MiniJSON.jsonEncode(tt));
    }
  }
  
  //保存已经支付成功，需要验证的订单Id
  public static  void SaveVerifyOrders(){
	// Stores only the order ids, as a JSON array of objects under "OrderVerifys"; remaining times
	// are not kept, so restored orders start again at deliverOverTime.
	ArrayList list = new ArrayList();
	for(int i=0,iMax = verifyOrders.Count;i<iMax;++i){
	  verifyItem tItem = verifyOrders[i];
	  Hashtable h = new Hashtable(); 
      h.Add("orderId", tItem.orderId);
	  list.Add(h);
	}	
    string strdata = MiniJSON.jsonEncode(list);
    DataHelper.Save("OrderVerifys", strdata);
  }
  /// <summary>
  /// Replaces the in-memory queue with the stored orders and immediately requests delivery for
  /// each; it returns early when nothing is stored and does not start the DeliverCountSec loop.
  /// </summary>
  public static void CheckVerivyOrders(){
    string data = DataHelper.LoadString("OrderVerifys", string.Empty);
    if (string.IsNullOrEmpty(data))
    {
      return;
	}
     if (verifyOrders == null)
     {
        verifyOrders = new List<verifyItem>();
     }else {
        verifyOrders.Clear();
     }
    ArrayList orderList = (ArrayList)MiniJSON.jsonDecode(data);
    for(int k=0;k<orderList.Count;++k){
	  Hashtable h = (Hashtable)orderList[k];
      string orderId = h["orderId"].ToString();
	  verifyItem vOrderItem = new verifyItem(orderId,deliverOverTime);
      verifyOrders.Add(vOrderItem);
      OrderDeliverReq(orderId);
    }
  }

  //物品发放回执
  public static void PayResult(string json)
  {
    // The native result code must be an integer string for int.Parse: 1 is success, 2 failure, 3
    // cancel, and any other value is ignored.
    ViewWidget.ShowRing(false);
    Hashtable tt = (Hashtable)MiniJSON.jsonDecode(json);
    int result = int.Parse(tt["result"].ToString());
    string desp = tt.Contains("desp") ? tt["desp"].ToString() : string.Empty;
    string orderId = tt.Contains("orderId") ? tt["orderId"].ToString() : string.Empty;
    string payCode = tt.Contains("payCode")?tt["payCode"].ToString():string.Empty;
    switch (result)
    {
    case 1://native 支付成功
      {
		if(!tt.Contains("orderId")){
          ViewMsg.Open("订单丢失，请联系管理员!", "提示");
		  break;
		}
        Debug.Log("Add Verify Order");
        // An id already in ordersDelivered was delivered by a broadcast before this result
        // arrived, so it is neither queued nor requested again.
        if(!ordersDelivered.ContainsKey(orderId))
        {
          verifyOrders.Add(new verifyItem(orderId,deliverOverTime));
	      SaveVerifyOrders();	
        }else{
          Debug.Log("Repeat OrderId in verifyOrders " + orderId);
        }
        if (!ordersDelivered.ContainsKey(orderId))
        {
	      OrderDeliverReq (orderId);
        }else{
          Debug.Log("Repeated OrderId " + orderId);
        }
        // deliverCounting is set inside the coroutine, which keeps a second countdown from
        // starting while one is running.
        if (!deliverCounting)
        {
          CoroutineRunner.StartCoroutineRunner(DeliverCountSec());
        }
        break;
      }
    case 2://native 支付失败
      {
		// A failed SMS payment is retried as a third-party order for the same ShopId when that
		// platform is configured; the retry carries no callback and no extra pairs.
		if(useSMS){
		  if(!DataAppInfo.ThirdPayPlat.Equals("empty")){
			CreateOrder(ShopId,false,null);
		  }else{
            ViewMsg.Open("订单支付失败", "提示");
            isHide = false;
		  }
		}else{
          ViewMsg.Open("订单支付失败", "提示");
          isHide = false;
		}
        break;
      }
    case 3://native 支付取消
      {
        ViewMsg.Open("订单支付取消", "提示");
        isHide = false;
        break;
      }
    default:
      {
        break;
      }
    }

  }
  /// <summary>
  /// Asks the server to deliver the order; the answer is handled by OrderDeliverResp.
  /// </summary>
  private static void OrderDeliverReq(string orderId)
  {
    Debug.Log("OrderDeliverReq");
    string jsonReq = "{\"notifyId\":\"" + orderId + "\"}";
    NetHelper.RequestJson(UriConsts.ORDERDELIVERREQ, jsonReq, OrderDeliverResp);
  }
  /// <summary>
  /// Any nonzero result drops the order from the queue and from storage; a zero result leaves it
  /// queued for the countdown to retry.
  /// </summary>
  private static void OrderDeliverResp(object json)
  {
    Hashtable tt = MiniJSON.jsonDecode(json as string) as Hashtable;
    int result = int.Parse(tt["result"].ToString());
    string orderId = tt["notifyId"].ToString();
    if (result != 0)
    {
      int index = verifyOrders.FindIndex(c => c.orderId.Equals(orderId));
      if (index >= 0)
      {
        verifyOrders.RemoveAt(index);
        SaveVerifyOrders();	
      }
    }
  }

  //服务器发送的道具获得通知
  private static void DeliverBDC(object msg)
  {
    // On success it runs and clears the order's callbacks, shows the goods after a one-second
    // delay unless hidden or empty (otherwise it refreshes prop info), records the id as delivered
    // and dequeues it. On failure it resets isHide, records analytics and dequeues the order.
    OrderResultBdc notify = msg as OrderResultBdc;
    Debug.Log("Deliver BDC " + notify.success + " " + notify.notifyId);
    if (notify.success)
    {
      DispatchDeliverNotify(notify.notifyId);
      if (notify.goods.Count > 0)
        GameAnalytics.Buy(notify.goods[0].propId,1);
	  string orderId = notify.notifyId;
	  if(!isHide && notify.goods.Count > 0)
	  {
        CoroutineRunner.DelayRun(delegate
        {
         DataProp.Obtain(notify.goods);
        }, 1);
	  }else
	  {
        DataProp.GetPropInfo();
	  }
	  isHide = false;
      if (!ordersDelivered.ContainsKey(notify.notifyId))
      {
        ordersDelivered.Add(notify.notifyId,1);
      }else{
        Debug.Log("Repeated OrderId");
      }
      //remove verifyOrders
      int index = verifyOrders.FindIndex(c => c.orderId.Equals(orderId));
      if (index >= 0)
      {
        verifyOrders.RemoveAt(index);
        SaveVerifyOrders();		
      }
    }else{
     isHide = false;
     if (notify.goods.Count > 0)
       GameAnalytics.Buy(notify.goods[0].propId,3);
      //remove verifyOrders
      int index = verifyOrders.FindIndex(c => c.orderId.Equals(notify.notifyId));
      if (index >= 0)
      {
        verifyOrders.RemoveAt(index);
        SaveVerifyOrders();		
      }
    }
  }
  /// <summary>
  /// Null callbacks are not stored, and a callback already in the order's invocation list is not
  /// added again, so each delegate runs once per order.
  /// </summary>
  private static void RegisterDeliverNotify(string orderId,Action action)
  {
    if (action == null)
      return;
    if (!deliverNotify.ContainsKey(orderId))
    {
      deliverNotify.Add(orderId, action);
    }else{
      if (Array.IndexOf(deliverNotify[orderId].GetInvocationList(), action) < 0)
      {
        deliverNotify[orderId] += action;
      }
    }
  }
  /// <summary>
  /// The entry is removed after it runs, so a repeated broadcast for the same id calls nothing.
  /// </summary>
  private static void DispatchDeliverNotify(string orderId)
  {
    if (deliverNotify.ContainsKey(orderId))
    {
      if (deliverNotify[orderId] != null)
        deliverNotify[orderId]();
      deliverNotify.Remove(orderId);
    }
  }

  //验证支付是否成功超时
  private static void DeliverFailed(string orderId)
  {
    ViewMsg.Open("订单验证超时...请检查网络或联系客服...", "提示");
  }
  private static bool deliverCounting = false;
  /// <summary>
  /// While orders are pending, each order's verifyTime drops by 1 every real-time second; at 0 the
  /// timeout notice is shown and delivery is requested again. With deliverOverTime 10, an
  /// undelivered order is retried at seconds 10, 20, 30 and so on, until OrderDeliverResp or
  /// DeliverBDC removes it.
  /// </summary>
  private static IEnumerator DeliverCountSec()
  {
    Debug.Log("DeliverCount Start");
    deliverCounting = true;
    float startTime = Time.time;
    while (verifyOrders.Count > 0)
    {
      for(int i=0;i<verifyOrders.Count;++i){
        verifyItem item = verifyOrders[i];
        item.verifyTime--;
        if(item.verifyTime <= 0){
		  DeliverFailed(item.orderId);
		  OrderDeliverReq(item.orderId);
          item.verifyTime = deliverOverTime;
        }
      }
      if(verifyOrders.Count <= 0){
        yield break;
      }
      yield return new WaitForSecondsRealtime(1);
    }
    Debug.Log("DeliverCount End");
    deliverCounting = false;
  }

  /// <summary>
  /// True when the item holds at least one ROLE prop and every ROLE prop is owned (num above 0)
  /// with expireData of 0 or less; non-role props are ignored. Example: two role props, one owned
  /// with expireData 0 and one with num 0, gives false, and an item with no role props gives false.
  /// </summary>
  public static bool CheckHeroAllHav(int shopId){
     ShopItem item = GetItem(shopId);
	 bool flag = true;
    bool roleItm = true;
    for(int i=0,iMax = item.props.Length;i<iMax;++i){
        Prop prop = DataProp.GetProp(item.props[i].id);
        if(prop.type == PropType.ROLE)
        {  
         roleItm = false;
          if(prop.num > 0 )
          {
            if(prop.expireData > 0)
            {
              flag = false;
              break;
            }
          }else{
              flag = false;
              break;
          }
        }
     }
      return flag&&!roleItm;
  }

  /// <summary>
  /// Keeps items inside their start/end window by server time; role-tab items are then kept
  /// regardless, while others are dropped when their purchase limit is reached (totalLimit 0 means
  /// no limit) or all their roles are held. Two specific ids are also dropped under particular
  /// platform and channel settings.
  /// </summary>
  public static void RefreshShopItems(){
    shopItem = DataShop.shopItems.FindAll(c => {
     ShopItem item = DataShop.GetShopItem(c);
		if(DataAppInfo.SmsPayPlat.Equals("ctcc_ayx")){
			if(item.id == 305){
				return false;
			}
		}
		if(DataAppInfo.channelId.Equals("cm")){
		  if(item.id == 406){//屏蔽斗神试炼
			return false;
		  }
		}
		bool timeIn = item.StartTime <= NetHelper.SysTime && item.EndTime > NetHelper.SysTime;
		bool isRoleItem = item.tab == ShopItem.Tab.ROLE;
		bool boughtOut = GetBuyCount(c) >= item.totalLimit && item.totalLimit != 0;
		if(!timeIn) {
			return false;
		}
		if(isRoleItem)
		{
			return true;
		}
		if(boughtOut)
		{
			return false;
		}
	    bool allHave = CheckHeroAllHav(c);
	    if(allHave){
		  return false;
	    }
	  return true;
	});
   // The stable merge sort moves invalid items after valid ones while keeping the existing order
   // inside each group; only role-tab items can still be invalid here, because the filter removed
   // every other item that fails these same tests.
   Sortter.Sort(shopItem,(left,right)=>{
     ShopItem leftItem = DataShop.GetShopItem(left);
     ShopItem rightItem = DataShop.GetShopItem(right);
     bool leftOut = leftItem.totalLimit != 0 && GetBuyCount(left) >= leftItem.totalLimit;
     bool rightOut = rightItem.totalLimit != 0 && GetBuyCount(right) >= rightItem.totalLimit;
     bool leftInvalid = leftOut || CheckHeroAllHav(left);
     bool rightInvalid = rightOut || CheckHeroAllHav(right);
     if(leftInvalid == rightInvalid){
      return 0;
     }else if(leftInvalid)
     {
       return 1;
     }else
     {
        return -1;
     }
   },Sortter.Algorithm.Stable_merge);
  }
  /// <summary>
  /// Counts are looked up by the item's pay code, not its id; an unknown item, a missing count or
  /// no loaded counts give 0.
  /// </summary>
  public static int GetBuyCount(int shopId)
  {
    ShopItem item = DataShop.GetShopItem(shopId);
    return ShopBuyCount != null&&item!= null && ShopBuyCount.ContainsKey(item.payCode) ? ShopBuyCount[item.payCode] : 0;
  }

  public static ShopItem GetItem(int id)
  {
    return DataShop.GetShopItem(id);
  }

  public static ShopItem GetEnoughDiamondItem(int cost){
	// Ids 203 to 205 are scanned in ascending order, and the first whose diamonds (its first prop's
	// num) are strictly greater than cost is returned. If none qualifies, 205 is used. For example,
	// with cost 100, an item of exactly 100 is skipped.
	for(int i=203;i<=205;++i){
	  if(DataShop.GetShopItem(i).props[0].num > cost){
	     return DataShop.GetShopItem(i);
	  }
	}
	return DataShop.GetShopItem(205);
  }

/// <summary>
/// Same scan as GetEnoughDiamondItem, over ids 200 to 202 with 202 as the fallback.
/// </summary>
public static ShopItem GetEnoughGoldItem(int cost){
	for(int i=200;i<=202;++i){
	  if(DataShop.GetShopItem(i).props[0].num > cost){
	     return DataShop.GetShopItem(i);
	  }
	}
	return DataShop.GetShopItem(202);
  }
  /**
   * 找一个能购买伙伴的商人
   */
   public static ShopItem GetItemByPropId(int propId){
	  // Returns the first role-tab item whose first prop is propId; when none matches, Find on the
	  // int list yields 0, so GetItem(0) is what gets returned.
	  ShopItem item = GetItem(DataShop.shopItems.Find(c =>{
	           ShopItem item1 = GetItem(c);  
			   return item1.tab == ShopItem.Tab.ROLE && item1.props[0].id == propId;
		}));
	   return item;
   }
}
