/*
 * Loads level layouts from JSON text and turns them into LevelInfo objects. InitFragmentPool
 * parses every classic level asset once into a static pool keyed by a numeric fragment id. The
 * lookup methods pick fragments per city, where a city owns the 100 ids starting at city*100.
 * LoadLevel reads a level's text through GameRes and parses it the same way. ParseLevelInfo
 * expands coin pattern markers into single coins, and when asked for more stars than were placed,
 * GenStarLine lays the extra coins along straight runpath segments.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Globalization;
using UnityEngine;

public class LevelFileManager
{
	public static LevelFileManager Instance
	{
		// Created lazily on first access; the pool is static, so it is shared no matter which
		// instance reads it.
		get { if (instance == null)
			{
				instance = new LevelFileManager();
			}
			return instance;
		}
	}

	public void InitFragmentPool()
	{
		// Runs once; the flag is set before parsing begins.
		if (isFragmentPoolInited)
			return;

		isFragmentPoolInited = true;

		string levelPath = string.Empty;
		TextAsset[] txtFiles = GameRes.levels_classic.Values.ToArray();

		for (int i = 0; i < txtFiles.Length; i++)
		{
			string[] infos = txtFiles[i].name.Split('_');
			// The second '_'-separated part of the asset name must be a unique integer, since
			// int.Parse throws otherwise and Dictionary.Add throws on a repeated key.
			FragmentPool.Add(int.Parse(infos[1]), ParseLevelInfo(txtFiles[i].text));
		}
		Debug.Log("Total Fragments:" + FragmentPool.Count);
	}

	public int GetRandomFragmentID(int city_id, bool onlyHead = false)
	{
		int[] arr = GetFragmentIDs(city_id);

		if (arr.Length == 0)
		{
			return -1;
		}
		else
		{
			if (onlyHead)
			{
				// arr is sorted ascending, so if its smallest id is already above city*100+10, no
				// head fragment exists.
				if (arr[0] > city_id * 100 + 10)
				{
					return -1;
				}
				int temp = 0;
				do
				{
					// Tries until it gets an id no higher than city_id*100+10; e.g. city 3 accepts
					// 300..310. If no such id exists, -1 is returned before the loop.
					temp = arr[UnityEngine.Random.Range(0, arr.Length)];
				} while (temp > city_id * 100 + 10);
				return temp;
			}
			else
			{
				return arr[UnityEngine.Random.Range(0, arr.Length)];
			}
		}
	}

	public int[] GetFragmentIDs(int city_id)
	{
		List<int> list = new List<int>();
		foreach (int i in FragmentPool.Keys)
		{
			// Keeps ids in [city*100, city*100+99], e.g. city 3 matches 300 to 399; the sort lets
			// callers treat arr[0] as the smallest.
			if (i - 100 * city_id >= 0 && i - 100 * city_id < 100)
			{
				list.Add(i);
			}
		}
		list.Sort();
		return list.ToArray();
	}

    public LevelInfo GetFragmentById(int frag_id)
    {
        // Returns null rather than throwing for an unknown id.
        if (FragmentPool.ContainsKey(frag_id))
        {
            return FragmentPool[frag_id];
        }
        else
        {
            return null;
        }
    }

    public LevelInfo LoadLevel(Level level)
    {
        // Parses with star count 0, so single coins are kept and none are generated.
        return ParseLevelInfo(ReadLevelData(false, level));
    }

    private string ReadLevelData(bool isEndless, Level level)
    {
        int fileID = level.fileID;
        if (fileID == -1)
        {
            // A fileID of -1 borrows the file of a level one or two places earlier, since
            // Random.Range with int bounds excludes the upper one; e.g. index 10 picks level 8 or
            // 9.
            int lvIndex = level.index - UnityEngine.Random.Range(1, 3);
            fileID = DataScene.GetLevel(lvIndex).fileID;
        }
        string folderName = isEndless ? "LevelsClassic" : "Levels";

        Debug.Log("datapath:" + Application.dataPath + "folder:" + folderName + "  fileID:" + fileID);
        string levStr = GameRes.GetLevel("level_" + fileID);
        return levStr;
    }

    private LevelInfo ParseLevelInfo(string levStr, int starNum = 0)
    {
        Hashtable e = (Hashtable)MiniJSON.jsonDecode(levStr);

        // runpath and roadpath are optional. Each entry is "x&y&z", parsed with the invariant
        // culture, and a missing key leaves an empty array.
        ArrayList entries = (ArrayList)e["runpath"];
        Vector3[] rPath = new Vector3[0];
        if (entries != null)
        {
            rPath = new Vector3[entries.Count];
            for (int i = 0; i < entries.Count; i++)
            {
                string[] infos = entries[i].ToString().Split('&');
                rPath[i] = new Vector3(float.Parse(infos[0], CultureInfo.InvariantCulture), float.Parse(infos[1], CultureInfo.InvariantCulture), float.Parse(infos[2], CultureInfo.InvariantCulture));
            }
        }

        entries = (ArrayList)e["roadpath"];
        Vector3[] rdPath = new Vector3[0];
        if (entries != null)
        {
            rdPath = new Vector3[entries.Count];
            for (int i = 0; i < entries.Count; i++)
            {
                string[] infos = entries[i].ToString().Split('&');
                rdPath[i] = new Vector3(float.Parse(infos[0], CultureInfo.InvariantCulture), float.Parse(infos[1], CultureInfo.InvariantCulture), float.Parse(infos[2], CultureInfo.InvariantCulture));
            }
        }

        // Unlike the paths, obstacles must be present. Each entry is name&lane&z&y&angle, with z
        // before y in the text.
        entries = (ArrayList)e["obstacles"];
        List<LevProp> propList = new List<LevProp>();
        List<Obs> obsList = new List<Obs>();
        int total = 0;
        for (int i = 0; i < entries.Count; i++)
        {
            string[] infos = entries[i].ToString().Split('&');
            string itemName = infos[0];
            float itemLane = float.Parse(infos[1], CultureInfo.InvariantCulture);
            float itemY = float.Parse(infos[3], CultureInfo.InvariantCulture);
            float itemZ = float.Parse(infos[2], CultureInfo.InvariantCulture);
            int itemAngle = int.Parse(infos[4]);

            // Branches are tested in order with Contains, so a name matching several patterns
            // takes the first branch, and a name matching none is dropped.
            if (itemName.Contains("obs_"))
            {
                obsList.Add(new Obs(itemName, itemLane, itemZ, itemY, itemAngle));
            }
            else if (itemName.Contains("prop_1"))//横向
            {
                // Markers become prop_5 coins of type 0 on their lane, e.g. z=20 gives coins at
                // 18, 20 and 22; total counts every coin made.
                propList.Add(new LevProp("prop_5", itemLane, itemZ - 2, itemY, itemAngle, 0));
                propList.Add(new LevProp("prop_5", itemLane, itemZ, itemY, itemAngle, 0));
                propList.Add(new LevProp("prop_5", itemLane, itemZ + 2, itemY, itemAngle, 0));
                total += 3;
            }
            else if (itemName.Contains("prop_4"))//纵向斜向下
            {
                // Diagonal: the lane shifts by -0.5 for every 2 units of z, e.g. lane 1 at z 10
                // gives (1,10), (0.5,12) and (0,14); prop_6 mirrors this with +0.5.
                propList.Add(new LevProp("prop_5", itemLane, itemZ, itemY, itemAngle, 0));
                propList.Add(new LevProp("prop_5", itemLane - 0.5f, itemZ + 2, itemY, itemAngle, 0));
                propList.Add(new LevProp("prop_5", itemLane - 1, itemZ + 4, itemY, itemAngle, 0));
                total += 3;
            }
            else if (itemName.Contains("prop_3"))//竖向
            {
                propList.Add(new LevProp("prop_5", itemLane, itemZ - 1, itemY, itemAngle, 0));
                propList.Add(new LevProp("prop_5", itemLane, itemZ + 1, itemY, itemAngle, 0));
                total += 2;
            }
            else if (itemName.Contains("prop_6"))//纵向斜向上
            {
                propList.Add(new LevProp("prop_5", itemLane, itemZ, itemY, itemAngle, 0));
                propList.Add(new LevProp("prop_5", itemLane + 0.5f, itemZ + 2, itemY, itemAngle, 0));
                propList.Add(new LevProp("prop_5", itemLane + 1, itemZ + 4, itemY, itemAngle, 0));
                total += 3;
            }
            else if (itemName.Contains("prop_0"))//前倾
            {
                propList.Add(new LevProp("prop_5", itemLane, itemZ - 4, itemY, itemAngle, 0));
                propList.Add(new LevProp("prop_5", itemLane, itemZ - 2, itemY, itemAngle, 0));
                propList.Add(new LevProp("prop_5", itemLane, itemZ, itemY, itemAngle, 0));
                propList.Add(new LevProp("prop_5", itemLane, itemZ + 2, itemY, itemAngle, 0));
                propList.Add(new LevProp("prop_5", itemLane, itemZ + 4, itemY, itemAngle, 0));
                total += 5;
            }
            else if (itemName.Contains("prop_2"))//后仰
            {
                // An arc of five coins over 14 units of z, rising to y+2 in the middle and y+1.4
                // at the quarter points.
                propList.Add(new LevProp("prop_5", itemLane, itemZ - 7, itemY, itemAngle, 0));
                propList.Add(new LevProp("prop_5", itemLane, itemZ - 3.5f, itemY + 1.4f, itemAngle, 0));
                propList.Add(new LevProp("prop_5", itemLane, itemZ, itemY + 2, itemAngle, 0));
                propList.Add(new LevProp("prop_5", itemLane, itemZ + 3.5f, itemY + 1.4f, itemAngle, 0));
                propList.Add(new LevProp("prop_5", itemLane, itemZ + 7, itemY, itemAngle, 0));
                total += 5;
            }
            else if (itemName.Contains("prop_5") && starNum == 0)//单个金币
            {
                // Single coins are kept only when no star count is requested; otherwise the
                // generated line stands in for them.
                propList.Add(new LevProp(itemName, itemLane, itemZ, itemY, itemAngle, 0));
                total++;
            }
            else if (itemName.Contains("prop_collect"))//金币收集道具
            {
                // Type 2 and type 3 items do not add to total, so totalGold counts coins only.
                propList.Add(new LevProp(itemName, itemLane, itemZ, itemY, itemAngle, 2));
            }
            else if (itemName.Contains("powerUp"))
            {//金盔甲加四叶草道具
                propList.Add(new LevProp(itemName, itemLane, itemZ, itemY, itemAngle, 3));
            }
        }

        // Runs only when more coins are wanted than were placed, e.g. starNum 50 with 35 placed
        // asks GenStarLine for 15. total is then set to 50 even if fewer coins were generated.
        if (starNum - total > 0)
        {
            Vector3[] tempPos = GenStarLine(rPath, starNum - total);
            for (int i = 0; i < tempPos.Length; i++)
            {
                propList.Add(new LevProp("prop_5", tempPos[i].x, tempPos[i].z, tempPos[i].y, 0, 0));
            }
            total = starNum;
            // Re-sorts by posZ so that generated coins fall in order among the placed ones; the
            // comparer never returns 0, so items with equal z keep no fixed order.
            Sortter.Sort<LevProp>(propList,
                delegate (LevProp o1, LevProp o2)
                {
                return o1.posZ < o2.posZ ? -1 : 1;
            }, Sortter.Algorithm.unStable_quick);
        }
        // The stored length is the JSON length times 10, e.g. 40 becomes 400.
        return new LevelInfo(10 * int.Parse(e["length"].ToString()), rdPath, rPath, propList.ToArray(), obsList.ToArray(), total);
    }

    private static Vector3[] GenStarLine(Vector3[] runpath, int total)
    {
        // With fewer than three points there is no usable segment, since the loop starts at the
        // segment ending at index 2.
        if (runpath.Length < 3)
        {
            return new Vector3[0];
        }

        Vector3 p1, p2;
        List<Vector3> starList = new List<Vector3>();

        float interval = 3f;
        int currentCount = 0;
        int sortCnt = 20;
        do
        {
            starList.Clear();
            for (int i = 2; i < runpath.Length; i++)
            {
                p1 = runpath[i - 1];
                p2 = runpath[i];

                // Only straight segments along z that are at most 70 long get stars.
                if (p2.z - p1.z > 70)
                { continue; }

                if (p2.x != p1.x || p2.y != p1.y)
                { continue; }

                // The end is pulled back 2 units, then stars are placed every interval from p1;
                // e.g. z 0 to 32 with interval 3 gives floor(30/3) = 10 stars at 0, 3, ..., 27.
                p2 -= new Vector3(0, 0, 2);
                currentCount = (int)((p2.z - p1.z) / interval);
                for (int k = 0; k < currentCount; k++)
                {
                    starList.Add(new Vector3(p1.x, p1.y, p1.z + interval * k));
                }
            }

            // A pass is accepted once its count is within 10 of the request. Otherwise the spacing
            // shrinks by 0.1 when too few stars were made and grows by 0.1 when there were too
            // many.
            if (Mathf.Abs(starList.Count - total) < 10)
            {
                break;
            }

            sortCnt--;

            interval += starList.Count - total < 0 ? -0.1f : 0.1f;

            // After 20 passes, the last list is returned as it stands, whatever its count.
            if (sortCnt <= 0)
            {
                break;
            }
        }
		while (true);

		return starList.ToArray();
	}

    static Dictionary<int, LevelInfo> FragmentPool = new Dictionary<int, LevelInfo>();
	static bool isFragmentPoolInited = false;
	static LevelFileManager instance;
}
