using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

// 英雄自动往前跑的所有逻辑
public class ClassicController : GameController
{
	private static ClassicController instance;
    public static ClassicController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ClassicController();
			}
			return instance;
		}
	}

    public bool bGuide;

	public override void GameBuild()
	{
		curLevel = DataScene.CurrentLevel;
		isEnd = false;

        // Difficulty and speed rise each time the truncated hero z reaches a multiple of this
        // (1050, 2100, …).
        mapLength = 1050;

        TeamRelay.SetDefaultTeam();

        bGuide = false;
        showGuide();
	}

    void showGuide()
    {
        // The guide starts when the saved target level key is absent (default -1), or when level
        // 0's guide and guide 1 are both unfinished while the guide target is 1.
        if (DataHelper.LoadInt(0 +"-"+0  +  "-TargetLevID", -1) == -1 || (DataLevelGuide.getGuideFinsh(0) == false && ViewGuide.targetLevID == 1 && DataGuide.GetGuideById(1).finish == false))
        {
            ViewGuide.startLevelGuide(0);
            bGuide = true;
        }

    }
    public override void ReadyGo()
	{
        TeamRelay.Reset();

		ClassicGenerator.Instance.Build();

        ViewManage.Show("ViewGame");

        TeamRelay.HeroRelay();

        //伴随着"Go"出现的那个字
        ShowGo();

        //得分归零
        score = 0;
        coin = 0;
        ViewGame.UpdateScore(0);
        ViewGame.UpdateScore_Gold(0);

        heroPosZ = -20;
    }

    /// <summary>
    /// Re-entry guard. While a relay handover is pending, further calls return false; the flag
    /// clears two seconds after the forced landing.
    /// </summary>
    bool flag = false;
	public override bool GameOver()
	{
        if (flag)
        {
            return false;
        }
        flag = true;

        // True while heroes remain in the team. Once the last has run, the game ends and true is
        // returned.
        bool hasNext = TeamRelay.index < TeamRelay.team.Count;

        if (!hasNext)
        {
            flag = false;
            End();

            return true;
        }

        HeroAgent.SetInputEnable(false);
        HeroAgent.ForceDown(() =>
        {
            HeroAgent.GetCurController().PlayAnimation("die3", false);
            CoroutineRunner.DelayRun(() =>
            {
                HeroAgent.SetInputEnable(true);
                TeamRelay.HeroRelay();
                flag = false;
                SoundManage.PlaySlogan("slogan_"+HeroAgent.ID);
            }, 2f);
        });
        

        return false;
	}

	public override void GameQuit()
	{
        ClassicGenerator.Instance.Stop();
        base.GameQuit();
	}
    
    public override void ChangeSection()
    {
    }
    public override void EatScore()
    {
        // Each pickup is worth (z + 1000) / 100 times the bonus factor. At z 0 with no bonus that
        // is 10; at z 1000 with a 50 bonus it is 20 × 1.5 = 30.
        score += ((heroPosZ + 1000) / 100f) * (GameAssist.ClassicScorePlus / 100f + 1f);
        CoinAdd(1);

        if (HeroAgent.ID == Consts.HEROID_LINZHILING && HeroAgent.curHero.isSuper)
        {
            HeroAgent.curHero.AddHP(5);
        }
    }

    public override void GameUpdate(float posZ)
    {
        if (isEnd)
        {
            return;
        }

        // z is truncated to an int, and score is added only when it passes the previous maximum.
        int lastPosZ = prePosZ;
        heroPosZ = (int)posZ;

        if (heroPosZ > prePosZ)
        {
            prePosZ = heroPosZ;
            ScoreAddInClassic(heroPosZ);

            // The check runs only on frames that set a new maximum, and fires on each multiple
            // that the frame reaches or steps over.
            if (heroPosZ / mapLength > lastPosZ / mapLength)
            {
                Game.LevelHardUP(); //地图难度增加
                HeroAgent.SpeedAdd(3f); //地图长度达到一定距离的时候才会加速
            }
        }

        // Each value is set on the frame whose truncated z reaches or steps over its point; these
        // values stay on the level object once set.
        if (lastPosZ < 3201 && heroPosZ >= 3201)
        {
            DataScene.CurrentLevel.obsHurt = 100;
        }
        else if (lastPosZ < 7201 && heroPosZ >= 7201)
        {
            DataScene.CurrentLevel.obsHurt = 200;
        }
        else if (lastPosZ < 16001 && heroPosZ >= 16001)
        {
            DataScene.CurrentLevel.obsHurt = 3000;
        }

        if (bGuide)
        {
            ViewGuide.CheckKeyPoint(posZ);
            ViewGuide.CheckHeroPass();
            ViewGuide.TouchInput();
        }        
    }


}
