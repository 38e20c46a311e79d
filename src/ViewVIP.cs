/*
 * Runs the VIP panel, with one tab for each VIP level from 1 upward, the selected level's
 * privilege text and reward items, a progress bar toward the next level, and a reward-claim
 * button. Show calls DataVip.RefreshVipStatus, whose callback asks for the user's level info. On
 * the first response after Show, that callback selects a tab and scrolls to it; later responses
 * only refresh the status. Each response updates the red points. Tab index i stands for level i+1
 * and for DataVip.vipInfos[i+1], and curVIPLevel, the selected level, drives the rewards, the
 * description and the claim button. A claim passes GetVIPLevelInfos as its callback, so the panel
 * refreshes along the same path.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
public class ViewVIP : View {

	/// <summary>
	/// Width of the progress background; the bar's width is scaled against it.
	/// </summary>
	float proccess_fullVal;
	RectTransform proccess_val;

	Text txt_desc_title;
	Text txt_desc;
	Text txt_proccess_val;
	Text txt_level;
	Text txt_nextVip;
	Text txt_desc_tip;

	Button btn_exit;
	Button btn_recharge;
	Button btn_reward;

	GridLayoutGroup grid_rewards;

	ScrollRect scroll_tabs;
	GridLayoutGroup grid_tabs;

	List<Transform> tabs;
	/// <summary>
	/// Null until the first tab is selected, which tells onCheckTab whether an earlier tab needs
	/// deselecting.
	/// </summary>
	int? curTabIndex;
	int curVIPLevel;
	/// <summary>
	/// Set by Show and cleared after the first level-info response, so auto-selection happens once
	/// per Show.
	/// </summary>
	bool isFirst;

	

	public ViewVIP()
	{

	}

	public override void Init()
	{

		proccess_fullVal = (content.Find("top/proccess_bg") as RectTransform).sizeDelta.x;
		proccess_val = content.Find("top/proccess_bg/proccess_val") as RectTransform;
		txt_proccess_val = content.Find("top/proccess_bg/txt_val").GetComponent<Text>();

		txt_desc_title = content.Find("desc/txt_title").GetComponent<Text>();
		txt_desc_tip = content.Find("desc/txt_tips").GetComponent<Text>();

		txt_desc = content.Find("desc/txt_content").GetComponent<Text>();

		txt_level = content.Find("top/txt_level").GetComponent<Text>();
		txt_nextVip = content.Find("top/next_level").GetComponent<Text>();

		btn_recharge = content.Find("top/btn_recharge").GetComponent<Button>();
		btn_recharge.onClick.AddListener(onClickBtnRecharge);

		btn_reward = content.Find("reward/btn_reward").GetComponent<Button>();
		btn_reward.onClick.AddListener(onClickBtnReward);

		btn_exit = content.Find("exit").GetComponent<Button>();
		btn_exit.onClick.AddListener(onClickBtnExit);

		//每一级的奖励
		grid_rewards = content.Find("reward/rewards").GetComponent<GridLayoutGroup>();

		scroll_tabs = content.Find("tabs").GetComponent<ScrollRect>();
		grid_tabs = scroll_tabs.content.GetComponent<GridLayoutGroup>();

		InitTabs();
	}
	void InitTabs()
	{
		tabs = new List<Transform>();
		GameObject model = grid_tabs.transform.GetChild(0).gameObject;

		int chidCount = grid_tabs.transform.childCount;

		//VIP0 不做显示了，只显示1～vigMax
		for (int i = 1, iMax = DataVip.vipInfos.Count; i < iMax; i++)
		{
			DataVip.VIPInfo vipInfo = DataVip.vipInfos[i];

			// Level 0 is skipped, so grid child 0 holds vipInfos[1], child 1 holds vipInfos[2],
			// and so on.
			int grid_idx = i - 1;

			Transform tf_tab = null;
			if (grid_idx >= chidCount)
			{
				tf_tab = GameObject.Instantiate(model, grid_tabs.transform).transform;
		
			}
			else
			{
				tf_tab = grid_tabs.transform.GetChild(grid_idx);
			}

			Button btn_check = tf_tab.Find("check").GetComponent<Button>();
			// The listener is added on each call; InitTabs is only called from Init.
			btn_check.onClick.AddListener(onClickBtnTab);
			btn_check.gameObject.SetActive(true);
			tf_tab.Find("checked").gameObject.SetActive(false);

			tf_tab.Find("check/txt_viplv").GetComponent<Text>().text = "VIP" + vipInfo.level;
			tf_tab.Find("checked/txt_viplv").GetComponent<Text>().text = "VIP" + vipInfo.level;

			tabs.Add(tf_tab);
			tf_tab.gameObject.SetActive(true);

		}

		// iMax is the tab count, vipInfos.Count - 1, so only spare children are hidden.
		for (int i = grid_tabs.transform.childCount - 1, iMax = DataVip.vipInfos.Count - 1; i >= iMax; i--)
		{
			grid_tabs.transform.GetChild(i).gameObject.SetActive(false);
		}

	}
	public override void Show()
	{
		base.Show();
		isFirst = true;
		RefreshVipInfos();

	}

	void RefreshVipInfos()
	{
		DataVip.RefreshVipStatus(RefreshVipInfosResp);
	}
	void RefreshVipInfosResp()
	{
		//显示层级信息
		GetVIPLevelInfos();
	}

	void GetVIPLevelInfos()
	{
		DataVip.GetUserVIPLevelInfo(GetVIPLevelInfosResp);
	}

	void GetVIPLevelInfosResp()
	{
		if(isFirst)
		{
			// Finds the first reached level with an unclaimed reward; subtracting 1 turns the
			// vipInfos index into a tab index. With levels 0 to 5, the user at level 3 and level 1
			// claimed, FindIndex gives 2, which selects tab 1 (VIP2). With no match the result is
			// -2, and the code below falls back to the current level's tab.
			int index = DataVip.vipInfos.FindIndex((c) =>
			{
				return c.level > 0 && c.level <= DataVip.curVipInfo.vipInfo.level && ( !DataVip.TookVipRewardsLevels.ContainsKey(c.level) || DataVip.TookVipRewardsLevels[c.level] == 0);
			}) - 1 ;

			if(index < 0)
			{
				index = DataVip.curVipInfo.vipInfo.level - 1;
			}

			// A user at level 0 falls back to -1, which is clamped to the first tab.
			index = index < 0 ? 0 : index;
			onCheckTab(index);
			//定位到视图
			Vector2 pos = (grid_tabs.transform as RectTransform).anchoredPosition;
			// Tab y positions are negative going down, so negating y and subtracting half the
			// height gives the distance from the top to the tab's centre.
			pos.y = (tabs[index] as RectTransform ).anchoredPosition.y * -1 - (tabs[index].transform as RectTransform).sizeDelta.y / 2;

			// Converts that distance into a vertical normalized position, where 1 is the top,
			// clamped to 0–1.
			float v = 1 - pos.y / (scroll_tabs.transform as RectTransform).sizeDelta.y;
			v = Mathf.Clamp(v, 0, 1);
			scroll_tabs.verticalNormalizedPosition = v;
			isFirst = false;
		}
		else
		{
			// After a claim, this refreshes the progress and the claim button for the tab that is
			// still selected.
			RefreshCurVipStatu();
		}

		RefreshTabStatus();
	}

	void RefreshTabStatus()
	{
		for(int i = 0, iMax = tabs.Count; i < iMax; i++)
		{
			// An entry with the value 0 also counts as not taken.
			bool isRewardUntaken = !DataVip.TookVipRewardsLevels.ContainsKey(i + 1) || DataVip.TookVipRewardsLevels[i+1] == 0;
			bool isReach = DataVip.curVipInfo.vipInfo.level >= (i+1);

			// A red point shows only on a reached level whose reward is unclaimed.
			tabs[i].Find("redPoint").gameObject.SetActive(isRewardUntaken && isReach);
		}

	}

	void onCheckTab(int index)
	{
		// Out-of-range indexes are ignored, so the selection stays unchanged.
		if (index < 0 || index >= tabs.Count)
			return;

		if(curTabIndex != null)
		{
			tabs[curTabIndex.Value].Find("checked").gameObject.SetActive(false);
			tabs[curTabIndex.Value].Find("check").gameObject.SetActive(true);
		}

		curTabIndex = index;
		tabs[curTabIndex.Value].Find("checked").gameObject.SetActive(true);
		tabs[curTabIndex.Value].Find("check").gameObject.SetActive(false);

		// The +1 skips level 0, which has no tab.
		DataVip.VIPInfo vipInfo = DataVip.vipInfos[curTabIndex.Value + 1];

		curVIPLevel = vipInfo.level;
		string desc = vipInfo.desc;
		txt_desc.text = desc;

		RefreshRewardsItems();
		RefreshCurVipStatu();
	}

	void RefreshRewardsItems()
	{
		GameObject model = grid_rewards.transform.GetChild(0).gameObject;
		int childCount = grid_rewards.transform.childCount;
		// Rewards are looked up by level as a vipInfos index, which matches the tab mapping when
		// entry i holds level i.
		Prop[] rewards = DataVip.vipInfos[curVIPLevel].rewards;
		for (int i = 0, iMax = rewards.Length; i < iMax; i++)
		{
			Transform trans = null;
			if (i >= childCount)
			{
				trans = GameObject.Instantiate(model, grid_rewards.transform).transform;

			}
			else
			{
				trans = grid_rewards.transform.GetChild(i);
			}

			trans.Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(rewards[i].id);
			trans.Find("txt_num").GetComponent<Text>().text = "" + rewards[i].num;

			trans.gameObject.SetActive(true);

		}

		// Hides reward slots past the current reward count.
		for (int i = grid_rewards.transform.childCount - 1, iMax = rewards.Length; i >= iMax; i--)
		{
			grid_rewards.transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 刷新用户当前VIP等级以及经验情况
	/// </summary>
	void RefreshCurVipStatu()
	{
		DataVip.VIPInfo curVipInfo = DataVip.curVipInfo.vipInfo;

		//获取下一级的VIP信息
		DataVip.VIPInfo nextVIPInfo = DataVip.GetVIPInfoWithLevel(DataVip.curVipInfo.vipInfo.level + 1);

		Vector2 pos = proccess_val.sizeDelta;
		// No next level means max level: the bar is full and the last entry's require_exp is shown
		// on both sides.
		if(nextVIPInfo == null)
		{
			pos.x = proccess_fullVal;
			int val = DataVip.vipInfos[DataVip.vipInfos.Count - 1].require_exp;
			txt_proccess_val.text = val + "/" + val;
			txt_nextVip.text = "已满级";
		}
		else
		{
			// Exp 300 toward a require_exp of 1000 on a 400-wide bar gives a width of 120.
			pos.x = (float)DataVip.curVipInfo.exp / (float)nextVIPInfo.require_exp * proccess_fullVal;
			txt_proccess_val.text = DataVip.curVipInfo.exp + "/" + nextVIPInfo.require_exp;
			txt_nextVip.text = string.Format("VIP{0}",nextVIPInfo.level);
		}

		txt_level.text =  "VIP" + DataVip.curVipInfo.vipInfo.level;

		proccess_val.sizeDelta = pos;

		///显示领取按钮
		if (curVipInfo.level >= curVIPLevel)
		{
			// Like the red-point check, an entry with the value 0 counts as not taken.
			bool got_Reward = DataVip.TookVipRewardsLevels.ContainsKey(curVIPLevel) && DataVip.TookVipRewardsLevels[curVIPLevel] != 0;
			if (!got_Reward)
			{
				btn_reward.enabled = true;
				btn_reward.image.color = new Color(1, 1, 1);
			}
			else
			{
				btn_reward.enabled = false;
				btn_reward.image.color = new Color(0, 0, 0);
			}

			txt_desc_title.text = "已获得以下特权";

		}
		else
		{
			txt_desc_title.text = string.Format("升级到VIP{0}后获得以下特权", curVIPLevel);
			btn_reward.enabled = false;
			btn_reward.image.color = new Color(0, 0, 0);
		}

		// The tip refers to the level below and is shown only from VIP2 upward.
		txt_desc_tip.text = string.Format("已包含VIP{0}所有特权", curVIPLevel - 1);
		txt_desc_tip.gameObject.SetActive(curVIPLevel > 1);
	}

	static Predicate<DataVip.VIPInfo> vp;
	void onClickBtnExit()
	{
		Back();
	}

	void onClickBtnRecharge()
	{
		// Opens the shop on its currency tab, targeting prop 1001.
		ViewShop.JumpTargetTabAndProp(ShopItem.Tab.CURRENCY, 1001);
	}

	void onClickBtnReward()
	{
		// Checks again that the level is reached and unclaimed before sending the claim request.
		if (DataVip.curVipInfo.vipInfo.level >= curVIPLevel && (!DataVip.TookVipRewardsLevels.ContainsKey(curVIPLevel) || DataVip.TookVipRewardsLevels[curVIPLevel] == 0))
		{
			DataVip.TakeVIPRewards(curVIPLevel, GetVIPLevelInfos);
		}

	}

	void onClickBtnTab()
	{
		Tab();
		// The clicked check button's parent is the tab, and its sibling index equals the tab index
		// because InitTabs builds tabs in child order.
		int tab_index = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.GetSiblingIndex();

		onCheckTab(tab_index);
	}
}
