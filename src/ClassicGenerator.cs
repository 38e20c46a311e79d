/*
 * Streams the classic track ahead of the hero from a coroutine. The track is split into segments
 * of 800 units plus a 50-unit join, and each segment is filled from one level fragment; in guide
 * mode the first is a guide level padded with 200-unit fragments. Generator loads the next
 * segment's props and obstacles once the hero passes a switch point, then advances a 10-unit
 * cursor that places scenery, props, obstacles and floor tiles up to 140 units ahead. The placers
 * share offset, city_id and per-segment indices that the fragment loaders reset, so a fragment
 * must load before its segment is placed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 游戏过程中的环境辅助
public class ClassicGenerator
{
	private static ClassicGenerator instance;
    public static ClassicGenerator Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ClassicGenerator();
			}
			return instance;
		}
	}

    /// <summary>
    /// The length of the small fragments used to pad the guide level.
    /// </summary>
    private const int fragment_length = 200;
    /// <summary>
    /// The number of 10-unit steps generated so far, compared against the hero's tile index.
    /// </summary>
    private int curIndex;
    /// <summary>
    /// meshSize is the floor tile length. halfSize rounds the hero's z to the nearest tile, and
    /// checkDis is how far ahead items are placed.
    /// </summary>
    private float meshSize = 10f;
    private float halfSize = 5f;
    private float checkDis = 140f;
    private int segment_num;
    /// <summary>
    /// The world z where the current segment begins. It is added to fragment-local positions, and
    /// the placers subtract it.
    /// </summary>
    private int offset;
    private int city_id;
    /// <summary>
    /// The highest city id GetNextFragment may pick. Reset sets it to 0, so Build and ReStart
    /// restore it to 4 afterwards.
    /// </summary>
    private int all_available_city_id;
    /// <summary>
    /// The current segment's items, already shifted to world z. They are consumed in order through
    /// obs_index and prop_index.
    /// </summary>
    private Obs[] obsList = new Obs[0];
    private LevProp[] propList = new LevProp[0];
    private float lastKeyPointPosZ;

    public LevelInfo levelInfo;

    public void Build()
    {
        LevelFileManager.Instance.InitFragmentPool();

        Reset();
        all_available_city_id = 4;
        CoroutineRunner.StartGameRunner(Generator());
    }

    /// <summary>
    /// Two join pieces used alternately, so the one behind the hero is reused for the next seam.
    /// </summary>
    GameObject[] join_special = new GameObject[2];
    int join_special_index = 0;

    /// <summary>
    /// Segment n begins at (n-1)*850. Generator loads the next one once the hero passes n*850 - 40.
    /// </summary>
    private int sceneLength = 800;
    private int joinLength = 50;
    private int switchPos = 10;
    public void Stop()
    {
        if (join_special[0] != null)
        {
            GameObject.Destroy(join_special[0]);
        }
        if (join_special[1] != null)
        {
            GameObject.Destroy(join_special[1]);
        }
        
        CoroutineRunner.StopGameRunner();
        ObjectPool.RecoveryAll();

        UnityEngine.Debug.LogError("Stop called...");
    }

    public void ReStart()
    {
        ObjectPool.RecoveryAll();
        Reset();
        all_available_city_id = 4;
    }

    void Reset()
    {
        curIndex = 0;
        indexCount = 0;

        lastKeyPointPosZ = 0.0f;
        segment_num = 0;
        prop_index = 0;
        obs_index = 0;
        env_index = 0;
        city_id = 0;
        canGenEnv = true;
        all_available_city_id = 0;
    }

    bool canGeneratorEnv = true;
    IEnumerator Generator()
    {
        // The pooled join_special object serves as a template: it is cloned twice on the first run
        // and then hidden. Both clones start parked at z -100.
        GameObject tmp = ObjectPool.GetSpeObj("join_special");
        if (join_special[0] == null)
        {
            join_special[0] = GameObject.Instantiate(tmp);
            join_special[1] = GameObject.Instantiate(tmp);
        }

        tmp.SetActive(false);
        join_special[0].transform.position = new Vector3(0, 0, -100);
        join_special[1].transform.position = new Vector3(0, 0, -100);

        while (true)
        {
            // Yields once per frame, so every check below runs once per frame.
            yield return 1;

            // For example, with segment_num 1 the next fragment loads once the hero's z exceeds
            // 1*850 - 50 + 10 = 810.
            if (segment_num == 0 || HeroAgent.heroPos.z > (segment_num * (sceneLength + joinLength) - joinLength + switchPos))
            {
                if (segment_num < 2 && ClassicController.Instance.bGuide)
                {
                    GenGuideFragment();
                }
                else
                {
                    GetNextFragment();
                }
                join_special_index = 1 - join_special_index;
                // The pieces alternate. Loading segment 1 puts one at 850 - 25 = 825, and loading
                // segment 2 puts the other at 1675.
                join_special[join_special_index].transform.position = new Vector3(0, 0, segment_num * (sceneLength + joinLength) - joinLength / 2);
                env_index = 0;
                floor_index = 0;
            }

            // For example, z 37 gives (37 + 5) / 10 = 4. At most one 10-unit step is generated per
            // frame, and only while fewer than 14 steps lie ahead of this tile.
            int heroIndex = (int)((HeroAgent.heroPos.z + halfSize) / meshSize);

            // 生成物体与主角间的偏移距离
            if (curIndex - heroIndex < checkDis / 10)
            {
                EnvGenerator(HeroAgent.heroPos.z);
                PorpGenerator(HeroAgent.heroPos.z);
                ObsGenerator(HeroAgent.heroPos.z);
                FloorGenerator(HeroAgent.heroPos.z);
                curIndex++;
            }
        }
    }

    List<int> skip_indexs = new List<int>();
    /// <summary>
    /// Collects the floor tile indices, relative to the current offset, that lie under obs_113 or
    /// obs_213 obstacles, so FloorGenerator leaves those tiles out. For example, posZ at offset +
    /// 125 gives index 12. It reads offset, so it must run after offset is set.
    /// </summary>
    private void init_skip_indexs()
    {
        skip_indexs.Clear();

        for (int i = 0; i < obsList.Length; i++)
        {
            if (obsList[i].name.Contains("obs_113") || obsList[i].name.Contains("obs_213"))
            {
                int index = (int)((obsList[i].posZ - offset) / meshSize);
                if (skip_indexs.Contains(index) == false)
                {
                    skip_indexs.Add(index);
                }
            }
        }
    }
    int env_index = 0;
    private void EnvGenerator(float z)
    {
        // Each segment holds 800/100 = 8 scenery blocks.
        if (env_index >= sceneLength / 100)
        {
            return;
        }
        GameObject tmp = null;


        // Block k is placed once the hero's z passes offset + 100*(k-1). For example, block 3
        // appears when z exceeds offset + 200.
        if ((z - offset) / 100f >(env_index - 1))
        {
            // The integer Random.Range excludes its maximum, so this gives 0 or 1; city 0 draws
            // from 0 to 2. For example, city 1 with index 1 gives "env_11", and city 0 with index
            // 2 gives "env_02".
            int index = Random.Range(0, 2);
            if (city_id == 0)
            {
                index = Random.Range(0, 3);
            }
            tmp = ObjectPool.GetEnvObj(string.Format("env_{0:D2}", (city_id * 10 + index)));
            tmp.transform.localPosition = new Vector3(0, 0, 100 * (env_index) + offset);

            tmp = ObjectPool.GetEnvObj(string.Format("join_{0:D2}", (city_id * 10)));
            // A join piece sits 80 units into each block.
            tmp.transform.localPosition = new Vector3(0, 0, 100 * (env_index) + 80 + offset);


            env_index++;

            // After the eighth block, two more joins at offset+800 and offset+820 fill the 50-unit
            // gap before the next segment.
            if (env_index >= sceneLength / 100)
            {
                tmp = ObjectPool.GetEnvObj(string.Format("join_{0:D2}", (city_id * 10)));
                tmp.transform.localPosition = new Vector3(0, 0, 100 * (env_index) + offset);
                tmp = ObjectPool.GetEnvObj(string.Format("join_{0:D2}", (city_id * 10)));
                tmp.transform.localPosition = new Vector3(0, 0, 100 * (env_index) + 20 + offset);
            }

 
        }
    }

    protected int pathIndex;
    protected Vector3 curPoint;
    protected Vector3 prePoint;
    bool goldIsOver;
    int goldFragmentNum;
    Vector3[] goldPath;
    /// <summary>
    /// Builds the first two segments in guide mode. Segment 1 is the selected guide level followed
    /// by 200-unit fragments up to 800 units. Segment 2 is an 800-unit fragment from city 1.
    /// </summary>
    private void GenGuideFragment()
    {
        segment_num++;
        city_id = 0;

        List<LevProp> propList = new List<LevProp>();
        List<Obs> obsList = new List<Obs>();
        List<int> lv_list = new List<int>();

        int upSeg = -1;
        int randomLevelID = 0;
        int preLength = 0;

        if (segment_num == 1)
        {
            // 第一关引导关卡
            LevelInfo li = LevelFileManager.Instance.LoadLevel(DataScene.SelectClassicLevel());
            for (int i = 0; i < li.propList.Length; i++)
            {
                LevProp v = li.propList[i];
                propList.Add(new LevProp(v.name, v.lane, v.posZ, v.posY, v.angle, v.type));
            }
            for (int i = 0; i < li.obsList.Length; i++)
            {
                Obs v = li.obsList[i];
                obsList.Add(new Obs(v.name, v.lane, v.posZ, v.posY, v.angle));
            }

            preLength = li.mapLength;
            // For example, preLength 400 gives (800 - 400) / 200 = 2 padding fragments. The offset
            // becomes 400 so the padding follows the guide level.
            int needSegs = (sceneLength - preLength) / fragment_length;
            UnityEngine.Debug.LogError("needSegs=" + needSegs + " preLength=" + preLength);
            offset = (segment_num - 1) * (sceneLength + joinLength) + preLength;

            for (int i = 0; i < needSegs; i++)
            {
                // Up to 1000 draws look for an unused city-0 fragment 200 units long. If none
                // qualifies, the last id drawn is kept anyway.
                for (int j = 0; j < 1000; j++)
                {
                    randomLevelID = LevelFileManager.Instance.GetRandomFragmentID(city_id);
                    if (lv_list.Contains(randomLevelID) == false && LevelFileManager.Instance.GetFragmentById(randomLevelID).mapLength == fragment_length)
                    {
                        break;
                    }
                }
                upSeg = randomLevelID;
                lv_list.Add(randomLevelID);
            }

            for (int i = 0; i < needSegs; i++)
            {
                randomLevelID = lv_list[i];
                levelInfo = LevelFileManager.Instance.GetFragmentById(randomLevelID);
                levelInfo = new LevelInfo(levelInfo.mapLength, levelInfo.roadPath, levelInfo.runPath, levelInfo.propList, levelInfo.obsList, levelInfo.totalGold);
                for (int j = 0; j < levelInfo.propList.Length; j++)
                {
                    LevProp v = levelInfo.propList[j];
                    // Fragment i is shifted by offset + 200*i, so with preLength 400 the second
                    // one starts at 600.
                    propList.Add(new LevProp(v.name, v.lane, v.posZ + offset + fragment_length * (i), v.posY, v.angle, v.type));
                }
                for (int j = 0; j < levelInfo.obsList.Length; j++)
                {
                    Obs v = levelInfo.obsList[j];
                    obsList.Add(new Obs(v.name, v.lane, v.posZ + offset + fragment_length * (i), v.posY, v.angle));
                }

            }
        }
        else
        {
            // The pre-decrement means this loop runs at most 999 times.
            int it = 1000;
            while ((it = it - 1) > 0)
            {
                upSeg = Random.Range(0, all_available_city_id + 1);

                if (LevelFileManager.Instance.GetRandomFragmentID(upSeg) != -1)
                {
                    break;
                }
            }

            // The second guide segment is always city 1, and the pool and sky are switched to
            // match.
            if (segment_num == 2)
            {
                city_id = 1;
            }
            ObjectPool.SwichPoolByCity(city_id);

            Scene.Instance.SetSkyBG(city_id);

            it = 1000;
            while ((it = it - 1) > 0)
            {
                randomLevelID = LevelFileManager.Instance.GetRandomFragmentID(city_id);
                // Only 800-unit fragments are accepted, so one fragment fills the whole segment.
                if (LevelFileManager.Instance.GetFragmentById(randomLevelID).mapLength == 800)
                {
                    break;
                }
            }

            levelInfo = LevelFileManager.Instance.GetFragmentById(randomLevelID);
            levelInfo = new LevelInfo(levelInfo.mapLength, levelInfo.roadPath, levelInfo.runPath, levelInfo.propList, levelInfo.obsList, levelInfo.totalGold);
            // The second segment starts at 850.
            offset = (segment_num - 1) * (sceneLength + joinLength);
            for (int i = 0; i < levelInfo.propList.Length; i++)
            {
                LevProp v = levelInfo.propList[i];
                propList.Add(new LevProp(v.name, v.lane, v.posZ + offset, v.posY, v.angle, v.type));
            }
            for (int i = 0; i < levelInfo.obsList.Length; i++)
            {
                Obs v = levelInfo.obsList[i];
                obsList.Add(new Obs(v.name, v.lane, v.posZ + offset, v.posY, v.angle));
            }


        }
        this.obsList = obsList.ToArray();
        this.propList = propList.ToArray();

        prop_index = 0;
        obs_index = 0;
        init_skip_indexs();
        // Segment 1's offset goes back to 0 after the skip indices are computed, so scenery and
        // floor placement start at world z 0.
        if (segment_num == 1)
        {
            offset = 0;
        }
        UnityEngine.Debug.LogError("INFO: segment=" + segment_num + " cityID=" + city_id + " obs.len=" + this.obsList.Length + " pro.len=" + this.propList.Length + "lv_id=" + randomLevelID);
    }

    private void GetNextFragment()
    {
        segment_num++;

        int upSeg = -1;
        int it = 1000;
        while ((it = it - 1) > 0)
        {
            // The candidate city ranges from 0 to all_available_city_id inclusive. It is redrawn
            // until that city has a fragment or the attempts run out.
            upSeg = Random.Range(0, all_available_city_id + 1);

            if (LevelFileManager.Instance.GetRandomFragmentID(upSeg) != -1)
            {
                break;
            }
        }

        // The first segment is forced to city 1 whenever city 1 has fragments.
        if (LevelFileManager.Instance.GetRandomFragmentID(1) != -1 && segment_num == 1)
        {
            upSeg = 1;
            city_id = 1;
        }

        // The pool and the sky are swapped only when the city changes.
        if (upSeg != city_id)
        {
            city_id = upSeg;
            ObjectPool.SwichPoolByCity(city_id);

            Scene.Instance.SetSkyBG(city_id);
        }


        List<LevProp> propList = new List<LevProp>();
        List<Obs> obsList = new List<Obs>();

        int randomLevelID = 0;

        it = 1000;
        while ((it = it - 1) > 0)
        {
            randomLevelID = LevelFileManager.Instance.GetRandomFragmentID(city_id);
            if (LevelFileManager.Instance.GetFragmentById(randomLevelID).mapLength == 800)
            {
                break;
            }
        }

        levelInfo = LevelFileManager.Instance.GetFragmentById(randomLevelID);
        levelInfo = new LevelInfo(levelInfo.mapLength, levelInfo.roadPath, levelInfo.runPath, levelInfo.propList, levelInfo.obsList, levelInfo.totalGold);
        // Segment n's items are shifted to (n-1)*850; for example, segment 3 starts at 1700.
        offset = (segment_num - 1) * (sceneLength + joinLength);
        for (int i = 0; i < levelInfo.propList.Length; i++)
        {
            LevProp v = levelInfo.propList[i];
            propList.Add(new LevProp(v.name, v.lane, v.posZ + offset, v.posY, v.angle, v.type));
        }
        for (int i = 0; i < levelInfo.obsList.Length; i++)
        {
            Obs v = levelInfo.obsList[i];
            obsList.Add(new Obs(v.name, v.lane, v.posZ + offset, v.posY, v.angle));
        }

        this.obsList = obsList.ToArray();
        this.propList = propList.ToArray();

        prop_index = 0;
        obs_index = 0;
        UnityEngine.Debug.LogError("INFO: segment=" + segment_num + " cityID=" + city_id + " obs.len=" + this.obsList.Length + " pro.len=" + this.propList.Length + "lv_id=" + randomLevelID);
        init_skip_indexs();
    }

    /// <summary>
    /// Joins the items with commas and returns an empty string for an empty list.
    /// </summary>
    private string PrintList<T>(List<T> l)
    {
        if (l.Count == 0)
        {
            return string.Empty;
        }
        if (l.Count == 1)
        {
            return l[0].ToString();
        }
        string str = l[0].ToString();
        for (int i = 1; i < l.Count; i++)
        {
            str += "," + l[i].ToString();
        }
        return str;
    }

    bool canGenEnv = true;
    int floor_index = 0;
    void FloorGenerator(float z)
    {
        if (floor_index >= sceneLength / meshSize)
        {
            return;
        }

        // Right after a segment starts, with z equal to offset, this places tiles 0 to 13. It
        // never goes beyond tile 79, which ends at 800.
        while (z - offset + checkDis > floor_index * meshSize && floor_index * meshSize < sceneLength)
        {
            // Cities 1 and 2 leave gaps at the skip indices, where DeleteRoad handles the road.
            if ((city_id >= 1 && city_id <= 2) && skip_indexs.Contains(floor_index))
            {
                
            }
            else
            {
                GameObject obj = ObjectPool.GetObsObj("floor_" + city_id);
                obj.transform.localPosition = new Vector3(0, 0, floor_index * meshSize + offset);
            }
            floor_index++;
        }
    }

    #region ★Porp
    protected int prop_index;
    private void PorpGenerator(float z)
    {
        if (prop_index >= this.propList.Length)
        {
            return;
        }

        // Items are consumed in array order, and the loop stops at the first one more than 140
        // units ahead, so any entry after it waits even if it is nearer.
        while (prop_index < this.propList.Length && (this.propList[prop_index].posZ - checkDis) < z)
        {
            LevProp po = propList[prop_index];
            GameObject obj = ObjectPool.GetPropObj(po.name);
            // x is the lane times the road width. posZ already includes offset, so it is used as
            // world z directly.
            obj.transform.position = new Vector3(po.lane * Game.roadWidth, po.posY, po.posZ);
            obj.transform.localRotation = Quaternion.Euler(new Vector3(0, po.angle, 0));
            prop_index++;
        }
    }

    #endregion

    #region ★Obstacle
    /// <summary>
    /// Looks through the Scene children named floor_&lt;city&gt; for the one at zpos. On an active
    /// match it hides that tile's City_1_road_0&lt;index&gt; mesh and enables its collider.
    /// </summary>
    private void DeleteRoad(int zpos, int index)
    {
        Transform parent = Game.GameScene.Find("Scene");
        bool b = false;
        foreach (Transform child in parent)
        {
            if (child.name.Contains("floor_" + city_id))
            {
                if (child.localPosition.z == zpos)
                {
                    // An inactive match is moved to z -100 and the search stops. b stays false, so
                    // a fresh tile is fetched below.
                    if (!child.gameObject.activeSelf)
                    {
                        child.position = new Vector3(0,0,-100);
                        break;
                    }

                    b = true;
                    repeatTimes = 0;
                    child.Find("City_1_road_0" + index).GetComponent<MeshRenderer>().enabled = false;
                    child.Find("City_1_road_0"+index).GetComponent<Collider>().enabled = true;
                }
            }
        }
        // When no active tile is found, one is taken from the pool at zpos and the search retries.
        // It gives up with an error after the third consecutive miss.
        if (!b)
        {
            GameObject obj = ObjectPool.GetObsObj("floor_" + city_id);
            obj.transform.position = new Vector3(0, 0, zpos);
            obj.transform.rotation = Quaternion.identity;

            repeatTimes++;
            if (repeatTimes > 2)
            {
                repeatTimes = 0;
                UnityEngine.Debug.LogError("Error!!! Can't delete road!");
                return;
            }

            DeleteRoad(zpos, index);
        }

    }

    protected int obs_index;
    int repeatTimes = 0;
    int indexCount = 0;
    private void ObsGenerator(float z)
    {
        if (obs_index >= this.obsList.Length)
        {
            return;
        }

        Obs ob;
        GameObject obj = null;
 
        while (obs_index < this.obsList.Length && (obsList[obs_index].posZ - checkDis) < z)
        {
            ob = obsList[obs_index];
        
            Vector3 pos = Vector3.zero;
            Quaternion quaternion = Quaternion.identity;            

            // These obstacles are not spawned; they change the floor tile instead. The text from
            // character 8 onward is parsed as the road piece number, so a name like obs_113_2
            // selects City_1_road_02.
            if (ob.name.Contains("obs_113") || ob.name.Contains("obs_213"))
            {
                DeleteRoad((int)ob.posZ, int.Parse(ob.name.Substring(8)));
            }
            else
            {
                // Names containing "prop_" come from the prop pool even in the obstacle list.
                if (ob.name.Contains("prop_"))
                {
                    obj = ObjectPool.GetPropObj(ob.name);
                }
                else
                {
                    obj = ObjectPool.GetObsObj(ob.name);
                }

                pos = new Vector3(ob.lane * Game.roadWidth, ob.posY, ob.posZ);
                quaternion = Quaternion.Euler(new Vector3(0, ob.angle, 0));

                obj.transform.position = pos;
                obj.transform.localRotation = quaternion;
            }

            obs_index++;
        }
    }
    #endregion
}
