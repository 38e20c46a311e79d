/*
 * Turns run blood on in the current controller while active and off on end.
 */
using UnityEngine;

public class ReBlood : PowerProp
{
    public override void OnAdd()
    {
        Game.curController.SetRunBlood(true);
    }

    public override void OnEnd()
    {
        Game.curController.SetRunBlood(false);
        base.OnEnd();
    }

}
