/*
 * Shows the phy, gold and diamond bar. Init caches the labels in static fields and wires buttons
 * that open the shop or the settings. Show slides the bar in, fills it and subscribes Refresh to
 * currency changes, while Hide unsubscribes and slides the bar out before closing. Static
 * UpdatePhyTimer stores the seconds left and starts, once, a coroutine that redraws the timer each
 * frame.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ViewCurrency : View {

	/// <summary>
	/// These fields are static so that Refresh and PhyPos work without an instance. They stay null
	/// until Init runs.
	/// </summary>
	private static Text phyLabel;
	private static Text phyTimerLabel;
	private static Text coinLabel;
	private static Text diamondLabel;
	public override void Init()
	{
		phyLabel = na.transform.Find("content/phy/label").GetComponent<Text>();
		phyTimerLabel = na.transform.Find("content/phy/timer").GetComponent<Text>();
		coinLabel = na.transform.Find("content/coin/label").GetComponent<Text>();
		diamondLabel = na.transform.Find("content/diamond/label").GetComponent<Text>();
		na.transform.Find("content/phy").GetComponent<Button>().onClick.AddListener(ClickPhyAdd);
		na.transform.Find("content/coin").GetComponent<Button>().onClick.AddListener(ClickCoinAdd);
		na.transform.Find("content/diamond").GetComponent<Button>().onClick.AddListener(ClickDiamondAdd);
		na.transform.Find("content/btn_setting").GetComponent<Button>().onClick.AddListener(ClickSetting);
	}

	private static Coroutine runner;
	private static int time_in_seconds;
	/// <summary>
	/// Loops forever. It never counts down by itself and only shows the value UpdatePhyTimer last
	/// stored, with the label blank at zero or below.
	/// </summary>
	private static IEnumerator PhyRecover()
	{			
		while(true)
		{
			yield return new WaitForEndOfFrame();
			
			if(time_in_seconds<=0)
			{
				phyTimerLabel.text = string.Empty;
			}
			else
			{
				phyTimerLabel.text = ToTimerString(time_in_seconds);
			}
			
			// At exactly 1 it waits one second and then clears the value, so 00:01 disappears even
			// if no further update arrives.
			if(time_in_seconds == 1)
			{
				yield return new WaitForSeconds(1);
				time_in_seconds = 0;
			}
		}
	}
	
	private static string ToTimerString(int seconds)
	{
		// For example, 125 gives 02:05. Minutes are not capped, so 6000 gives 100:00.
		int min = seconds/60;
		int sec = seconds%60;
		string minStr = min<10?"0"+min:min+string.Empty;
		string secStr = sec<10?"0"+sec:sec+string.Empty;
		string r = minStr+":"+secStr;
		return r;
	}
	
	public static void UpdatePhyTimer(int seconds)
	{
		time_in_seconds = seconds;
		
		// runner prevents a second coroutine from starting, so later calls only replace the stored
		// seconds.
		if(runner == null)
		{
			runner = CoroutineRunner.StartCoroutineRunner(PhyRecover());
		}
	}
	
	private void ClickSetting()
	{
		ViewManage.Show("ViewSetting", ViewType.Undefined);
	}
	
	private void ClickPhyAdd()
	{
		// Each add button needs a network connection and guideIsLock(2) to be true before it jumps
		// to a shop item.
		if(!NetHelper.HasNet)
		{
			return;
		}
		if(!DataLevel.guideIsLock(2)){
			return ;
		}
		ViewShop.JumpTargetTabAndProp(ShopItem.Tab.PROP, 1002);
	}
	
	private void ClickCoinAdd()
	{
		if(!NetHelper.HasNet)
		{
			return;
		}
		if(!DataLevel.guideIsLock(2)){
			return ;
		}
		ViewShop.JumpTargetTabAndProp(ShopItem.Tab.CURRENCY, 1000);
	}
	
	private void ClickDiamondAdd()
	{
		if(!NetHelper.HasNet)
		{
			return;
		}
		if(!DataLevel.guideIsLock(2)){
			return ;
		}
		ViewShop.JumpTargetTabAndProp(ShopItem.Tab.CURRENCY, 1001);
	}	
	
	public override void Show()
	{
		na.SetActive(true);
		na.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
		na.GetComponent<RectTransform>().localScale = Vector3.one;
		// The bar starts at 40 and eases down to -40 over duration.
		content.anchoredPosition = new Vector3(0,40);
		content.DOAnchorPosY(-40, duration).SetEase(Ease.OutBack);
		Refresh();
		DataProp.RegisterCurrencyNotify(Refresh);
	}
	
	public override void Hide()
	{
		DataProp.RemoveCurrencyNotify(Refresh);
		// Close runs only after the slide-out tween completes.
		content.DOAnchorPosY(40, duration).SetEase(Ease.OutBack).OnComplete(Close);
	}
	
	public static void Refresh()
	{			
		// The labels are null before Init runs, so calls that arrive earlier do nothing.
		if(ViewCurrency.phyLabel == null)
		{
			return;
		}
		ViewCurrency.phyLabel.text = Util.TranslateNumber(DataProp.Coupon);
		ViewCurrency.coinLabel.text = Util.TranslateNumber(DataProp.Gold);
		ViewCurrency.diamondLabel.text = Util.TranslateNumber(DataProp.Diamond);
	}
	
	public static Vector3 PhyPos()
	{
		// Returns the world position of the icon next to the phy label. Init must have run first.
		return ViewCurrency.phyLabel.transform.parent.Find("icon").transform.position;
	}
}
