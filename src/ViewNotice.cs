/*
 * Shows server notices one at a time in a popup, holding them in a static queue. Open makes sure a
 * visible instance exists through ViewManage.Show, replaces the queue with entries parsed from the
 * Hashtable list, then shows the first one. Each confirm press calls Back and then CheckNotice,
 * which displays the head of the queue and removes it, until the queue is empty. Because the list
 * is static and cleared on every Open, a new Open drops any notices not yet shown.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通知弹窗
/// </summary>
public class ViewNotice : View
{
	public class NoticeItem
	{
		public long skyAppId;
		public string serverId;
		public string content;
		public string extInfo;
		public DateTime startTime;
		public DateTime endTime;
	}

	/// <summary>
	/// Shared by every instance; filled by Refresh_Data and consumed from index 0 by CheckNotice.
	/// </summary>
	private static List<NoticeItem> notices;

	private Button btn_exit;
	private Text txt_content;
	private Text txt_data;
    public static ViewNotice Instance { get; private set; }

	public override void Init()
	{
		btn_exit = content.transform.Find("btn_confirm").GetComponent<Button>();
		btn_exit.onClick.AddListener(onClickBtnExit);
		txt_content = content.transform.Find("txt_content").GetComponent<Text>();
        txt_data = content.transform.Find("txt_data").GetComponent<Text>();
	}

	public static void Open(ArrayList list_notice)
	{
        if (Instance == null || !Instance.gameObject.activeSelf)
            Instance = (ViewNotice)ViewManage.Show("ViewNotice");

        Instance.Refresh_Data(list_notice);

        Instance.CheckNotice();
	}

    void Refresh_Data(ArrayList list_notice)
	{
		if (notices == null)
		{
			notices = new List<NoticeItem>();
		}
        notices.Clear();
        for (int i = 0, len = list_notice.Count; i < len; i++)
        {
            Hashtable table = list_notice[i] as Hashtable;
            // Missing keys fall back to 0 or an empty string, so an absent date later becomes
            // default(DateTime).
            long skyAppId = table.Contains("skyAppId") ? long.Parse(table["skyAppId"].ToString()) : new long();
			string serverId = table.Contains("serverId") ? table["serverId"].ToString() : string.Empty;
			string content = table.Contains("content") ? table["content"].ToString() : string.Empty;
			string extInfo = table.Contains("extInfo") ? table["extInfo"].ToString() : string.Empty;
			string startTime = table.Contains("startTime") ? table["startTime"].ToString() : string.Empty;
			string endTime = table.Contains("endTime") ? table["endTime"].ToString() : string.Empty;
            NoticeItem noticeItem = new NoticeItem
			{
				skyAppId = skyAppId,
				serverId = serverId,
				content = content,
				extInfo = extInfo,
				startTime = string.IsNullOrEmpty(startTime) ? new DateTime() : DateTime.ParseExact(startTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
				endTime = string.IsNullOrEmpty(endTime) ? new DateTime() : DateTime.ParseExact(endTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
			};

			notices.Add(noticeItem); 
        }
	}

	void CheckNotice()
	{
		if (notices.Count <= 0)
			return;

        // Shows the popup again when it is gone or inactive, so a queued notice can still appear
        // after the confirm button's Back call.
        if (Instance == null || !Instance.gameObject.activeSelf)
            Instance = (ViewNotice)ViewManage.Show("ViewNotice");

        txt_content.text = notices[0].content;
        var time = notices[0].startTime;
        // A default DateTime, from a missing or empty startTime, hides the date line. Otherwise
        // only year, month and day are shown, and the time of day is dropped.
        if (time == new DateTime())
        {
            txt_data.gameObject.SetActive(false);
        }
        else
        {
            txt_data.text = string.Format("{0}年{1}月{2}日", time.Year, time.Month, time.Day);
            txt_data.gameObject.SetActive(true);
        }

		// Removing the shown item lets the next CheckNotice move on. Once the list is empty,
		// CheckNotice returns at once.
		notices.RemoveAt(0);
	}

	private void onClickBtnExit()
	{
		Back();
		CheckNotice();
	}
}
