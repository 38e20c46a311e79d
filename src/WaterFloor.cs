/*
 * Reset enables the mesh renderer and disables the collider of each direct child that has them.
 */
using UnityEngine;

public class WaterFloor : Unit
{
    public override void Reset()
    {
        foreach (Transform t in transform)
        {
            if (t.GetComponent<MeshRenderer>() != null)
            {
                t.GetComponent<MeshRenderer>().enabled=true;
            }
            if (t.GetComponent<Collider>() != null)
            {
                t.GetComponent<Collider>().enabled=false;
            }
        }
    }

}
