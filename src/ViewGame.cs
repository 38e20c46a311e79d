/*
 * Drives the in-game HUD: it caches every widget once in Init, then lays out the top, goal, score
 * and power-up panels for the current game type when shown, and exposes static update methods that
 * gameplay code calls every frame or on events. Nearly all state lives in static fields, so the
 * static methods only work after Init has run on the one instance stored in Instance. Show starts
 * the power-up cooldown loop and the transform countdown, and Hide stops the loop and the
 * guide-hand tween. Cooldowns are counted down by coroutines and drawn as fill amounts on "mash"
 * images.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.EventSystems;

public class ViewGame : View
{
    /// <summary>
    /// Set in Init so static code can reach the inspector-assigned sprites and curve and the
    /// GraphicRaycaster on this object.
    /// </summary>
    private static ViewGame Instance;

    static GameObject dialogs;
    static Transform top;
    static RectTransform topHP;
    static Image topHpImage;
    static Text timeCount;
    static GameObject btn_rob;
    static Image maxHP;
    static Image curHP;
    static Text hpLabel;
    static Image headIcon;
    static Button btn_pause;
    static Transform goal;
    static GameObject mode_normal;
    static Text goalLabel_0;
    static Text goalLabel_1;
    static Image goalIcon_0;
    static Image goalIcon_1;
    static GameObject goalGet_0;
    static GameObject goalGet_1;
    static GameObject score;
    static Text scoreValue;
    static GameObject mode_rank;
    static GameObject mode_pvp;
    static Text pvpMeScoreLabel;
    static Text pvpPlayerScoreLabel;
    static Transform buttom;
    static Transform timebar;
    static Image timebar_pb;
    static Transform powerupParent;
    static GameObject powerupItem;
    static Transform left;
    static GameObject powerBar;
    static Image powerBarValue;
    static GameObject score_gold;
    static Text score_gold_val;
    static GameObject score_add;
    static Button onekeyfull_test;
    static ParticleSystem HpEffect;

    /// <summary>
    /// Looks up every widget by hierarchy path and caches it in a static field; a renamed or moved
    /// child makes its lookup return null and the later GetComponent or gameObject access fail.
    /// </summary>
    public override void Init()
    {
        Instance = this;

        top         = na.transform.Find("top");
		timeCount   = top.Find("clock/timeCount").GetComponent<Text>();
		btn_rob     = top.Find("btn_rob").gameObject;
        topHP       = top.Find("hp").GetComponent<RectTransform>();
		topHpImage  = top.Find("hp/value").GetComponent<Image>();

		Transform pt = na.transform.Find ("top_left");
        maxHP       = pt.Find("hp").GetComponent<Image>();
        curHP       = maxHP.transform.Find("value").GetComponent<Image>();
        hpLabel     = maxHP.transform.Find("label").GetComponent<Text>();
        HpEffect	= maxHP.transform.Find("effect").GetComponent<ParticleSystem>();
        headIcon    = pt.transform.Find("head/icon").GetComponent<Image>();

		Transform pt1   = na.transform.Find ("top_right");
        btn_pause   = pt1.Find("btn_pause").GetComponent<Button>();
        btn_pause.onClick.AddListener(ClickPause);

		goal = pt1.Find("goal");
		mode_normal 	= goal.Find("mode_normal").gameObject;
        goalLabel_0 	= mode_normal.transform.Find("goal_0/value").GetComponent<Text>();
        goalLabel_1 	= mode_normal.transform.Find("goal_1/value").GetComponent<Text>();
        goalIcon_0		= mode_normal.transform.Find("goal_0/icon").GetComponent<Image>();
        goalIcon_1		= mode_normal.transform.Find("goal_1/icon").GetComponent<Image>();
        goalGet_0		= mode_normal.transform.Find("goal_0/get").gameObject;
		goalGet_1		= mode_normal.transform.Find("goal_1/get").gameObject;
        score			= pt1.transform.Find ("score").gameObject;
        scoreValue		= score.transform.Find("value").GetComponent<Text>();
        score_gold		= pt1.Find("gold").gameObject;
        score_gold_val	= score_gold.transform.Find("value").GetComponent<Text>();

		score_add		= pt1.transform.Find("addity").gameObject;


		mode_rank = goal.Find("mode_rank").gameObject;
		// Fills the six rank bars from children named "rank/0" to "rank/5"; UpdateRank later
		// addresses them by each ranker's index.
		for (int i = 0; i < rankBars.Length; i++)
		{
			rankBars[i] = mode_rank.transform.Find("rank/" + i);
		}

		mode_pvp = goal.Find("mode_pvp").gameObject;
		pvpMeScoreLabel = mode_pvp.transform.Find("me/value").GetComponent<Text>();
		pvpPlayerScoreLabel = mode_pvp.transform.Find("player/value").GetComponent<Text>();

		dialogs = na.transform.Find ("dialogs").gameObject;

        Transform pt_r = na.transform.Find("right");
        powerBar        = pt_r.Find("power_bar").gameObject;
        powerBarValue   = pt_r.Find("power_bar/value").GetComponent<Image>();

		onekeyfull_test = pt_r.Find("onekeyfull").GetComponent<Button>();
		// The one-key button raises the hero's grade, readies it, fires the talent power-up and
		// hides itself, in that order.
		onekeyfull_test.onClick.AddListener (() => {
			DataHero.TempFullGrade (HeroAgent.ID);
			HeroAgent.ReadyGo ();
			GameAssist.UsePowerUp (Consts.POWERUP_ID_TALENT, true, 0);
			setOneKeyActive (false);
		});


		buttom          = na.transform.Find("buttom");
		powerupParent 	= buttom.Find("powerupParent");
		powerupItem 	= buttom.Find("powerupItem").gameObject;
		powerupItem.SetActive (false);

		timebar 	= buttom.Find("timebar");
		timebar_pb 	= timebar.Find("pb").GetComponent<Image>();
        
        left            = na.transform.Find("left");
        // Each child of the left panel is expected to carry a Button; they all share
        // ClickUsePowerUp, which tells them apart by the selected object's name.
        foreach (Transform t in left)
        {
            Button b = t.GetComponent<Button>();
            b.onClick.AddListener(ClickUsePowerUp);
        }
    }



    /// <summary>
    /// Turning the GraphicRaycaster off stops all clicks on this view without hiding it.
    /// </summary>
    public static void EnableEvent(bool flag)
    {
        var gr = Instance.transform.GetComponent<GraphicRaycaster>();
        gr.enabled = flag;
    }


	/// <summary>
	/// 隐藏目标面板
	/// </summary>
	public void HideGoalPanel(bool isShow)
	{
		// Despite the summary, true shows the goal panel and false hides it.
		na.transform.Find ("top_right/goal").gameObject.SetActive (isShow);
	}

	/// <summary>
	/// 显示/隐藏一键满级按钮
	/// </summary>
	public static void setOneKeyActive(bool b){
		// On show, the button pops from scale 5 down to 1, then a hand pointer slides in and bobs
		// forever; the bobbing tween is kept in tw_hand so Hide can kill it.
		onekeyfull_test.gameObject.SetActive(b);
		if (b){
			//先让按钮扩大
			onekeyfull_test.transform.localScale = new Vector3(5, 5, 5);
			onekeyfull_test.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack).OnComplete(()=>{
				//展示一次按钮后 执行一次指引动画
				RectTransform hand = onekeyfull_test.transform.Find("hand") as RectTransform;
				hand.gameObject.SetActive(true);
				hand.anchoredPosition = new Vector2(128, -197);
				hand.DOAnchorPos(new Vector2(12, 0), 0.5f).OnComplete(()=>{
					Vector2 oriPos = hand.anchoredPosition;
					oriPos.y = 0;
					// The slide may not end exactly at y 0, so y is snapped to 0 and the loop bobs
					// between 0 and 20 shaped by curve_hand.
					hand.anchoredPosition = oriPos;//这一步是由于上一步移动不完全贴合动画设置 → 所以纠正一次
					tw_hand = hand.DOAnchorPosY(oriPos.y + 20, 1f).SetEase(Instance.curve_hand).SetLoops(-1);
				});
			});

			//启动闪烁协同
			CoroutineRunner.StartCoroutineRunner (KeyFull_SoriteRush ());
		}
	}
	/// <summary>
	/// The looping hand tween; stays alive until Hide kills it.
	/// </summary>
	private static Tween tw_hand;
	public AnimationCurve curve_hand;
	private Tween tw_keyFull;

	//按钮闪烁协同
	public Sprite sprite_keyFull_down;
	public Sprite sprite_keyFull_up;
	/// <summary>
	/// Swaps the up and down sprites every 0.3 seconds, a full blink every 0.6 seconds, for as long
	/// as the button stays active in the hierarchy.
	/// </summary>
	static IEnumerator KeyFull_SoriteRush(){
		Image img = onekeyfull_test.GetComponent<Image> ();
		//当按钮被激活时
		while (onekeyfull_test.gameObject.activeInHierarchy) {
			//切上图
			img.sprite = Instance.sprite_keyFull_up;
			//等待0.3秒
			yield return new WaitForSeconds (0.3f);
			//切下图
			img.sprite = Instance.sprite_keyFull_down;
			//再等待0.3秒
			yield return new WaitForSeconds (0.3f);
			//当指引消失时
			if (!onekeyfull_test.gameObject.activeInHierarchy) {
				break;
			}
		}
	}

	/// <summary>
	/// 刷新头像
	/// </summary>
	public static void UpdateHeadImage(){
		// Head sprites are keyed by the hero ID, for example hero 201 loads "head_201".
		headIcon.sprite = GameRes.GetHead ("head_" + HeroAgent.ID);
	}

    /// <summary>
    /// Layout for every game type other than CLASSIC and PVP: hides all goal modes, shows only the
    /// normal one, clears both "reached" marks and hides the score widgets, then fills the two goal
    /// slots based on the level mode.
    /// </summary>
    static void StyleNormal()
    {
        btn_pause.enabled = true;
        foreach (Transform t in goal)
        {
            t.gameObject.SetActive(false);
        }
        mode_normal.SetActive(true);
        left.gameObject.SetActive(true);
        Level level = DataScene.CurrentLevel;
        Level.Mode mode = level.mode;
        goalGet_0.SetActive(false);
        goalGet_1.SetActive(false);
        score_gold.SetActive(false);
        score_add.SetActive(false);
        score.SetActive(false);
        // Integer gold target, for example 250 total gold at 40 percent gives 250 * 40 / 100 =
        // 100.
        int goldGoal = PassGenerator.Instance.levelInfo.totalGold * level.percentage / 100;
        if (mode == Level.Mode.Normal || mode == Level.Mode.Boss || mode == Level.Mode.Rob)
        {
            // Collectible icons are offset by 300 from the level's collect ID, so collect ID 2
            // loads icon 302.
            int collectIcon = level.collectId + 300;
            goalLabel_0.text = 0 + "/" + level.goal[1];
            goalLabel_1.text = 0 + "/" + goldGoal;
            goalIcon_0.sprite = GameRes.GetIcon(collectIcon);
            goalIcon_1.sprite = GameRes.GetIcon(500);
        }
        else if (mode == Level.Mode.RobTime)
        {
            goalLabel_0.text = "抢到" + level.goal[1] + "秒";
            goalLabel_1.text = 0 + "/" + goldGoal;
            goalIcon_0.sprite = GameRes.GetIcon(501);
            goalIcon_1.sprite = GameRes.GetIcon(500);
        }
        else if (mode == Level.Mode.GoldRank)
        {
            // In GoldRank mode the second slot uses percentage directly as its target, and
            // mode_rank is shown on top of mode_normal.
            goalLabel_0.text = 0 + "/" + level.goal[1];
            goalLabel_1.text = 0 + "/" + level.percentage;
            goalIcon_0.sprite = GameRes.GetIcon(502);
            goalIcon_1.sprite = GameRes.GetIcon(502);
            mode_rank.SetActive(true);
        }
    }

    static void StylePVP()
    {
    }

    /// <summary>
    /// Classic layout hides every goal mode and shows the score and the score bonus label instead.
    /// </summary>
    static void StyleCLASSIC()
    {
        btn_pause.enabled = true;
        foreach (Transform t in goal)
        {
            t.gameObject.SetActive(false);
        }
        left.gameObject.SetActive(true);
        score_add.SetActive(true);
        score.SetActive(true);
    }

    /// <summary>
    /// Six rank bars, one per possible ranker index.
    /// </summary>
    static Transform[] rankBars = new Transform[6];
	static List<GameObject> curPowerUpItemList = new List<GameObject> ();
	/// <summary>
	/// Order must match the order of the first five children under the left panel, since
	/// RefreshPowerUpNum pairs them by position.
	/// </summary>
	static int[] powerUps = { 100, 101, 103, 105,106 };
	/// <summary>
	/// Resets the whole HUD for a new round: base widgets hidden, layout chosen by game type,
	/// counters zeroed, prop counts refreshed, one-key button hidden and the transform CD reset.
	/// The cooldown loop is stopped before being restarted, so only one loop runs even if Show is
	/// called twice.
	/// </summary>
	public override void Show()
	{
		na.SetActive (true);
		// Prop counts are redrawn whenever the currency notification fires; Hide removes the same
		// handler.
		DataProp.RegisterCurrencyNotify (getBagInfoOver);

        topHpImage.transform.parent.gameObject.SetActive(false);

        //显示广告条
        AndroidInterface.Instance.adBannerAdd();

		powerBar.SetActive (false);
		btn_rob.SetActive (false);
		timebar.gameObject.SetActive (false);
		timeCount.transform.parent.gameObject.SetActive (false);
        //根据游戏模式，设置面板样式
        ShowEvoPowerUp(true);
        if (Game.gameType == Game.GameType.CLASSIC)
        {
            StyleCLASSIC();
        }
        else if(Game.gameType == Game.GameType.PVP)
        {
            StylePVP();
        }
        else
        {
            StyleNormal();
        }
        

        headIcon.sprite = GameRes.GetHead ("head_" + HeroAgent.ID);
		scoreValue.text     = "0";
		score_gold_val.text = "0";

        HpTransition = 0;
        isAdd = true;

        score_add.transform.Find("value").GetComponent<Text>().text = "+" + GameAssist.ClassicScorePlus + "%";
		RefreshPowerUpNum();
		setOneKeyActive (false);

		HideGoalPanel (true);

        ResetCD();
        if(coolRunner != null) { CoroutineRunner.StopRunner(coolRunner); }
        coolRunner = CoroutineRunner.StartCoroutineRunner(RefreshCoolLoop());
	}
    /// <summary>
    /// Restarts the transform cooldown in the ready state: curChangeSec is 0, so the started
    /// ChangeCdRefresher skips its loop and at once shows the name and ready effect.
    /// </summary>
    public static void ResetCD()
    {
        // The transform button is shown only while ViewGuide.CheckGuideOut(11, 0) returns false.
        left.Find("powerUp_106").gameObject.SetActive(!ViewGuide.CheckGuideOut(11, 0));
        //变形CD
        totalChangeCd = DataHero.GetHero(HeroAgent.HERO_IDS[HeroAgent.curID]).cd;
        curChangeSec = 0;
        left.Find("powerUp_106/finger").gameObject.SetActive(true);
        CoroutineRunner.StartCoroutineRunner(ChangeCdRefresher());
    }

    /// <summary>
    /// 刷新道具数量
    /// </summary>
    public static void RefreshPowerUpNum(){
		for (int i = 0; i < powerUps.Length; i++) {
			Transform temp = left.GetChild (i);
			// Child names carry the ID after an 8-character prefix, so "powerUp_101" parses to
			// 101.
			int _id = int.Parse(temp.name.Substring(8));
            // The skip test reads the array entry rather than the parsed name, so it only matches
            // the right button while child order equals powerUps order.
            if(powerUps[i] == 106) { continue; }
			int _temp = DataProp.GetProp (_id).num;
			temp.Find("value").GetComponent<Text>().text = _temp.ToString ();
		}
	}

	public static void ShowEvoPowerUp(bool value){
		// Toggles the left panel's fourth child by position, not by name.
		left.GetChild (3).gameObject.SetActive (value);
	}

	/// <summary>
	/// Mirror of Show: removes the banner and the currency handler, hides the view, stops the
	/// cooldown loop and kills the guide-hand tween.
	/// </summary>
	public override void Hide ()
	{
		//隐藏广告
		AndroidInterface.Instance.adBannerRemove();

		DataProp.RemoveCurrencyNotify (getBagInfoOver);
		na.SetActive (false);
        if(coolRunner != null) { CoroutineRunner.StopRunner(coolRunner); }
		if (tw_hand!=null) {
			tw_hand.Kill ();
			tw_hand = null;
		}
	}


	void getBagInfoOver(){
		RefreshPowerUpNum ();
	}
	// 暂停
	void ClickPause()
	{
		if(Game.curController.isEnd)
			return;

        if (DataHelper.LoadInt (0 + "-" + 0 + "-" + "TargetLevID", -1) != -1) {
            ViewManage.Show("ViewPause", ViewType.Undefined); 
        }
	}

	//对物理返回按键的反应
	public override void Back ()
	{
		// The hardware back button follows the same end-of-round guard and then opens the pause
		// view.
		if(Game.curController.isEnd)
			return;
		ClickPause ();
	}
	// 关闭弹窗
	static void CloseDialog()
	{
		dialogs.SetActive (false);
		SoundManage.SetPauseBGMMute (false);
	}

	/// <summary>
	/// 金币的个数
	/// </summary>
	public static void UpdateScore_Gold(int gold)
	{
		score_gold_val.text = gold.ToString ();
	}
	/// <summary>
	/// 得分的个数
	/// </summary>
	public static void UpdateScore(int value)
	{
		scoreValue.text = value.ToString ();
	}
	/// <summary>
	/// 收集的个数
	/// </summary>
	public static void UpdateGoal_1(string value)
	{
		goalLabel_0.text = value;
	}
	/// <summary>
	/// 第二个目标的进度
	/// </summary>
	public static void UpdateGoal_2(string value)
	{
		goalLabel_1.text = value;
	}
	public static void ReachGoal_1(bool value = true)
	{
		goalGet_0.SetActive(value);
	}
	public static void ReachGoal_2(bool value = true)
	{
		goalGet_1.SetActive(value);
	}

	public static void UpdatePVPScore(int meScore, int playerScore)
	{
		pvpMeScoreLabel.text = meScore.ToString();
		pvpPlayerScoreLabel.text = playerScore.ToString();
	}
	static Vector3 coinPos;
	public static Vector3 CoinPos(){
		return coinPos;
	}
    static bool showSubtitle = false;
    /// <summary>
    /// 更新左上角体力条UI
    /// </summary>
    public static void UpdatePHY(float curValue, int maxValue)
    {
        if (curValue < 0) { curValue = 0; }
		// Negative values are clamped to 0 first; the width is 15 plus 235 times the ratio, so 50
		// of 100 gives 15 + 117.5 = 132.5.
		float temp2 = curValue / maxValue;
		curHP.rectTransform.sizeDelta = new Vector2(15 + 235 * temp2, 42);
        hpLabel.text = (int)curValue + "/" + maxValue;
        if (temp2 > 0.9f) { 
            showSubtitle = false;
            HpEffect.Stop();
        }
        // While showSubtitle is set, further low readings do not replay the subtitle or the
        // effect.
        if (showSubtitle) { return; }
        if (temp2 < 0.2f)
        {
            showSubtitle = true;
            ViewWidget.ShowSubtitle("phy");
            HpEffect.Play();
        }
    }
    /// <summary>
    /// Counter shown by addPhy; Show resets it to 0.
    /// </summary>
    static float HpTransition;//补充血量过度文字
    static bool isAdd;  //补充/减少
    /// <summary>
    /// 血量过渡显示
    /// </summary>
    static void addPhy(float curValue, int maxValue)
    {
		float hpRatio = HpTransition / maxValue;
        curHP.rectTransform.sizeDelta = new Vector2(15 + 235 * hpRatio, 42);
        hpLabel.text = ((int)HpTransition) + "/" + maxValue;
        CoroutineRunner.DelayRun(() =>
        {
            addPhy(curValue,maxValue);
        }, 0.01f);
    }


	
	static Coroutine coolRunner;
    static float val100;
    static float val101;
    static float val103;
    static float val105;
    /// <summary>
    /// Per-frame countdown for the four stock power-ups: each value starts at its duration when the
    /// item is used and drains by Time.deltaTime. The mask fill is remaining over duration, so 2.5
    /// of 5 seconds left gives 0.5, and each button stays disabled until its value reaches 0.
    /// </summary>
    IEnumerator RefreshCoolLoop()
	{
        val100 = 0;
        val101 = 0;
        val103 = 0;
        val105 = 0;
        while (true) {
			yield return new WaitForEndOfFrame ();
			if (val100 > 0) {
				val100 -= Time.deltaTime;
				left.Find ("powerUp_100/mash").GetComponent<Image> ().fillAmount = val100 / v1;
			}
			if (val101 > 0) {
				val101 -= Time.deltaTime;
				left.Find ("powerUp_101/mash").GetComponent<Image> ().fillAmount = val101 / v2;
			}
			if(val103>0){
				val103 -= Time.deltaTime;
				left.Find ("powerUp_103/mash").GetComponent<Image> ().fillAmount = val103 / v3;
			}
			if(val105>0){
				val105 -= Time.deltaTime;
				left.Find ("powerUp_105/mash").GetComponent<Image> ().fillAmount = val105 / v4;
			}

		    left.Find ("powerUp_100").GetComponent<Button> ().enabled = val100 <= 0 ;
			left.Find ("powerUp_101").GetComponent<Button>().enabled = val101 <= 0;
			left.Find ("powerUp_103").GetComponent<Button>().enabled = val103 <= 0;
			left.Find ("powerUp_105").GetComponent<Button>().enabled = val105 <= 0;
        }
    }

    /// <summary>
    /// 道具使用按钮的回调
    /// </summary>
    static void ClickUsePowerUp()
    {
        if(Game.curController.isEnd)
            return;

		string name = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name;
        int curPowerUpID = int.Parse(name.Substring(8));
		Debug.LogError (ViewGuide.isGuideUpdate);
		// While guide 11 is unfinished on an early level with the guide updating, the item is used
		// directly, with no stock check and no cooldown.
		if (!DataGuide.GetGuideById (11).finish && ViewGuide.getLev () <= 1&&ViewGuide.isGuideUpdate) {
			GameAssist.UsePowerUp (curPowerUpID);
			return;
		}
        if (curPowerUpID == 106)
        {
			// The transform can be used only when its cooldown has run out; it also starts the 105
			// button's cooldown mask, so both share one use.
			if(curChangeSec <= 0)
			{
				Debug.Log("Use Free cd ");
				val105 = v4;
				GameAssist.UsePowerUp(Consts.POWERUP_ID_TALENT);

                curChangeSec = totalChangeCd;
                left.Find("powerUp_106/finger").gameObject.SetActive(false);
                CoroutineRunner.StartCoroutineRunner(ChangeCdRefresher());
            }
			
        }
        else
        {
            // Stock items are used only if at least one is owned; using one starts that button's
            // cooldown.
            int num = DataProp.GetProp(curPowerUpID).num;
            if (num > 0)
            {
                //使用
                GameAssist.UsePowerUp(curPowerUpID, false);
                switch (curPowerUpID)
                {
                    case Consts.POWERUP_ID_PHY:
                        val100 = v1;
                        break;
                    case Consts.POWERUP_ID_MAGNET:
                        val101 = v2;
                        break;
                    case Consts.POWERUP_ID_HELMET:
                        val103 = v3;
                        break;
                    case Consts.POWERUP_ID_TALENT:
                        val105 = v4;
                        break;
                    case 106:break;

                }
            }
            else
            {
                // With no stock the game is paused and a gift view is offered; Random.Range with
                // ints excludes 100, so values 1 to 50 out of 1 to 99 pick the Pass gift.
                Game.Pause();
                if (BlackPackageManage.BlackGiftShow("ProbabilityProp"))
                {
                    if (Random.Range(1, 100) <= 50)
                    {
                        ViewGift.Open(ViewGift.GiftType.Pass, 0f);
                    }
                    else
                    {
                        ViewGift.Open(ViewGift.GiftType.Fightting, 0f);
                    }
                }
                else
                {
                    ViewMsg.OpenYesNo("道具数量不足", "提示", "是", "否",
                        () =>
                        {
                            if (Random.Range(1, 100) <= 50)
                            {
                                ViewGift.Open(ViewGift.GiftType.Pass, 0f);
                            }
                            else
                            {
                                ViewGift.Open(ViewGift.GiftType.Fightting, 0f);
                            }
                        },
                        () =>
                        {
                            Game.Resume();
                        }
                    );
                }
            }
            // Counts are redrawn 0.2 seconds later so the UI picks up the new stock.
            CoroutineRunner.DelayRun(RefreshPowerUpNum, 0.2f);
        }
    }
    /// <summary>
    /// Full transform cooldown in seconds, read from the hero data in ResetCD.
    /// </summary>
    static int totalChangeCd;
    static float curChangeSec;
    /// <summary>
    /// 变身CD的计算
    /// </summary>
    static IEnumerator ChangeCdRefresher()
    {
        Image mash = left.Find("powerUp_106/mash").GetComponent<Image>();
        GameObject cdeffect = left.Find("powerUp_106/UI_moguliuguang").gameObject;
        Text txt_cd = left.Find("powerUp_106/txt_cd").GetComponent<Text>();
        Text txt_name = left.Find("powerUp_106/name").GetComponent<Text>();

        cdeffect.SetActive(false);
        txt_name.gameObject.SetActive(false);
        txt_cd.gameObject.SetActive(true);
        while (curChangeSec > 0)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            curChangeSec -= Time.deltaTime;
            // Clamped at 0 so the mask fill never goes negative.
            curChangeSec = curChangeSec < 0 ? 0 : curChangeSec;
            mash.fillAmount = curChangeSec / totalChangeCd;
            txt_cd.text = Mathf.CeilToInt(curChangeSec).ToString();
            if (curChangeSec <= 0)
            {
                break;
            }
        }
        mash.fillAmount = 0;
        txt_cd.gameObject.SetActive(false);
        txt_name.gameObject.SetActive(true);
        cdeffect.SetActive(true);
    }
    /// <summary>
    /// Cooldown durations in seconds for powerUp_100, 101, 103 and 105.
    /// </summary>
    static float v1 = 5, v2 = 5, v3 = 5, v4 = 5;
    /// <summary>
    /// 用于关卡开始的时候，添加道具列表图片
    /// </summary>
	public static void AddPowerUpIcon(int id){
		GameObject temp = UnityEngine.Object.Instantiate (powerupItem);
		temp.SetActive (true);
		temp.transform.SetParent (powerupParent);
		temp.transform.localScale = Vector3.one;
		temp.transform.localRotation = Quaternion.identity;
		temp.transform.localPosition = Vector3.zero;
		temp.transform.Find ("icon").GetComponent<Image> ().sprite = GameRes.GetIcon (id);
        string txt_name = string.Empty;
        if (id == 105)
        {
            txt_name = DataHero.GetHero(HeroAgent.HERO_IDS[HeroAgent.curID]).des;
        }else{
            txt_name = string.Empty;
        }
        temp.transform.Find("txt_name").GetComponent<Text>().text = txt_name;
		temp.name = string.Empty+id;
		curPowerUpItemList.Add (temp);
	}
    /// <summary>
    /// 用于获取对应的下表
    /// </summary>
	private static int getIndex(int id){
		int index = -1;
        for (int i = 0; i < curPowerUpItemList.Count; i++)
        {
            if (curPowerUpItemList[i].name == string.Empty + id)
            {
                return i;
            }
        }
        return index;
	}

    /// <summary>
    /// 清除道具的icon
    /// </summary>
	public static void RemovePowerUpIcon(int id){
		if (getIndex(id) >-1 && curPowerUpItemList.Count >= getIndex(id) && curPowerUpItemList [getIndex (id)] != null) {
			UnityEngine.Object.Destroy (curPowerUpItemList [getIndex (id)]);
			curPowerUpItemList.RemoveAt (getIndex (id));
		}
    }
    /// <summary>
    /// 刷新道具图标的冷却进度
    /// </summary>
	public static void UpdatePowerUpCool(int id, float value)
	{
		if (getIndex(id) >-1 && curPowerUpItemList.Count >= getIndex(id) && curPowerUpItemList [getIndex (id)] != null) {
			curPowerUpItemList [getIndex (id)].transform.Find ("cool").GetComponent<Image> ().fillAmount = value;
		}
	}
    /// <summary>
    /// 更新能量条
    /// </summary>
	public static void UpdatePowerBar(float value)
	{
		// The bar turns green once the value reaches 0.9, white below that.
		powerBarValue.fillAmount = value;
		powerBarValue.color = value < 0.9f ? Color.white : new Color(0f, 1f, 0f, 1f);
	}
	public static void ShowPowerBar(bool value)
	{
		powerBar.SetActive (value);
	}

	/// <summary>
	/// Shows or hides the rob button and the bottom bar together; showing starts an endless
	/// 0.1-second yoyo pulse to scale 1.2, and hiding kills the tweens on that transform.
	/// </summary>
	public static void ShowTimeCount(bool value)
	{
        //btn_rob会一直跳动 
		btn_rob.gameObject.SetActive (value);
        //底部的进度条 是用来展示抢到了多少秒的时间
        timebar.gameObject.SetActive (value);
        if (value){btn_rob.transform.DOScale (new Vector3 (1.2f, 1.2f, 1f), 0.1f).SetLoops (-1, LoopType.Yoyo);}
        else{btn_rob.transform.DOKill ();}

    }
    
    /// <summary>
    /// The whole part of value is shown before the colon and the first two decimals after it, so
    /// 12.345 shows "12:34".
    /// </summary>
    public static void UpdateTimeCount(float value,float hasrobed)
	{
        int min = (int)value;

        int mm = (int)((value - min) * 100);

        // The bar fills against 15 seconds, so 7.5 seconds robbed fills half.
        timebar_pb.fillAmount = hasrobed / 15f;
        timeCount.text = string.Format("{0:00}:{1:00}", min, mm);
    }
    /// <summary>
    /// Seconds left in the top HP bar's fade timer; UpdateTopHP resets it to 2.
    /// </summary>
    static float show_time = 2;


	/// <summary>
	/// Shows the floating HP bar at full fill and starts the fade coroutine only if none is
	/// running; hiding stops it.
	/// </summary>
	public static void ShowTopHP(bool value)
	{
		topHP.gameObject.SetActive (value);
		topHpImage.fillAmount = 1f;

		if (value && hp_hide_runner == null)
		{
			hp_hide_runner = CoroutineRunner.StartCoroutineRunner (HP_bar_hide ());
		}
		else if (!value && hp_hide_runner != null)
		{
			CoroutineRunner.StopRunner (hp_hide_runner);
			hp_hide_runner = null;
		}
	}
	static Coroutine hp_hide_runner;
	/// <summary>
	/// Runs down show_time each frame. The bar stays fully opaque while more than 1 second is left
	/// and then fades with it, while the backdrop's alpha is capped at 0.7. For example, 0.5
	/// seconds left gives alpha 0.5 for both. Once the timer is negative nothing is updated, so the
	/// last colors stay.
	/// </summary>
	static IEnumerator HP_bar_hide()
	{
		while (true)
		{
			yield return new WaitForEndOfFrame ();
			show_time -= Time.deltaTime;
			if (show_time >= 0)
			{
				float temp1 = show_time < 1 ? show_time : 1;
				topHpImage.color = new Color (1f, 1f, 1f, temp1);
				float temp2 = show_time < 0.7f ? show_time : 0.7f;
				topHpImage.transform.parent.GetComponent<Image> ().color = new Color (0f, 0f, 0f, temp2);
			}
		}
	}

	public static void UpdateHPPos(Vector3 pos)
	{
		// The x coordinate is scaled by 100 while y is used as given.
		topHP.anchoredPosition = new Vector2(pos.x * 100, pos.y);
	}

	/// <summary>
	/// Each HP update refills the timer, keeping the bar visible for another two seconds.
	/// </summary>
	public static void UpdateTopHP(float value)
	{
		topHpImage.fillAmount = value;
		show_time = 2;
	}


	/// <summary>
	/// Fills each rank bar from its ranker, picking the bar by ranker.index and loading head
	/// "head_20" plus the ranker ID. The player's bar is marked red and labelled "我", and turns
	/// green when between the first and the last remaining place. With two rankers left, the
	/// player's lead also drives both goal slots.
	/// </summary>
	public static void UpdateRank(List<GoldRankController.Ranker> rankers)
	{
		// notOut counts rankers not yet eliminated.
		int notOut = 0;
		for (int i = 0; i < rankers.Count; i++)
		{
			notOut += rankers [i].isOut ? 0 : 1;
		}
		for (int i = 0; i < rankers.Count; i++)
		{
			GoldRankController.Ranker ranker = rankers [i];
			rankBars [ranker.index].Find ("value").GetComponent<Text> ().text = ((int)ranker.score).ToString() ;
			rankBars [ranker.index].Find ("num").GetComponent<Text> ().text = ranker.name;
            rankBars [ranker.index].Find("out").gameObject.SetActive (ranker.isOut);
            rankBars[ranker.index].Find("icon").localScale = Vector3.one;
            rankBars [ranker.index].Find ("icon").GetComponent<Image> ().sprite = GameRes.GetHead ("head_20"+ranker.id);
			rankBars [ranker.index].GetComponent<Image> ().color = Color.white;

			// The player is the ranker whose ID equals the hero ID minus 200, or ranker 4 when the
			// hero is the one named by that constant.
			if (ranker.id == HeroAgent.ID - 200 || (ranker.id == 4 && HeroAgent.ID == Consts.HEROID_WANGPAILITTLESHEEP))
			{
				rankBars [ranker.index].GetComponent<Image> ().color = Color.red;
				rankBars [ranker.index].Find ("num").GetComponent<Text> ().text = "我";
				if ((ranker.index < notOut - 1 && ranker.index > 0) || (notOut == 2 && ranker.index == 0))
				{
					rankBars [ranker.index].GetComponent<Image> ().color = Color.green;
				}
				if (notOut == 2)
				{
					// Uses rankers[ranker.index] and rankers[1 - ranker.index], so this assumes
					// list position equals index; scores of 120 against 80 give a lead of 40,
					// while a negative lead shows as 0.
					int value = (int)(rankers [ranker.index].score - rankers [1 - ranker.index].score);
					value = value > 0 ? value : 0;
					ViewGame.UpdateGoal_1 (value + "/" + DataScene.CurrentLevel.goal [1]);
					ViewGame.UpdateGoal_2 (value + "/" + DataScene.CurrentLevel.percentage);
					// Goals count as reached only when the lead is strictly greater than the
					// target.
					ReachGoal_1(value > DataScene.CurrentLevel.goal [1]);
					ReachGoal_2(value > DataScene.CurrentLevel.percentage);
				}
			}
		}
	}
}
