/*
 * Adds an AssetManager on Awake, and when that manager's onUpdateFinshed callback fires, attaches
 * TestHotFix and LuaManager to the same object.
 */
using UnityEngine;

public class Entrance : MonoBehaviour
{
    AssetManager assetManager;

    void Awake()
    {
        assetManager = gameObject.AddComponent<AssetManager>();
        assetManager.onUpdateFinshed = onUpdateFinished;
    }
    // Use this for initialization
    void Start()
    {

    }
    void onUpdateFinished()
    {
        gameObject.AddComponent<TestHotFix>();
        gameObject.AddComponent<LuaManager>();//初始化lua脚本
    }
}
