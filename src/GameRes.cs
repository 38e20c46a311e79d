/*
 * Holds game resources in static dictionaries: effect prefabs loaded from Resources, and sprites,
 * level texts and JSON texts unpacked from asset bundles fetched by WWW under a platform-specific
 * data path. Init must run first, since it sets dynamicPath and then starts one coroutine per
 * bundle. The bundles arrive asynchronously, so getters called before a load finishes find empty
 * dictionaries. Each getter falls back to a fixed default key (-1 or the empty string), which must
 * be present in a loaded bundle, otherwise the indexer throws KeyNotFoundException.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameRes : MonoBehaviour {

	private static string curPlatform = string.Empty;
	private static string defaultPath = string.Empty;
    private static string dynamicPath = string.Empty;

    private static Dictionary<int, Sprite> icon = new Dictionary<int, Sprite>();
    private static Dictionary<int, Sprite> shopIcon = new Dictionary<int, Sprite>();
    private static Dictionary<string, Sprite> headIcon = new Dictionary<string, Sprite>();
    private static Dictionary<string, Sprite> cityIcon = new Dictionary<string, Sprite>();
    private static Dictionary<string, string> json = new Dictionary<string, string> ();
	private static Dictionary<string,string> levels = new Dictionary<string, string>();
	public static Dictionary<string,TextAsset> levels_classic = new Dictionary<string, TextAsset>();
	private static Dictionary<string, GameObject> EffectInst = new Dictionary<string, GameObject>();

	/// <summary>
	/// Returns the stored prefab itself, not a copy; an unknown name yields a new empty object
	/// named "null effect:&lt;name&gt;" carrying AutoDestroy, which Effect recognises by the "null"
	/// substring.
	/// </summary>
	public static GameObject GetEffectInst(string name)
	{
		if (EffectInst.ContainsKey (name)) {
			return EffectInst [name];
		}
		GameObject ret = new GameObject ("null effect:" + name);
		ret.AddComponent<AutoDestroy> ();
		return ret;
	}

	/// <summary>
	/// Android's data URL has two slashes after "File:" while the others have three; of these
	/// values only dynamicPath feeds IELoad.
	/// </summary>
	public static void Init()
	{		
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            curPlatform = "IOS";
            defaultPath = "File:///" + Application.streamingAssetsPath;
            dynamicPath = "File:///" + Util.DataPath;
        } else if (Application.platform == RuntimePlatform.Android) {
            curPlatform = "Android";
            defaultPath = "File:///" + Application.streamingAssetsPath;
            dynamicPath = "File://" + Util.DataPath;
        } else {
            curPlatform = "Windows";
            defaultPath = "File:///" + Application.streamingAssetsPath;
            dynamicPath = "File:///" + Util.DataPath;
        }
		// Calling Init a second time makes EffectInit add existing keys again, and Dictionary.Add
		// throws ArgumentException on duplicates.
		GameResInit ();
	}

    /// <summary>
    /// 包括数据加载，初始化值函数
    /// </summary>
    private static void GameResInit()
    {
        EffectInit();
        AssetLoad("json", "json");
        AssetLoad("icon", "ui");
        AssetLoad("shop", "ui");
        AssetLoad("head", "ui");
		AssetLoad("city", "ui");
		AssetLoad("level","levels");
		AssetLoad("level_classic","levels");

    }

	/// <summary>
	/// Prefab names become keys, so two prefabs with the same name under Resources/Effect make Add
	/// throw.
	/// </summary>
	private static void EffectInit() {
		GameObject[] assets = Resources.LoadAll<GameObject>("Effect");
		for (int i = 0; i < assets.Length; i++) {
			EffectInst.Add(assets[i].name, assets[i]);
		}
	}

	public static Sprite GetIcon(int id)
    {
        if (icon.ContainsKey (id)) {
            return icon[id];
        }
        // Unknown ids fall back to the sprite stored under -1 from the icon bundle; GetCity and
        // GetHead use the same fallback.
        return icon[-1];
	}

	public static Sprite GetCity(string id)
	{
		if (cityIcon.ContainsKey (id)) {
			return cityIcon[id];
		}
		return icon[-1];
	}

    public static Sprite GetHead(string id)
    {
        if (headIcon.ContainsKey(id)) {
            return headIcon[id];
        }
		Debug.LogWarning ("Error: Sprite id:" + id + " not exist!");
        return icon[-1];
    }

    public static Sprite GetShopIcon(int id)
    {
        if (shopIcon.ContainsKey(id)) {
            return shopIcon[id];
        }
        return shopIcon[-1];
    }

    public static string GetJson(string id)
    {
        if (json.ContainsKey(id))
        {
            return json[id];
        }
        return json[string.Empty];
    }

	public static string GetLevel(string id)
	{
		if (levels.ContainsKey (id)) {
			return levels [id];
		}
		return levels [string.Empty];
	}

	public static TextAsset GetClassicLevel(string id)
	{
		if (levels_classic.ContainsKey(id)) {
			return levels_classic [id];
		}
		return levels_classic [string.Empty];
	}

	static void AssetLoad(string name,string parent)
	{
		// Each load runs as a coroutine on CoroutineRunner and is not awaited, so the seven
		// bundles requested by GameResInit may complete in any order.
		CoroutineRunner.StartCoroutineRunner(IELoad(name,parent));
	}

	static IEnumerator IELoad(string name,string type)
	{
        Debug.Log("IELoad " + dynamicPath + "/" + type + "/" + name);
        WWW assetWww = new WWW(dynamicPath+ "/"+type+"/"+name);
        
        //\u52a0\u8f7d\u8d44\u6e90
        yield return assetWww;
        if (assetWww.error != null) {
            Debug.Log("IELoad " + dynamicPath + "/" + type + "/" + name);
            Debug.Log("私有资源加载失败：" + assetWww.error);
            // On failure the matching dictionary stays empty and the error text is shown in a
            // message box.
            ViewMsg.Open(assetWww.error, "提示", null, 36, TextAnchor.MiddleCenter);
        }
        else {
            AssetBundle bundle = assetWww.assetBundle;
            Sprite[] spArr = bundle.LoadAllAssets<Sprite>();
            TextAsset[] textArr = bundle.LoadAllAssets<TextAsset>();

            // Unload(false) releases the bundle but keeps the sprites and text assets already
            // loaded from it, which the dictionaries then hold.
            bundle.Unload(false);

            if (name.Equals("icon"))
            {
                foreach (Sprite sp in spArr)
                {
                    // Sprite names in the icon and shop bundles must be integers; int.Parse throws
                    // on any other name, stopping the coroutine partway through.
                    icon.Add(int.Parse(sp.name), sp);
                }
            }
            else if (name.Equals("shop"))
            {
                foreach (Sprite sp in spArr)
                {
                    shopIcon.Add(int.Parse(sp.name), sp);
                }

            }
            else if (name.Equals("head"))
            {
                foreach (Sprite sp in spArr)
                {
                    headIcon.Add(sp.name, sp);
                }
            }
			else if (name.Equals("city"))
			{
				foreach(Sprite sp in spArr)
				{
					cityIcon.Add(sp.name,sp);
					Debug.Log("CityName " + sp.name);
				}
			}
			else if (name.Equals("level"))
			{
				foreach (TextAsset data in textArr) {
					// The level bundle stores only text content, while level_classic keeps the
					// TextAsset objects.
					levels.Add (data.name,data.text);
				}
			}
			else if (name.Equals("level_classic"))
			{
				foreach (TextAsset data in textArr) {
					levels_classic.Add (data.name,data);
				}
			}
			else if (name.Equals("json"))
			{
				foreach(TextAsset data in textArr)
				{
					json.Add(data.name,data.text);
					Debug.Log("jsonName "+data.name);
				}
				// The force-update check runs only once the JSON texts have been added, and never
				// if the json bundle failed to load.
				UpdataManage.checkForceUpdate();
			}
			assetWww.Dispose();
        }
	}
}
