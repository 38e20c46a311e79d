/*
 * Drives the deposit activity page from activityInfo.activityDiamondBankDetail[0]. When
 * rewardsTime is zero or less, the button makes the deposit. Otherwise the countdown follows
 * rewardsTime and the button claims only once RemainTime is zero. For prop types 1000 and 1001,
 * depositing first checks the balance and opens the shop when it is short.
 */
using com.melretra.jxtz.protobuf;
using UnityEngine.UI;
using UnityEngine;

public class ViewActivityPrestore : ViewActivityBase
{
    #region Property

    public Button rewardButton;
    public Text rewardButtonText;
    public Text descriptionText;
    public Text timeTipText;
    private ActivityDiamondBankDetail activityItem;
	#endregion

    protected override void Init()
    {
    }

    protected override void Refresh()
    {
        activityItem = activityInfo.activityDiamondBankDetail[0];
        // Uses integer division. 25000 shows as 2 with the suffix (the remaining 5000 is dropped),
        // while 9500 shows as 9500.
        int wan = activityItem.saveMoney / 10000;
        string saveNum = wan > 0 ? string.Format("{0}万", wan) : string.Format("{0}", activityItem.saveMoney);
        string propName = ViewFallBack.GetInstance().GetCHSNameById(activityItem.propType);
        // The return is a floored percentage of the deposit; e.g. getMoney 11500 on saveMoney
        // 10000 gives 115.
        int percent = Mathf.FloorToInt(activityItem.getMoney * 100f / activityItem.saveMoney);
        descriptionText.text = string.Format("预存{0}{1}\r\n{2}天后{3}%返还", saveNum, propName, activityItem.storeDates, percent);

        rewardButton.onClick.RemoveAllListeners();
        if (activityItem.rewardsTime > 0)
        {
            activityInfo.endTime = activityItem.rewardsTime;
            timeTipText.text = "领取倒计时";
            // While time remains the button gets no listener, so clicks do nothing until TimeEnd
            // or a later Refresh.
            if (RemainTime > 0)
            {
                rewardButtonText.text = "等待领取";
            }
            else
            {
                rewardButtonText.text = "立即领取";
                rewardButton.onClick.AddListener(GetReward);
            }
        }
        else
        {
            timeTipText.text = "预存倒计时";
            rewardButtonText.text = "立即预存";
            rewardButton.onClick.AddListener(Prestore);
        }
    }

    private void Prestore()
    {
        // For prop types 1000 and 1001 the deposit is compared with DataProp.Gold and
        // DataProp.Diamond. If it exceeds the balance, the page is stashed, the shop opens on the
        // currency tab for that prop, and no request is sent. Other types go straight to the
        // request.
        switch (activityItem.propType)
        {
            case 1000:
                //金币
                if (activityItem.saveMoney > DataProp.Gold)
                {
                    ViewFallBack.GetInstance().StashSelectedPage();
                    ViewShop.JumpTargetTabAndProp(ShopItem.Tab.CURRENCY, 1000);
                    return;
                }
                break;
            case 1001:
                //钻石
                if (activityItem.saveMoney > DataProp.Diamond)
                {
                    ViewFallBack.GetInstance().StashSelectedPage();
                    ViewShop.JumpTargetTabAndProp(ShopItem.Tab.CURRENCY, 1001);
                    return;
                }
                break;
        }
        DataActiveFallBack.PrestoreReq(activityInfo.activityId, activityItem.itemId, PrestoreSuccessful);
    }

    private void PrestoreSuccessful()
    {
        DataProp.GetPropInfo();
        ViewFallBack.GetInstance().StashSelectedPage();
        RefreshRootView();
    }

    private void GetReward()
    {
        GetRewardReq(activityInfo.activityId, activityItem.itemId, GetRewardCallBack);
    }

    private void GetRewardCallBack()
    {
        GameAnalytics.ActivityAward("DiamondBankReward");
    }

    protected override void TimeEnd()
    {
        base.TimeEnd();
        rewardButton.onClick.RemoveAllListeners();
        // Without isReach the root view is redrawn; with it the button switches to claiming right
        // away.
        if (!activityItem.isReach)
        {
            RefreshRootView();
            return;
        }
        rewardButtonText.text = "立即领取";
        rewardButton.onClick.AddListener(GetReward);
    }
}
