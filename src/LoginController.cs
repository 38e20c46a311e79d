/*
 * Runs the login sequence: a lazily created singleton shows the loading view with Init and
 * LoginComplete, and Init staggers subsystem setup before sending a login or guest registration
 * request. Both server responses meet in LoginSuccess, which stores the session and fetches the
 * player's data.
 */
using UnityEngine;
using System;
using com.melretra.jxtz.protobuf;

public class LoginController
{
	static LoginController instance;
	public static LoginController Instance
	{
		get {
			if (instance==null) {
				instance = new LoginController ();
			}

			return instance;
		}
	}

	public static bool firstShowGuide = true;

	public void Login()
	{
		ViewLoad viewload=(ViewLoad)ViewManage.Show("ViewLoad");

		viewload.HomeLoad(Init,LoginComplete);
	}

	void Init()
	{		
		DataSysConfig.Init();

		CoroutineRunner.DelayRun (Player.Init, 0.5f);
		CoroutineRunner.DelayRun (ViewManage.Init, 1f);
		CoroutineRunner.DelayRun (ObjectPool.Init, 1.5f);

		// Sent last, after Player.Init has run, because the request reads Player.UserID.
		CoroutineRunner.DelayRun (LoginReq, 2f);
	}

	public void LoginReq()
	{
		if (Player.UserID != 0) {
			FastLogin<LoginResp> (LoginCallBack);
		} else {
			LBS.StartLocation (() => {
				if (LBS.Error) {
					ViewMsg.Open("坐标定位失败", "提示",null,36,TextAnchor.MiddleCenter);
				}
				// Registration goes ahead even when location fails, just with whatever province
				// and city LBS holds.
				FastRegist<RegistResp>(RegistCallBack);	
			});	
		}
	}

	void FastRegist<T>(Action<T> callBack)
	{
		RegistReq req = new RegistReq();
		req.type = Consts.REGISTER_TYPE_GUEST;
		req.imei = AndroidInterface.Instance.imei;
		req.imsi = AndroidInterface.Instance.imsi;
		req.province = LBS.Province;
		req.city = LBS.City;
		req.thirdId ="0";
		req.nickName = "Evangel";
		req.channelId = AndroidInterface.Instance.channelStr ;

		if (Application.platform == RuntimePlatform.Android) {  
			// Outside Android the device id field is left unset.
			req.deviceId = SystemInfo.deviceUniqueIdentifier;  
		}  
		NetHelper.LoginRequest<RegistReq, T>(UriConsts.REGIST, req, callBack);
		Debug.LogWarning ("deviceId:"+SystemInfo.deviceUniqueIdentifier);
	}

	void FastLogin<T>(Action<T> callBack)
	{
		LoginReq req = new LoginReq();
		req.userId = Player.UserID;
		req.pwd = Player.PWD;
		NetHelper.LoginRequest<LoginReq, T>(UriConsts.LOGIN, req, callBack);
	}

	void RegistCallBack(RegistResp resp)
	{
		AccountInfo info = resp.AccountInfo;

		Debug.Log("RegistCallBack UserId:" + info.userId);
		LoginSuccess(info, resp.systemTime);
	}

	void LoginCallBack(LoginResp resp)
	{
		AccountInfo info = resp.AccountInfo;
		Debug.LogWarning ("LoginCallBack UserId:" + info.userId);
		LoginSuccess(info, resp.systemTime);
	}

	private void LoginSuccess(AccountInfo accountInfo, long sysTime)
	{
		NetHelper.setSystemTime(sysTime);
		NetHelper.UpdateHead(""+accountInfo.userId, accountInfo.authToken);

		Player.SetUserInfo(sysTime, accountInfo.userId, accountInfo.pwd, accountInfo.registTime, accountInfo.city, accountInfo.province);

		DataProp.GetPropInfo ();
		// The guide check waits for level data plus 0.5 seconds; at guide level 10 or more, guide
		// entry 7 is fetched first.
		DataLevel.instance.GetAllUserPassReq(0, false, ()=>{
			CoroutineRunner.DelayRun(()=>{
				if(ViewGuide.getLev()>= 10)
					DataGuide.GetGuideById(7);
				ViewGuide.CheckViewGuide();
			}, 0.5f);
		});
		DataVip.RefreshVipStatus ();
	}

	void LoginComplete()
	{
			ViewManage.Show("ViewHome");		
			SoundManage.PlayMain ();

		NetHelper.EnterHome ();
	}
}
