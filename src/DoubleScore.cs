/*
 * Doubles the score rate and shows an effect above the hero while active; on end the rate returns
 * to 1.
 */
using UnityEngine;

public class DoubleScore : PowerProp
{
	public override void OnAdd()
	{
		GameObject obj=Effect.GetEffectObj("PowerUp_"+this.id);
		obj.transform.SetParent(HeroAgent.tran);
		obj.transform.localPosition=new Vector3(0,2,0);

		Game.curController.SetScoreRate(2);
	}

	public override void OnEnd()
	{
		Game.curController.SetScoreRate(1);
		base.OnEnd();
	}
}
