/*
 * Runs the station screen, which shows either the level map with star chests ("pass" style) or the
 * endless mode view ("classic" style), and the matching styled ViewStationPanel it places in the
 * 3D scene. Init looks up the UI, wires the buttons and loads the panel; SetStyle records the
 * style, and Show applies it again after a short delay, starts the ready-button animation and asks
 * for star box data. Chest buttons are matched to the server's box list by child order, both when
 * drawing chest status and when a chest is claimed. Hide undoes what Show set up: the panel, the
 * tweens and the star box callback.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using com.melretra.jxtz.protobuf;

public class ViewStation : View
{
	/// <summary>
	/// Set in Init; the static refesh method reaches the live instance through it, so refesh must
	/// not run before Init.
	/// </summary>
	static ViewStation Instance = null;
	ViewStationPanel viewStationPanel;
	GameObject stylePass;
	Image sky;
	int viewStyle = -1;

	Button continuebtn;
	static Text startNum;
	GameObject scoreAddtion; // 便利店提示内容，拿这个组件是为了可以显示便利店内容，后续并入主界面时，可能会发生改变

	static int mapType;
	public override void Init()
	{
		Instance = this;

		var content_trans = this.content;
		Transform bottom = content_trans.Find("bottom");
		Button backbtn = bottom.Find("btn_back").GetComponent<Button>();
		backbtn.onClick.AddListener(Back);
		sky = content_trans.Find("sky").GetComponent<Image>();
		continuebtn = bottom.Find("continue").GetComponent<Button>();
		continuebtn.onClick.AddListener(ClickRun);
		stylePass = bottom.Find("stylePass").gameObject;
		startNum = stylePass.transform.Find("txt_num").GetComponent<Text>();


		// The panel's canvas becomes a world-space object at a fixed scene position. The 0.01
		// scale makes 100 canvas units one world unit, and it is turned 90 degrees about the Y
		// axis.
		viewStationPanel = (ViewStationPanel)ViewManage.Load("ViewStationPanel");
		var canvas = viewStationPanel.GetComponent<Canvas>();
		canvas.renderMode = RenderMode.WorldSpace;
		canvas.worldCamera = Camera.main;
		var rect_trans = canvas.GetComponent<RectTransform>();
		rect_trans.anchoredPosition3D = new Vector3(993.7f, 3.35f, -25.5f);
		rect_trans.localScale = new Vector3(0.01f, 0.01f, 1f);
		rect_trans.rotation = Quaternion.Euler(0f, -90, 0);

		scoreAddtion = transform.Find("scoreAddtion").gameObject;
		// The bonus shown is the company bonus plus the VIP bonus, both in percent. It is written
		// once here, so later changes to either value do not show until Init runs again.
		scoreAddtion.transform.Find("Image/Text").GetComponent<Text>().text = "当前无尽模式积分加成+" + (DataCompany.classicScorePlus + DataVip.curVipInfo.vipInfo.classic_score_plus) + "%";
		scoreAddtion.transform.Find("Button").GetComponent<Button>().onClick.AddListener(ClickCompanyAdministration);
		btn_ready = stylePass.transform.Find("readyBag/btn_readyfight").GetComponent<Button>();
		btn_ready.onClick.AddListener(ReadyFight);
		btn_readyfightBlack = stylePass.transform.Find("readyBag_black/btn_readyfight").GetComponent<Button>();
		btn_readyfightBlack.onClick.AddListener(ReadyFightBlack);
		proccessChest = content.Find("proccessChest").gameObject;
		chestProccess_val = content.Find("proccessChest/proccess_val").GetComponent<Image>();
		Transform PT = content.Find("proccessChest/chests");
		chests = new List<Transform>();
		// Chest buttons are kept in child order, and RefreshChestStatus and ClickChest treat that
		// order as the index into the current city's star box list.
		for (int i = 0, count = PT.childCount; i < count; i++)
		{
			var btn = PT.GetChild(i).GetComponent<Button>();
			btn.onClick.AddListener(ClickChest);
			chests.Add(btn.transform);
		}
	}

	/* 便利店 */
	void ClickCompanyAdministration()
	{
		// Without a network connection, or when guide step 7 fails the lock check, the click does
		// nothing and gives no message.
		if (!NetHelper.HasNet)
		{
			return;
		}
		if (!DataLevel.guideIsLock(7))
		{
			return;
		}
		ViewManage.Show("ViewCompany_Administration");
	}

    static Button btn_ready;
    void ReadyFight()
    {
        ViewGift.Open(ViewGift.GiftType.Fightting, 0.5f);
    }
    Button btn_readyfightBlack;
    public virtual void ReadyFightBlack()
    {
        Shop.Buy(405, null);
    }
    public override void Back()
	{
		base.Back();
	}

	Image chestProccess_val;
	List<Transform> chests;
	GameObject proccessChest;
	public override void Show()
	{
		na.SetActive(true);
		Scene.Instance.LoadHeadScene();
		startNum.text = DataScene.CurrentData.totleStar + "";
		// The style is applied 0.1 s later with the value SetStyle stored; -1 means no style was
		// set, so nothing changes. Unlike SetStyle, this also toggles the bonus tip and the chest
		// progress bar, which hides in hard mode.
		CoroutineRunner.DelayRun(() =>
		{
			if (viewStyle == -1) { return; }
			if (viewStyle == 0)
			{
				scoreAddtion.SetActive(false);
				stylePass.SetActive(true);
				continuebtn.gameObject.SetActive(false);
				viewStationPanel.ShowPassStyle();
				proccessChest.SetActive(!DataScene.isHard);
			}
			else
			{
				scoreAddtion.SetActive(true);
				stylePass.SetActive(false);
				continuebtn.gameObject.SetActive(true);
				viewStationPanel.ShowClassicStyle();
				proccessChest.SetActive(false);
			}
		}, .1f);

		// Each Show builds a new endlessly looping shake with a 2 s delay per loop. Only Hide
		// kills it, so every Show needs a matching Hide.
		sequence_passBag = DOTween.Sequence();
		sequence_passBag.Append(btn_ready.transform.DOPunchRotation(Vector3.forward * 10, 0.5f, 10, 1).SetDelay(2)).SetLoops(-1);

        btn_ready.transform.parent.gameObject.SetActive((DataHelper.LoadInt("0-0-TargetLevID", -1) < 4 && DataCompany.level <= 1) ? false : true);
        btn_readyfightBlack.transform.parent.gameObject.SetActive((DataHelper.LoadInt("0-0-TargetLevID", -1) < 4 && DataCompany.level <= 1) ? false : true);
		// The black-package flag decides which of the two ready buttons is visible: the purchase
		// button when it is set, the gift button otherwise.
		if (BlackPackageManage.isBlack("Level"))
		{
			btn_ready.transform.parent.gameObject.SetActive(false);
			btn_readyfightBlack.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			btn_ready.transform.parent.gameObject.SetActive(true);
			btn_readyfightBlack.transform.parent.gameObject.SetActive(false);
		}

		if (!HeroAgent.curHero.gameObject.activeSelf)
		{
			HeroAgent.DirectSelect(HeroAgent.ID);
			HeroAgent.roleAni.PlayMain();
		}
		Debug.Log("StationShow");
		// The callback is registered before the request so the response can redraw the chests;
		// Hide removes it again.
		DataStarBox.RegisterStarBoxStatusNotify(RefreshChestStatus);
		DataStarBox.getBoxReg();
	}

	/// <summary>
	/// Used as the callback after pass data loads. It redraws the star count, the panel map and the
	/// chests through the static fields set by Init.
	/// </summary>
	public static void refesh()
	{
		startNum.text = DataScene.CurrentData.totleStar + "";
		ViewStationPanel.instance.MapRefresh();
		Instance.RefreshChestStatus();
	}

	/// <summary>
	/// Applies the style at once without touching the bonus tip or chest bar; Show repeats this
	/// after its delay.
	/// </summary>
	public void SetStyle(int style)
	{
		viewStyle = style;
		if (viewStyle == 0)
		{
			stylePass.SetActive(true);
			continuebtn.gameObject.SetActive(false);
			viewStationPanel.ShowPassStyle();
		}
		else
		{
			stylePass.SetActive(false);
			continuebtn.gameObject.SetActive(true);
			viewStationPanel.ShowClassicStyle();
		}
	}

	Sequence sequence_passBag;//悬浮图标效果
	public override void Hide()
	{
		Close();
		viewStationPanel.Close();
		sequence_passBag.Kill();
		sequence_passBag = null;
		DataStarBox.RemoveStarBoxStatusNotify(RefreshChestStatus);
		ClearTweens();
	}

	void ClearTweens()
	{
		// Each tween is killed and then removed; the i-- after RemoveAt keeps the loop on the
		// element that moved into slot i, so the list ends empty.
		for (int i = 0; i < tweens.Count; i++)
		{
			if (tweens[i] != null)
			{
				tweens[i].Kill();
				tweens[i] = null;
			}
			if (tweens[i] == null)
			{
				tweens.RemoveAt(i--);
			}
		}
	}

	List<Tween> tweens = new List<Tween>();
	/// <summary>
	/// Assumes there are at least as many chest buttons as boxes in the city's list, and at least
	/// three boxes, since index 2 is read below.
	/// </summary>
	void RefreshChestStatus()
	{
		var starBoxInfo = DataStarBox.cityStarBoxInfo[(int)DataScene.CurrentCity.id];

		for (int i = 0, count = starBoxInfo.Count; i < count; i++)
		{
			var box = starBoxInfo[i];
			chests[i].Find("Text").GetComponent<Text>().text = box.star_count + "";
			var btn = chests[i].GetComponent<Button>();

			// A claimed box stays shown but can't be clicked. An unclaimed box becomes clickable
			// and glows once the total stars reach its threshold, e.g. 12 stars against a 10-star
			// box enables it, 9 does not.
			if (DataStarBox.TakedBox.ContainsKey(box.id) && DataStarBox.TakedBox[box.id])
			{
				btn.enabled = false;
				chests[i].Find("effect_box").gameObject.SetActive(false);
			}
			else
			{
				bool enable = DataScene.CurrentData.totleStar >= box.star_count;
				btn.enabled = enable;
				chests[i].Find("effect_box").gameObject.SetActive(enable);
			}

			// Only the third chest shows a bubble. It shows the head and text of the first ROLE
			// reward, or a diamond when there is none.
			if (i == 2)
			{
				Text bubbleTXT = chests[i].Find("txt_tip").GetComponent<Text>();
				var bubble = chests[i].Find("bubble") as RectTransform;
				bubble.anchoredPosition = new Vector2(0f, 78f);

				var iindex = Array.FindIndex(box.rewards, c => c.type == PropType.ROLE);
				if (iindex >= 0)
				{ // 有奖励的角色
					Image bubbleImage = bubble.Find("hero").GetComponent<Image>();
					bubble.Find("diamond").gameObject.SetActive(false);
					bubbleImage.sprite = GameRes.GetHead("head_chest_" + box.rewards[iindex].id);
					bubbleTXT.text = string.Format("{0}星送{1}", box.star_count, box.rewards[iindex].name);
					bubbleTXT.gameObject.SetActive(true);
					bubbleImage.gameObject.SetActive(true);
				}
				else
				{
					bubbleTXT.gameObject.SetActive(false);
					bubble.Find("hero").gameObject.SetActive(false);
					bubble.Find("diamond").gameObject.SetActive(true);
				}
				bubble.gameObject.SetActive(true);
				// Every refresh adds another looping bob tween; they pile up until Hide calls
				// ClearTweens.
				tweens.Add(bubble.DOAnchorPosY(88f, 2f).SetEase(ICurve).SetLoops(-1));
			}
			else
			{
				chests[i].Find("bubble").gameObject.SetActive(false);
			}
		}
		// Progress is measured against the third box, e.g. 15 stars over a 30-star box fills half
		// the bar; above the threshold the ratio passes 1.
		chestProccess_val.fillAmount = (float)DataScene.CurrentData.totleStar / (float)starBoxInfo[2].star_count;
	}

	void ClickRun()
	{
		TeamRelay.SetDefaultTeam();
		ViewManage.Show("ViewTeamRelay");
	}

	void ClickChest()
	{
		// 领取宝箱奖励
		int index = EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex();
		var info = DataStarBox.cityStarBoxInfo[(int)DataScene.CurrentCity.id][index];
		DataStarBox.TakePassStarBoxReq(info.id, () =>
		{
			DataStarBox.getBoxReg();
		});
	}

	public void onPressDownChest(Transform trans)
	{
		// Uses the same child-order mapping as ClickChest to show the box's rewards without
		// claiming it.
		int index = trans.GetSiblingIndex();
		var info = DataStarBox.cityStarBoxInfo[(int)DataScene.CurrentCity.id][index];
		ViewTips.Open(info.rewards);
	}
}
