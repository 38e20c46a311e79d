/*
 * Holds the logged-in player's identity and location as static state. Init restores the saved user
 * id and password, then initializes the data modules in a fixed order. SetUserInfo fills all
 * fields from the server login data and saves the id and password locally. ChangeLocation sends
 * the current LBS city and province and copies them locally only when the response arrives.
 */
using com.melretra.jxtz.protobuf;
using System;

public class Player
{
    public static long onlineTime { get; private set; }
    private static int userId = 0;

    public static int UserID
    {
        get { return userId; }
    }

    private static string password;

    public static string PWD
    {
        get { return password; }
    }

    private static long registTime;

    public static long RegistTime
    {
        get { return registTime; }
    }

    /// <summary>
    /// This placeholder remains until SetUserInfo or a ChangeLocation response replaces it.
    /// </summary>
    private static string city = "无法获取";

    public static string City
    {
        get { return city; }
    }

    private static string province;

    public static string Province
    {
        get { return province; }
    }

    //服务器介绍获取玩家信息配置初始化玩家信息
    public static void Init()
    {
        // The saved credentials are loaded before any data module is initialized.
        UserInfoInit();
        DataProp.Init();
        DataCompany.Init();
        DataHeroPowerUp.Init();
        DataSign.Init();
        Shop.Init();
        DataHero.Init();
        DataScene.Init();
        DataGuide.Init();
        DataLevelGuide.Init();
        DataClassic.Init();//经典赛主界面的所需的各种信息的信息 ， 派系，星数，时间等。
        DataStarBox.Init();
        DataRank.Init();
        DataActiveRank.Init();
        DataVip.Init();
        DataDraw.Init();
        DataOnlineReward.Init();
    }

    /// <summary>
    /// A single slot, so a second ChangeLocation before the response replaces the first callback.
    /// </summary>
    private static Action callBack;
    public static void ChangeLocation(Action call)
    {
        ChangeLocationReq req = new ChangeLocationReq() { city = LBS.City, province = LBS.Province };
        NetHelper.Request<ChangeLocationReq, ChangeLocationResp>(UriConsts.CHANGE_LOCATION, req, ChangeLocationResp, true);
        callBack = call;
    }
    static void ChangeLocationResp(ChangeLocationResp resp)
    {
        // LBS is read again at response time, so these are the values current then, not
        // necessarily the ones sent.
        city = LBS.City;
        province = LBS.Province;
        if (callBack != null) callBack();
    }

    //本地数据保存和恢复
    private static void UserInfoInit()
    {
        // Falls back to 0 and an empty password when nothing has been saved.
        userId = DataHelper.LoadInt("userId", 0);
        password = DataHelper.LoadString("password", string.Empty);
    }

    //恢复服务器介绍的玩家的信息和配置
    public static void SetUserInfo(long onlineTime, int id, string pwd, long time, string cityStr, string provinceStr)
    {
        // Qualified with the class name because the parameter has the same name as the property.
        Player.onlineTime = onlineTime;
        UnityEngine.Debug.Log("onLineTime " + Util.CovertIntDateTime(onlineTime));
        userId = id;
        password = pwd;
        registTime = time;
        city = cityStr;
        province = provinceStr;
        DataHelper.Save("userId", userId);
        DataHelper.Save("password", password);
    }
}
