/*
 * Builds a static shop catalogue by reading the "Shop" JSON text, turning each entry into a
 * ShopItem stored by id, and then copying every id into the public shopItems list. Init has to run
 * before any lookup, because GetShopItem and BuySuccess both read the dictionary it fills. A
 * second Init call would append the ids again and throw on the first id already added.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using System;

public class DataShop
{
    static Dictionary<int, ShopItem> itemList = new Dictionary<int, ShopItem>();
    public static List<int> shopItems = new List<int>();
    static List<string> giftItems = new List<string>();

    public static string RandomGift
    {
        get
        {
            // Unity's integer Range excludes its maximum, so the index falls in 0 to Count-1. With
            // an empty list it returns 0, and indexing then throws.
            int randomId = UnityEngine.Random.Range(0, giftItems.Count);
            return giftItems[randomId];
        }
    }

    public static bool LifeLongCardReward;
    public static bool MonthCardReward;

    static bool IsMonthCardExpire;

    static UnityAction callBack;

    static int targetID;

    public static void Init()
    {
        string jsonString = DataHelper.ReadFile("Shop");
        ArrayList items = (ArrayList)MiniJSON.jsonDecode(jsonString);
        for (int i = 0; i < items.Count; i++)
        {
            Hashtable item = (Hashtable)items[i];
            // Decoded values are converted to strings before parsing, so a JSON number and a
            // numeric string are read the same way. Any text that is not a number throws
            // FormatException.
            var id = int.Parse((item["id"]).ToString());
            var skyPayPoint = item["sky_pay_point"].ToString();
            var iconId = int.Parse(item["icon_id"].ToString());
            // byte.Parse accepts only 0 to 255, and the result is cast straight to the Tab enum.
            var tab = byte.Parse(item["tab"].ToString());
            var name = item["name"].ToString();
            var des = item["des"].ToString();
            var vipLv = byte.Parse(item["vip"].ToString());
            var totalCount = int.Parse(item["total_limit"].ToString());
            var payStr = item["cost"].ToString();
            var goodsStr = item["goods"].ToString();
            var startDate = item["eff_start"].ToString();
            var endDate = item["eff_end"].ToString();
            Prop cost = DataProp.GenProp(payStr);
            Prop[] goods = DataProp.GenPropArr(goodsStr);
            ShopItem shopItem = new ShopItem(id, skyPayPoint, iconId, (ShopItem.Tab)tab, name, des, vipLv, totalCount, cost, goods, startDate, endDate);
            // Dictionary.Add throws if two entries share an id.
            itemList.Add(id, shopItem);
        }

        SetShopItems();
        UpdateSaleItems();
    }

    public static void MonthCardExpire() { 
        
    }

    public static bool CheckMonthCardExpire()
    {
        // The flag is read only once: a true result clears it, so the next call returns false.
        if (IsMonthCardExpire)
        {
            IsMonthCardExpire = false;
            return true;
        }

        return false;
    }

    public static void SetCardBool()
    {
        MonthCardReward = LifeLongCardReward = true;
    }

    static void SetShopItems()
    {
        foreach (KeyValuePair<int, ShopItem> pair in itemList)
        {
            shopItems.Add(pair.Key);
        }
        Debug.Log("key:" + shopItems.Count);
    }

    static void UpdateSaleItems()
    {
    }

    static void CheckUIState()
    {
    }

    public static ShopItem GetShopItem(int id)
    {
        // An unknown id gives null instead of throwing, and callers must check for it.
        if (!itemList.ContainsKey(id))
        {
            return null;
        }
        return itemList[id];
    }

    public static void Buy(string pid, int id = 0, UnityAction func = null)
    {
    }

    public static void Buy(string pid, bool isThirdPay, int id = 0, UnityAction func = null)
    {
    }

    public static void BuySuccess(int id)
    {
        var item = GetShopItem(id);

        // For an unknown id the method returns here, so the stored callback is not called.
        if (item == null)
        {
            return;
        }
       
        UpdateSaleItems();
        CheckUIState();

        if (callBack != null)
        {
            callBack();
        }
    }
}
