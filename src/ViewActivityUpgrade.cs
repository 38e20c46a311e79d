/*
 * Shows the hero level-up activity from activityInfo.activityHeroDetail[0]. It displays the hero
 * image from bgList, the hero name and current level, and up to four rewards. The button claims
 * when isReach is true; otherwise it shows the target level and opens the artist screen on that
 * hero. When time ends the root view is redrawn.
 */
using com.melretra.jxtz.protobuf;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ViewActivityUpgrade : ViewActivityBase
{
    #region Property

    public Button rewardButton;
    public Text rewardButtonText;
    public Text upgradeTipText;
    public Image actorImage;
    public List<ViewFallBack.IconInfo> bgList;
    private ActivityHeroDetail activityItem;
    private Dictionary<int, Image> rewardsIcon = new Dictionary<int, Image>();
    private Dictionary<int, Text> rewardsNum = new Dictionary<int, Text>();
	#endregion

    protected override void Init()
    {
        // Slots are keyed 0 to 3 and filled by reward position in Refresh, which relies on there
        // being at most four rewards.
        rewardsIcon.Add(0, transform.Find("rewards/item0/icon").GetComponent<Image>());
        rewardsIcon.Add(1, transform.Find("rewards/item1/icon").GetComponent<Image>());
        rewardsIcon.Add(2, transform.Find("rewards/item2/icon").GetComponent<Image>());
        rewardsIcon.Add(3, transform.Find("rewards/item3/icon").GetComponent<Image>());

        rewardsNum.Add(0, transform.Find("rewards/item0/txt_num").GetComponent<Text>());
        rewardsNum.Add(1, transform.Find("rewards/item1/txt_num").GetComponent<Text>());
        rewardsNum.Add(2, transform.Find("rewards/item2/txt_num").GetComponent<Text>());
        rewardsNum.Add(3, transform.Find("rewards/item3/txt_num").GetComponent<Text>());
    }

    protected override void Refresh()
    {
        activityItem = activityInfo.activityHeroDetail[0];
        // Copies the item's expiredTime onto the shared activityInfo.endTime.
        activityInfo.endTime = activityItem.expiredTime;

        actorImage.sprite = GetBgSpriteById(activityItem.heroId);
        // Name and level are read from DataHero each time Refresh runs, so the level shown is
        // whatever DataHero holds at that moment.
        upgradeTipText.text = string.Format("{0}\r\n当前等级：{1}", DataHero.GetHero(activityItem.heroId).name, DataHero.GetHero(activityItem.heroId).level);

        // Slots past the reward count are not touched and keep whatever they showed before.
        for (int i = 0; i < activityItem.rewards.Count; i++)
        {
            rewardsIcon[i].sprite = ViewFallBack.GetInstance().GetShopSpriteById(activityItem.rewards[i].propId);
            rewardsNum[i].text = string.Format("{0}", activityItem.rewards[i].count);
        }

        rewardButton.onClick.RemoveAllListeners();
        if (activityItem.isReach)
        {
            rewardButtonText.text = "立即领取";
            rewardButton.onClick.AddListener(GetReward);
        }
        else
        {
            // The label carries the target level, so a levelEnd of 30 puts 30 in front of the
            // text.
            rewardButtonText.text = string.Format("{0}级领取", activityItem.levelEnd);
            rewardButton.onClick.AddListener(GoUpgrade);
        }
    }

    private void GoUpgrade()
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
        GameAnalytics.ActivityAward("HeroLevelUpReward");
    }

    public Sprite GetBgSpriteById(int id)
    {
        // Returns the first bgList entry with this id, or null if there is none.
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
