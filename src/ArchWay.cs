/*
 * Attaches a pooled wall model under this arch, choosing wall_01 for names containing obs_3,
 * wall_02 for obs_4 and wall_00 otherwise, both on Start and on every Reset.
 */
using UnityEngine;

public class ArchWay : Unit
{
    private void Start()
    {
        GameObject wall = ObjectPool.GetEnvObj("wall_0" + (name.Contains("obs_3") ? 1 : (name.Contains("obs_4") ? 2 : 0)));
        wall.transform.SetParent(transform);
        wall.transform.localPosition = Vector3.zero;
    }

    public override void Reset()
    {
        GameObject wall = ObjectPool.GetEnvObj("wall_0" + (name.Contains("obs_3") ? 1 : (name.Contains("obs_4") ? 2 : 0)));
        wall.transform.SetParent(transform);
        wall.transform.localPosition = Vector3.zero;
    }
}
