/*
 * Sends the client's HTTP requests through one MonoBehaviour that runs Unity WWW coroutines, and
 * keeps login, liveness and server-time state in static fields. Awake must run before any static
 * request method, because it stores the runner instance. After UpdateHead stores the user id and
 * auth token, Update sends a keep-alive every few seconds; its reply refreshes the server clock
 * and triggers MsgBoxMgr when push messages are waiting. Before login, once EnterHome has been
 * called, Update retries the login instead. Request sends a protobuf message and maps the
 * resultCode response header to the callback or to a dialog; PollineRequest repeats a request
 * until a condition holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.melretra.jxtz.protobuf;

public class NetHelper:MonoBehaviour 
{	
	/// <summary>
	/// Sent with every protobuf request. It holds one entry until UpdateHead adds userId and
	/// authToken, so Request and RequestJson treat a count below 2 as not logged in.
	/// </summary>
	public static Dictionary<string,string> head = new Dictionary<string, string>();
	private static MonoBehaviour runner;
	private static bool hasLoginIn = false;
	/// <summary>
	/// Set from the outcome of every RequestCoroutine call, keep-alives included; HasNet reports
	/// this value.
	/// </summary>
	private static bool isAlive = true;
	private static long systime;
	private static float lastCheckTime;
	
	private int keepAliveSec = 5;
	private float lastAliveTime;
	
	/// <summary>
	/// Seconds between automatic login retries while isInHome is set and hasLoginIn is not.
	/// </summary>
	private int muteLoginSec = 10;
	private static bool isInHome = false;
	private static float lastLoginTime;
	
	private static int pollingOverTime = 5;
	
	/// <summary>
	/// 获取系统时间
	/// </summary>
	/// <value>The sys time.</value>
	public static long SysTime
	{
		get
		{
			// Elapsed seconds are cut to a whole number before scaling, so the clock moves in 1000
			// ms steps: with systime 1,000,000 and 2.7 s elapsed, the result is 2 * 1000 +
			// 1,000,000 = 1,002,000.
			return  (long)(Time.realtimeSinceStartup - lastCheckTime) * 1000L + systime;
		}
	}
	/// <summary>
	/// 是否有网
	/// </summary>
	/// <value><c>true</c> if this instance has net; otherwise, <c>false</c>.</value>
	public static bool HasNet
	{
		get
		{
			bool hasNet = true;
			if (Application.internetReachability == NetworkReachability.NotReachable)
				hasNet = false;
			hasNet = isAlive;
			if (!hasNet)
			{
				
				Debug.LogWarning("no net");
				// Each read that finds no connection opens this dialog, so Request with showRing
				// true shows it and then drops the request.
				ViewMsg.Open("您没有联网，无法体验所有内容", "提示",null, 36, TextAnchor.MiddleCenter);
			}
			
			return hasNet;
		}
	}
	void Awake()
	{
		runner = this;
		// A second NetHelper instance would make Dictionary.Add throw here, because the key
		// already exists.
		head.Add("Content-Type", string.Empty);
	}

	void Start()
	{
	}
	void Update()
	{
		// With keepAliveSec at 5, a keep-alive goes out roughly every 5 s after login;
		// realtimeSinceStartup keeps counting while the game is paused or time-scaled.
		if (Time.realtimeSinceStartup - lastAliveTime> keepAliveSec && hasLoginIn)
		{
			lastAliveTime = Time.realtimeSinceStartup;
			KeepAliveReq();
		}
		// EnterHome resets lastLoginTime, so the first login retry comes 10 s later, and retries
		// stop once UpdateHead sets hasLoginIn.
		if (isInHome && !hasLoginIn && Time.realtimeSinceStartup - lastLoginTime > muteLoginSec)
		{
			lastLoginTime = Time.realtimeSinceStartup;
			LoginController.Instance.LoginReq();
		}
	}
	public static void UpdateHead(string userId , string authToken)
	{
		// hasLoginIn is only ever set to true, so keep-alives continue for the rest of the
		// session.
		hasLoginIn = true;
		head.Clear();
		head.Add("Content-Type", string.Empty);
		head.Add("userId", userId);
		head.Add("authToken", authToken);
		Debug.Log("userId:" + userId);
	}
	public static void EnterHome(){
		isInHome = true;
		lastLoginTime = Time.realtimeSinceStartup;
	}
	private static void KeepAliveReq()
	{
		// With showRing false the HasNet check is skipped, so keep-alives still go out while
		// isAlive is false, and a success can set it back to true.
		NetHelper.Request<KeepAliveReq,KeepAliveResp>(UriConsts.KEEP_ALIVE,new KeepAliveReq(),KeepAliveResp,false);
	}
	private static void KeepAliveResp(KeepAliveResp resp)
	{
		isAlive = true;
		setSystemTime(resp.sysTime);
		if (resp.haveBdc)
		{
			Debug.LogError("KeepAlive has BDC");
			// When haveBdc is set, MsgBoxMgr fetches and dispatches the waiting push messages.
			MsgBoxMgr.GetBoxMsg();
		}
	}
	/// <summary>
	/// 初始化系统时间
	/// </summary>
	/// <param name="time">Time.</param>
	public static void setSystemTime(long time)
	{
		Debug.Log("SysTime " + Util.CovertIntDateTime(time));
		systime = time;
		// Recording realtimeSinceStartup here lets SysTime add the time elapsed since this moment.
		lastCheckTime = Time.realtimeSinceStartup;
	}
	/// <summary>
	/// 登陆请求，此段逻辑仅供登陆请求使用
	/// </summary>
	/// <param name="url">地址</param>
	/// <param name="req">请求</param>
	/// <param name="response">回调</param>
	public static void LoginRequest<T, K>(string url, T req, Action<K> response)
	{
	
		// Skips Request's header and HasNet checks and shows no ring, so it works before
		// UpdateHead has added the login headers.
		runner.StartCoroutine(RequestCoroutine(url,req,response,false));
	}
	
	/// <summary>
	/// 普通请求，
	/// </summary>
	/// <param name="url">请求地址</param>
	/// <param name="req">请求参数</param>
	/// <param name="response">响应动作</param>
	/// <param name="showRing">是否显示加载中，默认为true显示，false为不显示</param>
	/// 
	public static void Request<T,K>(string url ,T req,Action<K> response,bool showRing = true)
	{
		// Before UpdateHead runs, head holds only Content-Type, so the request returns without
		// sending anything and without calling response.
		if (head.Count < 2)
		{	
			return;
		}
		if (showRing && !HasNet)
		{
			return;
		}
		runner.StartCoroutine(RequestCoroutine(url,req,response,showRing));
	}
	private static IEnumerator RequestCoroutine<T,K>(string url ,T req,Action<K> response,bool showRing = true)
	{
		
		byte[] buffers = Serialize.serialize(req);
		// An empty serialized message is passed to WWW as null rather than as a zero-length array.
		if (buffers != null && buffers.Length == 0)
		{
			buffers = null;
		}
		if (showRing)
		{
			ViewWidget.ShowRing(true, null);
		}
		WWW respond = new WWW(url, buffers,head);
		yield return respond;

		
		if (showRing)
		{
			ViewWidget.ShowRing(false, null);
		}
		if (respond.error != null)
		{
			// A transport error marks the connection as not alive; the response callback is not
			// called.
			isAlive = false;
		
			Debug.LogError("Err:" + respond.error + " url:" + url);
		}
		else
		{
			isAlive = true;
			// A response with no headers skips everything below, so neither the callback nor any
			// dialog runs.
			if(respond.responseHeaders.Count > 0)
			{
				string result = respond.responseHeaders["resultCode"];
				string msg = string.Empty;
				if (respond.responseHeaders.ContainsKey("resultMsg"))
				{
					// resultMsg arrives URL-escaped and is unescaped before it is logged or shown.
					msg = WWW.UnEscapeURL(respond.responseHeaders["resultMsg"]);
				}
				Debug.Log("resultCode: " + result + " RESULT_MSG: " + msg + " url:" + url);
				// "200" is the only success code; "10001" opens a gold prompt, "10002" a diamond
				// prompt, and any other code shows the server's resultMsg.
				if (result.Equals("200"))
				{
					if (response != null)
					{
						// The body is decoded only on success, and only when a callback was
						// supplied.
						K resp = Serialize.deserialize<K>(respond.bytes);
						response.Invoke(resp);
					}
				}
				else if (result.Equals("10001"))
				{

					ViewCurrencyTips.Open(ViewCurrencyTips.TipType.gold_enough,null,null,null);
				}
				else if (result.Equals("10002"))
				{
					// A diamond gift view opens when either BlackPackageManage check passes;
					// otherwise the plain diamond tip is shown.
					if (BlackPackageManage.isBlack("Diamond"))
					{
						ViewGift.Open(ViewGift.GiftType.diamond, 0);
					}
					else if (BlackPackageManage.BlackGiftShow("ProbabilityDiamond"))
					{
						ViewGift.Open(ViewGift.GiftType.diamond, 0);
					}
					else
					{
						ViewCurrencyTips.Open(ViewCurrencyTips.TipType.diamond_enough,null,null,null);
					}
				}
				else
				{
					ViewMsg.Open(msg, "提示", null, 36, TextAnchor.MiddleCenter);
				}
			}
			
		}
		// Reached on both the error and the success paths, so the WWW is disposed after every
		// finished request.
		respond.Dispose();
	}
	/// <summary>
	/// 轮询请求
	/// </summary>
	/// <param name="url">地址</param>
	/// <param name="req">请求</param>
	/// <param name="response">响应</param>
	/// <param name="pollingCondition">轮询条件，bool返回值，未true则不在轮询</param>
	public static void PollineRequest<T,K>(string url ,T req,Action<K> response,Func<K,bool> pollingCondition){
		runner.StartCoroutine(PollingRequestCoroutine<T,K>( url , req, response,pollingCondition));
	}
	private static IEnumerator PollingRequestCoroutine<T,K>(string url ,T req,Action<K> response,Func<K,bool> pollingCondition){

		// Time.time and WaitForSeconds follow Time.timeScale, unlike the real-time clock used in
		// Update, so the polling window stretches or stops along with it.
		float startTime = Time.time;
		// Retries once per second for at most pollingOverTime seconds; on timeout the response
		// callback is never called and the ring is hidden.
		while (Time.time - startTime <= pollingOverTime)
		{
			// Reset each round. If the request fails or returns a code other than 200, the lambda
			// never runs and pollingCondition receives default(K).
			K result = default(K);
			
			//调用成功后执行pollingAction
			yield return runner.StartCoroutine(RequestCoroutine<T,K>(url ,req, k=>{ result = k;}));
			//检查条件
			if(pollingCondition == null || pollingCondition.Invoke(result)){
				//调用成功后产生回调
				if(response!=null){
					// With a null pollingCondition the first round ends the poll, even when result
					// is still default(K).
					response.Invoke(result);
				}
				ViewWidget.ShowRing(false,null);
				yield break;
			}
			//1秒后重新执行
			ViewWidget.ShowRing(true,null);
			// Showing the ring before the wait keeps it visible between rounds, because each inner
			// request hides its own ring when it ends.
			yield return new WaitForSeconds(1);
		}
		ViewWidget.ShowRing(false,null);
	}
	/// <summary>
	/// 请求游戏公告
	/// </summary>
	public static void RequestFoNotice()
	{
		runner.StartCoroutine(RequestNotice());
	}
	private static IEnumerator RequestNotice()
	{
		WWWForm form = new WWWForm();
		form.AddField("msg", "{\"skyAppId\":<SKY_APP_ID>}");
		ViewWidget.ShowRing(true, null);
		WWW respond =new WWW(UriConsts.Notice,form);
		yield return respond;
		ViewWidget.ShowRing(false, null);
		if (respond.error != null)
		{
			Debug.LogError("GetNoticeError:" + respond.error);
		}
		else
		{
			string resp = respond.text;
			// The as-cast gives null when the decoded JSON is not an object.
			var table = MiniJSON.jsonDecode(resp) as Hashtable;
			string result = table["result"].ToString();
			// Only result "0" opens the notice view; any other value, like a transport error,
			// shows nothing to the user.
			if (result.Equals("0"))
			{
			   var list = table["announcementList"] as ArrayList;
				ViewNotice.Open(list);
			}
		}
	}
	/// <summary>
	/// 这是所有的请求类型，都返回string 的json回调
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="content">Content.</param>
	/// <param name="response">Response.</param>
	/// <param name="showRing">If set to <c>true</c> show ring.</param>
	public static void RequestJson(string url, string content, Action<object> response,bool showRing = true)
	{
		if (head.Count < 2)
		{	
			return;
		}
		if (showRing && !HasNet)
		{
			return;
		}
		runner.StartCoroutine(RequestJsonCoroutine(url,content,response,showRing));
	}
	
	private static IEnumerator RequestJsonCoroutine(string url, string content, Action<object> response,bool showRing = true)
	{
		// Unlike RequestCoroutine, this posts the text as a form field and leaves isAlive
		// unchanged.
		WWWForm form = new WWWForm();
		form.AddField("msg", content);
		
		
		if (showRing)
		{
			ViewWidget.ShowRing(true, null);
		}
		Debug.Log("req url:" + url);
		
		var respond = new WWW(url,form);


		
		yield return respond;
		// These headers are only logged. resultCode does not decide whether the callback runs; any
		// response without a transport error passes its raw text to response.
		if (respond.responseHeaders.Count > 0) {

			string errorCode = respond.responseHeaders.ContainsKey("resultCode")?respond.responseHeaders["resultCode"]:string.Empty;
			string errormsg = string.Empty;
			if (respond.responseHeaders.ContainsKey("resultMsg"))
			{
				errormsg = WWW.UnEscapeURL(respond.responseHeaders["resultMsg"]);
			}
			Debug.Log("respond: errorcode:" + errorCode + " errorMsg" + errormsg + " url:" + url);
		}
		Debug.Log("NO respondHeaders respond: " + respond.error + " url:" + url);
		if (showRing)
		{
			ViewWidget.ShowRing(false, null);
		}
		if (respond.error != null)
		{
			// A failed request is only logged; response is not called, so the caller gets no
			// failure signal.
			Debug.LogError("GetNoticeError:" + respond.error);
		}
		else
		{
			string resp = respond.text;
			Debug.Log("JsonRequestResp: " + resp);
			if (response != null)
			{
				response.Invoke(resp);
			}

		}
		respond.Dispose();
		
	}
	
	public void ReConnect()
	{}
}
