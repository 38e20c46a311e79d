/*
 * Super power-up: shows an effect on the hero, waits 0.7 seconds, shakes the camera, and knocks
 * away every ColliderUnit within 30 units.
 */
using UnityEngine;
using System.Collections;

public class Super : PowerProp
{
	public override void OnAdd()
	{
		// dura 0 makes Trigger end the prop right after OnAdd, while the explosion coroutine
		// started here keeps running on its own.
		this.dura=0;
		coroutine=CoroutineRunner.StartCoroutineRunner(ExplosionDamage());		
	}

    private IEnumerator ExplosionDamage()
    {
        GameObject obj = Effect.GetEffectObj("Super_Power");
        obj.transform.SetParent(HeroAgent.tran);
        obj.transform.localPosition = new Vector3(0, 0.5f, 0);

        yield return new WaitForSeconds(0.7f);

        GameCamera.Instance.Shake(0.2f,0.5f);
        GameObject exo = Effect.GetEffectObj("Super_Exo");
        exo.transform.SetParent(HeroAgent.curHero.transform);
        exo.transform.localPosition = new Vector3(0, 0.5f, 0);

        Vector3 center = HeroAgent.heroPos;
        Collider[] hitColliders = Physics.OverlapSphere(center, 30f);
        int i = 0;
        while (i < hitColliders.Length)
        {
            if (hitColliders[i].GetComponent<ColliderUnit>())
            {
                hitColliders[i].GetComponent<ColliderUnit>().HitFly();
            }
            i++;
        }
    }

}
