/*
 * Base for timed activity panels. Awake calls Init, Show stores the ActivityInfo and calls
 * Refresh, and Update draws a countdown and calls TimeEnd when it reaches zero. A reward claim
 * goes through DataActiveFallBack; its response runs the caller's callback and then
 * RefreshRootView.
 */
using UnityEngine;
using UnityEngine.UI;
using com.melretra.jxtz.protobuf;
using System;
using System.Collections.Generic;

public abstract class ViewActivityBase:MonoBehaviour
{
	public Text remainTime;

    protected GameObject rootView;
    protected ActivityInfo activityInfo;
	protected bool isTimeEnd;

    public bool isDisplayRemainTime = true;

    private static Dictionary<int,Sprite> spriteMap = new Dictionary<int, Sprite> ();

	public long RemainTime {
		get {
			// Clamped at zero so the countdown never shows negative time and Update can detect the
			// end.
			long time = activityInfo.endTime - NetHelper.SysTime;
			return time >= 0 ? time : 0;
		}
	}

	UnityEngine.Events.UnityAction rewardCallBack;

	void Awake ()
	{
		Init ();
	}

    public void SetRootView(GameObject rootView)
    {
        this.rootView = rootView;
    }

	protected abstract void Init ();

	public void Show (ActivityInfo activityInfo)
	{
		isTimeEnd = false;
		this.activityInfo = activityInfo;
		if (remainTime != null) {
            remainTime.gameObject.SetActive(isDisplayRemainTime);
		}
		Refresh ();
	}

	protected abstract void Refresh ();

	void Update ()
	{
		if (activityInfo != null) {
			if (isDisplayRemainTime && remainTime != null && !isTimeEnd) {
				// TimeSpan ticks are 100 ns, so multiplying by 10000 treats RemainTime as
				// milliseconds. 3723000 shows 01:02:03, and TotalHours lets the hours go past 24.
				TimeSpan timeSpan = new TimeSpan (RemainTime * 10000);
				remainTime.text = string.Format ("{0:d2}:{1:d2}:{2:d2}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
			}
			if (!isTimeEnd) {
				// isTimeEnd latches, so TimeEnd fires only once per Show.
				isTimeEnd = RemainTime == 0;
				if (isTimeEnd) {
					TimeEnd ();
				}
			}
		}
	}

    protected void RefreshRootView()
    {
        // Acts only when both views are active. It hides this panel and asks the root view to run
        // EnterView, which must exist because RequireReceiver is set.
        if (rootView != null && rootView.activeSelf && base.gameObject.activeSelf)
        {
            base.gameObject.SetActive(false);
            // 刷新主界面
            rootView.SendMessage("EnterView", SendMessageOptions.RequireReceiver);
        }
    }

    protected virtual void TimeEnd() {

	}

    /// <summary>
    /// 领取活动奖励
    /// </summary>
    /// <param name="activityId">活动ID</param>
    /// <param name="itemId">活动条目ID</param>
    /// <param name="callback">领取成功后的回调</param>
    protected virtual void GetRewardReq(int activityId, int itemId, UnityEngine.Events.UnityAction callback)
    {
        // Only one callback is kept, so the latest request's callback is the one that runs.
        this.rewardCallBack = callback;
        DataActiveFallBack.GetRewardReq(activityId, itemId, GetRewardResp);
    }
    
    protected virtual void GetRewardResp()
    {
        rewardCallBack();
        RefreshRootView();
    }
}
