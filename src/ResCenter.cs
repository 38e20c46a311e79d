/*
 * Static lookup tables for effect prefabs, obstacle objects and card textures, plus a reader for
 * text files under Resources/Files. Init loads effects once, guarded by dataReady, and
 * CardImgsLoad fills the card table only on its first call.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ResCenter
{

	static bool dataReady = false;
	static List<Level> LevelList = new List<Level>();
	static Dictionary<string, GameObject> ObsDic = new Dictionary<string, GameObject>();
    private static Dictionary<string, GameObject> EffectInst = new Dictionary<string, GameObject>();
	static Hashtable PlayerTable;
    

	private static Dictionary<int, Texture> cardImgDic = new Dictionary<int, Texture>();
	
	public static int LevelCount {
		get { return LevelList.Count; }
	}

	public static Level GetLevel(int id)
	{
		return LevelList [id];
	}

	public static GameObject GetObs(string id)
	{
		if (!ObsDic.ContainsKey (id)) {
			Debug.Log ("obs:" + id);
		}
		// A missing id is logged and then the indexer throws KeyNotFoundException.
		return ObsDic [id];
	}

    public static GameObject GetEffectInst(string name)
    {
        if (EffectInst.ContainsKey(name)) {
            return EffectInst[name];
        }
        Debug.Log("null effect");
        return new GameObject("null effect:"+name);
    }

	public static Texture GetCardImg(int id)
	{
        if (cardImgDic.ContainsKey (id)) {
            return cardImgDic [id];
        }
        Debug.Log("123"); 
        // Unknown ids fall back to the texture stored under key 0.
        return cardImgDic[0];
	}

    private static void EffectInit() {
        GameObject[] assets = Resources.LoadAll<GameObject>("Effect");
        for (int i = 0; i < assets.Length; i++) {
            EffectInst.Add(assets[i].name, assets[i]);
        }
    }


    public static void Init()
    {
        if (dataReady)
            return;
		
        EffectInit();
        dataReady = true;
    }

	public static void CardImgsLoad()
	{
		if (cardImgDic.Count > 0) {
			return;
		}
		UnityEngine.Texture[] arr = Resources.LoadAll<Texture> ("Card");
		for (int i = 0; i < arr.Length; i++) {
			// The key is the texture name after its first five characters, so any five-character
			// prefix followed by "12" gives 12; shorter or non-numeric names throw.
			int id = int.Parse (arr [i].name.Substring (5));
			cardImgDic.Add (id, arr[i]);
		}
	}

	public static string FileRead(string fileName)
	{
        // Resources.Load returns null for a missing file, and reading .text then throws
        // NullReferenceException.
        return Resources.Load<TextAsset>("Files/"+fileName).text;
	}

}
