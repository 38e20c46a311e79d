/*
 * Sends one pooled car across the road the first time the hero comes within 60 units, unless
 * something already lies on the crossing line at this unit's z. Reset clears the latch so a reused
 * crossing can fire again.
 */
using UnityEngine;
using DG.Tweening;

public class CrossRoad : Unit
{
    public string[] car;
    public Transform self;
    private bool isTrigger = false;
    private int carSpeed = 4;

    public virtual void Start()
    {
        self = transform;
    }

    void Update()
    {
        if (!isTrigger && Vector3.Distance(self.position, HeroAgent.heroPos) < 60)
        {
            CarMove();
            isTrigger = true;
        }
    }

    void CarMove()
    {
        // Any hit on the line from x=10 to x=-10 at height 1 skips the spawn, yet Update still
        // latches isTrigger, so no car comes on this pass.
        if (Physics.Linecast(new Vector3(10f, 1f, self.position.z), new Vector3(-10f, 1f, self.position.z)))
        {
            return;
        }

        if (car.Length == 0)
            return;

        string name = car[Random.Range(0, car.Length)];
        GameObject obj = ObjectPool.GetEnvObj(name);
        // Random.Range(0, 2) returns 0 or 1, so each direction has an even chance.
        bool dir = Random.Range(0, 2) == 0 ? true : false;
        if (dir)
        {
            obj.transform.position = new Vector3(-12f, 0, self.position.z);
            obj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            // Starting at -12 and facing 180°, the car eases to +12 over carSpeed (4) seconds;
            // InCubic makes it start slowly and leave fast.
            obj.transform.DOMoveX(12f, carSpeed).SetEase(Ease.InCubic);
        }
        else
        {
            obj.transform.position = new Vector3(12f, 0f, self.position.z);
            obj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            obj.transform.DOMoveX(-12f, carSpeed).SetEase(Ease.InCubic);
        }
    }

    public override void Reset()
    {
        isTrigger = false;
    }

}
