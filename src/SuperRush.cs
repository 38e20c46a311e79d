/*
 * Shows an effect on the hero for a fixed 100 seconds, whatever duration Trigger received; base
 * OnEnd removes it.
 */
using UnityEngine;

public class SuperRush : PowerProp
{
	public override void OnAdd()
	{
		this.dura=100;
		
		this.effectObj=Effect.GetEffectObj("PowerUp_"+id);
		this.effectObj.transform.SetParent(HeroAgent.tran);
		this.effectObj.transform.localPosition=new Vector3(0,0.15f,0);

    }

    public override void OnEnd()
    {
        base.OnEnd();
    }


}
