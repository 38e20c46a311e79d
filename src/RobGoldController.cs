/*
 * Runs a pass mode in which the hero chases a robber AI and collects gold. GameBuild loads the
 * level through PassGenerator, places the robber robberShowPoint units before the map end and sets
 * both goals. GameUpdate is driven by the hero's z: it checks the gold goal, reveals the robber
 * when the hero is close and calls Victory past the map end. Attack throws a spoon whose landing
 * calls RobberHurt, and GameQuit clears the robber, generator and dart.
 */
using UnityEngine;
using DG.Tweening;

public class RobGoldController : GameController
{
	private static RobGoldController instance;

	private AICharacter robber;
	private bool robberIsShow;
	/// <summary>
	/// With mapLength 2000 the robber is born at z = 1500.
	/// </summary>
	private int robberShowPoint = 500;

	private int maxHurt;

	private GameObject dart;

	private bool bGuide;

    public RobGoldController() : base()
    {
    }

    public static RobGoldController Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new RobGoldController();
			}
			return instance;
		}
	}

	public override void GameBuild()
	{
		
		curLevel = DataScene.CurrentLevel;
		levelID = curLevel.id;
        // Upper damage per hit; RobberHurt scales it by the throw's value.
        maxHurt = curLevel.atk;
        PassGenerator.Instance.Build(curLevel);
		LevelInfo info = PassGenerator.Instance.levelInfo;
		mapLength = info.mapLength;

		//机器人
		robber = CharacterPool.CreatGoldRobber();
		robber.SetMapInfo(info.runPath, mapLength);
		robber.Birth(mapLength - robberShowPoint);
		robber.SetHP(curLevel.bossHP);
		robberIsShow = false;

		goal_1_need = curLevel.goal[1];
        // Integer math truncates: totalGold 333 at 60 percent gives 19980 / 100 = 199.
        goal_2_need = PassGenerator.Instance.levelInfo.totalGold * curLevel.percentage / 100;

        CoroutineRunner.DelayRun(showGuide, 0.2f);

        GameObject end = ObjectPool.GetSpeObj("map_End");
        end.transform.position = new Vector3(0, 0.1f, mapLength);

        // The dart hangs on the hero's right hand bone; ShowDart and GameQuit toggle it.
        dart = HeroAgent.tran.Find("model/root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/dart").gameObject;
    }

    private void showGuide()
    {
        // The guide runs only on early levels of a new, non-hard save whose first guide is
        // unfinished; bGuide then makes GameUpdate forward guide checks.
        if (!DataLevelGuide.getGuideFinsh(1) && DataScene.TargetLevID <= 5 && DataCompany.level <= 1 && !DataScene.CurrentLevel.isHard)
        {
            ViewGuide.startLevelGuide(1);
            bGuide = true;
        }
    }

    public override void ReadyGo()
	{
		GameCamera.Instance.SetGameLens();
		HeroAgent.ReadyGo();
        ShowGo();
        coin = 0;
        score = 0;
        reachGoal_1 = false;
		reachGoal_2 = false;
	}

	public override void EatScore()
	{
		//金币影响分数
		this.CoinAdd(1);

        if(HeroAgent.ID == Consts.HEROID_HUANGBO && HeroAgent.curHero.isSuper)
        {
            CoinAdd(1);
        }

        if (HeroAgent.ID == Consts.HEROID_LINZHILING)
        {
            if (HeroAgent.curHero.isSuper)
            {
                HeroAgent.curHero.AddHP(5);
                CoinAdd(1);
            }
        }
	}

	public override void GameQuit()
	{
		robber.Clear();
		PassGenerator.Instance.Stop();
        dart.SetActive(false);

        base.GameQuit();
	}

	public override void GameUpdate(float posZ)
	{
		if(this.isEnd)
		{
			return;
		}

		heroPosZ = (int)posZ;
		// Goal and robber checks run only when the integer z advances, at most once per unit of
		// progress; the guide checks below run every frame.
		if (heroPosZ > prePosZ)
		{
			prePosZ = heroPosZ;
			ViewGame.UpdateGoal_2(coin + "/" + goal_2_need);
			//达成金币目标
            if (!reachGoal_2)
            {
                if (coin >= goal_2_need)
                {
                    reachGoal_2 = true;
                    ViewGame.ReachGoal_2();
                }
            }
            
			
			//机器人出现
			if (robberIsShow == false)
			{
                // Exact match on the truncated gap, so the subtitle appears on the step where the
                // robber is 70 units ahead.
                if ((int)(robber.transform.position.z - posZ) == 70)
                {
                    ViewWidget.ShowSubtitle("boss");
                }
				
                // Also true once the hero has passed the robber, so the robber is enabled even if
                // the 15-unit window was skipped.
                if (robber.transform.position.z - posZ < 15)
				{
					robber.SetEnable();
					robberIsShow = true;
				}
			}
			//达到终点

			if(posZ > mapLength)
			{
                Victory();
			}
            
			if (reachGoal_2)
			{
				return;
			}

			// This compares score, not coin, against the same gold target.
			if (score >= goal_2_need)
			{
				reachGoal_2 = true;
				ViewGame.ReachGoal_2();
			}
		}
        if(bGuide)
        {
            ViewGuide.CheckKeyPoint(posZ);
            ViewGuide.CheckHeroPass();
            ViewGuide.TouchInput();
        }
	}

	public void Attack(float value)
	{
		if (!robber.isDie)
		{
			GameObject spoon = ObjectPool.GetPropObj("prop_spoon");
			spoon.transform.position = HeroAgent.heroPos;
			// Jumps to 8 units past the robber, height 5, in 0.5 s; damage waits for the landing,
			// while the mesh spins five turns over the same time.
			spoon.transform.DOJump(robber.transform.position + new Vector3(0, 0, 8), 5, 1, 0.5f).OnComplete(delegate
			{
				RobberHurt(spoon, value);
			});

			spoon.transform.Find("mesh").DOLocalRotate(new Vector3(0, 0, 360 * 5), 0.5f, RotateMode.LocalAxisAdd);
			spoon.GetComponentInChildren<ParticleSystem>().Play();

			HeroAgent.PlayAni("attack", false);
		}
	}

    private void RobberHurt(GameObject spoon, float value)
    {
        Effect.Play("Boss_Hurt", new Vector3(0, 0, 0), robber.transform);
        spoon.SetActive(false);
        // Truncated: value 0.5 with atk 40 gives 20.
        int hurt = (int)(value * maxHurt);
        robber.Hurt(hurt);
    }


    public override void PropCollect()
	{
		score += curLevel.propScore;
		propCollectNum++;
		ViewGame.UpdateGoal_1(propCollectNum + "/" + goal_1_need);

		// No reachGoal_1 guard, so ReachGoal_1 is called again on every collect from here on.
		if (propCollectNum >= goal_1_need)
		{
			reachGoal_1 = true;
			ViewGame.ReachGoal_1();
		}
	}

    public override bool CharacterDie()
    {
        // Records that a death check happened and reports whether the robber has died.
        aICharacterIsDie = true;
        return robber.isDie;
    }

    public void ShowDart(bool value)
    {
        dart.SetActive(value);
    }
}
