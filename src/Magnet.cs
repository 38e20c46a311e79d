/*
 * Magnet power-up: attaches a magnet model to the spine bone of both the model and modelSurper
 * rigs. Each frame it pulls COIN-layer objects within range of the hero toward it. Coin components
 * always fly; PropCollect objects fly only for Shawn in super form. On end the shared range goes
 * back to 20 and the models are destroyed.
 */
using UnityEngine;

public class Magnet : PowerProp
{

    /// <summary>
    /// Static, so every Magnet and any other code share one radius; OnEnd sets it back to defRange.
    /// </summary>
    public static float range = 20;

    private GameObject magnet;
    private GameObject magnet_super;

    private float defRange = 20;
    private float moveSpeed = 30;

    public override void OnAdd()
    {
        this.effectObj = Effect.GetEffectObj("PowerUp_" + id);
        this.effectObj.transform.SetParent(HeroAgent.tran);
        this.effectObj.transform.localPosition = new Vector3(0, 2f, 0);

        Transform con = HeroAgent.tran.Find("model/root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1");
        magnet = GameObject.Instantiate(Resources.Load<GameObject>("Scene/Props/powerUp_203_hero"));
        magnet.transform.SetParent(con);
        magnet.transform.localScale = Vector3.one;
        magnet.transform.localRotation = Quaternion.identity;
        magnet.transform.localPosition = new Vector3(-0.2f, -0.1f, 0);

        con = HeroAgent.tran.Find("modelSurper/root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1");
        magnet_super = GameObject.Instantiate(Resources.Load<GameObject>("Scene/Props/powerUp_203_hero"));
        magnet_super.transform.SetParent(con);
        magnet_super.transform.localScale = Vector3.one;
        magnet_super.transform.localRotation = Quaternion.identity;
        magnet_super.transform.localPosition = new Vector3(-0.2f, -0.1f, 0);
    }

    public override void OnEnd()
    {
        base.OnEnd();
        range=defRange;
        if (magnet != null)
        {
            GameObject.Destroy(magnet_super);
            GameObject.Destroy(magnet);
        }
    }

    public override void Update()
    {
        base.Update();

        // The layer mask holds only the COIN layer bit, so other colliders in range are ignored.
        Collider[] cols = Physics.OverlapSphere(HeroAgent.heroPos, range, 1 << (int)Layer.COIN);
        foreach (Collider c in cols)
        {
            if (c.GetComponent<Coin>() != null)
            {
                c.GetComponent<Coin>().Fly(HeroAgent.tran);
            }

            if (c.GetComponent<PropCollect>() != null)
            {
                if (HeroAgent.ID == Hero.Shawn && HeroAgent.curHero.isSuper)
                {
                    c.GetComponent<PropCollect>().Fly(HeroAgent.tran);
                }
                
            }
        }
    }


}
