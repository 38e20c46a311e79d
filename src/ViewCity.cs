/*
 * Shows the city selection map for normal or hard mode, with island buttons for the infinite and
 * PVP modes, gift buttons and a ready-fight bag. Open checks hero ownership and the hard-mode
 * unlock before ViewManage shows the view. Show refreshes the looping grid, scrolls to the
 * furthest reached city and starts idle tweens. Progress comes from saved ints under keys of the
 * form city-hardflag-TargetLevID, such as "2-1-TargetLevID". Clicking a city checks the previous
 * city's progress and the company level before it selects mode and city and opens ViewStation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Linq;
using DG.Tweening;

public class ViewCity : View
{
	/// <summary>
	/// Static so that Open can set it before Show runs; onClickChangeMode flips it by popping this
	/// view and reopening it.
	/// </summary>
	private static bool isHard = false;

	private ScrollEffect_NearTheSmall scrollEffect;
	private ScrollRect scroll;
	private Button btn_exit;
	private Button btn_forever;
	private Button btn_pvp;
	private Button btn_readyfight;
	private Button btn_readyfightBlack;
	private Button btn_changeMode;
	private Button btn_gift_hl;
	private Button btn_gift_yx;
	private RectTransform model_pvp;
	private RectTransform model_forever;
	private GraphicRaycaster gr;
	public AnimationCurve model_curve;

	List<Tween> tweens = new List<Tween>();
	private RectTransform recTransPssBag;
	private GridAndLoop grid;
	public Sprite[] bg_normal, bg_hard;
	public float duration_gift;
	public AnimationCurve curve_gift;
	/// <summary>
	/// Indexed by city; Show compares each entry with DataCompany.level when deciding how far to
	/// scroll.
	/// </summary>
	private int[] unLockLv = new int[] { 0, 0, 0, 3, 3, 3, 9, 9, 9, 13 };
	private Sequence sequence_passBag;
	#region UI
	public override void Init()
	{
		gr = transform.GetComponent<GraphicRaycaster>();
		btn_exit = content.transform.Find("bottom/btn_back").GetComponent<Button>();
		btn_exit.onClick.AddListener(Back);
		btn_readyfight = content.transform.Find("bottom/readyBag/btn_readyfight").GetComponent<Button>();
		btn_readyfight.onClick.AddListener(ReadyFight);
		btn_readyfightBlack = content.transform.Find("bottom/readyBag_black/btn_readyfight").GetComponent<Button>();
		btn_readyfightBlack.onClick.AddListener(ReadyFightBlack);
		scroll = content.transform.Find("Scroll View").GetComponent<ScrollRect>();
		grid = scroll.content.GetComponent<GridAndLoop>();
		// The grid recycles its items and calls this for each one with its real data index.
		grid.onInitializeItem = OnInitlizeCityItems;
		scrollEffect = scroll.content.GetComponent<ScrollEffect_NearTheSmall>();

		btn_forever = content.transform.Find("btns/island_forever").GetComponent<Button>();
		btn_forever.onClick.AddListener(onClickForever);
		btn_pvp = content.transform.Find("btns/island_pvp").GetComponent<Button>();
		btn_pvp.onClick.AddListener(onClickPVP);

		btn_changeMode = content.transform.Find("bottom/btn_mode").GetComponent<Button>();
		btn_changeMode.onClick.AddListener(onClickChangeMode);

		model_forever = btn_forever.transform as RectTransform;
		model_pvp = btn_pvp.transform as RectTransform;
		recTransPssBag = btn_readyfight.transform as RectTransform;
		
		InitCities();

		btn_gift_hl = content.transform.Find("btns/gift_hl").GetComponent<Button>();
		btn_gift_hl.onClick.AddListener(onClickGift_hl);
		btn_gift_yx = content.transform.Find("btns/gift_yx").GetComponent<Button>();
		btn_gift_yx.onClick.AddListener(onClickGift_yx);
	}

	/// <summary>
	/// Every city button shares onClickCity, which tells the cities apart by the button name that
	/// OnInitlizeCityItems sets.
	/// </summary>
	void InitCities()
	{
		Transform Content = scroll.content.transform;
		for (int i = 0, max = Content.childCount; i < max; i++)
		{
			var btn = Content.GetChild(i).Find("city").GetComponentInChildren<Button>();
			btn.onClick.AddListener(onClickCity);
			if (i > 0) {
				btn.interactable = true;
			}

		}
	}

	public static void Open(bool isHard)
	{
        // Hero id 200 and the "Player" black-package case skip the ownership check; an unowned
        // hero otherwise gets a dialog whose confirm opens the artist company view for that hero.
        if (!DataHero.GetHero(HeroAgent.HERO_IDS[HeroAgent.curID]).IsOwn && HeroAgent.HERO_IDS[HeroAgent.curID] != 200 && !BlackPackageManage.isBlack("Player"))
        {
			ViewMsg.Open("该角色还未拥有\n是否前往签约？","提示",()=> {
				var heroId = HeroAgent.HERO_IDS[HeroAgent.curID];
				ViewCompany_Artist.OpenWithHeroId(heroId);
			});
        }
        else
		{
			// Hard mode opens only when DataLevel.moduleIsLock(10, 0) returns true; otherwise the
			// call does nothing.
			if (isHard && !DataLevel.moduleIsLock(10, 0))
				return;
			ViewCity.isHard = isHard;
			ViewManage.Show("ViewCity");
		}
	}

	public override void Show()
	{
        // Paired with RemoveCurrencyNotify in Hide, so the gift buttons are re-evaluated on
        // currency changes while the view is open.
        DataProp.RegisterCurrencyNotify(CheckGiftStatus);
		gr.enabled = true;
		ClearTween();
		na.SetActive(true);
		Debug.Log("ViewCity Show");
		RefreshData();
		showAnim();
		int count = 0;
		// The loop keeps the last city, excluding the final entry, whose saved TargetLevID plus
		// one exceeds 10 and whose unLockLv entry is below the company level; count becomes that
		// index plus one. A saved 10 gives 11 and counts, while a saved 9 gives 10 and does not.
		// If cities 0 and 1 qualify, count is 2.
		for (int i = 0; i < DataScene.cityInfos.Length - 1; i++) {
			if ((DataHelper.LoadInt(i + "-" + Convert.ToInt32(isHard) + "-TargetLevID", -1) + 1) > 10 && unLockLv[i] < DataCompany.level)
				count = i + 1;

            // The finger hint on the first item pulses only when no city has counted and no guide
            // is updating.
            Transform tf = scroll.content.transform.Find("item_0/city/finger");
            if (!ViewGuide.isGuideUpdate)
            {
                if (count < 1)
                {
                    tf.DOKill(true);
                    tf.localScale = Vector3.one;
                    tf.DOScale(new Vector3(1.2f, 1.2f), 0.75f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
                    tf.gameObject.SetActive(true);
                }
                else
                    tf.gameObject.SetActive(false);
            }
            else {
                tf.gameObject.SetActive(false);
            }
        }
		// Scrolls so that row count sits at the top: count 2 with cell_y 300 gives y = -600. At
		// the last index the viewport height minus one cell is added.
		float y = -count * grid.cell_y;
		if (count == DataScene.cityInfos.Length - 1)
			y += ((RectTransform)this.scroll.transform).sizeDelta.y - grid.cell_y;
		((RectTransform)scroll.content.transform).anchoredPosition = new Vector2(0f, y);
		// Realigns the recycled children to start at count, because the content was moved
		// directly.
		grid.WrapChildPosWithRealIndex(count);
		scroll.StopMovement();
		scrollEffect.Refresh();

		CheckGiftStatus();
	}

	public override void Hide()
	{
        DataProp.RemoveCurrencyNotify(CheckGiftStatus);
        Close();
		ClearTween();
	}
	#endregion
	#region LOGIC

	/// <summary>
	/// Each gift button shows with a looping bubble pop unless Shop.CheckHeroAllHav returns true
	/// for its id, 103 or 104.
	/// </summary>
	void CheckGiftStatus()
	{
		if (Shop.CheckHeroAllHav(103))
		{
			btn_gift_hl.gameObject.SetActive(false);
		}
		else {
            btn_gift_hl.gameObject.SetActive(true);
            var bubble = btn_gift_hl.transform.Find("bubble") as RectTransform;
            bubble.localScale = Vector3.zero;
			// Kept in tweens so that ClearTween kills it.
			tweens.Add(bubble.DOScale(1, duration_gift).SetEase(curve_gift).SetLoops(-1));
		}
		if (Shop.CheckHeroAllHav(104))
		{
			btn_gift_yx.gameObject.SetActive(false);
		}
		else {
            btn_gift_yx.gameObject.SetActive(true);
            var bubble = btn_gift_yx.transform.Find("bubble") as RectTransform;
            bubble.localScale = Vector3.zero;
			tweens.Add(bubble.DOScale(1, duration_gift).SetEase(curve_gift).SetLoops(-1));
		}
	}

    void RefreshData()
	{
		Debug.Log("RefreshData ");
		// Normal mode allows every city; hard mode stops after the last city that has hardData,
		// and if none has it, FindLastIndex returns -1 and count becomes 0.
		int count = DataScene.cityInfos.Length;

		if (isHard)
		{
			count = Array.FindLastIndex(DataScene.cityInfos, c => c.hardData != null) + 1;
		}
		Debug.Log("HardCount " + count);


		grid.SetMinMaxIndex(0, count);

		grid.RefreshChildData();
		RefreshModeStatus();
	}

	/// <summary>
	/// Hides items whose real index is out of range or, in hard mode, lacks hardData, so the grid
	/// can ask for indexes past the data.
	/// </summary>
	void OnInitlizeCityItems(GameObject item, int index, int realIndex)
	{
		CityInfo[] cities = DataScene.cityInfos;
		if (realIndex < 0 || realIndex >= cities.Length)
		{
			item.SetActive(false);
			return;
		}
		var city = cities[realIndex];
		if (isHard && city.hardData == null)
		{
			item.SetActive(false);
			return;
		}

		RectTransform city_city = item.transform.Find("city") as RectTransform;
		var pos = city_city.anchoredPosition;
		// Even indexes sit left at -100 and odd ones right at 100, making a zigzag; only item 0
		// sits higher, at -225.
		pos.x = realIndex % 2 == 0 ? -100 : 100;
		pos.y = realIndex == 0 ? -225 : -288;
		city_city.anchoredPosition = pos;

		var btn = item.transform.Find("city").GetComponentInChildren<Button>();
		btn.name = "city_" + city.id;
		btn.image.sprite = GameRes.GetCity("city_" + DataScene.cityInfos[realIndex].id);
		item.transform.Find("city/title").GetComponent<Image>().sprite = GameRes.GetCity("title_city_" + DataScene.cityInfos[realIndex].id);

		var hand = item.transform.Find("city/hand");
		if (hand != null)
		{
			hand.gameObject.SetActive(realIndex == 0);
		}

		Image bg = item.transform.Find("bg").GetComponent<Image>();
		// Items 0 and 1 use their own backgrounds, and every later item shares index 2.
		if (realIndex < 2)
		{
			bg.sprite = isHard ? bg_hard[realIndex] : bg_normal[realIndex];
		}
		else {
			bg.sprite = isHard ? bg_hard[2] : bg_normal[2];
		}
		item.SetActive(true);
	}

	void RefreshModeStatus()
	{
		btn_changeMode.transform.Find("mode_normal").gameObject.SetActive(isHard);
		btn_changeMode.transform.Find("mode_hard").gameObject.SetActive(!isHard);
	}

	/// <summary>
	/// Returns true after showing a message when a city is locked: the previous city's saved level
	/// plus one is below 10, the id is 4 or more, or the id is 3 and the company level is below 3.
	/// </summary>
	bool bLock(int id)
	{
		int tmp = Convert.ToInt32(isHard);
		if (id > 0)
		{
			var preLevID = DataHelper.LoadInt((id - 1) + "-" + tmp + "-TargetLevID", -1) + 1;
			if (preLevID < 10)
			{
				ViewMsg.Open("请通关上一个城市的全部普通关卡","提示",null);
				return true;
			}
		}

		if (id >= 4)
		{
			ViewMsg.Open("即将开放","提示", null);
			return true;
		}

		if (id == 3 && DataCompany.level < 3)
		{
			ViewMsg.Open("经济公司达到3级解锁", "提示", null);
			return true;
		}

		return false;
	}
	#endregion
	#region BTN CLICK

	void onClickCity()
	{
		var tf = EventSystem.current.currentSelectedGameObject.transform;
		int tmp = Convert.ToInt32(isHard);
		// Strips the 5-character "city_" prefix from the selected button's name, so "city_3"
		// yields 3.
		int cityId = int.Parse(tf.name.Substring(5));
		if (cityId > 0)
		{
			// The previous city's saved TargetLevID in the same mode must be at least 9, which
			// plus one gives 10.
			var preLevID = DataHelper.LoadInt((cityId - 1) + "-" + tmp + "-TargetLevID", -1) + 1;
			if (preLevID < 10)
			{
				ViewMsg.Open("请通关上一个城市的全部关卡","提示", null);
				return;
			}
		}

		// Cities 3 and 6 need company levels 3 and 9; city 9 always shows a not-open message.
		if (cityId == 3)
		{
			if (DataCompany.level < 3)
			{
				ViewMsg.Open("经济公司达到3级解锁", "提示", null);
				return;
			}
		}
		else if (cityId == 6)
		{
			if (DataCompany.level < 9)
			{
				ViewMsg.Open("经纪公司达到9级解锁","提示",null);
				return;
			}
		}
		else if (cityId == 9)
		{
			ViewMsg.Open("暂未开放", "提示", null);
			return;
		}
		// Both values are stored in DataScene before ViewStation opens with style 0.
		DataScene.SelectMode(isHard);
		DataScene.SelectCity(cityId);
        ViewStation v = (ViewStation)ViewManage.Show("ViewStation");
		v.SetStyle(0);
	}


	void onClickChangeMode()
	{
		// Switching from normal to hard uses the same unlock check as Open; switching back to
		// normal is always allowed.
		if (!isHard && !DataLevel.moduleIsLock(10, 0))
			return;
		// Pops this view first, so Open shows it again under the toggled mode.
		ViewManage.Pop();
		Open(!isHard);
	}

	void onClickGift_hl()
	{
		ViewGift.Open(ViewGift.GiftType.shuaiLeiLei);
	}

	void onClickGift_yx()
	{
		ViewGift.Open(ViewGift.GiftType.LittleSheep);
	}

	public static void onClickForever()
	{
		DataScene.GoToInfinity();
	}

	public static void onClickPVP()
	{
		DataScene.GoToPVP();
	}

	public virtual void ReadyFight()
	{
		ViewGift.Open(ViewGift.GiftType.Fightting, 0.5f);
	}


	public virtual void ReadyFightBlack()
	{
		Shop.Buy(405, null);
	}


	void StartGame()
	{
		Game.SetPVPController();
		var controller = Game.curController;
		ViewLoad v = (ViewLoad)ViewManage.Show("ViewLoad");
		v.GameLoad(() =>
		{
			controller.Init();
		},
		() => { controller.Start(); });
	}
	/// <summary>
	/// Waits the delay in scaled game time, then runs the action if it is set.
	/// </summary>
	IEnumerator InvokeDelay(System.Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (action != null)
			action();
	}

	#endregion
	#region ANIM 动画
	/// <summary>
	/// Kills and drops every tracked tween; Show calls this first so that repeated openings do not
	/// stack looping tweens.
	/// </summary>
	void ClearTween()
	{
		if (tweens != null)
		{
			for (int i = 0, max = tweens.Count; i < max; i++)
			{
				if (tweens[i] != null)
					tweens[i].Kill();
				tweens[i] = null;
			}
		}
		tweens.Clear();
	}

	void showAnim()
	{
		content.GetComponent<CanvasGroup>().DOFade(1, 0.3f);
		content.transform.localScale = Vector3.one;
		// Start positions are reset before the looping tweens are added, so the bobbing starts
		// from the same points on each Show; duration comes from View.
		model_pvp.anchoredPosition = new Vector3(130, 443, 0);
		model_forever.anchoredPosition = new Vector3(-129, 400, 0);
		(btn_changeMode.transform as RectTransform).anchoredPosition = new Vector2(-183, 942);
		tweens.Add(model_pvp.DOAnchorPosY(460f, duration).SetLoops(-1).SetEase(model_curve));
		tweens.Add(model_forever.DOAnchorPosY(420f, duration).SetLoops(-1).SetEase(model_curve));
		if (!ViewGuide.isGuideUpdate)
			tweens.Add((btn_changeMode.transform as RectTransform).DOAnchorPosY(970f, duration).SetLoops(-1).SetEase(model_curve));

		// Punches the ready bag 10 degrees after a 2 s delay and restarts forever; the sequence is
		// tracked so that ClearTween stops it.
		sequence_passBag = DOTween.Sequence();
		sequence_passBag.Append(recTransPssBag.DOPunchRotation(new Vector3(0, 0, 10), 0.5f, 10, 1).SetDelay(2f)).SetLoops(-1, LoopType.Restart);
		tweens.Add(sequence_passBag);

		btn_readyfight.transform.parent.gameObject.SetActive(!(DataHelper.LoadInt(0 + "-" + 0 + "-TargetLevID", -1) < 4 && !(DataCompany.level > 1)));
		btn_readyfightBlack.transform.parent.gameObject.SetActive(!(DataHelper.LoadInt(0 + "-" + 0 + "-TargetLevID", -1) < 4 && !(DataCompany.level > 1)));

		// This black-package "Level" check sets the final visibility of the two bags, showing one
		// and hiding the other.
		if (BlackPackageManage.isBlack("Level"))
		{
			btn_readyfight.transform.parent.gameObject.SetActive(false);
			btn_readyfightBlack.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			btn_readyfight.transform.parent.gameObject.SetActive(true);
			btn_readyfightBlack.transform.parent.gameObject.SetActive(false);
		}
	}

	void outAnim()
	{
		// After the 0.8 s fade it clears the tweens, closes the view, re-enables input and drops
		// the pass-bag sequence.
		tweens.Add(content.GetComponent<CanvasGroup>().DOFade(0, 0.8f).OnComplete(() => {
			ClearTween();
			Close();
			gr.enabled = true;
			sequence_passBag.Kill();
			sequence_passBag = null;
		}));
	}

	void JumpCityAnim(int index)
	{
		// Disables the raycaster to block input while the content scales up twentyfold over one
		// second.
		gr.enabled = false;
		ClearTween();
		Vector2 size = content.transform.localScale;
		tweens.Add(content.transform.DOScale(size * 20, 1f));
	}
	#endregion
}
