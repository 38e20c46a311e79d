/*
 * Shield power-up: shows an effect and turns on the hero's shield until its time runs out or the
 * hero is hurt.
 */
using UnityEngine;

public class Helmet : PowerProp
{
    public override void OnAdd()
    {
        this.effectObj = Effect.GetEffectObj("PowerUp_" + id);
        this.effectObj.transform.SetParent(HeroAgent.tran);
        this.effectObj.transform.localPosition = new Vector3(0, 1.1f, 0);

        HeroAgent.curHero.SetShield(true);
        // A hurt ends the prop early through Remove, which stops its timer and runs OnEnd.
        HeroAgent.curHero.hurtCallBack = BeHurt;
    }

    public override void OnEnd()
    {
        HeroAgent.curHero.SetShield(false);

        if (this.effectObj != null)
        {
            GameObject.Destroy(this.effectObj);
        }

        base.OnEnd();
    }

    private void BeHurt()
    {
        this.Remove();
    }

    public override void Update()
    {
        base.Update();

    }
}
