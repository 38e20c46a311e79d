/*
 * Streams a level's environment segments, floor tiles, props and obstacles into the scene ahead of
 * the hero. Build loads the level data, and Start resets the cursors and launches the Generator
 * coroutine. Each frame, that coroutine compares the hero's tile with curIndex, and while too few
 * tiles lie ahead it runs the three spawners for one more tile. Props and obstacles are taken from
 * their arrays in order and stop at the first entry out of range, so entries are expected sorted
 * by posZ. Pause skips spawning while cursors still advance; Stop ends the coroutine and recycles
 * pooled objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PassGenerator
{
	private static PassGenerator instance;

	/// <summary>
	/// Number of floor tiles built so far; tile n sits at z = n * meshSize.
	/// </summary>
	private int curIndex; //判断是否当前地块是否需要刷新

	private float meshSize;
	private float halfSize;
	/// <summary>
	/// Lookahead in world units; with 10-unit tiles this keeps 12 tiles built ahead of the hero.
	/// </summary>
	private float checkDis;//检查距离
	private Obs[] obsList;
	private LevProp[] propList;
	private int sceneTypeID;
	public LevelInfo levelInfo;

	private bool isPause;

	//刷新索引
	private int prop_index;
	private int env_index;
	/// <summary>
	/// Tile indices holding obs_113 or obs_213 entries, where scene types 1 and 2 lay no floor.
	/// </summary>
	private List<int> skip_indexs;
	private int repeatTimes;
	private int obs_index;
	/// <summary>
	/// Obstacle names that may receive a row of prop_5 pickups on top when spawned.
	/// </summary>
	private List<string> big_bus_with_gold;
   public  PassGenerator()
	{
		meshSize = 10;
		halfSize = 5;
		checkDis = 120;
		skip_indexs = new List<int>();
		List<string> list = new List<string>();
		list.Add("obs_009");
		list.Add("obs_019");
		list.Add("obs_021");
		list.Add("obs_109");
		list.Add("obs_119");
		list.Add("obs_121");
		list.Add("obs_123");
		list.Add("obs_209");
		list.Add("obs_222");
		list.Add("obs_224");
		list.Add("obs_226");
		big_bus_with_gold = list;
	}

	public static PassGenerator Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new PassGenerator();
			}
			return instance;
		}
	}

	public void Build(Level level)
	{
		// Range 0 to 4, used to build prefab names; cityID 7 gives 2, so floors are "floor_2".
		sceneTypeID = level.cityID % 5;
		levelInfo = LevelFileManager.Instance.LoadLevel(level);

		obsList = levelInfo.obsList;
		propList = levelInfo.propList;
		this.Start();
	}

	private void Start()
	{
		curIndex = 0;
		obs_index = 0;
		env_index = 0;
		prop_index = 0;
		CoroutineRunner.StartGameRunner(this.Generator());
		// The coroutine's first step is yield return null, so this list is filled before
		// EnvGenerator first reads it.
		init_skip_indexs();
	}

	public void Pause()
	{
		isPause = true;
	}

	public void Continue()
	{
		isPause = false;
	}

	public void Stop()
	{
		CoroutineRunner.StopGameRunner();
		ObjectPool.RecoveryAll();
	}

	private IEnumerator Generator()
	{
		while (true)
		{
			yield return null;

			//当终点不足width米的时候，开始刷新地块
			int heroIndex = (int)((HeroAgent.heroPos.z + halfSize) / meshSize);
			// With curIndex 15 and heroIndex 4, 11 < 12, so one tile is built this frame; never
			// more than one per frame.
			if (curIndex - heroIndex < checkDis / meshSize)
			{
				EnvGenerator(HeroAgent.heroPos.z);
				PorpGenerator(HeroAgent.heroPos.z);
				ObsGenerator(HeroAgent.heroPos.z);

				curIndex++;
				
			}
		}
	}


	private void PorpGenerator(float z)
	{
		if (prop_index >= propList.Length)
		{
			return;
		}
		while (prop_index < propList.Length)
		{
			// Hero at z = 50 spawns every pending prop with posZ below 170.
			if (propList[prop_index].posZ - checkDis >= z)
			{
				break;
			}
			LevProp prop = propList[prop_index];
			// A prop in range while paused is still passed over by the index, so it is never
			// spawned later.
			if (!isPause)
			{
				GameObject obj = ObjectPool.GetPropObj(prop.name);

				obj.transform.position = new Vector3(prop.lane * Game.roadWidth, prop.posY, prop.posZ);
				obj.transform.localRotation = Quaternion.Euler(new Vector3(0, prop.angle, 0));

				// Contains matches any name holding this text; the prefab shows its gold child in
				// GoldRank mode and its star child otherwise.
				if (prop.name.Contains("prop_5"))
				{
					bool isGoldProp = DataScene.CurrentLevel.mode == Level.Mode.GoldRank;
					obj.transform.Find("root/star").gameObject.SetActive(!isGoldProp);
					obj.transform.Find("root/gold").gameObject.SetActive(isGoldProp);
				}
			}
			prop_index++;
		}
	}

	private void init_skip_indexs()
	{
		skip_indexs.Clear();
		for (int i = 0; i < obsList.Length; i++)
		{
			if (obsList[i].name.Contains("obs_113") || obsList[i].name.Contains("obs_213"))
			{
				// Truncates to a tile index: posZ 125 maps to tile 12.
				int index = (int)(obsList[i].posZ / meshSize);
				if (!skip_indexs.Contains(index))
				{
					skip_indexs.Add(index);
				}
			}
		}
	}

	private void EnvGenerator(float z)
	{

		GameObject obj = null;
		// Environment segments are 100 units long with a join piece 80 units in; z = 150 gives
		// 1.5, so segments keep coming, one per call, until env_index reaches 4.
		if (z/100 > env_index - 2)
		{
			int envTypeID;
			if (sceneTypeID == 0)
			{
				// Random.Range with ints excludes the maximum, so scene 0 picks among three
				// variants and the others among two.
				envTypeID = UnityEngine.Random.Range(0, 3); //环境类型
			}
			else
			{
				envTypeID = UnityEngine.Random.Range(0, 2); //环境类型
			}
			obj = ObjectPool.GetEnvObj("env_" + sceneTypeID + envTypeID);
			obj.transform.localPosition = new Vector3(0, 0, 100 * env_index);

			obj = ObjectPool.GetEnvObj("join_" + sceneTypeID + "0");
			obj.transform.localPosition = new Vector3(0, 0, 100 * env_index + 80);

			env_index++;
		}
		float zpos = curIndex * meshSize;
		if (sceneTypeID == 1 || sceneTypeID == 2)
		{
			if (!skip_indexs.Contains((int)(zpos / meshSize)))//跳过用于障碍物的瓦片,
			{
				obj = ObjectPool.GetObsObj("floor_" + sceneTypeID);
				obj.transform.localPosition = new Vector3(0, 0, zpos);
			}
		}
		else
		{
			obj = ObjectPool.GetObsObj("floor_" + sceneTypeID);
			obj.transform.localPosition = new Vector3(0, 0, zpos);
		}
	}

	/// <summary>
	/// Finds floor tiles at zpos under "Scene"; for an active one it hides road piece number index
	/// and enables its collider. If none is active, it fetches a pooled floor, places it at zpos
	/// and calls itself again; repeatTimes persists across calls and stops the retries after three
	/// misses.
	/// </summary>
	private void DeleteRoad(int zpos, int index)
	{

		Transform parent = Game.GameScene.Find("Scene");
		bool delectFlag = false;
		foreach (Transform child in parent)
		{
			if (child.name.Contains("floor_" + sceneTypeID))
			{
				if (child.localPosition.z == zpos)
				{
					if (!child.gameObject.activeSelf)
					{
						child.position = new Vector3(0, 0, -100);//还在回收站未被回收,借此进行回收
						// delectFlag stays false here, so a fresh floor is fetched below and the
						// search repeats.
						break;
					}
					else
					{
						delectFlag = true;
						repeatTimes = 0;
						child.Find("City_1_road_0" + index).GetComponent<MeshRenderer>().enabled = false;
						child.Find("City_1_road_0" + index).GetComponent<Collider>().enabled = true;
					}
				}
			}
		}
		if (!delectFlag)
		{
			GameObject obj = ObjectPool.GetObsObj("floor_" + sceneTypeID);
			obj.transform.position = new Vector3(0, 0, zpos);
			obj.transform.rotation = Quaternion.identity;
			repeatTimes++;
			if (repeatTimes > 2)//当回收站连续访问了两次都没找到对应的obs
			{
				repeatTimes = 0;
				Debug.LogError("Error!!! Can't delete road!");
				return;
			}
			DeleteRoad(zpos, index);
		}
	}

	private void ObsGenerator(float z)
	{
		if (obs_index >= obsList.Length)
		{
			return;
		}

		Obs obj;
		GameObject temp = null;
		while (obs_index < obsList.Length)
		{
			obj = obsList[obs_index];
			if (obj.posZ - checkDis >= z)
			{
				break;
			}

			// These entries spawn nothing; they alter the floor tile at posZ, taking the piece
			// number from the text after the first eight characters.
			if (obj.name.Contains("obs_113") || obj.name.Contains("obs_213"))
			{
				if (!isPause)
				{
					DeleteRoad((int)obj.posZ, int.Parse(obj.name.Substring(8)));
				}
			}
			else
			{
				if (!isPause)
				{
					if (obj.name.Contains("prop_"))
					{
						temp = ObjectPool.GetPropObj(obj.name);
					}
					else
					{
						temp = ObjectPool.GetObsObj(obj.name);
					}
					temp.transform.position = new Vector3(Game.roadWidth * obj.lane, obj.posY, obj.posZ);
					temp.transform.localRotation = Quaternion.Euler(new Vector3(0, obj.angle, 0));

					// Fires for half of these spawns, and not when the pooled object already
					// carries prop_5 children from an earlier use.
					if (big_bus_with_gold.Contains(obj.name) && UnityEngine.Random.Range(0f, 1f) > 0.5f && temp.transform.Find("prop_5") == null)
					{
						for (int i = 0; i < 5; i++)
						{
							Transform prop = ObjectPool.GetPropObj("prop_5").transform;
							// Five pickups 4.5 units above the obstacle, from posZ - 3 to posZ +
							// 4.2 in 1.8 steps, parented so they move and recycle with it.
							prop.position = new Vector3(Game.roadWidth * obj.lane, obj.posY + 4.5f, obj.posZ + i * 1.8f - 3);
							prop.localRotation = Quaternion.identity;
							prop.SetParent(temp.transform);

							bool isGoldProp = DataScene.CurrentLevel.mode == Level.Mode.GoldRank;
							prop.Find("root/star").gameObject.SetActive(!isGoldProp);
							prop.Find("root/gold").gameObject.SetActive(isGoldProp);
						}

					}
				}
			}
			obs_index++;
		}
		
	}
}
