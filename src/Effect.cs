/*
 * Spawns effect prefabs looked up through GameRes.GetEffectInst, either returning a copy, placing
 * one at a world position, or attaching one under a parent. A placeholder whose name contains
 * "null" gets AutoDestroy.
 */
using DG.Tweening;
using UnityEngine;

public class Effect {
	public static GameObject GetEffectObj(string name)
	{
		GameObject go = GameObject.Instantiate (GameRes.GetEffectInst (name));
		if (go.name.Contains ("null")) {
			go.AddComponent<AutoDestroy> ();
		}
		return go;
	}

	public static void Play(string name, Vector3 pos) {
		GameObject go = GameRes.GetEffectInst (name);
		if (go.name.Contains ("null")) {
			go.AddComponent<AutoDestroy> ();
		}
		GameObject.Instantiate (go,pos,go.transform.rotation);
	}

	public static void Play(string name, Vector3 localPos,Transform parent)
	{
		GameObject go = GameRes.GetEffectInst (name);
		if (go.name.Contains ("null")) {
			go.AddComponent<AutoDestroy> ();
		}
		GameObject embed = GameObject.Instantiate(go);
		// SetParent keeps world values, so the local rotation and position are written afterwards,
		// with the prefab's rotation reused relative to the parent.
		embed.transform.SetParent (parent);
		embed.transform.localRotation = go.transform.rotation;
		embed.transform.localPosition = localPos;
	}

    private static Tweener camTween = null;
}
