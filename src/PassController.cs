using UnityEngine;

/// <summary>
/// Pass mode (normal, hard and boss levels) on PassGenerator. Goal 1 is the level's collectables,
/// goal 2 its share of the coins. A level is won at the map's end, a boss level when the boss
/// (BalloonMan) dies; the run is lost when the hero dies.
/// </summary>
public class PassController : GameController
{
	private static PassController instance;

	/// <summary>
	/// The boss of a Boss level, null on the other levels.
	/// </summary>
	public BalloonMan boss;
	private bool bossIsShow;

	private bool bGuide;

	public PassController() : base()
	{
	}

	public static PassController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new PassController();
			}
			return instance;
		}
	}

	public override void GameBuild()
	{
		curLevel = DataScene.CurrentLevel;
		levelID = curLevel.id;
		PassGenerator.Instance.Build(curLevel);
		LevelInfo info = PassGenerator.Instance.levelInfo;
		mapLength = info.mapLength;

		goal_1_need = curLevel.goal[1];
		// Integer division, as the HUD shows it.
		goal_2_need = info.totalGold * curLevel.percentage / 100;

		bGuide = false;
		bossIsShow = false;
		boss = null;
		if (curLevel.mode == Level.Mode.Boss)
		{
			// The boss keeps 50 m ahead of the hero and shows once the hero crosses the start
			// line; the floor keeps coming until it dies.
			boss = (BalloonMan)CharacterPool.CreatBalloonMan();
			boss.SetMapInfo(info.runPath, mapLength);
			boss.Birth(0);
			boss.SetHP(curLevel.bossHP);
			boss.SetATK(curLevel.atk);
			boss.gameObject.SetActive(false);
		}
		else
		{
			GameObject end = ObjectPool.GetSpeObj("map_End");
			end.transform.position = new Vector3(0, 0.1f, mapLength);
		}

		CoroutineRunner.DelayRun(showGuide, 0.2f);
	}

	private void showGuide()
	{
		if (boss != null && !DataLevelGuide.getGuideFinsh(2) && DataScene.TargetLevID <= 10 && DataCompany.level <= 1 && !DataScene.CurrentLevel.isHard)
		{
			ViewGuide.startLevelGuide(2);
			bGuide = true;
		}
	}

	public override void ReadyGo()
	{
		GameCamera.Instance.SetGameLens();
		HeroAgent.ReadyGo();
		ShowGo();
		score = 0;
		coin = 0;
		propCollectNum = 0;
		reachGoal_1 = goal_1_need <= 0;
		reachGoal_2 = false;
		ViewGame.UpdateGoal_1(propCollectNum + "/" + goal_1_need);
		ViewGame.ReachGoal_1(reachGoal_1);
	}

	public override void GameUpdate(float posZ)
	{
		if (isEnd)
		{
			return;
		}

		heroPosZ = (int)posZ;
		if (heroPosZ > prePosZ)
		{
			prePosZ = heroPosZ;
			ViewGame.UpdateGoal_2(coin + "/" + goal_2_need);
			if (!reachGoal_2 && coin >= goal_2_need)
			{
				reachGoal_2 = true;
				ViewGame.ReachGoal_2();
			}

			if (boss != null)
			{
				if (!bossIsShow && posZ > 0)
				{
					bossIsShow = true;
					boss.SetEnable();
				}
			}
			else if (posZ > mapLength)
			{
				Victory();
				return;
			}
		}

		if (bGuide)
		{
			ViewGuide.CheckKeyPoint(posZ);
			ViewGuide.CheckHeroPass();
			ViewGuide.TouchInput();
		}
	}

	public override void EatScore()
	{
		score += curLevel.starScore;
		CoinAdd(1);

		// Hero 203 in super form earns double coins. Hero 206 in super form earns double coins and
		// heals 5.
		if (HeroAgent.ID == Consts.HEROID_HUANGBO && HeroAgent.curHero.isSuper)
		{
			CoinAdd(1);
		}
		if (HeroAgent.ID == Consts.HEROID_LINZHILING && HeroAgent.curHero.isSuper)
		{
			HeroAgent.curHero.AddHP(5);
			CoinAdd(1);
		}
	}

	public override void PropCollect()
	{
		score += curLevel.propScore;
		propCollectNum++;
		ViewGame.UpdateGoal_1(propCollectNum + "/" + goal_1_need);

		if (propCollectNum >= goal_1_need)
		{
			reachGoal_1 = true;
			ViewGame.ReachGoal_1();
		}
	}

	/// <summary>
	/// The boss has died: its score is added and the level is won.
	/// </summary>
	public override bool CharacterDie()
	{
		aICharacterIsDie = true;
		if (boss != null && !isEnd)
		{
			score += curLevel.bossScore;
			Victory();
		}
		return aICharacterIsDie;
	}

	public override void GameQuit()
	{
		if (boss != null)
		{
			boss.Clear();
		}
		PassGenerator.Instance.Stop();

		base.GameQuit();
	}
}
