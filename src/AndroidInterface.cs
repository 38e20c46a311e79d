/*
 * Connects game code to the Android activity through Unity's Java bridge. Awake stores the
 * singleton and runs Init, which fetches UnityPlayer.currentActivity into the static jo and sets
 * inited only when that works. Init then reads the channel, IMEI and IMSI into public fields. Most
 * public methods check inited and the platform, call the Java method of the same name on jo, and
 * otherwise return a fixed fallback. PayResult and onLocationReceive take JSON strings and hand
 * them on to Shop, DataHelper and LBS.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AndroidInterface : MonoBehaviour
{
	/// <summary>
	/// The enum names become lookup keys through ToString in GetPayType. GetPayTitleStr,
	/// ISOperatorChannel and SetCMCCType branch on the static channel value.
	/// </summary>
	public enum Channel
	{
		test,
		none,
		empty,
		mmbilling,
		egame,
		unicom,
		gamebase,
		blackwhite,
		qihoo360,
		xiaomi,
		m4399,
		uc,
		vivo,
		oppo,
		ali,
		baidu_91,
		baidu_duoku,
		baidu_shouzhu,
		baidu_tieba,
		huawei,
		jinli,
		jinli_aoruan,
		zimon_kupai,
		lenovo_leshangdian,
		meizu,
		tencent_yingyongbao,
		tencent_liulanqi,
		tencent_guanjia,
		wandoujia,
		youku
	}

	/// <summary>
	/// Set in Awake. It is null until a component has awakened, and a second component overwrites
	/// it.
	/// </summary>
	private static AndroidInterface instance;

	public string imei = string.Empty;

	public string imsi = string.Empty;

	/// <summary>
	/// Starts as "empty" and keeps that value unless Init runs on Android with inited true.
	/// getPayPlatExtInfo also writes its result here.
	/// </summary>
	public string channelStr = "empty";

	public string version = "1.0.0";

	public string aboutMsg = string.Empty;

	private static AndroidJavaClass jc;

	/// <summary>
	/// The current activity. Every Java call below targets it, and it is static, so all instances
	/// share it.
	/// </summary>
	private static AndroidJavaObject jo;

	/// <summary>
	/// True only after both jc and jo were obtained without an exception. Off Android it stays
	/// false.
	/// </summary>
	private bool inited;

	private static bool isSupportSDKPay;

	private static Action lz;

	private static AndroidInterface.Channel channel = AndroidInterface.Channel.none;

	public static AndroidInterface Instance
	{
		get
		{
			return AndroidInterface.instance;
		}
	}

	/// <summary>
	/// Other scripts can read Instance from their own Start, because Unity runs Awake before any
	/// Start.
	/// </summary>
	private void Awake()
	{
		AndroidInterface.instance = this;
		this.Init();
	}

	private void Init()
	{
		// Off Android the try block is skipped and inited stays false, so the getters below return
		// their fallbacks. For example, imei becomes "imei" and the channel stays "empty".
		if (Application.platform == RuntimePlatform.Android)
		{
			try
			{
				AndroidInterface.jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				if (AndroidInterface.jc == null)
				{
					UnityEngine.Debug.LogError("Create java class instance error!");
					return;
				}
				AndroidInterface.jo = AndroidInterface.jc.GetStatic<AndroidJavaObject>("currentActivity");
				if (AndroidInterface.jo == null)
				{
					UnityEngine.Debug.LogError("Get currentActivity Error");
					return;
				}
				this.inited = true;
			}
			catch (UnityException ex)
			{
				UnityEngine.Debug.LogError("Inited error! ex:" + ex.Message);
				this.inited = false;
			}
		}
		// The channel has to be read before analytics is initialised, because that call receives
		// it.
		this.channelStr = this.getUmengChannel();
		GameAnalytics.Init("YOUR_ANALYTICS_APP_KEY", this.channelStr);
		this.imei = this.getIMEI();
		this.imsi = this.getIMSI();
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			"version:",
			this.version,
			" channelStr:",
			this.channelStr,
			" isSupportSDKPay:",
			AndroidInterface.isSupportSDKPay,
			"  imei:",
			this.imei,
			"   imsi:",
			this.imsi
		}));
	}

	/// <summary>
	/// Called by BlackPackageManage with CMCCType after its server request. The type goes to Java's
	/// PayChannel only when channel equals huawei. This relies on jo from Init rather than checking
	/// inited.
	/// </summary>
	public void SetCMCCType(int type)
	{
		if (Application.platform == RuntimePlatform.Android && AndroidInterface.channel == AndroidInterface.Channel.huawei)
		{
			AndroidInterface.jo.Call("PayChannel", new object[]
			{
				type
			});
		}
	}

	/// <summary>
	/// Returns the Java boolean. It returns false when not inited or not on Android.
	/// </summary>
	public bool Vibrate(long ms)
	{
		UnityEngine.Debug.Log("Vibrate() Call");
		bool result = false;
		if (!this.inited)
		{
			return false;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			result = AndroidInterface.jo.Call<bool>("Vibrate", new object[]
			{
				ms
			});
		}
		return result;
	}

	public string getMacAddr()
	{
		if (!this.inited)
		{
			return "dev";
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			return AndroidInterface.jo.Call<string>("getMacAddr", new object[0]);
		}
		return "dev";
	}

	/// <summary>
	/// Refreshes channelStr from Java when it can. Otherwise it returns the current value
	/// unchanged.
	/// </summary>
	public string getUmengChannel()
	{
		if (!this.inited)
		{
			return this.channelStr;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			this.channelStr = AndroidInterface.jo.Call<string>("getUmengChannel", new object[0]);
		}
		return this.channelStr;
	}

	/// <summary>
	/// Sends the JSON to Java's getPlatPayExtInfo and stores the answer in channelStr. This
	/// replaces the channel read earlier, so later getUmengChannel fallbacks return it.
	/// </summary>
	public string getPayPlatExtInfo(string json)
	{
		if (!this.inited)
		{
			return this.channelStr;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			this.channelStr = AndroidInterface.jo.Call<string>("getPlatPayExtInfo", new object[]
			{
				json
			});
		}
		return this.channelStr;
	}

	/// <summary>
	/// Returns the literal "imsi" when not inited or not on Android. getIMEI and getVersionName
	/// follow the same pattern with "imei" and "1.0.0".
	/// </summary>
	public string getIMSI()
	{
		string result = "imsi";
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			result = AndroidInterface.jo.Call<string>("getIMSI", new object[0]);
		}
		return result;
	}

	public string getIMEI()
	{
		string result = "imei";
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			result = AndroidInterface.jo.Call<string>("getIMEI", new object[0]);
		}
		return result;
	}

	public string getVersionName()
	{
		string result = "1.0.0";
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			result = AndroidInterface.jo.Call<string>("getVersionName", new object[0]);
		}
		return result;
	}

	private string getDeviceId()
	{
		string result = "unknow_device_id";
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			result = AndroidInterface.jo.Call<string>("getDeviceId", new object[0]);
		}
		return result;
	}

	private string getAboutMsg()
	{
		string aboutMsg = string.Empty;
		if (!this.inited)
		{
			return aboutMsg;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			aboutMsg = AndroidInterface.jo.Call<string>("getAboutMsg", new object[0]);
		}
		return aboutMsg;
	}

	/// <summary>
	/// Returns 0 unless isSupportSDKPay is set. Otherwise the channel's enum name is looked up in
	/// the server parameters. For example, huawei looks up "huawei", which is parsed as an int, or
	/// gives 1 if absent.
	/// </summary>
	public int GetPayType()
	{
		int result = 0;
		if (AndroidInterface.isSupportSDKPay)
		{
			result = BlackPackageManage.GetChannelParameter(AndroidInterface.channel.ToString());
		}
		return result;
	}

	/// <summary>
	/// True for exactly three channels: egame, gamebase and unicom.
	/// </summary>
	public bool ISOperatorChannel()
	{
		return AndroidInterface.channel == AndroidInterface.Channel.egame || AndroidInterface.channel == AndroidInterface.Channel.gamebase || AndroidInterface.channel == AndroidInterface.Channel.unicom;
	}

	/// <summary>
	/// Uses real-time seconds, so the 5-second wait still ends when Time.timeScale is 0.
	/// </summary>
	private IEnumerator DelayEnableUIEvent()
	{
		yield return new WaitForSecondsRealtime(5f);
		ViewManage.SetUIEventEnable(true);
		yield break;
	}

	/// <summary>
	/// -1 means no answer. The Java method name string must stay exactly as written, because the
	/// call is matched by name.
	/// </summary>
	public int isMusicOn()
	{
		UnityEngine.Debug.Log("isMusicOn() Call");
		int result = -1;
		if (!this.inited)
		{
			return -1;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			result = AndroidInterface.jo.Call<int>("isMusciOn", new object[0]);
		}
		return result;
	}

	/// <summary>
	/// This group of methods returns true once the Java call was dispatched, not a result from
	/// Java. They return false when not inited or not on Android. The ad methods below behave the
	/// same way.
	/// </summary>
	public bool MoreGame()
	{
		UnityEngine.Debug.Log("MoreGame() Call");
		bool result = false;
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidInterface.jo.Call("MoreGame", new object[0]);
			result = true;
		}
		return result;
	}

	public bool GamePause()
	{
		UnityEngine.Debug.Log("GamePause() Call");
		bool result = false;
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidInterface.jo.Call("GamePause", new object[0]);
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Returns Java's own answer. It gives false if the call throws a UnityException, which is only
	/// logged.
	/// </summary>
	public bool UseSDKExit()
	{
		UnityEngine.Debug.Log("UseSDKExit() Call");
		bool result = false;
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			try
			{
				result = AndroidInterface.jo.Call<bool>("UseSDKExit", new object[0]);
			}
			catch (UnityException ex)
			{
				UnityEngine.Debug.Log("Call UseSDKExit() Error! " + ex.Message);
			}
		}
		return result;
	}

	public bool SDKExit()
	{
		UnityEngine.Debug.Log("SDKExit() Call");
		bool result = false;
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			try
			{
				AndroidInterface.jo.Call("SDKExit", new object[0]);
				result = true;
			}
			catch (UnityException ex)
			{
				UnityEngine.Debug.Log("Call SDKExit() Error! " + ex.Message);
			}
		}
		return result;
	}

	/// <summary>
	/// Returns an empty string when not inited, not on Android, or when the Java call throws.
	/// getSmsPayPlatMap and getThirdPayPlat work the same way.
	/// </summary>
	public string getSimCard()
	{
		if (!this.inited)
		{
			return string.Empty;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			try
			{
				return AndroidInterface.jo.Call<string>("getSimCard", new object[0]);
			}
			catch (UnityException ex)
			{
				UnityEngine.Debug.Log("Call GetSimType() Error! " + ex.Message);
			}
		}
		return string.Empty;
	}

	public string getSmsPayPlatMap()
	{
		if (!this.inited)
		{
			return string.Empty;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			try
			{
				return AndroidInterface.jo.Call<string>("getSmsPayPlatMap", new object[0]);
			}
			catch (UnityException ex)
			{
				UnityEngine.Debug.Log("Call GetSimType() Error! " + ex.Message);
			}
		}
		return string.Empty;
	}

	public string getThirdPayPlat()
	{
		if (!this.inited)
		{
			return string.Empty;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			try
			{
				return AndroidInterface.jo.Call<string>("getThirdPayPlat", new object[0]);
			}
			catch (UnityException ex)
			{
				UnityEngine.Debug.Log("Call GetSimType() Error! " + ex.Message);
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// There is no inited check. On Android the activity handles the exit. Elsewhere
	/// Application.Quit is used, which does nothing inside the Editor.
	/// </summary>
	public void ExitGame()
	{
		UnityEngine.Debug.Log("ExitGame() Call");
		if (Application.platform == RuntimePlatform.Android)
		{
			try
			{
				AndroidInterface.jo.Call("ExitGame", new object[0]);
			}
			catch (UnityException ex)
			{
				UnityEngine.Debug.Log("Call ExitGame() Error! " + ex.Message);
			}
		}
		else
		{
			Application.Quit();
		}
	}

	public bool adBannerAdd()
	{
		UnityEngine.Debug.Log("adBannerAdd() Call");
		bool result = false;
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidInterface.jo.Call("adBannerAdd", new object[0]);
			result = true;
		}
		return result;
	}

	public bool adBannerRemove()
	{
		UnityEngine.Debug.LogError("adBannerRemove() Call");
		bool result = false;
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidInterface.jo.Call("adBannerRemove", new object[0]);
			result = true;
		}
		return result;
	}

	public bool adBannerSetVisibleTrue()
	{
		UnityEngine.Debug.Log("adBannerSetVisibleTrue() Call");
		bool result = false;
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidInterface.jo.Call("adBannerSetVisibleTrue", new object[0]);
			result = true;
		}
		return result;
	}

	public bool adBannerSetVisibleFalse()
	{
		UnityEngine.Debug.Log("adBannerSetVisibleFalse() Call");
		bool result = false;
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidInterface.jo.Call("adBannerSetVisibleFalse", new object[0]);
			result = true;
		}
		return result;
	}

	public bool adIntervalShow()
	{
		UnityEngine.Debug.Log("adIntervalShow() Call");
		bool result = false;
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidInterface.jo.Call("adIntervalShow", new object[0]);
			result = true;
		}
		return result;
	}

	public bool adNativeShow()
	{
		UnityEngine.Debug.Log("adNativeShow() Call");
		bool result = false;
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidInterface.jo.Call("adNativeShow", new object[0]);
			result = true;
		}
		return result;
	}

	public bool adNativeRemove()
	{
		UnityEngine.Debug.Log("adNativeRemove() Call");
		bool result = false;
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidInterface.jo.Call("adNativeRemove", new object[0]);
			result = true;
		}
		return result;
	}

	public bool adFloatWinAdd()
	{
		UnityEngine.Debug.Log("adFloatWinAdd() Call");
		bool result = false;
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidInterface.jo.Call("adFloatWinAdd", new object[0]);
			result = true;
		}
		return result;
	}

	public bool adNativeShowWithButon()
	{
		UnityEngine.Debug.Log("adNativeShowWithButon() Call");
		bool result = false;
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidInterface.jo.Call("adNativeShowWithButon", new object[0]);
			result = true;
		}
		return result;
	}

	public void ExitCallFromAndroid(string s)
	{
	}

	/// <summary>
	/// The jinli channel gets its own title. Every other channel, none included, gets the generic
	/// "third-party payment" text.
	/// </summary>
	public string GetPayTitleStr()
	{
		string result = "第三方支付";
		switch (AndroidInterface.channel)
		{
		case AndroidInterface.Channel.jinli:
			result = "金立支付";
			break;
		default:
			result = "第三方支付";
			break;
		}
		return result;
	}

	/// <summary>
	/// The Java answer is only returned here. GetPayType reads the static isSupportSDKPay, not this
	/// result.
	/// </summary>
	public bool SupportSDKPay()
	{
		UnityEngine.Debug.Log("SupportSDKPay() Call");
		bool result = false;
		if (!this.inited)
		{
			return result;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			try
			{
				result = AndroidInterface.jo.Call<bool>("SupportSDKPay", new object[0]);
			}
			catch (UnityException ex)
			{
				UnityEngine.Debug.Log("Call SupportSDKPay() Error! " + ex.Message);
			}
		}
		return result;
	}

	/// <summary>
	/// Hands the order JSON to Java without checking inited. The UI-event re-enable coroutine
	/// starts only if the call did not throw, so UI events come back 5 real-time seconds later.
	/// </summary>
	public void Pay(string json)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			try
			{
				UnityEngine.Debug.Log("CallAndroidPay");
				AndroidInterface.jo.Call("Pay", new object[]
				{
					json
				});
				base.StartCoroutine(this.DelayEnableUIEvent());
			}
			catch (UnityException ex)
			{
				UnityEngine.Debug.Log("Call getDeviceId() Error! " + ex.Message);
			}
		}
	}

	/// <summary>
	/// Expects a JSON object with "result" and "payCode". A missing key or a non-numeric result
	/// throws here. For example, {"result":1,"payCode":"jxtz.rmb.baoyue…"} saves baoyue=true and
	/// claims the reward. Result 0 saves false.
	/// </summary>
	public void PayResult(string json)
	{
		UnityEngine.Debug.Log("PayResult " + json);
		Hashtable hashtable = (Hashtable)MiniJSON.jsonDecode(json);
		int num = int.Parse(hashtable["result"].ToString());
		string text = hashtable["payCode"].ToString();
		if (text.Contains("jxtz.rmb.baoyue"))
		{
			DataHelper.Save("baoyue", num == 1);
			if (num == 1)
			{
				Shop.GetBaoYueReward(delegate
				{
					DataCompany.GetCompanyInfo(null);
				});
			}
		}
		else
		{
			// Any other pay code is passed on as the raw JSON string, not the parsed table.
			Shop.PayResult(json);
		}
	}

	public void StartLocation()
	{
		UnityEngine.Debug.Log("StartLocation");
		if (Application.platform == RuntimePlatform.Android)
		{
			try
			{
				AndroidInterface.jo.Call("StartLocation", new object[0]);
			}
			catch (UnityException ex)
			{
				UnityEngine.Debug.Log("Call getDeviceId() Error! " + ex.Message);
			}
		}
	}

	/// <summary>
	/// Forwards the JSON unchanged.
	/// </summary>
	public void onLocationReceive(string json)
	{
		LBS.onLocationReceive(json);
	}
}
