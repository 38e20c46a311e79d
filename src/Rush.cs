/*
 * Rush power-up: shows an effect, puts the hero in rush mode, speeds it up through SpeedFade(30,
 * 0.5) and shows the camera speed lines. OnEnd reverses each of these.
 */
using UnityEngine;

public class Rush : PowerProp
{
    public override void OnAdd()
    {
        this.effectObj = Effect.GetEffectObj("PowerUp_" + id);
        this.effectObj.transform.SetParent(HeroAgent.tran);
        this.effectObj.transform.localPosition = new Vector3(0, 0.5f, -0.4f);

        HeroAgent.curHero.SetRush(true);

        HeroAgent.SpeedFade(30, 0.5f);

        GameCamera.Instance.ShowSpeedLine(true);
    }

    public override void OnEnd()
    {
        HeroAgent.curHero.SetRush(false);
        HeroAgent.SpeedDefault();
        base.OnEnd();
        // Runs after base OnEnd, which has already reported the end and destroyed effectObj.
        GameCamera.Instance.ShowSpeedLine(false);

        if (curTime < dura) return;
    }

    private void ExplosionDamage()
    {
        GameObject exo = Effect.GetEffectObj("Rush_Exo");
        exo.transform.SetParent(HeroAgent.curHero.transform);
        exo.transform.localPosition = new Vector3(0, 0.5f, 0);


        Vector3 center = HeroAgent.heroPos;
        Collider[] hitColliders = Physics.OverlapSphere(center, 20f);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].GetComponent<ColliderUnit>())
            {
                hitColliders[i].GetComponent<ColliderUnit>().HitFly();
            }
        } 
    }

}
