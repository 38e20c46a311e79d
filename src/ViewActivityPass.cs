/*
 * Fills the pass activity page from the first entry of activityInfo.activityPassDetail. It shows
 * the target level's name, up to four reward icons with counts, and a button whose action depends
 * on isReach. Init maps fixed child transforms by integer key, and Refresh rebuilds the button
 * listener each time it runs. When the activity time ends, the root view is redrawn.
 */
using com.melretra.jxtz.protobuf;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ViewActivityPass : ViewActivityBase
{
    #region Property

    public Button rewardButton;
    public Text rewardButtonText;
    public Text levelText;
    private ActivityPassDetail activityItem;
    private Transform selectedCity;
    private Transform selectedLevel;
    private Dictionary<int, Transform> cities = new Dictionary<int, Transform>();
    private Dictionary<int, Transform> levels = new Dictionary<int, Transform>();
    private Dictionary<int, Image> rewardsIcon = new Dictionary<int, Image>();
    private Dictionary<int, Text> rewardsNum = new Dictionary<int, Text>();
	#endregion

    protected override void Init()
    {
        cities.Add(2, transform.Find("cities/hangzhou"));
        cities.Add(1, transform.Find("cities/kending"));
        cities.Add(3, transform.Find("cities/lijiang"));
        cities.Add(0, transform.Find("cities/shanghai"));

        levels.Add(15, transform.Find("points/15"));
        levels.Add(30, transform.Find("points/30"));

        // Four reward slots are keyed 0 to 3. Refresh looks them up by reward position, so it
        // relies on there being at most four rewards.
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
        // Only the first detail entry is used, and its expiredTime replaces the shared
        // activityInfo.endTime.
        activityItem = activityInfo.activityPassDetail[0];
        activityInfo.endTime = activityItem.expiredTime;

        // Hides any previously selected city and level markers before the new data is shown.
        if (selectedCity != null)
            selectedCity.gameObject.SetActive(false);
        if (selectedLevel != null)
            selectedLevel.gameObject.SetActive(false);
        Level level = DataScene.GetUniqueLevel(activityItem.passEnd);
        Debug.Log(string.Format("pass => {0}, {1}", level.name, level.index));
        levelText.text = level.name;

        for (int i = 0; i < activityItem.rewards.Count; i++)
        {
            rewardsIcon[i].sprite = ViewFallBack.GetInstance().GetShopSpriteById(activityItem.rewards[i].propId);
            rewardsNum[i].text = string.Format("{0}", activityItem.rewards[i].count);
        }

        // Clearing first keeps repeated Refresh calls from stacking handlers, so one click runs
        // one action.
        rewardButton.onClick.RemoveAllListeners();
        // isReach chooses between claiming the reward and opening ViewCity.
        if (activityItem.isReach)
        {
            rewardButtonText.text = "立即领取";
            rewardButton.onClick.AddListener(GetReward);
        }
        else
        {
            rewardButtonText.text = "前往挑战";
            rewardButton.onClick.AddListener(GoRace);
        }
    }

    private void GoRace()
    {
        // Stashes the selected page on ViewFallBack before opening ViewCity.
        ViewFallBack.GetInstance().StashSelectedPage();
        ViewManage.Show("ViewCity", View.ViewType.Undefined);
    }

    private void GetReward()
    {
        GetRewardReq(activityInfo.activityId, activityItem.itemId, GetRewardCallBack);
    }

    private void GetRewardCallBack()
    {
        GameAnalytics.ActivityAward("PassReward");
    }

    protected override void TimeEnd()
    {
        base.TimeEnd();
        RefreshRootView();
    }
}
