using System.Collections.Generic;
using com.melretra.jxtz.protobuf;
using UnityEngine;

/// <summary>
/// The life of one run, shared by the game-mode controllers that Game.curController holds: Init
/// builds the run from DataScene.CurrentLevel, Start lets the hero go, End and Victory finish it
/// with ViewRevive, ViewResult or ViewResultClassic and the finish report, and GameQuit clears it.
/// </summary>
public abstract class GameController
{
    /// <summary>
    /// Seconds between Start and ReadyGo, while the hero still stands at the station.
    /// </summary>
    private const float READY_TIME = 0.5f;

    protected Level curLevel;
    protected int levelID;
    protected int mapLength;

    protected float score;
    protected int coin;

    protected int heroPosZ;
    protected int prePosZ;

    protected int goal_1_need;
    protected int goal_2_need;
    protected bool reachGoal_1;
    protected bool reachGoal_2;
    protected int propCollectNum;

    protected bool aICharacterIsDie;

    public bool isEnd;

    /// <summary>
    /// Coins and score count this many times while the double-score power-up (106) runs.
    /// </summary>
    private int scoreRate = 1;
    /// <summary>
    /// While the re-blood power-up (108) runs, stars show as roses and each one heals.
    /// </summary>
    private bool isRunBlood;
    /// <summary>
    /// Percent added to the score, from the start boost 150.
    /// </summary>
    private float bonusPlus;
    private bool reviveOffered;
    private float startTime;
    // Props spent in this run, by id, for the finish report.
    private Dictionary<int, int> costProps = new Dictionary<int, int>();
    // Raised by Init and GameQuit, so a delayed ReadyGo of an older run does nothing.
    private int runID;

    protected GameController()
    {
    }

    #region 一局的生命周期
    /// <summary>
    /// Resets the run's state from the current level and builds the scene through GameBuild.
    /// </summary>
    public virtual void Init()
    {
        runID++;
        curLevel = DataScene.CurrentLevel;
        levelID = curLevel.id;
        isEnd = false;
        score = 0;
        coin = 0;
        heroPosZ = 0;
        prePosZ = 0;
        goal_1_need = curLevel.goal[1];
        goal_2_need = 0;
        reachGoal_1 = false;
        reachGoal_2 = false;
        propCollectNum = 0;
        aICharacterIsDie = false;
        scoreRate = 1;
        isRunBlood = false;
        bonusPlus = 0;
        reviveOffered = false;
        costProps.Clear();
        Game.LevelHardReset();

        GameBuild();
    }

    /// <summary>
    /// Puts the run in game and shows the HUD (the endless ReadyGo shows it itself, once its
    /// generator is built); the hero goes after READY_TIME through ReadyGo.
    /// </summary>
    public virtual void Start()
    {
        startTime = Time.time;
        Game.SetInGame(true);
        SoundManage.PlayGame();
        if (Game.gameType != Game.GameType.CLASSIC)
        {
            ViewManage.Show("ViewGame");
            GameAnalytics.StartLevel(levelID.ToString());
        }

        int id = runID;
        CoroutineRunner.DelayRun(() =>
        {
            if (id == runID && !isEnd)
            {
                ReadyGo();
            }
        }, READY_TIME);
    }

    public virtual void GameBuild()
    {
    }

    public virtual void ReadyGo()
    {
        GameCamera.Instance.SetGameLens();
        HeroAgent.ReadyGo();
        ShowGo();
    }

    public virtual void GameUpdate(float posZ)
    {
        heroPosZ = (int)posZ;
        if (heroPosZ > prePosZ)
        {
            prePosZ = heroPosZ;
        }
    }

    /// <summary>
    /// The hero has died. True accepts the death; the run then ends through End.
    /// </summary>
    public virtual bool GameOver()
    {
        End();
        return true;
    }

    public virtual void ChangeSection()
    {
    }

    public virtual void EatScore()
    {
        CoinAdd(1);
    }

    public virtual void PropCollect()
    {
        score += curLevel.propScore;
        propCollectNum++;
    }

    /// <summary>
    /// An AI character (robber or boss) has died. Returns whether it is dead.
    /// </summary>
    public virtual bool CharacterDie()
    {
        aICharacterIsDie = true;
        return aICharacterIsDie;
    }

    public virtual void GamePause()
    {
        Time.timeScale = 0;
        SoundManage.pause();
    }

    public virtual void CancelPause()
    {
        Time.timeScale = 1;
        SoundManage.resume();
    }

