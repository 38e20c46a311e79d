/*
 * A tween demo driven by Update: pressing A restarts the cube at the origin, moves it along Z, and
 * raises Y to 4 and back.
 */
using UnityEngine;
using DG.Tweening;


public class Test : MonoBehaviour
{
    public Transform cube;
    public Transform target;
    public float time = 1;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            cube.position = Vector3.zero;
            cube.DOMoveZ(target.position.z, time);
            cube.DOMoveY(4, time / 2).SetLoops(2, LoopType.Yoyo);
        }

        // Each frame this covers 5×deltaTime of the remaining X gap, which is about 8% at 60 fps.
        float x = Mathf.Lerp(cube.position.x, target.position.x, Time.deltaTime * 5);
        cube.position = new Vector3(x, cube.position.y, cube.position.z);
    }
}
