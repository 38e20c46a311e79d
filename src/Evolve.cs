/*
 * Evolves the hero while active and degenerates it on end.
 */
using UnityEngine;

public class Evolve : PowerProp
{
    public override void OnAdd()
    {
        HeroAgent.Evo();
    }

    public override void OnEnd()
    {
        HeroAgent.Degenerate();
        base.OnEnd();
    }
}
