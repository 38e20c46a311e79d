using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Time chase mode. The robber is caught once at rob_point, then steals time while the player taps.
/// Each tap adds 0.3 to hasRobed, which decides goal 1.
/// </summary>
public class RobTimeController: GameController
{
	private static RobTimeController instance;

	private TimeRobber robber;//time robber
	private GameObject hammer;

	private float hasRobed;//总共偷了多长时间
	private float robTime = 5;//偷多长时间

	private bool inRobberTime;//玩家是否被偷中

	private float resetTime = 0.4f;//玩家重置的剩余时间
	private string hitAni = "hitRight";
	private Coroutine resetRunner;

	private int check_point;//检查点
	private float rob_point;//偷分点
	private float distance;//时间机器人与玩家的距离
	private float ai_speed;
	private bool isCatch;

    private bool bGuide;

	private int hitCount;
	private Tweener tweenerDist;
	private float near_gap;//追赶区域
	private float far_gap;//离开区域
	private Transform model;

	private int lastAnimType;
	public RobTimeController() : base()
    {
    }

    public static RobTimeController Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new RobTimeController();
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

		inRobberTime = false;

		//机器人
		robber = (TimeRobber)CharacterPool.CreatTimeRobber();
		robber.SetMapInfo(info.runPath, mapLength);
		robber.Birth(30);
        // The robber starts at z 30 and begins moving after 0.5 s.
        CoroutineRunner.DelayRun(delegate () { robber.SetRunning(true); }, 0.5f);
        robber.SetSpeed(70);

		check_point = mapLength / 10 + 20;
		// A catch can only start between 10% and 80% of the map.
		near_gap = mapLength * 0.1f;
		far_gap = mapLength * 0.8f;
		isCatch = false;
		rob_point = 0f;
		float TIME = mapLength * 0.6f / DataScene.CurrentLevel.speed;
		float speed = DataScene.CurrentLevel.speed;
		// This equals speed - speed² / (0.6 * mapLength). For example, mapLength 1000 and speed 20
		// give TIME 30 and ai_speed of about 19.33.
		ai_speed = speed - 1.0f / (TIME / speed);

		hammer = HeroAgent.tran.Find("model/root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/hammer").gameObject;

		GameObject end = ObjectPool.GetSpeObj("map_End");
		end.transform.position = new Vector3(0, 0.1f, mapLength);