    /// <summary>
    /// The run ends in defeat: once per run, outside a guide and while the shop sells the revive
    /// (603), ViewRevive is offered first; closing it calls End again. Otherwise the result shows:
    /// ViewResultClassic for endless, ViewResult for a level.
    /// </summary>
    public virtual void End()
    {
        if (isEnd)
        {
            return;
        }
        if (!reviveOffered && !ViewGuide.isGuideUpdate && Shop.GetItem(603) != null)
        {
            reviveOffered = true;
            ViewRevive.Open(Revive);
            return;
        }
        if (Game.gameType == Game.GameType.CLASSIC)
        {
            ClassicOver();
        }
        else
        {
            Fail();
        }
    }

    /// <summary>
    /// A level is won: its stars are one for the finish and one for each goal reached; DataLevel
    /// keeps them and moves the target level on, and ViewResult shows them.
    /// </summary>
    protected void Victory()
    {
        if (isEnd)
        {
            return;
        }
        isEnd = true;
        Game.SetInGame(false);

        int star = 1 + (reachGoal_1 ? 1 : 0) + (reachGoal_2 ? 1 : 0);
        int oldStar = curLevel.star;
        DataScene.UpdateLevelStar(curLevel.index, star);
        DataScene.LevelForward(curLevel.index);
        GameAnalytics.FinishLevel(levelID.ToString());

        ViewResult view = (ViewResult)ViewManage.Show("ViewResult");
        view.ShowVictoryInfo(oldStar, star, (int)score);
        SendPassFinish(star, view);
    }

    /// <summary>
    /// A level is lost, with no stars.
    /// </summary>
    protected void Fail()
    {
        if (isEnd)
        {
            return;
        }
        isEnd = true;
        Game.SetInGame(false);
        GameAnalytics.FailLevel(levelID.ToString());

        ViewResult view = (ViewResult)ViewManage.Show("ViewResult");
        view.ShowFailInfo((int)score);
        SendPassFinish(0, view);
    }

    private void ClassicOver()
    {
        isEnd = true;
        Game.SetInGame(false);
        HeroAgent.Stop(false);

        int finalScore = (int)score;
        DataClassic.UpdateHistoryValue(finalScore, Game.hardLevel);

        ViewResultClassic view = (ViewResultClassic)ViewManage.Show("ViewResultClassic");
        SendInfinityFinish(finalScore, view);
    }

    /// <summary>
    /// The revive bought in ViewRevive: the hero stands up on its lane with full stamina, and the
    /// obstacles just ahead are cleared.
    /// </summary>
    private void Revive()
    {
        Vector3 pos = HeroAgent.tran.position;
        if (pos.x < -0.2f)
            pos.x = -Game.roadWidth;
        else if (pos.x > 0.2f)
            pos.x = Game.roadWidth;
        else
            pos.x = 0;
        pos.y = Game.defaultBirthPos.y;
        HeroAgent.HeroRelay(pos, HeroAgent.curHero.heroController.CurLane);
        HeroAgent.Revive();
        HeroAgent.SetInputEnable(true);
        ClearNearObs(40);
    }

    /// <summary>
    /// Leaves the run: power-ups end, the hero stops, the music goes back to the menu's. The
    /// subclasses stop their generators (which clears the scene) before calling this; the callers
    /// then pop back to ViewStation or ViewHome.
    /// </summary>
    public virtual void GameQuit()
    {
        runID++;
        isEnd = true;
        Game.SetInGame(false);
        GameAssist.Clear();
        HeroAgent.Stop(false);
        Game.LevelHardReset();
        SoundManage.PlayMain();
    }
    #endregion

    #region 结算上报
    /// <summary>
    /// PassFinishReq to the server; its reward goes to DataProp and ViewResult. Without a network
    /// the report is kept for ViewHome's batch.
    /// </summary>
    private void SendPassFinish(int star, ViewResult view)
    {
        PassFinishReq req = new PassFinishReq();
        req.passId = levelID;
        req.starCount = star;
        req.score = (int)score;
        req.coin = coin;
        req.completeTime = CompleteTime();
        req.costPropCounts.AddRange(CostPropCounts());

        if (!IsOnline())
        {
            DataLevel.saveLocalLeveInfo(req, null);
            view.ShowNoNetTip();
            return;
        }
        NetHelper.Request<PassFinishReq, PassFinishResp>(UriConsts.PASS_FINISH_REQ, req, (PassFinishResp resp) =>
        {
            ObtainReward(resp.propCounts);
            view.ShowReward(resp.propCounts);
        });
    }

