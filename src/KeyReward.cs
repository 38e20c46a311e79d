/*
 * Calls GetReward each frame while a hero exists and is less than 1 unit from this object.
 */
using UnityEngine;

public class KeyReward : Unit
{
    private Transform self;

    void Start()
    {
        self = this.transform;
    }

    void Update()
    {
        if (HeroAgent.curHero == null) return;
        float dist = Vector3.Distance(self.position, HeroAgent.heroPos);
        if (dist < 1)
        {
            GetReward();
        }
    }

    void GetReward()
    {

    }
}