        CoroutineRunner.DelayRun(showGuide, 0.2f);
    }


    private void showGuide()
    {
        if (!DataLevelGuide.getGuideFinsh(3) && DataScene.TargetLevID <= 8 && DataCompany.level <= 1 && !DataScene.CurrentLevel.isHard)
        {
        }
    }

    public override void ReadyGo()
	{
		GameCamera.Instance.SetGameLens();
		HeroAgent.ReadyGo();
        ShowGo();
        score = 0;
		coin = 0;
		hasRobed = 0;
		reachGoal_1 = reachGoal_2 = false;
	}

	public override void GameQuit()
	{
		robber.Clear();
		hammer.SetActive(false);
		HeroAgent.SetInputEnable(true);

		PassGenerator.Instance.Stop();
		// This clears isPause on the shared generator. Start does not reset it, so otherwise the
		// next level would begin paused.
		PassGenerator.Instance.Continue();

        base.GameQuit();
	}

	public override void GameUpdate(float posZ)
	{
		if(isEnd)
		{
			return;
		}
		

		if(!isCatch)
		{
			if (posZ > near_gap && posZ < far_gap)
			{
				// rob_point advances at ai_speed per second while the hero is inside the zone and
				// not yet caught.
				rob_point += ai_speed * Time.deltaTime;
			}
		}

		if (posZ < near_gap)
		{
			// The gap shrinks linearly from 70 at the start to 20 at near_gap. With mapLength
			// 1000, posZ 50 gives 45.
			distance = (-500f / mapLength) * posZ + 70;
			robber.SetSpeed(distance);
		}
		else if (posZ <= near_gap + 3 && rob_point < near_gap)
		{
			// When entering the zone, rob_point starts 20 ahead, which matches the gap at
			// near_gap.
			rob_point = near_gap + 20;
		}
		else
		{
			if (!isCatch)
			{
				if (posZ < far_gap)
				{
					// The catch triggers when the hero is within 5 m of rob_point.
					if (posZ + 5 >= rob_point)
					{
						distance = 5;
						if (!isCatch)
						{
							isCatch = true;
							if (tweenerDist != null && tweenerDist.IsPlaying())
							{
								tweenerDist.Kill();
							}

							// The robbery spot moves 110 m ahead. Generation pauses, so props and
							// obstacles coming into range meanwhile are skipped.
							rob_point += 110;
							PassGenerator.Instance.Pause();
							Debug.LogError("Catch...");

						}
						robber.SetSpeed(distance);
						// If the spot lies beyond far_gap, it is pushed past the map end so it is
						// never reached. The robber then pulls away to 100 over 18 s and
						// generation resumes.
						if (rob_point > far_gap)
						{
							//断线逃逸
							rob_point += mapLength;
							Debug.LogError("Run away...");
							tweenerDist = DOTween.To(() => distance, x => { distance = x; robber.SetSpeed(distance); }, 100, 18);
							PassGenerator.Instance.Continue();
						}

					}
					else
					{
						// Before the catch, the robber keeps the remaining gap to rob_point.
						robber.SetSpeed(rob_point - posZ);
					}
				}
			}
		}

		ViewGame.UpdateTimeCount(0f, hasRobed);

		int lastPosZ = prePosZ;
		heroPosZ = (int)posZ;
		if (heroPosZ > prePosZ)
		{
			prePosZ = heroPosZ;

			// Each check fires on the frame whose whole-metre position reaches or steps over its
			// value.
			if (isCatch && lastPosZ + 1 < (int)rob_point && prePosZ + 1 >= (int)rob_point)
			{
				robber.ModifyPos();
			}

			if (isCatch && lastPosZ < (int)rob_point && prePosZ >= (int)rob_point)
			{
				robber.SetRunning(false);
                robber.SetEnable();
                ViewGame.ShowEvoPowerUp(false);
				HeroAgent.Degenerate();
				// Input is disabled here. In this class, only GameQuit enables it again.
				HeroAgent.SetInputEnable(false);
				HeroAgent.GetCurController().ForceToMiddle(new TweenCallback(delegate{ ShowHammer(); }));
			}

			if (posZ > mapLength)
			{
                Victory();
			}

			// Recomputed each metre with integer division.
			int goal_2_need = PassGenerator.Instance.levelInfo.totalGold * curLevel.percentage / 100;
			ViewGame.UpdateGoal_2(coin + "/" + goal_2_need);
			if(!reachGoal_2)
			{
				if(coin >= goal_2_need)
				{
					ViewGame.ReachGoal_2();
					reachGoal_2 = true;
				}
			}

			if(!reachGoal_1)
			{
				if(hasRobed >= curLevel.goal[1])
				{
					ViewGame.ReachGoal_1();
					reachGoal_1 = true;
				}
			}
		}
		if (inRobberTime)
		{
			robTime -= Time.deltaTime;

			if (robTime < 0)
			{
				StopRobber();
			}
			else if (Input.GetMouseButtonDown(0))
			{
				RobTime();
			}

			// Generation resumes for the last 3 s of the robbery window.
			if(robTime < 3)
			{
				PassGenerator.Instance.Continue();
			}
		}

        if(bGuide)
        {
            ViewGuide.CheckKeyPoint(posZ);
            ViewGuide.CheckHeroPass();
            ViewGuide.TouchInput();
        }

        
    }

	public override void EatScore()
	{
		coin++;

        if (HeroAgent.ID == Consts.HEROID_LINZHILING)
        {
            if (HeroAgent.curHero.isSuper)
            {
                HeroAgent.curHero.AddHP(5);
            }
        }

    }

	private void ShowHammer()
	{
		HeroAgent.PlayAni("showHammer", false);
		hammer.SetActive(true);
	}

	public void StartRob()
	{
		ViewGame.ShowTimeCount(true);
		inRobberTime = true;
		// The window lasts 5 to 7 s.
		robTime = UnityEngine.Random.Range(5f, 7f);
		hasRobed = 0;
		robber.GetComponentInChildren<Animator>().SetBool("isInRob", true);
		model = HeroAgent.tran.Find("model");
		resetRunner = CoroutineRunner.StartCoroutineRunner(ResetRunner());
		ViewGame.EnableEvent(false);
	}

	private void StopRobber()
	{
		ViewGame.EnableEvent(true);
		ViewGame.ShowTimeCount(false);
        ViewGame.ShowEvoPowerUp(true);

        inRobberTime = false;
		robber.StopRobber();
		if(model != null)
		{
			model.localPosition = Vector3.zero;
			model.localRotation = Quaternion.identity;
		}
		HeroAgent.SetControllerEnable(true);
		robber.GetComponentInChildren<Animator>().SetBool("isInRob", false);
		hammer.SetActive(false);
		if (resetRunner != null)
		{
			CoroutineRunner.StopRunner(resetRunner);
		}
	}

	/// <summary>
	/// Puts the model pose back once resetTime runs out. Each tap sets resetTime to 0.2, so the hit
	/// pose holds until 0.2 s after the last tap.
	/// </summary>
	private IEnumerator ResetRunner()
	{
		while (true)
		{
			yield return new WaitForEndOfFrame();
			if (resetTime > 0)
			{
				resetTime -= Time.deltaTime;
				if (resetTime <= 0)
				{
					if (model != null)
					{
						model.localPosition = Vector3.zero;
						model.localRotation = Quaternion.identity;
					}
				}
			}
		}
	}

	public void RobTime()
	{
		float robValue = 0.3f;

		hasRobed += robValue;
		resetTime = 0.2f;

		hitCount++;
		// Every fourth tap picks a new hit pose. Range(1, 4) gives 1 to 3 and only the last pick
		// is excluded, so the loop always ends.
		if(hitCount > 3)
		{
			hitCount = 0;
			int animId;
			while ((animId = UnityEngine.Random.Range(1, 4)) == lastAnimType)
			{
			}
			lastAnimType = animId;
			switch (animId)
			{
				case 1:
					hitAni = "hitLeft";
					if (model != null)
					{
						model.localPosition = new Vector3(-0.68f, 0.45f, 0);
						model.localRotation = Quaternion.Euler(new Vector3(24f, 25, 0));
					}
					break;
				case 2:
					hitAni = "hitRight";
					if (model != null)
					{
						model.localPosition = new Vector3(0.68f, 0.45f, 0);
						model.localRotation = Quaternion.Euler(new Vector3(24f, -30, 0));
					}
					break;
				case 3:
					hitAni = "hitRight";
					if (model != null)
					{
						model.localPosition = new Vector3(0f, 0.45f, 0);
						model.localRotation = Quaternion.Euler(new Vector3(24f, 0, 0));
					}
					break;
			}

		}
		HeroAgent.PlayAni(hitAni, true);
	}

}
