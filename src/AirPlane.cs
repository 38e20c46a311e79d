/*
 * Flight power-up: on add it puts the hero in fly mode, attaches a plane model and a hidden
 * parachute under the hero, and hides the body and foot parts of both the model and modelSurper
 * rigs. While it runs, each Update also lays a trail of pooled prop_5 objects ahead of the hero at
 * height 13, until the last 2.4 seconds of its duration. On end the hidden parts come back, the
 * plane is hidden and the parachute shown, and input is disabled for 1.7 seconds; after that, both
 * attached objects are destroyed and input is restored.
 */
using UnityEngine;

public class AirPlane : PowerProp
{
    private GameObject plane;
    private GameObject parachute;

    private Transform body;
    private Transform foot;
    private Transform s_body;
    private Transform s_foot;
    public override void OnAdd()
    {
        // zPos is the z of the next spawned object; it starts 10 units ahead of the hero.
        this.zPos = (int)HeroAgent.heroPos.z + 10;
        HeroAgent.SetFlyMode(true);

        plane = GameObject.Instantiate(Resources.Load<GameObject>("Scene/Props/powerUp_304_plane"));

        parachute = GameObject.Instantiate(Resources.Load<GameObject>("Scene/Props/powerUp_304_parachute"));

        plane.transform.SetParent(HeroAgent.tran);
        plane.transform.localScale = Vector3.one * 0.8f;
        plane.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        plane.transform.localPosition = new Vector3(0, 0.30f, -0.1f);

        parachute.transform.SetParent(HeroAgent.tran);
        parachute.transform.localScale = Vector3.one * 0.8f;
        parachute.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        parachute.transform.localPosition = new Vector3(0, 1.5f, 0);
        parachute.gameObject.SetActive(false);

        // Scans the direct children of model; when several names contain body or foot, the last
        // match is kept, and a name containing both sets both fields.
        foreach (Transform t in HeroAgent.tran.Find("model"))
        {
            if (t.name.Contains("body"))
            {
                this.body = t;
            }
            if (t.name.Contains("foot"))
            {
                this.foot = t;
            }
        }

        foreach (Transform t in HeroAgent.tran.Find("modelSurper"))
        {
            if (t.name.Contains("body"))
            {
                this.s_body = t;
            }
            if (t.name.Contains("foot"))
            {
                this.s_foot = t;
            }
        }

        if (body != null)
        {
            body.gameObject.SetActive(false);
        }
        if (foot != null)
        {
            foot.gameObject.SetActive(false);
        }

        if (s_body != null)
        {
            s_body.gameObject.SetActive(false);
        }
        if (s_foot != null)
        {
            s_foot.gameObject.SetActive(false);
        }
    }

    public override void OnEnd()
    {
        HeroAgent.SetFlyMode(false);
        if (body != null)
        {
            body.gameObject.SetActive(true);
        }
        if (foot != null)
        {
            foot.gameObject.SetActive(true);
        }

        if (s_body != null)
        {
            s_body.gameObject.SetActive(true);
        }
        if (s_foot != null)
        {
            s_foot.gameObject.SetActive(true);
        }

        plane.gameObject.SetActive(false);
        parachute.gameObject.SetActive(true);

        // Input stays off until the delayed callback turns it back on 1.7 seconds later, after the
        // parachute has been shown.
        HeroAgent.GetCurController().isInputEnable = false;
        CoroutineRunner.DelayRun(delegate
        {
            GameObject.Destroy(plane);
            GameObject.Destroy(parachute);
            HeroAgent.GetCurController().isInputEnable = true;
        }, 1.7f);
        base.OnEnd();

        Game.curController.ClearNearObs(60);
    }

    public override void Update()
    {
        base.Update();

        GoldGenerator();
    }

    private int zPos;
    private float lane;
    private int index;
    private void GoldGenerator()
    {
        // No spawning once fewer than 2.4 seconds remain; for example, dura 10 stops at curTime
        // 7.6.
        if (dura - curTime < 2.4f)
        {
            return;
        }
        // At most one object per frame, each 3 units past the last, until the trail reaches 70
        // units ahead of the hero.
        if (zPos < HeroAgent.heroPos.z + 70)
        {
            zPos += 3;
            GameObject prop = ObjectPool.GetPropObj("prop_5");
            // index counts spawns in the current lane, so each lane gets 6 spawns in a row. On the
            // seventh call a nonzero lane goes back to 0, and lane 0 moves to Random.Range(-1, 2)
            // times roadWidth, which is -1, 0 or 1 lane, so it may stay at 0.
            if (index > 5)
            {
                index = 0;
                if (lane < 0 || lane > 0)
                {
                    lane = 0;
                }
                else
                {
                    lane = Random.Range(-1, 2) * Game.roadWidth;
                }
            }
            index++;
            prop.transform.position = new Vector3(lane, 13, zPos);
        }
    }
}
