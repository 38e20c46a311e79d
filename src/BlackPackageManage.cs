/*
 * Fetches server-defined parameters once, in Start. It POSTs a JSON "msg" form field and, when the
 * result is "0", keeps the returned paramKVs table. Recognised keys are copied into static bool
 * switches and int percentages under short names. Static query methods then answer gating
 * questions. They report off or 0 until a successful response arrives, or forever if it fails.
 * CMCCType is pushed to AndroidInterface after the request whether it succeeded or not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlackPackageManage : MonoBehaviour
{
	private const string DevelopURL = "http://charge.devserver.example:10206";

	private const string ReleaseURL = "http://gameservice.gameserver.example:8000";

	private const string SYSTIME = "http://gameservice.gameserver.example:8000/game-common-mis/get/json/userttl/heartbeat.do";

	private string CUSTOMVALUESERVER;

	public const string GIFTCODE = "http://gameservice.gameserver.example:8000/game-common-mis/json/giftcode/exchange.do";

	/// <summary>
	/// Holds on/off switches, with "Black" as the master switch that isBlack and BlackGiftShow
	/// require.
	/// </summary>
	private static Dictionary<string, bool> BlackBoolDic = new Dictionary<string, bool>();

	/// <summary>
	/// Holds percentages compared against a 1–99 roll, plus pay_switch, sDraw and Player values.
	/// </summary>
	private static Dictionary<string, int> BlackIntDic = new Dictionary<string, int>();

	public static DateTime Now;

	private static long systime;

	/// <summary>
	/// Compared against Random.Range(1,100), which yields 1–99. So 50 passes on 50 of 99 rolls.
	/// </summary>
	public static float PassGiftPercentage = 50f;

	public static int CMCCType = 1;

	/// <summary>
	/// Empty until a successful response replaces it. GetChannelParameter reads channel keys from
	/// it.
	/// </summary>
	private static Hashtable paramKVs = new Hashtable();

	public static bool IsNewDay = false;

	private void Start()
	{
		// Has to be assigned before the coroutine starts, because the request posts to this URL.
		this.CUSTOMVALUESERVER = UriConsts.BLACKSERVER + "/game-common-mis/json/gamedefined/getBatchParamValue.do";
		base.StartCoroutine(this.GetCustomValue());
	}

	private IEnumerator GetCustomValue()
	{
		Hashtable table = new Hashtable();
		table["skyAppId"] = 100012;
		table["serverId"] = string.Empty;
		table["key"] = string.Empty;
		table["imsi"] = DataAppInfo.imsi;
		table["version"] = DataAppInfo.appVersion;
		table["channelId"] = DataAppInfo.channelId;
		WWWForm form = new WWWForm();
		string sendStr = MiniJSON.jsonEncode(table);
		UnityEngine.Debug.Log("sendStr:" + sendStr);
		form.AddField("msg", sendStr);
		WWW respond = new WWW(this.CUSTOMVALUESERVER, form);
		// The coroutine waits here until the request finishes.
		yield return respond;
		// On a network error nothing is parsed, so both dictionaries stay empty and CMCCType keeps
		// 1.
		if (respond.error != null)
		{
			UnityEngine.Debug.Log("Err:" + respond.error);
		}
		else
		{
			UnityEngine.Debug.Log("respond:" + respond.text.Trim());
			// The cast assumes the body is a JSON object. Other content throws and ends the
			// coroutine.
			Hashtable hashtable = (Hashtable)MiniJSON.jsonDecode(respond.text.Trim());
			string value = hashtable["result"].ToString();
			if (value.Equals("0"))
			{
				BlackPackageManage.paramKVs = (Hashtable)hashtable["paramKVs"];
				if (BlackPackageManage.paramKVs.ContainsKey("black_0_switch"))
				{
					// Only the exact text "1" counts as on. Dictionary.Add throws if the key
					// already exists, and these static dictionaries outlive the component, so the
					// parse must run only once per process.
					BlackPackageManage.BlackBoolDic.Add("Black", (!BlackPackageManage.paramKVs["black_0_switch"].ToString().Equals("1")) ? false : true);
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_1_shop"))
				{
					BlackPackageManage.BlackBoolDic.Add("Shop", (!BlackPackageManage.paramKVs["black_1_shop"].ToString().Equals("1")) ? false : true);
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_2_diamond"))
				{
					BlackPackageManage.BlackBoolDic.Add("Diamond", (!BlackPackageManage.paramKVs["black_2_diamond"].ToString().Equals("1")) ? false : true);
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_4_level"))
				{
					BlackPackageManage.BlackBoolDic.Add("Level", (!BlackPackageManage.paramKVs["black_4_level"].ToString().Equals("1")) ? false : true);
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_5_gift"))
				{
					BlackPackageManage.BlackBoolDic.Add("Gift", (!BlackPackageManage.paramKVs["black_5_gift"].ToString().Equals("1")) ? false : true);
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_6_draw"))
				{
					BlackPackageManage.BlackBoolDic.Add("Draw", (!BlackPackageManage.paramKVs["black_6_draw"].ToString().Equals("1")) ? false : true);
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_7_revive"))
				{
					BlackPackageManage.BlackBoolDic.Add("Revive", (!BlackPackageManage.paramKVs["black_7_revive"].ToString().Equals("1")) ? false : true);
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_8_result"))
				{
					BlackPackageManage.BlackBoolDic.Add("Result", (!BlackPackageManage.paramKVs["black_8_result"].ToString().Equals("1")) ? false : true);
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_9_fullLevel"))
				{
					BlackPackageManage.BlackBoolDic.Add("FullLevel", (!BlackPackageManage.paramKVs["black_9_fullLevel"].ToString().Equals("1")) ? false : true);
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_10_ready"))
				{
					BlackPackageManage.BlackBoolDic.Add("Ready", (!BlackPackageManage.paramKVs["black_10_ready"].ToString().Equals("1")) ? false : true);
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_11_levelGift"))
				{
					BlackPackageManage.BlackBoolDic.Add("LevelGift", (!BlackPackageManage.paramKVs["black_11_levelGift"].ToString().Equals("1")) ? false : true);
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_Probability_1_guideOver"))
				{
					// int.Parse throws on non-numeric values. That ends the coroutine before
					// SetCMCCType is called.
					BlackPackageManage.BlackIntDic.Add("ProbabilityGuideOver", int.Parse(BlackPackageManage.paramKVs["black_Probability_1_guideOver"].ToString()));
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_Probability_2_diamond"))
				{
					BlackPackageManage.BlackIntDic.Add("ProbabilityDiamond", int.Parse(BlackPackageManage.paramKVs["black_Probability_2_diamond"].ToString()));
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_Probability_3_3star"))
				{
					BlackPackageManage.BlackIntDic.Add("Probability3star", int.Parse(BlackPackageManage.paramKVs["black_Probability_3_3star"].ToString()));
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_Probability_4_levelFail"))
				{
					BlackPackageManage.BlackIntDic.Add("ProbabilityLevelFail", int.Parse(BlackPackageManage.paramKVs["black_Probability_4_levelFail"].ToString()));
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_Probability_5_backMain"))
				{
					BlackPackageManage.BlackIntDic.Add("ProbabilityBackMain", int.Parse(BlackPackageManage.paramKVs["black_Probability_5_backMain"].ToString()));
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_Probability_6_draw"))
				{
					BlackPackageManage.BlackIntDic.Add("ProbabilityDraw", int.Parse(BlackPackageManage.paramKVs["black_Probability_6_draw"].ToString()));
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_Probability_7_Career"))
				{
					BlackPackageManage.BlackIntDic.Add("ProbabilityCareer", int.Parse(BlackPackageManage.paramKVs["black_Probability_7_Career"].ToString()));
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_Probability_8_ClassicLevel"))
				{
					BlackPackageManage.BlackIntDic.Add("ProbabilityClassicLevel", int.Parse(BlackPackageManage.paramKVs["black_Probability_8_ClassicLevel"].ToString()));
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_Probability_9_ready"))
				{
					BlackPackageManage.BlackIntDic.Add("ProbabilityReady", int.Parse(BlackPackageManage.paramKVs["black_Probability_9_ready"].ToString()));
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_Probability_10_prop"))
				{
					BlackPackageManage.BlackIntDic.Add("ProbabilityProp", int.Parse(BlackPackageManage.paramKVs["black_Probability_10_prop"].ToString()));
				}
				if (BlackPackageManage.paramKVs.ContainsKey("black_3_player"))
				{
					BlackPackageManage.BlackIntDic.Add("Player", int.Parse(BlackPackageManage.paramKVs["black_3_player"].ToString()));
				}
				if (BlackPackageManage.paramKVs.ContainsKey("pay_switch"))
				{
					BlackPackageManage.BlackIntDic.Add("pay_switch", int.Parse(BlackPackageManage.paramKVs["pay_switch"].ToString()));
				}
				if (BlackPackageManage.paramKVs.ContainsKey("swich_draw"))
				{
					BlackPackageManage.BlackIntDic.Add("sDraw", int.Parse(BlackPackageManage.paramKVs["swich_draw"].ToString()));
				}
				if (BlackPackageManage.paramKVs.ContainsKey("swich_cu"))
				{
					BlackPackageManage.BlackBoolDic.Add("cuStandard", (!BlackPackageManage.paramKVs["swich_cu"].ToString().Equals("1")) ? false : true);
				}
				// CMCCType is overwritten only when the server sends it. Otherwise it stays at the
				// default 1.
				if (BlackPackageManage.paramKVs.ContainsKey("CMCCType"))
				{
					BlackPackageManage.CMCCType = int.Parse(BlackPackageManage.paramKVs["CMCCType"].ToString());
				}
			}
		}
		// Reached on both the error path and the success path.
		AndroidInterface.Instance.SetCMCCType(BlackPackageManage.CMCCType);
		yield break;
	}

	/// <summary>
	/// Both the master "Black" switch and the named switch must be present and true. If either is
	/// missing, the result is false.
	/// </summary>
	public static bool isBlack(string id)
	{
		return BlackPackageManage.BlackBoolDic.ContainsKey("Black") && BlackPackageManage.BlackBoolDic.ContainsKey(id) && BlackPackageManage.BlackBoolDic["Black"] && BlackPackageManage.BlackBoolDic[id];
	}

	/// <summary>
	/// Rolls 1–99 when the master switch is on. For example, a stored 30 shows on rolls 1–30, so
	/// about 30 of 99 times. A stored 0 never shows and 99 or more always shows.
	/// </summary>
	public static bool BlackGiftShow(string id)
	{
		if (BlackPackageManage.BlackBoolDic.ContainsKey("Black") && BlackPackageManage.BlackIntDic.ContainsKey(id) && BlackPackageManage.BlackBoolDic["Black"])
		{
			int num = UnityEngine.Random.Range(1, 100);
			if (num <= BlackPackageManage.BlackIntDic[id])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns 0 until the server has sent pay_switch. isDrawShow does the same for sDraw.
	/// </summary>
	public static int isPayShow()
	{
		if (!BlackPackageManage.BlackIntDic.ContainsKey("pay_switch"))
		{
			return 0;
		}
		return BlackPackageManage.BlackIntDic["pay_switch"];
	}

	public static int isDrawShow()
	{
		if (!BlackPackageManage.BlackIntDic.ContainsKey("sDraw"))
		{
			return 0;
		}
		return BlackPackageManage.BlackIntDic["sDraw"];
	}

	public static bool isCuStandard()
	{
		return BlackPackageManage.BlackBoolDic.ContainsKey("cuStandard") && BlackPackageManage.BlackBoolDic["cuStandard"];
	}

	/// <summary>
	/// Only the Pass gift type can return true. It uses PassGiftPercentage, not a server value.
	/// </summary>
	public static bool CheckGiftShow(ViewGift.GiftType type)
	{
		if (type == ViewGift.GiftType.Pass)
		{
			int num = UnityEngine.Random.Range(1, 100);
			if ((float)num <= BlackPackageManage.PassGiftPercentage)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns 1 when the key is absent, including before any response. A present but non-numeric
	/// value throws.
	/// </summary>
	public static int GetChannelParameter(string channel)
	{
		if (BlackPackageManage.paramKVs.ContainsKey(channel))
		{
			return int.Parse(BlackPackageManage.paramKVs[channel].ToString());
		}
		return 1;
	}
}
