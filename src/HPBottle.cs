/*
 * Adds GameAssist.PhyBottleValue HP and shows an effect; setting dura to 0 makes Trigger end it
 * right after OnAdd.
 */
using UnityEngine;

public class HPBottle : PowerProp
{
	public override void OnAdd()
	{
        this.dura = 0;

		GameObject obj=Effect.GetEffectObj("PowerUp_"+this.id);
		obj.transform.SetParent(HeroAgent.tran);
		obj.transform.localPosition=new Vector3(0,1,0);

		int add = GameAssist.PhyBottleValue;
		HeroAgent.AddHP(add);
	}
}
