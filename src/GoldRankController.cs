using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gold-bar race: the hero runs against five AI runners for the level's coins, shown as gold bars.
/// At each fifth of the map the last runner still in drops out, so two remain for the last fifth;
/// the hero is out of the level if it drops out, and wins at the map's end otherwise. Goal 1 and
/// goal 2 are leads over the other remaining runner of goal_1 and of Percentage bars.
/// </summary>
public class GoldRankController : GameController
{
	/// <summary>
	/// One runner of the race, as ViewGame.UpdateRank shows it: index is its place (0 first), id
	/// its head ("head_20" + id), score its gold bars.
	/// </summary>
	public class Ranker
	{
		public int index;
		public int id;
		public bool isOut;
		public string name;
		public float score;

		// Share of the level's gold bars an AI runner takes over the whole map.
		internal float rate;
	}

	private const int RANKER_NUM = 6;

	private static GoldRankController instance;

	private List<Ranker> rankers = new List<Ranker>();
	private Ranker me;
	private int totalGold;
	private int outCount;

	public GoldRankController() : base()
	{
	}

	public static GoldRankController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GoldRankController();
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
		totalGold = info.totalGold;

		goal_1_need = curLevel.goal[1];
		goal_2_need = curLevel.percentage;

		GameObject end = ObjectPool.GetSpeObj("map_End");
		end.transform.position = new Vector3(0, 0.1f, mapLength);

		// The hero's id is its hero id minus 200, and hero 208 uses 4; the AI runners take the
		// first other ids.
		int myID = HeroAgent.ID == Consts.HEROID_WANGPAILITTLESHEEP ? 4 : HeroAgent.ID - 200;
		rankers.Clear();
		me = new Ranker { id = myID, name = "我" };
		rankers.Add(me);
		for (int id = 0; rankers.Count < RANKER_NUM; id++)
		{
			if (id == myID)
			{
				continue;
			}
			rankers.Add(new Ranker
			{
				id = id,
				name = DataHero.GetHero(200 + id).name,
				rate = Random.Range(0.3f, 0.8f),
			});
		}
		outCount = 0;
		Sort();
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
		ViewGame.UpdateRank(rankers);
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

			float progress = Mathf.Clamp01(posZ / mapLength);
			for (int i = 0; i < rankers.Count; i++)
			{
				Ranker r = rankers[i];
				if (r != me && !r.isOut)
				{
					r.score = (int)(totalGold * r.rate * progress);
				}
			}
			me.score = coin;
			score = coin;
			Sort();

			// At 1/5, 2/5, 3/5 and 4/5 of the map the last runner still in drops out.
			if (outCount < RANKER_NUM - 2 && progress >= (outCount + 1) / 5f)
			{
				Ranker last = rankers[RANKER_NUM - 1 - outCount];
				last.isOut = true;
				outCount++;
				if (last == me)
				{
					ViewGame.UpdateRank(rankers);
					Fail();
					return;
				}
			}

			if (outCount == RANKER_NUM - 2)
			{
				// With two left, the lead is the hero's bars over the other's.
				Ranker other = rankers[1 - me.index];
				int lead = (int)(me.score - other.score);
				reachGoal_1 = lead > goal_1_need;
				reachGoal_2 = lead > goal_2_need;
			}
			ViewGame.UpdateRank(rankers);

			if (posZ > mapLength)
			{
				Victory();
			}
		}
	}

	public override void EatScore()
	{
		CoinAdd(1);

		if (HeroAgent.ID == Consts.HEROID_LINZHILING && HeroAgent.curHero.isSuper)
		{
			HeroAgent.curHero.AddHP(5);
		}
	}

	/// <summary>
	/// Places: the runners still in by bars, then those out, the latest out first.
	/// </summary>
	private void Sort()
	{
		List<Ranker> inRace = rankers.FindAll(r => !r.isOut);
		List<Ranker> outRace = rankers.FindAll(r => r.isOut);
		// On equal bars the hero goes first, and the AI runners keep their order.
		List<Ranker> sorted = new List<Ranker>();
		foreach (Ranker r in inRace)
		{
			int i = 0;
			while (i < sorted.Count && (sorted[i].score > r.score || (sorted[i].score == r.score && r != me)))
			{
				i++;
			}
			sorted.Insert(i, r);
		}
		sorted.AddRange(outRace);
		rankers.Clear();
		rankers.AddRange(sorted);
		for (int i = 0; i < rankers.Count; i++)
		{
			rankers[i].index = i;
		}
	}

	public override void GameQuit()
	{
		PassGenerator.Instance.Stop();

		base.GameQuit();
	}
}
