/*
 * Keeps the player's item counts in static dictionaries that Init builds once from a JSON item
 * table, then fills from local storage and from server replies. Init must run before any query: it
 * fills the template table and the owned-item table with the same ids, restores saved counts,
 * starts the coroutine that refills challenge tickets over time, and registers the expiry
 * notification. Server replies (the full item list, gift-code exchanges and expiry broadcasts)
 * overwrite counts and then fire currencyCallBack or onPropChanged so views can redraw. Challenge
 * tickets are counted outside the dictionary, in the coupon field, which is mirrored to the saved
 * key "coupon".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.melretra.jxtz.protobuf;
using UnityEngine.Events;

public class DataProp
{
    /// <summary>
    /// Owned counts keyed by item id. Only Init adds entries, so this holds exactly the ids of the
    /// item table, and lookups fail only for ids outside that table.
    /// </summary>
    private static Dictionary<int, Prop> myProp = new Dictionary<int, Prop>(); //玩家拥有的道具
    /// <summary>
    /// Item ids grouped by type in table order. A type with no items has no key, so GetTypeProps
    /// throws for it.
    /// </summary>
    private static Dictionary<PropType, List<int>> type2Props = new Dictionary<PropType, List<int>>();
    /// <summary>
    /// Templates that CreatProp copies. They are kept apart from myProp so reward items never share
    /// objects with owned counts.
    /// </summary>
    private static Dictionary<int, Prop> PropTemplate = new Dictionary<int, Prop>();// 道具配置表
    private static float curTime = 0f;
    public static int Gold//金币
    {
        get
        {
            // The Dictionary indexer throws KeyNotFoundException if Init has not run or the table
            // has no id 1000.
            return myProp[1000].num;
        }
    }
    public static int Diamond//钻石
    {
        get
        {
            return myProp[1001].num;
        }
    }
    /// <summary>
    /// Kept apart from myProp. ModifyCoupon writes every change to the saved key "coupon", which
    /// the recovery coroutine reads back.
    /// </summary>
    private static int coupon;//挑战券
    public static int Coupon
    {
        get
        {
            return coupon;
        }
    }
    #region 初始化
    public static void Init()
    {
        // Duplicate ids in the table make Dictionary.Add throw, and so does a second call to Init.
        string str = DataHelper.ReadFile("Prop");
        ArrayList listProp = (ArrayList)MiniJSON.jsonDecode(str);
        for (int i = 0; i < listProp.Count; i++)
        {
            Hashtable propHashtable = (Hashtable)listProp[i];
            int id = int.Parse(propHashtable["prop_id"].ToString());
            PropType type = (PropType)int.Parse(propHashtable["type"].ToString());
            string name = propHashtable["name"].ToString();
            //把道具数据提供给对应的字典
            PropTemplate.Add(id, new Prop(id, type, name));
            // Each id gets two separate Prop objects. The template keeps count zero, while this
            // one receives saved and server counts.
            myProp.Add(id, new Prop(id, type, name));
            //道具类型
            if (type2Props.ContainsKey(type))
                type2Props[type].Add(id);
            else
                type2Props.Add(type, new List<int>() { id });
        }
        // Runs after the table loop, so only ids already present take saved counts; saved ids
        // unknown to the table are dropped.
        LoadFromPlayerPrefs();//加载本地保存的道具数量
        // The refill loop never exits.
        CoroutineRunner.StartCoroutineRunner(PhyRecovery());//体力恢复
        MsgBoxMgr.RegisterNotify(typeof(UserPropExpiredBDC), PropExpireBDC);
    }
    //读取本地保存的道具数据
    private static void LoadFromPlayerPrefs()
    {
        // Defaults to 20 tickets when no count has been saved.
        coupon = DataHelper.LoadInt("coupon", 20);
        // The saved form is a JSON object mapping id to count, as SaveLocal writes it.
        string localData = DataHelper.LoadString("localDataProp", string.Empty);
        if (string.IsNullOrEmpty(localData))
        { return; }
        Debug.Log("localDataStr:" + localData);
        Hashtable data = (Hashtable)MiniJSON.jsonDecode(localData);
        foreach (DictionaryEntry hashtable in data)
        {
            // JSON object keys come back as text, so both key and value are parsed back to int.
            int propId = int.Parse(hashtable.Key.ToString());
            int propNum = int.Parse(hashtable.Value.ToString());
            if (myProp.ContainsKey(propId))
            { myProp[propId].num = propNum; }
        }
    }
    //本地储存
    private static void SaveLocal()
    {
        // Writes every entry, zero counts included, so a later load restores the whole table.
        Hashtable jsonHashtable = new Hashtable();
        foreach (KeyValuePair<int, Prop> dic in myProp)
        { jsonHashtable.Add(dic.Key, dic.Value.num); }
        string localProp = MiniJSON.jsonEncode(jsonHashtable);
        DataHelper.Save("localDataProp", localProp);
    }

    /// <summary>
    /// 体力恢复
    /// </summary>
    /// <returns></returns>
    static IEnumerator PhyRecovery()
    {
        // The refill period in milliseconds: 5 × 60 × 1000 = 300000, one ticket per five minutes.
        // NetHelper.SysTime is compared and divided in the same unit.
        int time = 5 * 60 * 1000; //表示获得一格精力的时间5分钟

        while (true)
        {
            // Checks twice a second. The last refill time is saved under "UpCouponTime", so time
            // that passes while the loop is not running is counted on the next check.
            yield return new WaitForSeconds(0.5f);
            //当前时间－上次归0的时间＞精力获得时间，说明通关剩余精力单位时间已经够5分钟
            if (NetHelper.SysTime - DataHelper.LoadLong("UpCouponTime", 0) > time)
            {
                if (DataHelper.LoadInt("coupon", 20) < 8)
                {
                    // Refills only up to 8, never above. Example: 5 tickets and 1020000 ms elapsed
                    // give currNum 3 (3.4 truncated) and value 3, so 3 are added.
                    int value = 8 - DataHelper.LoadInt("coupon", 20);
                    //（系统当前时间-剩余精力单位时间）/5分钟 =能获得的精力点数
                    int currNum = (int)((NetHelper.SysTime - DataHelper.LoadLong("UpCouponTime", 0)) / time);
                    // After this the timestamp is reset to now, so the fraction of a period beyond
                    // the whole periods counted is not carried over.
                    DataProp.ModifyCoupon(Mathf.Min(currNum, value));
                    ViewCurrency.Refresh();
                    ViewCurrency.UpdatePhyTimer(0);
                }
                //最后存储当前新的时间为剩余精力单位时间,第二的体力加载从这里开始
                DataHelper.Save("UpCouponTime", NetHelper.SysTime);
            }
            else if (DataHelper.LoadInt("coupon", 20) < 8)//自动恢复的上限为8
            {
                //当前系统给你的时间－剩余时间 /1000 =剩余秒数
                long l = NetHelper.SysTime - DataHelper.LoadLong("UpCouponTime", 0);
                //转化成int值，solsecond当前获得精力时间后所剩时间
                int solsecond = (int)(l / 1000);
                //当前设置时间减去已过时间 即为当前剩余时间
                ViewCurrency.UpdatePhyTimer(time / 1000 - solsecond);
            }
            //达到自动恢复上限时停止计时
            if (DataHelper.LoadInt("coupon", 20) >= 8)
            {
                // While the count is at or above 8 the timestamp follows the current time, so the
                // five-minute count starts only once tickets drop below the cap.
                DataHelper.Save("UpCouponTime", NetHelper.SysTime);
                ViewCurrency.UpdatePhyTimer(0);
            }
        }
    }

    private void Updata()
    {
    }

    #endregion

    #region 道具数量按需求发生改变的方法

    /// <summary>
    /// value may be negative to spend tickets. The result is not clamped, and it is saved right
    /// away.
    /// </summary>
    public static void ModifyCoupon(int value)
    {
        coupon += value;
        DataHelper.Save("coupon", coupon);
        if (currencyCallBack != null)
        { currencyCallBack(); }
    }
    /// <summary>
    /// Reads the saved count, not the coupon field. The two match once LoadFromPlayerPrefs or
    /// ModifyCoupon has run.
    /// </summary>
    public static int getCouponCount()
    {
        return DataHelper.LoadInt("coupon", 20);
    }
    /// <summary>
    /// 获取玩家持有的道具
    /// </summary>
    public static void GetPropInfo()
    {
        GetMyAllPropsReq req = new GetMyAllPropsReq();
        // The reply goes to MyAllPropCallBack, which replaces every count.
        NetHelper.Request<GetMyAllPropsReq, GetMyAllPropsResp>(UriConsts.GET_MY_ALL_PROPS, req, MyAllPropCallBack, false);
    }

    //更加礼包码增加的道具，才走到这里
    public static void ExchangeReq(string code, Action call)
    {
        // Sent as JSON rather than protobuf, so the reply reaches ExchangeResp as a raw string.
        Hashtable exchReqHash = new Hashtable() {
        {"skyAppId", 100012},
        {"playerAccount", Player.UserID},
        {"serverId", 0},
        {"giftCode", code},
        {"channelId",DataAppInfo.channelId },
        };
        string exchReqStr = MiniJSON.jsonEncode(exchReqHash);
        NetHelper.RequestJson(UriConsts.EXCHANGEREQ, exchReqStr, ExchangeResp, true);
        // callBack is a single shared slot, so a second exchange made before the reply arrives
        // replaces the first caller's callback.
        callBack = call;
    }

    private static void ExchangeResp(object resp)
    {
        string str = resp as string;
        Hashtable json = MiniJSON.jsonDecode(str) as Hashtable;
        string result = json["result"].ToString();
        // Result "0" means success. Any other result shows the server's msg text in a dialog.
        if (!string.IsNullOrEmpty(result) && result.Equals("0"))
        {
            List<PropCount> propCounts = new List<PropCount>();
            ArrayList giftPropList = json["giftProps"] as ArrayList;
            for (int i = 0, max = giftPropList.Count; i < max; i++)
            {
                Hashtable giftProps = giftPropList[i] as Hashtable;
                int propId = int.Parse(giftProps["propId"].ToString());
                int count = int.Parse(giftProps["count"].ToString());
                propCounts.Add(new PropCount { propId = propId, count = count });
            }            
            // Obtain shows the award view and also requests a fresh full item list.
            Obtain(propCounts);
        }
        else
        {
            string msg = json["msg"].ToString();
            ViewMsg.Open(msg, "兑换失败", null);
        }
        // The stored callback runs on success and on failure alike.
        if (callBack != null)
        { callBack(); }
    }
    
    /// <summary>
    /// 道具过期
    /// </summary>
    /// <param name="notify"></param>
    private static void PropExpireBDC(object notify)
    {
        UserPropExpiredBDC resp = notify as UserPropExpiredBDC;

        // Ids missing from the table are skipped. Known ids take both count and expiry from the
        // broadcast.
        for (int i = 0, imax = resp.propCounts.Count; i < imax; i++)
        {
            if (myProp.ContainsKey(resp.propCounts[i].propId))
            {
                myProp[resp.propCounts[i].propId].expireData = resp.propCounts[i].expireDate;
                myProp[resp.propCounts[i].propId].num = resp.propCounts[i].count;
            }
        }
        // Only onPropChanged fires here; currencyCallBack does not.
        if (onPropChanged != null)
        {
            onPropChanged();
        }
    }
    #endregion
    #region 发送网络请求，接收道具信息,针对剩余道具数量赋值

    /// <summary>
    /// 道具消息回调
    /// </summary>
    /// <param name="resp"></param>
    private static void MyAllPropCallBack(GetMyAllPropsResp resp)
    {
        // Zeroes every entry first, so items absent from the reply end at zero. The reply is
        // treated as the complete holdings.
        foreach (KeyValuePair<int, Prop> dic in myProp)
        {
            dic.Value.num = 0;
            dic.Value.expireData = 0;
        }
        List<PropCount> props = resp.propCounts;
        for (int i = 0; i < props.Count; i++)
        {
            myProp[props[i].propId].num = props[i].count;
            myProp[props[i].propId].expireData = props[i].expireDate;
        }
        if (currencyCallBack != null)
        { currencyCallBack(); }
        if (onPropChanged != null)
        {
            onPropChanged();
        }
        // Saved afterwards, so the next launch starts from these counts before the server replies.
        SaveLocal();
    }
    #endregion
    #region 道具查询

    /// <summary>
    /// 根据道具模板ID获取道具
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static Prop GetProp(int id)
    {
        // Returns the live owned object, not a copy, so changing it changes the stored count.
        // Unknown ids throw instead of returning null.
        return myProp[id];
    }
    
    /// <summary>
    /// 根据道具类型获取道具模板ID列表
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static List<int> GetTypeProps(PropType type)
    {
        return type2Props[type];
    }
    #endregion
    #region 道具获取
    #region 奖励道具
    /// <summary>
    /// 获取道具
    /// </summary>
    /// <param name="propCounts"></param>
    /// <param name="title"></param>
    /// <param name="callback"></param>
    public static void Obtain(List<PropCount> propCounts, string title = "获得", UnityAction callback = null)
    {
        Debug.Log("Count:" + propCounts.Count);
        // An empty list shows nothing and sends no request.
        if (propCounts.Count <= 0)
        {
            return;
        }
        // Counts are refreshed from the server because this method adds nothing to myProp itself.
        GetPropInfo();
        List<Prop> props = new List<Prop>();
        for (int i = 0; i < propCounts.Count; i++)
        {
            Debug.Log("propId:" + propCounts[i].propId);
            // Challenge cards also go into the local coupon counter, which the server item list
            // does not touch.
            if (propCounts[i].propId == Consts.PROP_CHALLENG_CARD)
            {
                ModifyCoupon(propCounts[i].count);
                ViewCurrency.Refresh();
            }
            // Zero or negative counts are left out of the award view, but a challenge card still
            // changes coupon above.
            if (propCounts[i].count > 0)
            {
                props.Add(CreatProp(propCounts[i].propId, propCounts[i].count));
            }
        }
        ViewAward.Open(props.ToArray(), title, callback);
    }

    /// <summary>
    /// 获取道具
    /// </summary>
    /// <param name="propCount"></param>
    /// <param name="callback"></param> 
    public static void Obtain(PropCount propCount, string title = "获得", UnityAction callback = null)
    {
        // Unlike the list overload, this shows the award before requesting the refresh and leaves
        // coupon unchanged.
        Prop prop = CreatProp(propCount.propId, propCount.count);
        Debug.Log("propId:" + prop.id);
        ViewAward.Open(prop, title, callback);
        GetPropInfo();
    }

    /// <summary>
    /// 根据字段生成奖励道具数组
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static Prop[] GenPropArr(string str)
    {
        // Expects a JSON array of objects with propId and count. An id unknown to the templates
        // leaves a null slot, because CreatProp returns null for it.
        ArrayList listStr = (ArrayList)MiniJSON.jsonDecode(str);
        Prop[] props = new Prop[listStr.Count];
        for (int i = 0; i < listStr.Count; i++)
        {
            Hashtable propHashtable = (Hashtable)listStr[i];
            int id = int.Parse(propHashtable["propId"].ToString());
            int count = int.Parse(propHashtable["count"].ToString());
            props[i] = CreatProp(id, count);
        }
        return props;
    }

    /// <summary>
    /// 根据字段生成奖励道具
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static Prop GenProp(string str)
    {
        Hashtable propHashtable = (Hashtable)MiniJSON.jsonDecode(str);
        int id = int.Parse(propHashtable["propId"].ToString());
        int count = int.Parse(propHashtable["count"].ToString());
        Prop prop = CreatProp(id, count);
        return prop;
    }
    /// <summary>
    /// 创建道具
    /// </summary>
    /// <param name="tempId"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    private static Prop CreatProp(int tempId, int num)
    {
        // Returns a fresh copy carrying the given count. Unknown ids are logged and give null.
        if (PropTemplate.ContainsKey(tempId))
        {
            Prop temp = PropTemplate[tempId];
            return new Prop(temp.id, temp.type, temp.name) { num = num };
        }
        else
        {
            Debug.Log("Not Have:" + tempId);
            return null;
        }
    }
    #endregion
    #region 消耗道具
    /// <summary>
    /// 消耗金币，不足则钻石兑换
    /// </summary>
    /// <param name="cost"></param>
    /// <returns></returns>
    public static bool GoldEnough(int cost)
    {
        // Example: Gold 300 and cost 500 give ret false and deficit 200, and the deficit picks the
        // shop item offered in the dialog. When gold suffices, deficit is zero or negative and
        // goes unused.
        bool ret = Gold - cost >= 0;
        int deficit = cost - Gold;//金币缺失数量
        if (!ret)
        {
            ShopItem shopItem = Shop.GetEnoughGoldItem(deficit);
            // Only offers the purchase. The check returns false at once and does not wait for the
            // buy.
            ViewMsg.OpenBuy(string.Format("金币不足，是否花费{0}钻石购买{1}?", shopItem.price, shopItem.name), delegate ()
            {
                Shop.Buy(shopItem.id);
            });
        }
        return ret;
    }

    /// <summary>
    /// 消耗钻石
    /// </summary>
    /// <param name="cost"></param>
    /// <returns></returns>
    public static bool DiamondEnough(int cost)
    {
        bool ret = Diamond - cost >= 0;
        int deficit = cost - Diamond;//钻石缺失数量
        if (!ret)
        {
            ShopItem shopItem = Shop.GetEnoughDiamondItem(deficit);
            // Integer division by 100, so a price of 600 shows as 6.
            ViewMsg.OpenBuy(string.Format("钻石不足，是否花费{0}元购买{1}?", shopItem.price / 100, shopItem.name), delegate ()
            {
                Shop.Buy(shopItem.id);
            });
        }
        return ret;
    }

    /// <summary>
    /// 挑战券检查
    /// </summary>
    /// <param name="cast"></param>
    /// <returns></returns>
    public static bool CouponEnough(int cast)
    {
        // Compares against the coupon field. On shortfall it offers shop item 307 and quotes the
        // count of that item's first prop.
        bool ret = coupon - cast >= 0;
        if (!ret)
        {
            ShopItem shopItem = Shop.GetItem(307);
            ViewMsg.OpenBuy(string.Format("挑战券不足，花费{0}元即可获得{1}挑战券，是否确定购买?", shopItem.price / 100, shopItem.props[0].num), delegate ()
            {
                Shop.Buy(shopItem.id);
            });
        }
        return ret;
    }
    /// <summary>
    /// 盲宝箱所用夺宝券
    /// </summary>
    /// <param name="cost"></param>
    /// <returns></returns>
    public static bool DrawCardEnough(int cost)
    {
        Prop prop = DataProp.GetProp(1013);
        bool ret = prop != null && !(prop.num < cost);
        if (!ret)
        {
            // When "Draw" is blacklisted, the purchase starts directly with no confirm dialog.
            if (BlackPackageManage.isBlack("Draw"))
            {
                Shop.Buy(406);
            }
            else
            {
                ShopItem shopItem = Shop.GetItem(406);
                ViewMsg.OpenBuy(string.Format("夺宝券不足，花费{0}元即可获得{1}夺宝券，是否确定购买?", shopItem.price / 100, shopItem.props[0].num), delegate ()
                {
                    Shop.Buy(shopItem.id);
                });
            }
        }
        return ret;
    }
    #endregion

    #region 需要incapsulation

    /// <summary>
    /// 道具检查
    /// </summary>
    /// <param name="propId"></param>
    /// <param name="cost"></param>
    /// <param name="action"></param>
    /// <returns></returns>
    public static bool PropEnough(int propId, int cost, UnityAction action = null)
    {
        Prop prop = GetProp(propId);
        bool ret = prop != null && !(prop.num < cost);
        // The optional action runs only on shortfall. This check never opens a dialog itself.
        if (!ret && action != null)
        {
            action();
        }
        return ret;
    }
    #endregion
    /// <summary>
    /// 道具消耗
    /// </summary>
    /// <param name="propId"></param>
    /// <param name="num"></param>
    public static void FalseReduceProp(int propId, int num)
    {
        // Lowers only the local count, with no server call, so the next full item list overwrites
        // it. Ids missing from the table are ignored.
        if (!myProp.ContainsKey(propId))
        {
            return;
        }
        myProp[propId].num -= num;
        if (currencyCallBack != null)
        {
            currencyCallBack();
        }
        SaveLocal();
    }
    #endregion
    #region 监听数量修改
    /// <summary>
    /// Fired after the full item list, local reductions and ticket changes. It is a public delegate
    /// that any caller can reassign.
    /// </summary>
    public static System.Action currencyCallBack;
    /// <summary>
    /// The single slot shared by ExchangeReq and ExchangeResp.
    /// </summary>
    public static System.Action callBack;
    /// <summary>
    /// Fired after the full item list and after expiry broadcasts. Subscribe through
    /// RegisterCurrencyNotify.
    /// </summary>
    static System.Action onPropChanged;
    //注册一级货币监听
    public static void RegisterCurrencyNotify(System.Action notify)
    {
        // Adds the handler only if it is not already in the invocation list, so registering twice
        // does not make it fire twice.
        if (onPropChanged == null || Array.IndexOf(onPropChanged.GetInvocationList(), notify) < 0)
            onPropChanged += notify;
    }
    //移除一级货币监听
    public static void RemoveCurrencyNotify(System.Action notify)
    {
        // Removes the handler only if it is registered.
        if (onPropChanged != null && Array.IndexOf(onPropChanged.GetInvocationList(), notify) >= 0)
            onPropChanged -= notify;
    }

    #endregion
}

/// <summary>
/// Plain item record used for both owned counts and reward copies. The constructor does not set
/// num, so it starts at zero.
/// </summary>
public class Prop
{
    public int id;
    public PropType type;
    public string name;
    public int num;
    /// <summary>
    /// Expiry value from the server. MyAllPropCallBack resets it to zero for items the reply leaves
    /// out.
    /// </summary>
    public long expireData;
    public Prop(int id, PropType type, string name, long expireData = 0)
    {
        this.id = id;
        this.type = type;
        this.name = name;
        this.expireData = expireData;
    }
}
