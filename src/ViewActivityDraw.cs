/*
 * Draw activity panel that uses the first draw detail, and only its first reward, for the icon,
 * description and count. The button claims the reward once the draw target is reached and
 * otherwise opens ViewDraw. When time runs out it returns to the root view.
 */
using UnityEngine;
using UnityEngine.UI;
using com.melretra.jxtz.protobuf;

public class ViewActivityDraw : ViewActivityBase
{
	public Button rewardButton;
	public Text rewardButtonText;
	public Text descriptionText;
	public Text rewardsNumText;
	public Text drawNumText;
	public Image rewardIcon;

	ActivityDrawDetail activityItem;

	protected override void Init(){

	}

	protected override void Refresh(){		
		// At least one draw detail and one reward are needed; an empty list throws here.
		activityItem = activityInfo.activityDrawDetail[0];

		rewardIcon.sprite = ViewFallBack.GetInstance ().GetPropSpriteById (activityItem.rewards [0].propId);
		descriptionText.text = 
			string.Format ("{0}抽奖{1}次 返还{2}{3}",
				ViewFallBack.GetInstance ().GetCHSNameById (activityItem.drawType),
				activityItem.drawNum,
				activityItem.rewards [0].count,
				ViewFallBack.GetInstance ().GetCHSNameById (activityItem.rewards [0].propId));
		rewardsNumText.text = activityItem.rewards [0].count.ToString ();
		drawNumText.text = string.Format ("累计金币夺宝{0}次", activityItem.userDrawNum);

		// Cleared first so repeated Refresh calls do not add a second handler.
		rewardButton.onClick.RemoveAllListeners ();
		if (activityItem.isReach) {
			rewardButtonText.text = "立即领取";
			rewardButton.onClick.AddListener (GetReward);
		} else {
			rewardButtonText.text = "前往夺宝";
			rewardButton.onClick.AddListener (GoDraw);
		}
	}

	void GoDraw(){
        ViewFallBack.GetInstance().StashSelectedPage();
        ViewManage.Show ("ViewDraw", View.ViewType.Undefined);
    }

    void GetReward(){
        GetRewardReq(activityInfo.activityId, activityItem.itemId, GetRewardCallBack);
	}

	void GetRewardCallBack(){
		GameAnalytics.ActivityAward ("DrawReward");
	}

	protected override void TimeEnd ()
	{
		base.TimeEnd ();
		RefreshRootView ();
	}

}
