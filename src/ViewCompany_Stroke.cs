/*
 * Runs the agency mission screen. Show subscribes to currency changes and calls GetMissionsList,
 * which plays a one-off effect chosen by DataCompanyMission.buyType and asks DataCompanyMission
 * for missions, with Refresh as the callback. Refresh writes the card count and the refresh fee,
 * then RefreshMissionsData fills one cached slot per mission and records which accepted missions
 * need a countdown. While their flags are set, Update ticks two countdowns each frame: one to the
 * next list refresh, which refetches at zero, and one per accepted mission, which turns its "in
 * progress" button into a claim button. Slot buttons carry their index in their object names, and
 * the click handlers read it back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using com.melretra.jxtz.protobuf;

/// <summary>
/// 经纪公司的主界面
/// </summary>
public class ViewCompany_Stroke : View
{
	private Text txt_timeTip;
	private Text txt_missionCard;
	private Text txt_upgradeFee;
	private Text txt_missionTips;
	private Image icon_upgradeFee;
	private Button btn_exit;
	private Button btn_missionCard;
	private Button btn_refresh;
	/// <summary>
	/// Maps a slot index to its reward button while that mission counts down. RefreshMissionsData
	/// fills it, and RefreshMissionProccessCountSec removes each entry when its countdown ends.
	/// </summary>
	private Dictionary<int ,Button> needCountBtnDic = new Dictionary<int, Button>();
	private ParticleSystem effect_chenggong;
	private ParticleSystem effect_dachenggong;
	private ParticleSystem effect_chaojichenggong;

	//用于快速访问每个经纪任务的状态
	private List<RectTransform> items;
	//已经接数量,用于判断两次任务数量比较
	public static int inMisssionNum = 0;
	//是否需要开始任务倒计时
	private bool isCountRefresh = false;
	//是否需要开始正在进行中的任务倒计时
	private bool isCountMissions = false;
	private float lastTime;
	//当前需要任务倒计时任务列表
	private List<int> needCountSecMissions;

	//初始化
	public override void Init()
	{
		// Paths are relative to content. If a child is missing, Find returns null and GetComponent
		// throws, so these names must match the hierarchy.
		txt_timeTip = content.Find("txt_time").GetComponent<Text>();
		txt_missionCard = content.Find("bottom/mission_card/txt_num").GetComponent<Text>();
		txt_upgradeFee = content.Find("bottom/refresh/txt_num").GetComponent<Text>();
		txt_missionTips = content.Find("bottom/txt_tip").GetComponent<Text>();
		icon_upgradeFee = content.Find("bottom/refresh/icon").GetComponent<Image>();
		btn_exit = content.Find("exit").GetComponent<Button>();
		btn_exit.onClick.AddListener(onClickBtnExit);
		btn_missionCard = content.Find("bottom/mission_card/btn").GetComponent<Button>();
		btn_missionCard.onClick.AddListener(onClickBtnMissionCard);
		btn_refresh = content.Find("bottom/refresh/btn").GetComponent<Button>();
		btn_refresh.onClick.AddListener(onClickBtnRefresh);
		effect_chenggong = content.Find("effect_chenggong").GetComponent<ParticleSystem>();
		effect_dachenggong = content.Find("effect_dachenggong").GetComponent<ParticleSystem>();
		effect_chaojichenggong = content.Find("effect_chaojichenggong").GetComponent<ParticleSystem>();
		CacheMissionItems ();
	}

	/*
	*  缓存经纪公司任务items
	*/
	private void CacheMissionItems()
	{
		items = new List<RectTransform>();
		RectTransform itemsObj = content.Find("missions") as RectTransform;
		// Every child of missions becomes a slot. The number of slots caps how many missions can
		// be shown, because RefreshMissionsData loops over items and not over the mission data.
		for (int i = 0, len = itemsObj.childCount; i < len; i++)
		{
			items.Add(itemsObj.GetChild(i) as RectTransform);
			Button btnGet = items[i].Find("btn_get").GetComponent<Button>();
			btnGet.onClick.AddListener(onClickBtnGetMission);
			// Renaming to btn_get_<i> lets one shared listener find its slot, since the text after
			// the last underscore is the index (btn_get_3 gives 3). RefreshMissionsData and the
			// countdown also look buttons up by these new names.
			btnGet.transform.name = "btn_get_" + i;
			Button btnReward = items[i].Find("btn_reward").GetComponent<Button>();
			btnReward.onClick.AddListener(onClickBtnReward);
			btnReward.transform.name = "btn_reward_" + i;
		}
	}

	/*
	*  显示界面
	*/
	public override void Show()
	{
		base.Show();
		// A currency change reruns Refresh, which keeps the card and fee labels current. Hide
		// removes the same delegate.
		DataProp.RegisterCurrencyNotify(Refresh);
		GetMissionsList();
	}

	public override void Hide ()
	{
		base.Hide();
		DataProp.RemoveCurrencyNotify(Refresh);
	}

	/*
	*  拉去经纪任务
	*/
	private void GetMissionsList()
	{
		// Values 0, 1 and 2 each play a different particle system, and any other value plays none.
		// Setting it to 9 afterwards stops the effect from replaying on the next fetch.
		if(DataCompanyMission.buyType == 0){
			effect_chenggong.Play(true);
		}else if(DataCompanyMission.buyType == 1){
			effect_dachenggong.Play(true);
		}else if(DataCompanyMission.buyType == 2){
			effect_chaojichenggong.Play(true);
		}
		DataCompanyMission.buyType = 9;
		// Both countdowns pause until the fetch callback Refresh turns them back on, so Update
		// never ticks against slots that are about to be rebuilt.
		isCountRefresh = false;
		isCountMissions = false;
		DataCompanyMission.GetMyCompanyMissions(Refresh);
	}

	/**
	*  循环体
	**/
	void Update(){
		if(isCountRefresh){
			RefreshTimeCountSec();
		}
		if(isCountMissions){
			RefreshMissionProccessCountSec();
		}
	}
	
	/*
	*  界面属性变更(没钱了。。)
	*/
	private void onPropChanged()
	{

	}

	/*
	*  刷新（下次刷新）倒数计时
	*/
	private void RefreshTimeCountSec()
	{
		// Remaining time is nextRefreshTime minus the converted server clock. The label uses
		// TimeSpan.Hours, which drops whole days, so a 25 hour wait shows 01:00:00.
		TimeSpan ts = DataCompanyMission.nextRefreshTime.Subtract(Util.CovertIntDateTime(NetHelper.SysTime));
		txt_timeTip.text = string.Format("任务刷新时间 {0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
		// GetMissionsList clears isCountRefresh, so the fetch is sent once and not every frame
		// until Refresh sets the flag again.
		if(ts.TotalSeconds <= 0){
			GetMissionsList();
		}
	}
	/*
	* 去正在进行中的任务列表倒计时
	*/
	private void RefreshMissionProccessCountSec(){
		//ready完成的列表，用于遍历时删除count完成的任务
		for(int i = 0; i < needCountSecMissions.Count; i++){
			int index = needCountSecMissions[i];
			RectTransform missionObj = items[index];
			CompanyMissionStatus missionStatus = DataCompanyMission.missions[index];
			CompanyMissionInfo missionInfo = missionStatus.companyMissionInfo;
			Text txtSecondTip = missionObj.Find("txt_leftTime").GetComponent<Text>();
			// Time left until the mission's takeAwardTime, measured against the server clock.
			TimeSpan ts = Util.CovertIntDateTime(missionStatus.takeAwardTime).Subtract(Util.CovertIntDateTime(NetHelper.SysTime));
			int sec = (int)ts.TotalSeconds;
			if(sec > 0){
				// Splits the seconds into parts. For example, 3725 gives 3725/3600 = 1 hour,
				// 125/60 = 2 minutes and 5 seconds, shown as 剩余01:02:05完成.
				int h = sec / 3600;
				int m = sec % 3600 / 60;
				int s = sec % 3600 % 60;
				txtSecondTip.text = string.Format("剩余{0:00}:{1:00}:{2:00}完成" , h , m , s);
			}else{
				//完成倒计时逻辑
				txtSecondTip.text = "已完成";
				missionObj.Find("btn_get_" + index).gameObject.SetActive(false);
				// RemoveAt(i--) removes the finished index and steps back one, so the entry that
				// shifts into position i is not skipped.
				needCountSecMissions.RemoveAt(i--);
				Button btnReward = needCountBtnDic[index];
				// Re-enables the reward button that RefreshMissionsData disabled and relabels it
				// for claiming. Its click goes to onClickBtnReward.
				btnReward.enabled = true;
				btnReward.image.color = new Color(1,1,1);
				btnReward.transform.Find("Text").GetComponent<Text>().text = "领奖";
				needCountBtnDic.Remove(index);
			}
		}
		// Once no countdowns remain, the per-frame mission work stops.
		if(needCountSecMissions.Count == 0){
			//不需要在监听倒计时
			isCountMissions = false;
		}
	}

	/*
	*  刷新界面显示
	*  1.刷新界面显示属性值
	*  2.刷新（下次刷新）倒数计时
	*  3.刷新刷新经纪任务
	*/
	private void Refresh()
	{
		//	1.刷新界面显示属性值
		isCountRefresh = true;
		// Also acts as the currency notify callback, so it runs on every balance change as well as
		// after each fetch.
		txt_missionCard.text = DataCompanyMission.missionCard.num.ToString();
		txt_upgradeFee.text = DataCompanyMission.refreshFee.ToString();
		icon_upgradeFee.sprite = GameRes.GetIcon(DataCompanyMission.refreshFeePropId);
		RefreshMissionsData();
	}

	/*
	*  刷新经纪公司任务数据
	*/
	private void RefreshMissionsData()
	{
		// Creates the list on first use, then clears both collections and the accepted count so
		// each pass rebuilds them from the latest mission data.
		if(needCountSecMissions == null){
			needCountSecMissions = new List<int>();
		}
		needCountSecMissions.Clear();
		needCountBtnDic.Clear();
		inMisssionNum = 0;
		for(int i = 0, len = items.Count; i < len; i++)
		{
			// Slots beyond the mission count are hidden. With zero missions every slot hides and
			// the tip shows 0 accepted.
			if(i >= DataCompanyMission.missions.Count){
				items[i].gameObject.SetActive(false);
				continue;
			}else{
				items[i].gameObject.SetActive(true);
			}
			CompanyMissionStatus missionStatus = DataCompanyMission.missions[i];
			CompanyMissionInfo missionInfo = missionStatus.companyMissionInfo;

			RectTransform missionObj = items[i];

			//1.刷新基本任务信息（任务描述，任务状态）
			for(int j = 1; j <= 5; j++){
				// Only the background whose number equals the mission level (1 to 5) stays
				// visible. All five receive the description, so whichever one is shown has it.
				missionObj.Find("missionbg_level_" + j).gameObject.SetActive(j == missionInfo.level);
				missionObj.Find("missionbg_level_" + j + "/txt_name").GetComponent<Text>().text = missionInfo.des;
			}
			// When isReceive is false the mission is not yet accepted, so the slot shows its
			// conditions and the accept button.
			if(!missionStatus.isReceive){
				string missionCondition = string.Empty;
				int artistNum = missionInfo.minArtistNum;
			switch(missionInfo.type){
				case 4://人气任务	
					missionCondition = string.Format("{0}+", missionInfo.minPopular);
					break;
				case 5://靓照任务
					break;
				case 3://综艺任务
					missionCondition = string.Format("{0}+", missionInfo.minVariety);
					break;
				case 2://影视任务
					missionCondition = string.Format("{0}+", missionInfo.minActing);
					break;
				case 1://唱跳任务
					missionCondition = string.Format("{0}+", missionInfo.minActing);
					break;
				default:
					break;
				}
				//2.任务未接取，显示任务条件
				//2.2任务未接取，显示接取按钮
				missionObj.Find("condition/artist/txt").GetComponent<Text>().text = artistNum + "名" ;
				missionObj.Find("condition").gameObject.SetActive(true);
				missionObj.Find("btn_get_" + i).GetComponent<Button>().gameObject.SetActive(true);
				missionObj.Find("btn_reward_" + i).gameObject.SetActive(false);
				missionObj.Find("txt_leftTime").gameObject.SetActive(false);
			}else{
				//3.任务正在接取进行中，显示倒计时，任务已完成，显示领取按钮
				inMisssionNum++;
				isCountMissions = true;
				missionObj.Find("txt_leftTime").GetComponent<Text>().gameObject.SetActive(true);
				missionObj.Find("btn_get_" + i).gameObject.SetActive(false);
				missionObj.Find("condition").gameObject.SetActive(false);
				Button btnReward = missionObj.Find("btn_reward_" + i).GetComponent<Button>();
				btnReward.enabled = false;
				btnReward.image.color = new Color(1,1,1);
				btnReward.transform.Find("Text").GetComponent<Text>().text = "进行中";
				btnReward.gameObject.SetActive(true);
				needCountSecMissions.Add(i);
				// Dictionary.Add throws on a duplicate key. The Clear at the top of this method
				// keeps each index unique within one pass.
				needCountBtnDic.Add(i,btnReward);
			}
		}
		
		
		// Shows the accepted count against the concurrency limit, for example 2/3.
		txt_missionTips.text = string.Format("可同时进行的任务数:{0}/{1}" , inMisssionNum , DataCompanyMission.meanwhileTaskNum);
	}

	/*
	*  点击 退出
	*/
	private void onClickBtnExit()
	{
		Back();
	}

	/*
	*  点击刷新任务卡按钮
	*/
	private void onClickBtnMissionCard()
	{
		// With no cards left, no request is sent. A message instead offers to open the shop's prop
		// tab at item 1008.
		if(DataCompanyMission.missionCard.num <= 0){
			ViewMsg.Open("任务卡数量不足!\n去商城购买任务卡!", "提示", ()=>{
				ViewShop.JumpTargetTabAndProp(ShopItem.Tab.PROP, 1008);
			});
			return;
		}
		// Passes the card's id as the paying item. The callback GetMissionsList refetches the
		// list.
		DataCompanyMission.RefreshUserCompanyMissions(DataCompanyMission.missionCard.id , GetMissionsList);

	}

	/*
	*  点击刷新按钮
	*/
	private void onClickBtnRefresh()
	{
		Prop propFee = DataProp.GetProp(DataCompanyMission.refreshFeePropId);
		// The balance is checked only for fee ids 1001 (diamond check) and 1000 (gold check). For
		// any other id the request goes out without a check.
		if(DataCompanyMission.refreshFeePropId == 1001)
		{
			if(!DataProp.DiamondEnough(DataCompanyMission.refreshFee))
			{
				return;
			}
		}
		
		if(DataCompanyMission.refreshFeePropId == 1000)
		{
			if(!DataProp.GoldEnough(DataCompanyMission.refreshFee))
			{
				return;
			}
		}
		DataCompanyMission.RefreshUserCompanyMissions(DataCompanyMission.refreshFeePropId, GetMissionsList);
	}

	/*
	*  点击接取经纪任务
	*/
	private void onClickBtnGetMission()
	{
		// Uses inMisssionNum from the last RefreshMissionsData pass to enforce the limit on
		// concurrent missions.
		if(inMisssionNum >= DataCompanyMission.meanwhileTaskNum)
		{
			ViewMsg.Open("已达到同时可进行任务上限！", "提示");
			return;
		}
		// The selected object is the clicked button that CacheMissionItems renamed, so its suffix
		// is the slot index.
		string name = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.name;
		string index = name.Substring(name.LastIndexOf("_") + 1);
		int itemIndex = int.Parse(index);
		// Stores the chosen mission in curMission. Every listed type opens the same view, and an
		// unlisted type opens nothing.
		DataCompanyMission.curMission = DataCompanyMission.missions[itemIndex];
		CompanyMissionInfo missionInfo = DataCompanyMission.curMission.companyMissionInfo;
		switch(missionInfo.type){
			case 4://人气任务
				ViewManage.Show("ViewArtistSinging");
				break;
			case 5://靓照任务
				ViewManage.Show("ViewArtistSinging");
				break;
			case 3://综艺任务
				ViewManage.Show("ViewArtistSinging");
				break;
			case 2://影视任务
				ViewManage.Show("ViewArtistSinging");
				break;
			case 1://唱跳任务
				ViewManage.Show("ViewArtistSinging");
				break;
			default:
				break;
		}
	}

	/*
	* 点击领取经纪任务奖励
	*/
	private void onClickBtnReward()
	{
		string name = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.name;
		string index = name.Substring(name.LastIndexOf("_") + 1);
		int itemIndex = int.Parse(index);

		CompanyMissionInfo missionInfo = DataCompanyMission.missions[itemIndex].companyMissionInfo;
		// Claims the reward by missionId, then refetches the list through GetMissionsList.
		DataCompanyMission.TakeCompanyMissionReward(missionInfo.missionId , GetMissionsList);
	}
}
