/*
 * Defines the data that parsed levels carry: obstacles, props with a type, environment markers and
 * LevelInfo. It also holds a static loader that reads classic fragment obstacle lists from
 * Resources. LevelFragment.Init runs once and loads four folders in a fixed order, storing each
 * fragment's obstacles by id and each folder's id list by its folder position.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class Obs
{
	public string name;//下标0
	public float lane;//下标1
	public float posZ;//下表2
	public float posY;//下标3
	public int angle;
	#region
	public Obs(string name, float lane, float posZ, float posY,int angle) {
		this.name = name;this.lane = lane; this.posZ = posZ; this.posY = posY;this.angle = angle;
	}
	#endregion
}

public class Env
{
	public string name;
	public float z;
	public Env(string name,float z) {
		this.name = name;
		this.z = z;
	}
}

public class LevProp : Obs
{
	public int type;

	public LevProp(string name, float lane, float posZ, float posY,int angle,int type)
		: base(name,lane, posZ, posY,angle) { this.type = type; }
}
//复合类，一个lev由多个lfmnt组成
public class LevelInfo
{
	public int mapLength;
	public Vector3[] runPath;
	public Vector3[] roadPath;
	public LevProp[] propList;
	public Obs[] obsList;
	public int totalGold;//用来保存总共的金币数

	/// <summary>
	/// roadPath comes before runPath in the parameter list, the reverse of the field order, so
	/// callers must pass them in this order.
	/// </summary>
	public LevelInfo(int mapLength, Vector3[] roadPath, Vector3[] runPath, LevProp[] propList, Obs[] obsList,int totalgold = 0)
	{
		this.mapLength = mapLength;totalGold = totalgold;
		this.roadPath = roadPath;
		this.runPath = runPath;
		this.obsList = obsList;
		this.propList = propList;
	}
}

//资源类，提供片段
public class LevelFragment
{
	private static Dictionary<int, LevelInfo> LvInfoPool = new Dictionary<int, LevelInfo>();//情景池
	private static Dictionary<int, Obs[]> ObsPool = new Dictionary<int, Obs[]>();//片段池
	private static List<int[]> randomPool = new List<int[]>();
	private static bool isInit = false;

	public static void Init() {
		if (isInit)
			return;

		isInit = true;
		// The call order sets the group index used by GetFragmentGroupByType: head is 0, lev_a 1,
		// lev_b 2, lev_c 3.
		LoadLevelText("head");
		LoadLevelText("lev_a");
		LoadLevelText("lev_b");
		LoadLevelText("lev_c");
	}
	/// <summary>
	/// 根据id获取片段
	/// </summary>
	public static Obs[] GetFragment(int id) { return ObsPool[id]; }

	public static LevelInfo GetLevelInfo(int id) { return LvInfoPool[id]; }

	public static int[] GetFragmentGroupByType(int type) { return randomPool[type]; }

	private static void LoadLevelText(string typeStr) {
		TextAsset[] textCmt = Resources.LoadAll<TextAsset>("LevelsClassic/" + typeStr);
		int[] arr = new int[textCmt.Length];
		for (int i = 0; i < textCmt.Length; i++)
		{
			// The id is everything after the first six characters of the asset name, so it must be
			// an integer and unique across all four folders, since ObsPool.Add throws on a
			// repeated id.
			int id = int.Parse(textCmt[i].name.Substring(6));
			ObsPool.Add(id, ParseLevelText(textCmt[i].text));
			arr[i] = id;
		}
		randomPool.Add(arr);
	}

	private static Obs[] ParseLevelText(string levStr) {
		Hashtable e = (Hashtable)MiniJSON.jsonDecode(levStr);
		ArrayList obstacles = (ArrayList)e["obstacles"];
		Obs[] obsArr = new Obs[obstacles.Count];
		for (int i = 0; i < obstacles.Count; i++)
		{
			string[] infos = obstacles[i].ToString().Split('&');
			// Lane is parsed as float here, as in LevelFileManager, so fractional lanes are accepted.
			obsArr[i] = new Obs(infos[0], float.Parse(infos[1]), float.Parse(infos[2]), float.Parse(infos[3]),int.Parse(infos[4]));
		}
		return obsArr;
	}
}