    private void SendInfinityFinish(int finalScore, ViewResultClassic view)
    {
        InfinityPassFinishReq req = new InfinityPassFinishReq();
        req.score = finalScore;
        req.completeTime = CompleteTime();
        req.costPropCounts.AddRange(CostPropCounts());

        if (!IsOnline())
        {
            DataLevel.saveLocalLeveInfo(null, req);
            view.Open(finalScore);
            view.ShowNoNetTip();
            return;
        }
        NetHelper.Request<InfinityPassFinishReq, InfinityPassFinishResp>(UriConsts.INFINITY_PASS_FINISH_REQ, req, (InfinityPassFinishResp resp) =>
        {
            ObtainReward(resp.propCounts);
            view.Open(finalScore);
            view.ShowReward(resp.propCounts);
        });
    }

    private static void ObtainReward(List<PropCount> propCounts)
    {
        if (propCounts.Count > 0)
        {
            DataProp.Obtain(propCounts);
        }
        else
        {
            // Nothing won, but the server has taken the props spent: fetch the counts again.
            DataProp.GetPropInfo();
        }
    }

    /// <summary>
    /// Logged in (NetHelper drops requests before that) and the last request went through.
    /// </summary>
    private static bool IsOnline()
    {
        return NetHelper.head.Count >= 2 && NetHelper.HasNet;
    }

    /// <summary>
    /// Seconds the run lasted, from Start.
    /// </summary>
    private long CompleteTime()
    {
        return (long)(Time.time - startTime);
    }

    private List<PropCount> CostPropCounts()
    {
        List<PropCount> list = new List<PropCount>();
        foreach (KeyValuePair<int, int> kv in costProps)
        {
            PropCount pc = new PropCount();
            pc.propId = kv.Key;
            pc.count = kv.Value;
            list.Add(pc);
        }
        return list;
    }
    #endregion

    #region 得分与道具
    /// <summary>
    /// The "Go" shown as the hero starts running.
    /// </summary>
    protected void ShowGo()
    {
        Effect.Play("Go", new Vector3(0, 2f, 6f), HeroAgent.tran);
        SoundManage.PlaySlogan("slogan_" + HeroAgent.ID);
    }

    protected void CoinAdd(int n)
    {
        coin += n * scoreRate;
        if (isRunBlood)
        {
            HeroAgent.curHero.AddHP(5 * n);
        }
        ViewGame.UpdateScore_Gold(coin);
        ViewGame.UpdateScore((int)score);
    }

    /// <summary>
    /// Endless: each new metre adds the level's scoreRate, raised by the boosts.
    /// </summary>
    protected void ScoreAddInClassic(int posZ)
    {
        score += curLevel.scoreRate * scoreRate * (1f + bonusPlus / 100f);
        ViewGame.UpdateScore((int)score);
    }

    /// <summary>
    /// A prop from the bag was used in this run (the HUD buttons and the start boosts); it goes
    /// into the finish report.
    /// </summary>
    public void PowerUpUse(int id)
    {
        if (costProps.ContainsKey(id))
        {
            costProps[id]++;
        }
        else
        {
            costProps.Add(id, 1);
        }
        GameAnalytics.Use(id);
    }

    /// <summary>
    /// A power-up picked up on the road; GameAssist has already started it.
    /// </summary>
    public void PowerUpsTrigger()
    {
    }

    public void AddBonusPlus(float value)
    {
        bonusPlus += value;
    }

    /// <summary>
    /// Hides the obstacles from just behind the hero to dist ahead of it.
    /// </summary>
    public void ClearNearObs(int dist)
    {
        float z = HeroAgent.heroPos.z;
        Transform parent = Game.GameScene.Find("Scene");
        foreach (Transform child in parent)
        {
            if (!child.gameObject.activeSelf || !child.name.StartsWith("obs_"))
            {
                continue;
            }
            float offset = child.position.z - z;
            if (offset > -2f && offset < dist)
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    public bool IsRose()
    {
        return isRunBlood;
    }

    public bool IsDoubleStar()
    {
        return scoreRate > 1;
    }

    public void SetRunBlood(bool value)
    {
        isRunBlood = value;
    }

    public void SetScoreRate(int rate)
    {
        scoreRate = rate;
    }
    #endregion
}
