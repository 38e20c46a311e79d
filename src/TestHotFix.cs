using UnityEngine;
using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class TestHotFix : MonoBehaviour
{
    public int tick = 0;
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        // Because of the pre-increment, the first log comes at tick 50 and then every 50 frames.
        if ((++tick) % 50 == 0)
        {
            Debug.Log("Hello CS normal,tick= " + tick);
        }
    }
}
