using UnityEngine;

/// <summary>
/// Lua host that Entrance adds once the hot update is done. Nothing calls into it, and no Lua
/// runs here.
/// </summary>
public class LuaManager : MonoBehaviour
{
}
