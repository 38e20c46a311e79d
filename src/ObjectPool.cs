/*
 * Recycles scene objects carrying a Unit component. Init loads every prefab under Scene/Props,
 * Scene/City/City_0..4, Scene/Environments/City_0..4 and Scene/Special into sourceObj by name, and
 * creates an empty stack per pooled name. Get*Obj pops an inactive unit or instantiates a new one,
 * then records it in a FIFO queue of handed-out units; recovery dequeues the oldest, deactivates
 * it and pushes it onto the stack keyed by its name. Obstacle and environment stacks exist per
 * city slot, chosen by SwichPoolByCity; specials keep one instance each.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// U单元对象池
/// </summary>
public class ObjectPool {

    /// <summary>
    /// Keyed by prefab name across all folders, so a name repeated in two folders makes Init throw
    /// on Add.
    /// </summary>
    public static Dictionary<string, GameObject> sourceObj = new Dictionary<string, GameObject>();

	
	private static Dictionary<string, Stack<Unit>> propsPool = new Dictionary<string, Stack<Unit>>();
    private static Dictionary<string, Stack<Unit>> currentObsPool = new Dictionary<string, Stack<Unit>>();       //对象缓存对象池
    private static Dictionary<string, Stack<Unit>>[] obsPoolArr = new Dictionary<string, Stack<Unit>>[5];   //专属城市的对象池
    private static Dictionary<string, Stack<Unit>> currentEnvPool = new Dictionary<string, Stack<Unit>>();
    private static Dictionary<string, Stack<Unit>>[] envPoolArr = new Dictionary<string, Stack<Unit>>[5];   //专属城市的对象池
    public static Dictionary<string, Unit> speUnitDic = new Dictionary<string, Unit>();
    private static Queue<Unit> QueueENV = new Queue<Unit>();
    private static Queue<Unit> QueueOBS = new Queue<Unit>();
	private static Queue<Unit> QueuePROP = new Queue<Unit>();

    /// <summary>
    /// Obstacles and props are recycled by count, environment pieces by distance behind the hero.
    /// </summary>
    private static int MaxCapacityOBS = 150;      //当前池子中最多存储的个数
	private static int MaxCapacityPROP = 160;
    private static int RecoveryCountOBJ = 10;     //一次回收的数量
	private static int RecoveryCountPROP = 15 ;

    private static Transform container;
	private static bool isInit = false;

    #region PUBLIC

    public static void Init() {
        if (isInit) return;
        isInit = true;
        container = Game.GameScene.Find("Scene");

		GameObject[] arr = Resources.LoadAll<GameObject>("Scene/Props");
		for (int j = 0; j < arr.Length; j++) {
			sourceObj.Add(arr[j].name, arr[j]);
			propsPool.Add(arr[j].name, new Stack<Unit>());
		}

        for (int i = 0; i < 5; i++) {
			obsPoolArr[i] = new Dictionary<string, Stack<Unit>>();
			Dictionary<string, Stack<Unit>> subPool = obsPoolArr[i];
            GameObject[] ruleArr = Resources.LoadAll<GameObject>("Scene/City/City_"+i);
			for (int j = 0; j < ruleArr.Length; j++) {
				sourceObj.Add(ruleArr[j].name, ruleArr[j]);
				subPool.Add(ruleArr[j].name, new Stack<Unit>());
			}
		}

        for (int i = 0; i < 5; i++) {
            envPoolArr[i] = new Dictionary<string, Stack<Unit>>();
            Dictionary<string, Stack<Unit>> subPool = envPoolArr[i];
            GameObject[] ruleArr = Resources.LoadAll<GameObject>("Scene/Environments/City_" + i);
            for (int j = 0; j < ruleArr.Length; j++) {
                sourceObj.Add(ruleArr[j].name, ruleArr[j]);
                subPool.Add(ruleArr[j].name, new Stack<Unit>());
            }
        }

        GameObject[] speArr = Resources.LoadAll<GameObject>("Scene/Special");
        for (int i = 0; i < speArr.Length; i++) {
            sourceObj.Add(speArr[i].name, speArr[i]);
        }
    }

	public static GameObject GetPropObj(string id)
	{
		if (!propsPool.ContainsKey(id)) {
			// An unknown id returns a bare placeholder object that is neither pooled nor queued.
			return new GameObject("PROP NULL:"+id);
		}
		Stack<Unit> tmpStack = propsPool[id];
		if (tmpStack.Count > 0)
		{
			Unit u = tmpStack.Pop();
			u.gameObject.SetActive(true);
			u.Reset();
			StoreProp(u);
			return u.gameObject ;
		}
		else
		{
			Unit u = CreatNew(id);
			StoreProp(u);
			return u.gameObject;
		}
	}

	private static void StoreProp(Unit unit) {
		QueuePROP.Enqueue(unit);
		// With a limit of 160 and 15 per sweep, the 161st outstanding prop triggers recovery of
		// the 15 oldest, leaving 146 in the queue.
		if (QueuePROP.Count > MaxCapacityPROP) //如果大于所设置的缓存对象最大个数
		{
			Debug.LogWarning("Recovery PROP......");
			for (int i = 0; i < RecoveryCountPROP; i++) {
				RecoveryPROP();
			}
		}
	}

    public static GameObject GetEnvObj(string id)
    {
        if (!currentEnvPool.ContainsKey(id)) {
            return new GameObject("ENV NULL:" + id) ;
        }
        Stack<Unit> tmpStack = currentEnvPool[id];
        if (tmpStack.Count > 0)
        {
            Unit u = tmpStack.Pop();
            u.gameObject.SetActive(true);
            u.Reset();
            StoreEnv(u);
            return u.gameObject;
        }
        else
        {
            Unit u = CreatNew(id);
            StoreEnv(u);
            return u.gameObject;
        }
    }

    private static void StoreEnv(Unit unit) {
        QueueENV.Enqueue(unit);
        // Only the front of the queue is tested, so recycling stops at the first piece not yet
        // passed; a single piece in the queue is never recycled here.
        if (QueueENV.Count > 1) {
            int count = QueueENV.Count;
            for (int i = 0; i < count; i++) {
                // A piece is recycled once the hero is more than 80 units ahead of it: piece z 100
                // with hero z 200 gives 180 < 200 and recycles, piece z 130 gives 210 and stays.
                if (QueueENV.Peek().transform.position.z + 80 < HeroAgent.heroPos.z) {
                    RecoveryENV();
                }
            }
        }
    }

    public static GameObject GetObsObj(string id) {
        if (!currentObsPool.ContainsKey(id))
        {
            return new GameObject("OBS NULL:" + id) ;
        }
        Stack<Unit> tmpStack = currentObsPool[id];
        if (tmpStack.Count > 0)
        {
            Unit u= tmpStack.Pop();
            u.gameObject.SetActive(true);
            u.Reset();
            // GetComponentsInChildren returns nested Units too, so every Unit inside the reused
            // obstacle is reset.
            Unit[] subUnits = u.transform.GetComponentsInChildren<Unit>();
            foreach (Unit sub in subUnits) {
                sub.Reset();
            }
            StoreObs(u);
            return u.gameObject;
        }
        else
        {
            Unit u = CreatNew(id);
            StoreObs(u);
            return u.gameObject;
        }
    }

    private static void StoreObs(Unit unit) {
        QueueOBS.Enqueue(unit);
        if (QueueOBS.Count>MaxCapacityOBS) //如果大于所设置的缓存对象最大个数
        {
            Debug.LogWarning("Recovery OBS......");
            for (int i= 0;i < RecoveryCountOBJ; i++) {
                RecoveryOBS();
            }
        }
    }

    public static GameObject GetSpeObj(string id)
    {
        // Each special id has a single instance, so a second request returns the same object,
        // reactivated and reset, even while it is still active.
        if (speUnitDic.ContainsKey(id))
        {
            Unit u = speUnitDic[id].GetComponent<Unit>();
            u.gameObject.SetActive(true);
            u.Reset();
            return u.gameObject;
        }
        else
        {
			// There is no fallback here: an id missing from sourceObj throws KeyNotFoundException.
			GameObject go = GameObject.Instantiate(sourceObj[id]);
			go.transform.SetParent(container);
			go.name = sourceObj[id].name;
            Unit u = go.GetComponent<Unit>();
            speUnitDic.Add(go.name, u);
            return go;
        }
    }
    #endregion

    #region PRIVATE
    
	/// <summary>
	/// 创建新的对象
	/// </summary>
	/// <returns>The new.</returns>
	/// <param name="id">Unit's prefab id in resource folder </param>
	private static Unit CreatNew(string id)
	{
		GameObject go = GameObject.Instantiate(sourceObj[id]);
		go.transform.SetParent(container);
		// The clone is renamed to the prefab name, dropping the "(Clone)" suffix, because recovery
		// finds the right stack through u.name.
		go.name = sourceObj[id].name;
        Unit u = go.GetComponent<Unit>();
        return u;
	}

	private static void RecoveryPROP() {
		Unit u = QueuePROP.Dequeue();
		propsPool[u.name].Push(u);
		u.transform.SetParent(container);
		u.Recovery();
		u.gameObject.SetActive(false);
	}

    private static void RecoveryENV() {
        Unit u = QueueENV.Dequeue();
        currentEnvPool[u.name].Push(u);
        u.Recovery();
        u.gameObject.SetActive(false);
    }

	private static void RecoveryOBS()
	{
		Unit u = QueueOBS.Dequeue();
        // A Unit destroyed elsewhere compares equal to null under Unity's overloaded ==, so it is
        // dropped from the queue without being pooled.
        if (u == null) {
            Debug.LogError("u=null!!!");
            return;
        }
		currentObsPool[u.name].Push(u);
		u.transform.SetParent(container);
		u.Recovery();
		u.gameObject.SetActive(false);
	}
    #endregion

    #region LOGIC 对象回收与切换
    /// <summary>
    /// 切换当前对象池
    /// </summary>
    public static void SwichPoolByCity(int cityID)
    {
        Debug.LogWarning("pool city:"+cityID);
        // Recovery must come before the swap so units return to the stacks of the city they came
        // from; pushing them into the new city's dictionary would fail on missing keys.
        RecoveryAll();
         // For example, cityID 7 selects slot 7 % 5 = 2.
         currentObsPool = obsPoolArr[cityID%5];
         currentEnvPool = envPoolArr[cityID%5];
    }

    /// <summary>
    /// 回收场上所有可回收对象
    /// </summary>
    public static void RecoveryAll() {
        Debug.LogWarning("Recovery All......"+QueueOBS.Count);
        // Each count is read before its loop because every recovery dequeues and shrinks the
        // queue.
        int count = QueueENV.Count;
		for (int i = 0; i < count; i++) {
			RecoveryENV();
		}
		count = QueueOBS.Count;
        for (int i = 0; i < count; i++) {
            RecoveryOBS();
        }
		count = QueuePROP.Count;
		for (int i = 0; i < count; i++) {
			RecoveryPROP();
		}

        // Specials are only deactivated; they stay in speUnitDic for the next GetSpeObj.
        foreach (Unit u in speUnitDic.Values) {
            u.Recovery();
            u.gameObject.SetActive(false);
        }
    }

    #endregion
}
