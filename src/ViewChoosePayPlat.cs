/*
 * Lets the user pick an SMS or a third-party payment platform, labelling both buttons from
 * DataAppInfo on each Show. The caller sets onChooseSMS or onChooseThird beforehand. A choice
 * invokes its action, if set, then goes Back; exit goes Back without invoking either.
 */
using UnityEngine;
using UnityEngine.UI;
public class ViewChoosePayPlat : View
{
	/// <summary>
	/// These are plain fields, so assigning one replaces any earlier handler.
	/// </summary>
	public System.Action onChooseSMS;
	public System.Action onChooseThird;
	Text txt_sms;
	Text txt_third;

	Button btn_sms;
	Button btn_third;

	public ViewChoosePayPlat()
	{

	}

	public override void Init()
	{
		content.transform.Find("btn_exit").GetComponent<Button>().onClick.AddListener(onClickBtnExit);
		btn_sms = content.transform.Find("btn_sms").GetComponent<Button>();
		btn_third = content.transform.Find("btn_third").GetComponent<Button>();
		btn_sms.onClick.AddListener(onClickBtnSMS);
		btn_third.onClick.AddListener(onClickBtnThird);

		txt_sms = btn_sms.transform.Find("Text").GetComponent<Text>();
		txt_third = btn_third.transform.Find("Text").GetComponent<Text>();

	}

	public override void Show()
	{
		base.Show();
		txt_sms.text = DataAppInfo.SmsPayPlatName;
		txt_third.text = DataAppInfo.ThirdPayPlatName;
	}

	void onClickBtnExit()
	{
		Back();
	}

	void onClickBtnSMS()
	{
		if (onChooseSMS != null)
		{
			onChooseSMS();
		}
		Back();
	}

	void onClickBtnThird()
	{
		if (onChooseThird != null)
		{
			onChooseThird();
		}
		Back();
	}
}
