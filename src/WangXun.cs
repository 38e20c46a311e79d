/*
 * A Hero whose Evo enables the controller's double jump and whose UnEvo disables it again.
 */
using UnityEngine;

public class WangXun : Hero {

    public override void ReadyGo(HeroInfo heroInfo)
    {
        base.ReadyGo(heroInfo);
    }

    public override void Evo()
    {
        heroController.SetCanDoubleJump();
    }

    public override void UnEvo()
    {
        heroController.SetCanDoubleJump(false);
    }
}
