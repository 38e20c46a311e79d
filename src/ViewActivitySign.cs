/*
 * Shows the buy-hero activity from activityInfo.activityBuyHeroDetail[0]. It displays the hero's
 * image from bgList, the hero name and the first reward. The button claims the reward when isReach
 * is true; otherwise it opens the artist screen on that hero. When time ends the root view is
 * redrawn.
 */
using com.melretra.jxtz.protobuf;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ViewActivitySign : ViewActivityBase
{
    #region Property

    public Button rewardButton;
    public Text rewardButtonText;
    public Text signTipText;
    public Text rewardTipText;
    public Image actorImage;
    public List<ViewFallBack.IconInfo> bgList;
    private ActivityBuyHeroDetail activityItem;
	#endregion

    protected override void Init()
    {
    }

    protected override void Refresh()
    {
        activityItem = activityInfo.activityBuyHeroDetail[0];
        actorImage.sprite = GetBgSpriteById(activityItem.heroId);
        signTipText.text = string.Format("购买{0}", DataHero.GetHero(activityItem.heroId).name);
        // Only rewards[0] is shown; later rewards are not displayed.
        rewardTipText.text = string.Format("{0}{1}", ViewFallBack.GetInstance().GetCHSNameById(activityItem.rewards[0].propId), activityItem.rewards[0].count);

        // Listeners are cleared first so a repeated Refresh never leaves two actions on the
        // button.
        rewardButton.onClick.RemoveAllListeners();
        if (activityItem.isReach)
        {
            rewardButtonText.text = "立即领取";
            rewardButton.onClick.AddListener(GetReward);
        }
        else
        {
            rewardButtonText.text = "前往购买";
            rewardButton.onClick.AddListener(GoSign);
        }
    }

    private void GoSign()
    {
        ViewFallBack.GetInstance().StashSelectedPage();
        ViewCompany_Artist.OpenWithHeroId(activityItem.heroId);
    }

    private void GetReward()
    {
        GetRewardReq(activityInfo.activityId, activityItem.itemId, GetRewardCallBack);
    }

    private void GetRewardCallBack()
    {
        GameAnalytics.ActivityAward("SignHeroReward");
    }

    /// <summary>
    /// Does a linear search of bgList by id and returns null when nothing matches, which leaves
    /// actorImage with no sprite.
    /// </summary>
    public Sprite GetBgSpriteById(int id)
    {
        ViewFallBack.IconInfo icon = bgList.Find((ViewFallBack.IconInfo info) => { return info.id == id; });
        if (icon != null)
        {
            return icon.icon;
        }
        else
        {
            return null;
        }
    }

    protected override void TimeEnd()
    {
        base.TimeEnd();
        RefreshRootView();
    }
}
