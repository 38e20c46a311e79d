/*
 * Recharge activity panel. It shows the tip nodes matching the first recharge detail's fee and
 * send_fee, and fills in the reward counts and the accumulated amount. The button claims the
 * reward when the target is reached and otherwise opens the shop. When time runs out it returns to
 * the root view.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using com.melretra.jxtz.protobuf;

public class ViewActivityCharge : ViewActivityBase
{
	public Button rewardButton;
	public Text rewardButtonText;
	public Text tipText;

	ActivityRechargeDetail activityItem;
	Transform selectedChargeTip;
	Transform selectedRewardsTip;

	Dictionary<int,Transform> chargeTip = new Dictionary<int, Transform> ();
	Dictionary<int,Transform> rewardsTip = new Dictionary<int, Transform> ();
	Dictionary<int,Text> rewardsNum = new Dictionary<int, Text> ();

	protected override void Init ()
	{
		// Keys are 100 times the node names, e.g. 3000 maps to charge_vals/30; a fee outside these
		// five keys makes the lookups in Refresh throw.
		chargeTip.Add (3000, transform.Find ("charge_vals/30"));
		chargeTip.Add (5000, transform.Find ("charge_vals/50"));
		chargeTip.Add (6000, transform.Find ("charge_vals/60"));
		chargeTip.Add (10000, transform.Find ("charge_vals/100"));
		chargeTip.Add (20000, transform.Find ("charge_vals/200"));

		rewardsTip.Add (3000, transform.Find ("fallback_vals/30"));
		rewardsTip.Add (5000, transform.Find ("fallback_vals/50"));
		rewardsTip.Add (6000, transform.Find ("fallback_vals/60"));
		rewardsTip.Add (10000, transform.Find ("fallback_vals/100"));
		rewardsTip.Add (20000, transform.Find ("fallback_vals/200"));

		// Reward texts are keyed by prop id; a reward with any other id throws in Refresh.
		rewardsNum.Add (1001, transform.Find ("rewards/diamond/txt_num").GetComponent<Text> ());
		rewardsNum.Add (1000, transform.Find ("rewards/gold/txt_num").GetComponent<Text> ());
		rewardsNum.Add (1010, transform.Find ("rewards/famous/txt_num").GetComponent<Text> ());
		rewardsNum.Add (1011, transform.Find ("rewards/vip/txt_num").GetComponent<Text> ());
	}

	protected override void Refresh ()
	{
		// Tips from the previous Refresh are hidden before new ones are selected, so only one pair
		// is visible.
		if (selectedChargeTip != null) {
			selectedChargeTip.gameObject.SetActive (false);
		}
		if (selectedRewardsTip != null) {
			selectedRewardsTip.gameObject.SetActive (false);
		}

		activityItem = activityInfo.activityRechargeDetail [0];
		selectedChargeTip = chargeTip [activityItem.fee];
		selectedRewardsTip = rewardsTip [activityItem.send_fee];
		selectedChargeTip.gameObject.SetActive (true);
		rewardsTip [activityItem.send_fee].gameObject.SetActive (true);

		for (int i = 0; i < activityItem.rewards.Count; i++) {
			rewardsNum [activityItem.rewards [i].propId].text = string.Format ("{0}", activityItem.rewards [i].count);
		}

		// Integer division by 100 drops the remainder, so 2999 displays as 29.
		tipText.text = string.Format ("已经累计充值{0}元", activityItem.userFee / 100);

		// Listeners are cleared first so repeated Refresh calls do not stack handlers.
		rewardButton.onClick.RemoveAllListeners ();
		if (activityItem.isReach) {
			rewardButtonText.text = "立即领取";
			rewardButton.onClick.AddListener (GetReward);
		} else {
			rewardButtonText.text = "立即充值";
			rewardButton.onClick.AddListener (GoStore);
		}
	}

	void GoStore ()
	{
        ViewFallBack.GetInstance().StashSelectedPage();

		ViewShop.JumpTargetTabAndProp (ShopItem.Tab.CURRENCY, 1012);

    }

    void GetReward ()
	{
        GetRewardReq(activityInfo.activityId, activityItem.itemId, GetRewardCallBack);
	}

	void GetRewardCallBack(){
		GameAnalytics.ActivityAward ("RechargeReward");
	}

	/// <summary>
	/// Closing the panel when time ends sends the player back through the root view's EnterView.
	/// </summary>
	protected override void TimeEnd ()
	{
		base.TimeEnd ();
		RefreshRootView ();
	}

}
