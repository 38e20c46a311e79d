/*
 * A static purchase box that is not a View. Its panel is looked up through ViewRoot and wired on
 * the first Open. Open stores the product id, target id and callback in static fields, so the
 * buttons always act on the latest call. Both buttons pass the target id to Shop.Buy and complete
 * with the callback followed by Close.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ViewPayBox
{
	private static GameObject panel;
	private static GameObject content;
	private static Text channelStr;

	private static string pid;
	private static int id;
	private static UnityAction callback;

	private static void Init()
	{
		panel = ViewRoot.GetPanel("ViewPayBox");
		content = panel.transform.Find("content").gameObject;
		Button bg = panel.transform.Find("bg").GetComponent<Button>();
		Button btn_sms = content.transform.Find("btn_sms").GetComponent<Button>();
		Button btn_channel = content.transform.Find("btn_channel").GetComponent<Button>();
		bg.onClick.AddListener(Close);
		btn_sms.onClick.AddListener(ClickPaySMS);
		btn_channel.onClick.AddListener(ClickPayChannel);
		channelStr = btn_channel.transform.Find("Text").GetComponent<Text>();
	}

	public static void Open(string pidStr, int targetID, UnityAction func = null)
	{
		if (panel == null)
		{
			Init();
		}

		panel.SetActive(true);

		content.transform.localScale = Vector3.one;
		// From() plays the scale from zero up to the one set just above, and Restart replays it on
		// each Open. The unscaled update lets it run while time is paused.
		content.transform.DOScale(Vector3.zero, 0.2f).From().SetUpdate(true).Restart();

		channelStr.text = AndroidInterface.Instance.GetPayTitleStr();

		pid = pidStr;
		id = targetID;
		callback = func;
	}

	private static void Close()
	{
		panel.SetActive(false);
	}

	private static void ClickPaySMS()
	{
		// Close is combined after the callback, so the box hides after the purchase reports back;
		// Shop.Buy chooses SMS or the channel itself.
		Shop.Buy(id, (callback + Close).Invoke);
	}

	private static void ClickPayChannel()
	{
		// When no callback was passed, callback + Close is just Close, so Invoke still hides the
		// box.
		Shop.Buy(id, (callback + Close).Invoke);
	}
}
