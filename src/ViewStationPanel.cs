/*
 * Draws the station panel in two modes. Pass mode lays out ten shared level points, fills them
 * with stars and locks from the current normal or hard data set, and scrolls toward the furthest
 * unlocked level. Classic mode shows endless scores and may claim yesterday's reward on its own.
 * The state is mostly static (points, scroll, labels), set once by Init through Awake, so only one
 * panel can be live. ViewStation drives it through ShowPassStyle and ShowClassicStyle; MapRefresh
 * also runs again whenever refreshed pass data arrives.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DG.Tweening;
using com.melretra.jxtz.protobuf;


public class ViewStationPanel : View
{
	static Image flash;
	static ScrollRect scroll;
	static RectTransform viewPort;
	static RectTransform scrollContent;
	GameObject stylePass;
    static GameObject styleClassic;

	/// <summary>
	/// Ten level points, built once by InitAndCachePoints; MapRefresh expects no more levels than
	/// this.
	/// </summary>
	static List<Transform> points = new List<Transform>();

	static int targetIndex;
	static int curClickLevID = 0;

	static Level curLev;

	int focusID = -1;
	static List<Tweener> tweens = new List<Tweener>();
	static Text historyScore;

    public Sprite[] typeSprites;
    static Sprite[] TypeSprites;
    public static PassStarBoxInfo starBoxInfo = null;
    static Button btn_endless_reward;
    public static ViewStationPanel instance;
    Sequence sequence_box;

    /// <summary>
    /// 1 for the hard data set, 0 for normal. Both SwichMap and the hard-mode scroll limit read it.
    /// </summary>
    int mapType
    {
        get { return DataScene.isHard ? 1 : 0; }
    }
    
    /// <summary>
    /// Init runs here, so the static fields are ready as soon as the panel object is loaded.
    /// </summary>
    void Awake()
    {
		instance = this;
        TypeSprites = typeSprites;
		na = gameObject;
        Init();
    }

    public override void Init()
	{
		content = this.na.transform.Find("content") as RectTransform;
		stylePass = content.Find("stylePass").gameObject;
		styleClassic = content.Find("styleClassic").gameObject;

		scroll = stylePass.transform.Find("scroll").GetComponent<ScrollRect>();
		viewPort = stylePass.transform.Find("scroll/viewPort").GetComponent<RectTransform>();
		scrollContent = scroll.content;
		flash = stylePass.transform.Find("flash").GetComponent<Image>();
        historyScore = styleClassic.transform.Find("label").GetComponent<Text>();

        InitAndCachePoints();

        //无尽相关
        btn_endless_reward = styleClassic.transform.Find("btn_reward").GetComponent<Button>();
        btn_endless_reward.onClick.AddListener(()=> { GetInfinityReward(); });

        Button btn_dis = styleClassic.transform.Find("btn_dis").GetComponent<Button>();
        btn_dis.onClick.AddListener(() => { GetDis(); });
    }
    
    void GetDis()
    {
        // A preview of today's rewards only, with nothing granted. With scoreToday 30000, gold is
        // 30000/1.5 = 20000 and diamonds are 10 + 30000/10000 = 13 (integer division), capped at
        // 200; a zero score gives 0 diamonds instead of the base 10.
        Prop p = new Prop(Consts.PROP_GOLD, PropType.PROP, "金币", 0);

        p.num = (int)(DataClassic.scoreStatus.scoreToday / 1.5f);

        Prop p2 = new Prop(Consts.PROP_DIAMOND, PropType.PROP, "钻石", 0);
        if (DataClassic.scoreStatus.scoreToday == 0)
        {
            p2.num = 0;
        }
        else
            p2.num = Mathf.Min(10 + DataClassic.scoreStatus.scoreToday/10000, 200);

        Prop[] ps = { p, p2 };
        ViewTips.Open(ps);
    }

    static void InitAndCachePoints()
    {
		// One template point plus nine clones gives ten points, each named "point_i" so ClickLev
		// can read i back from the name.
		points.Clear();
		var go  = scrollContent.transform.GetChild(0).gameObject;
		points.Add(go.transform);
        //克隆9个点
		for (int i = 0; i < 9; i++)
        {
			var clone_go = GameObject.Instantiate(go, scrollContent.transform);
			points.Add(clone_go.transform);
        }
		int curX = -155;
		int curdownY = 0;
		RectTransform point;

		for (int i = 0; i < points.Count; i++)
		{
			point = points[i].GetComponent<RectTransform>();
			point.name = "point_" + i;

			point.GetComponent<Button>().onClick.AddListener(ClickLev);
			// Points fill columns two at a time: even indexes start a new column 155 to the right
			// at the top, odd ones sit 150 lower. For example 0→(85,-80), 1→(85,-230),
			// 2→(240,-80).
			if (i % 2 != 0) { curdownY += 150; } else { curX += 155; curdownY = 0; }
			point.anchoredPosition = new Vector2(85 + curX, -80 - curdownY);
		}
    }

	void SwichMap()
	{
		// Chooses the data set first, because both the pass request and MapRefresh read
		// DataScene.CurrentData.
		if (mapType == 0)
		{
			DataScene.SetNormalData();
		}
		else {
			DataScene.SetHardData();
		}
		// Reset so MapRefresh finds the furthest unlocked level again in the new data set.
		focusID = -1;
		// MapRefresh runs at once on the data already held; ViewStation.refesh redraws again when
		// the pass request answers.
		DataScene.CurrentData.GetAllUserPassReq(ViewStation.refesh);
		MapRefresh();
	}


    void getBoxReg()
    {
        DataStarBox.getBoxReg();
    }
	void getBoxResp()
    {

    }

    void clickBox()
    {
        ViewManage.Show("ViewStarBox");
    }

    public void MapRefresh()
	{
		scrollContent.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(0,155,0);

		for (int i = 0; i < points.Count; i++)
		{
			points[i].gameObject.SetActive(false);
		}

		// Hides all points, then shows one per level in list order, so levels past the tenth would
		// go out of range.
		List<Level> lev = DataScene.CurrentData.LeveList;

		for (int i = 0; i < lev.Count; i++)
		{
			var point = points[i];
			point.gameObject.SetActive(true);
			Level level = lev[i];
			point.Find("hand").gameObject.SetActive(false);
			point.GetComponent<Image>().sprite = TypeSprites[(int)level.mode];
            point.Find("txt_num").GetComponent<Text>().text = (level.index + 1) + "";

            if (level.mode == Level.Mode.Boss)
            {
                point.Find("txt_num").GetComponent<Text>().text = "";
            }

            // Clears all three star icons, then lights as many as the level's star count.
            for (int j = 0; j < 3; j++)
			{
				point.Find("stars/star_" + j + "/icon").gameObject.SetActive(false);
			}
			for (int j = 0; j < lev[i].star; j++)
			{
				point.Find("stars/star_" + j + "/icon").gameObject.SetActive(true);
			}
			point.Find("stars").gameObject.SetActive(true);
			// A level with no stars is locked unless it is the target level. focusID becomes the
			// highest unlocked index, which the delayed scroll uses.
			if (lev[i].star == 0 && DataScene.TargetLevID != i)
			{
				refreshLock(point, true);
			}
			else
			{
				refreshLock(point, false);
				if (focusID < i) { focusID = i; }
			}

			// The pulsing hand marks the target level while it has no stars, unless the guide is
			// updating. DOKill first stops any earlier pulse so repeated refreshes don't stack
			// them.
			if (lev[i].star == 0 && DataScene.TargetLevID == i && !ViewGuide.isGuideUpdate)
			{
				point.Find("hand").DOKill(true);
				point.Find("hand").localScale = new Vector3(100, 100, 100);
				point.Find("hand").DOScale(new Vector3(120f, 120f), .75f).SetUpdate(true).SetLoops(-1, LoopType.Yoyo);
				point.Find("hand").gameObject.SetActive(true);
			}
		}

		// Shows only the title whose index equals the current city id, for ten titles.
		for (int i = 0; i < 10; i++)
		{
            var name = stylePass.transform.Find("name_" + i);
            name.gameObject.SetActive(i == (int)DataScene.CurrentCity.id);
        }

		scrollContent.offsetMax = new Vector2(1050, 0);////解决地图不对称


        // The auto-scroll depends on forced guide 4. isRefreshing lets only one delayed scroll
        // wait at a time.
        if(!DataLevel.isForceGuide(4))
        {
            return;
        }
        if (isRefreshing) { return; }
        isRefreshing = true;
        CoroutineRunner.StartCoroutineRunner(delayArrange());
    }
	 bool isRefreshing = false;
	IEnumerator delayArrange()
	{
		yield return new WaitForSeconds(0.2f);
		isRefreshing = false;

		// Scrolls left one column for each column past the first visible one, e.g. focusID 6 →
		// -155*(3-1) = -310; focusID 0 or 1 gives a positive value, which is clamped to 0. In hard
		// mode anything at or past -465 is pulled back to -310.
		int offset = -155 * (focusID / 2 - 1);
		if (offset > 0)
		{
			offset = 0;
		}
		if (mapType == 1 && offset <= -465) { offset = -310; }
		scrollContent.anchoredPosition = new Vector2(offset, 0);
	}

	/// <summary>
	/// 刷新关卡节点
	/// </summary>
	public void refreshLock(Transform trans, bool bLock)
	{
		trans.Find("lock").gameObject.SetActive(bLock);
		var btn = trans.GetComponent<Button>();
		// Clearing first drops the ClickLev listener added at setup, so repeated refreshes keep
		// just one handler per point.
		btn.onClick.RemoveAllListeners();
		if (bLock)
		{
			btn.onClick.AddListener(showLockMsg);
		}
		else
		{
			btn.onClick.AddListener(ClickLev);
		}
	}

	public void showLockMsg()
	{
		ViewMsg.Open("关卡未解锁");
	}

	public override void Show()
	{
		Debug.Log("Show StationPanel");
	}

	public void ShowPassStyle()
	{
		// Paired with the removal in Hide.
		DataStarBox.RegisterStarBoxStatusNotify(getBoxResp);
		na.SetActive(true);
		stylePass.SetActive(true);
		styleClassic.SetActive(false);
		SwichMap();
	}
    
    //得到整个界面的信息
    static void GetEndlessModeData()
    {
        DataClassic.GetEndlessModeData(GetInfinityResp);
    }
    //无尽信息返回
    static void GetInfinityResp()
    {
        Debug.Log("Endless Back");
        // Caches the three endless scores and writes them into the labels that ShowClassicStyle
        // left as placeholders.
        bestScore = DataClassic.scoreStatus.score;
        todayScore = DataClassic.scoreStatus.scoreToday;
        yesterdayScore = DataClassic.scoreStatus.scoreYesterday;
        bool bIsGot = DataClassic.scoreStatus.isTakeYesterdayRewards;

        styleClassic.transform.Find("label1").GetComponent<Text>().text = bestScore + "";
        styleClassic.transform.Find("label2").GetComponent<Text>().text = todayScore + "";
        styleClassic.transform.Find("label3").GetComponent<Text>().text = yesterdayScore + "";

        // An unclaimed reward for a positive yesterday score is requested at once; otherwise the
        // reward button is hidden.
        if (bIsGot == false && yesterdayScore > 0)
        {
            GetInfinityReward();
        }
        else
        {
            btn_endless_reward.gameObject.SetActive(false);
        }
    }

    //请求昨天的奖励
    static void GetInfinityReward()
    {
        Debug.LogError("GetInfinityReward()");
        TakeYesterdayInfinityScoreRewardsReq req = new TakeYesterdayInfinityScoreRewardsReq();
        NetHelper.Request<TakeYesterdayInfinityScoreRewardsReq, TakeYesterdayInfinityScoreRewardsResp>(
            UriConsts.TAKE_YESTERDAY_INFINITY_SCORE_REWARDS,
            req,
            GetInfinityRewardResp);
    }

    static int bestScore;
    static int todayScore;
    static int yesterdayScore;
    //请求昨天的奖励返回
    static void GetInfinityRewardResp(TakeYesterdayInfinityScoreRewardsResp resp)
    {
        // An empty reward list ends here, so no award window opens.
        if (resp.propCounts.Count == 0)
        {
            return;
        }
        int goldNum = 0;
        int diamondNum = 0;
        // A later entry for gold or diamond replaces an earlier one rather than adding to it.
        for (int i = 0; i < resp.propCounts.Count; i++)
        { 
            if (resp.propCounts[i].propId == Consts.PROP_GOLD)
            {
                goldNum = resp.propCounts[i].count;
            }
            if (resp.propCounts[i].propId == Consts.PROP_DIAMOND)
            {
                diamondNum = resp.propCounts[i].count;
            }
        }
        // The props are granted and prop info is reloaded only from the award window's callback.
        ViewAwardInfinity.Open(yesterdayScore, goldNum, diamondNum, () => {
            DataProp.Obtain(resp.propCounts, "获得");
            DataProp.GetPropInfo();
        });
    } 

    public void ShowClassicStyle()
	{
		na.SetActive(true);
		stylePass.SetActive(false);
		styleClassic.SetActive(true);
        // Placeholders stay until GetInfinityResp fills in the scores.
        styleClassic.transform.Find("label1").GetComponent<Text>().text = "---";
        styleClassic.transform.Find("label2").GetComponent<Text>().text = "---";
        styleClassic.transform.Find("label3").GetComponent<Text>().text = "---";
        GetEndlessModeData();
    }

    public override void Hide()
	{
		DataStarBox.RemoveStarBoxStatusNotify(getBoxResp);
		na.SetActive(false);
		// Kills and empties this class's static tween list; the hand pulses started in MapRefresh
		// are not in it.
		for (int i = 0; i < tweens.Count; i++)
		{
			tweens[i].Kill();
		}
		tweens.Clear();
	}
	
    
    static List<UserPassInfo> passInfo = new List<UserPassInfo>();
    /*************************ClickLevel************************/
    static bool canForward = true;
	public static void SetCanForward()
	{
		canForward = true;
	}

	static void LevelInfoUpdate()
	{

	}
	
	static void SetFlash()
	{
		// Moves the shared flash image under the target point, as its first child so it draws
		// behind the point, and fades it in a loop.
		var point = GetPoint(targetIndex);
		flash.gameObject.SetActive(true);
		flash.transform.SetParent(point);
		flash.transform.SetSiblingIndex(0);
		flash.transform.localPosition = new Vector2(-4f, 0);
		flash.color = Color.white;
		flash.DOFade(0.1f, 1f).SetLoops(-1);
	}

	static void ClickLev()
	{
		// The selected point's name is "point_" plus its index; the 6-character prefix is skipped
		// to get the level index.
		int lev = int.Parse(EventSystem.current.currentSelectedGameObject.name.Substring(6));
		curClickLevID = lev;
		Level level = DataScene.SelectLevel(curClickLevID);
		Debug.Log("id:" + level.id + " file:" + level.fileID + " mode:" + level.mode);
		var vr = (ViewReady)ViewManage.Show("ViewReady");
		vr.SetStyle(0);
		// Challenge and Boss levels use the hard or pass controller depending on the level; Rob,
		// RobTime and GoldRank each get their own controller, and other modes get none.
		if (level.mode == Level.Mode.Challenge || level.mode == Level.Mode.Boss)
		{
			if (level.isHard)
				Game.SetHardController();
			else
				Game.SetPassController();
		}
		else if (level.mode == Level.Mode.Rob)
		{
			Game.SetRobController();
		}
		else if (level.mode == Level.Mode.RobTime)
		{
			Game.SetRobTimeController();
		}
        else if (level.mode == Level.Mode.GoldRank)
        {
            Game.SetGoldRankController();
        }
    }

	static Transform GetPoint(int id)
	{
		return points[id];
	}
}
