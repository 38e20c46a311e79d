/*
 * Spawns a pooled powerUp_400 at least 30 units ahead of the hero every cdTime seconds, for 100
 * seconds.
 */
using UnityEngine;

public class ShipAux : PowerProp
{
    private float time;
    private float cdTime;

    public override void OnAdd()
    {
        this.curTime = 0;
        // The duration passed to Trigger becomes the spawn interval, and dura is fixed at 100
        // seconds.
        this.cdTime = dura;
        dura = 100;
    }

    public override void Update()
    {
        if (time < cdTime)
        {
            time += Time.deltaTime;
            base.Update();
        }
        else
        {
            time = 0;
            Debug.Log("call");
            GenPowerUp();
        }
    }

    private void GenPowerUp()
    {
        Vector3 pos = HeroAgent.heroPos;
        Vector3 genPos = new Vector3(pos.x, 2, pos.z + 30);

        // Steps ahead 30 units at a time until a sphere of radius 0.7 at height 2 overlaps
        // nothing.
        while (Physics.CheckSphere(genPos, 0.7f))
        {
            genPos += new Vector3(0, 0, 30);
        }

        GameObject obj = ObjectPool.GetObsObj("powerUp_400");
        obj.transform.position = new Vector3(genPos.x, 0, genPos.z);

        Effect.Play("PowerUp_Show", obj.transform.position);
    }

}
