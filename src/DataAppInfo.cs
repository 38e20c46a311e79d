/*
 * Collects build and device details from the Android bridge at startup and works out which payment
 * platforms apply. Init reads version, channel, device identifiers, SIM card and a raw SMS pay
 * mapping string, and parses that string into smsPayMap. ThirdPayPlat and SmsPayPlat turn a
 * channel or override key into a platform code through Channel2PayPlat, giving "empty" when no
 * mapping exists. The *Name properties turn that code into display text via PayPlat2ChName. All
 * getters read state set by Init, so Init must run before them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataAppInfo
{
    #region 属性api
    public static string appVersion { get; private set; }
    public static string channelId { get; private set; }
    public static string imei { get; private set; }
    public static string imsi { get; private set; }
    public static string macAddr { get; private set; }
    public static string simCard { get; private set; }
    static string thirdPayPlat;
    static Dictionary<string, string> smsPayMap;

    /// <summary>
    /// Keys are channel ids or override keys. Values are platform codes, which PayPlat2ChName in
    /// turn uses as keys.
    /// </summary>
    public static Dictionary<string, string> Channel2PayPlat = new Dictionary<string, string>
    {
        {"dev","cucc_wo"},
        {"weixin", "wechat"},
        {"huawei", "huawei"},
        {"baidu", "baidu"},
        {"oppo", "oppo"},
        {"m360", "qihu360"},
        {"uc", "uc_offline"},
        {"lenovo", "lenovo"},
        {"tencent", "tencent_no_callback"},
        {"youku", "youku"},
        {"vivo", "vivo"},
        {"amigo", "gionee"},
        {"meizu", "meizu"},
        {"xiaomi", "xiaomi"},
        {"coolpad", "coolpad"},
        {"m4399", "4399"},
        {"alipay", "alipay"},
        {"wandoujia", "wandoujia"},
        {"anzhi", "anzhi"},
        {"downjoy", "downjoy"},
        {"yyh", "yingyonghui"},
        {"ct", "ctcc_ayx"},
        {"cu", "cucc_wo"},
        {"cm", "cmcc_migugame"},
        {"mm", "cmcc_mm"}
    };

    public static string ThirdPayPlat
    {
        get
        {
            // An empty or "auto" override falls back to the channel id; any other override is
            // itself the lookup key. A key missing from the map gives "empty", never null.
            return (string.IsNullOrEmpty(thirdPayPlat) || thirdPayPlat.Equals("auto"))
                ? (Channel2PayPlat.ContainsKey(channelId) ? Channel2PayPlat[channelId] : "empty")
                : (Channel2PayPlat.ContainsKey(thirdPayPlat) ? Channel2PayPlat[thirdPayPlat] : "empty");
        }
    }
    public static string SmsPayPlat
    {
        get
        {
            string plat;
            // smsPayMap values are Channel2PayPlat keys, so a SIM card goes through two lookups:
            // SIM to key, then key to platform code. Either lookup failing returns "empty".
            if (simCard == null || !smsPayMap.TryGetValue(simCard, out plat))
            {
                return "empty";
            }
            return Channel2PayPlat.ContainsKey(plat) ? Channel2PayPlat[plat] : "empty";
        }
    }
    #endregion
    /// <summary>
    /// Several platform codes share the same display text.
    /// </summary>
    public static Dictionary<string, string> PayPlat2ChName = new Dictionary<string, string>
    {
        {"wechat", "微信支付"},
        {"huawei", "华为支付"},
        {"baidu", "百度支付"},
        {"oppo", "oppo支付"},
        {"qihu360", "360支付"},
        {"uc_offline", "UC支付"},
        {"lenovo", "联想支付"},
        {"tencent_no_callback", "腾讯支付"},
        {"youku", "优酷支付"},
        {"vivo", "vivo支付"},
        {"gionee", "金立支付"},
        {"meizu", "网络支付"},
        {"xiaomi", "小米支付"},
        {"coolpad", "酷派支付"},
        {"4399", "4399支付"},
        {"alipay", "阿里支付"},
        {"wandoujia", "豌豆荚支付"},
        {"anzhi", "安智支付"},
        {"downjoy", "当乐支付"},
        {"yingyonghui", "应用汇支付"},
        {"ctcc_ayx", "短信支付"},
        {"cucc_wo", "短信支付"},
        {"cmcc_migugame", "短信支付"},
        {"cmcc_mm", "短信支付"}
    };

    public static string ThirdPayPlatName
    {
        get
        {
            // When ThirdPayPlat is "empty" it has no entry here, so string.Empty is returned.
            return PayPlat2ChName.ContainsKey(ThirdPayPlat) ? PayPlat2ChName[ThirdPayPlat] : string.Empty;
        }
    }
    public static string SmsPayPlatName
    {
        get
        {
            return PayPlat2ChName.ContainsKey(SmsPayPlat) ? PayPlat2ChName[SmsPayPlat] : string.Empty;
        }
    }
    public static void Init()
    {
        appVersion = AndroidInterface.Instance.getVersionName();
        Debug.Log("appVersion:" + appVersion);

        channelId = AndroidInterface.Instance.getUmengChannel();
        Debug.Log("channelId:" + channelId);

        imei = AndroidInterface.Instance.getIMEI();
        Debug.Log("imei:" + imei);

        imsi = AndroidInterface.Instance.getIMSI();
        Debug.Log("imsi:" + imsi);

        macAddr = AndroidInterface.Instance.getMacAddr();
        Debug.Log("macAddr:" + macAddr);

        simCard = AndroidInterface.Instance.getSimCard();
        Debug.Log("simCard:" + simCard);

        // Expected as entries separated by ';', each a key and a value separated by '-'.
        string plat = AndroidInterface.Instance.getSmsPayPlatMap();
        Debug.Log("plat:" + plat);
        thirdPayPlat = AndroidInterface.Instance.getThirdPayPlat();
        Debug.Log("thirdPayPlat:" + thirdPayPlat);

        smsPayMap = new Dictionary<string, string>();
        string[] datas = plat.Split(';');
        for (int i = 0, len = datas.Length; i < len; i++)
        {
            // Example: "a-b;c;d-e-f" yields a→b and d→e. "c" is skipped and "f" is ignored. A key
            // repeated in the string makes Dictionary.Add throw.
            string[] temp = datas[i].Split('-');
            if (temp.Length < 2)
            {
                continue;
            }
            smsPayMap.Add(temp[0], temp[1]);
        }
    }
}
