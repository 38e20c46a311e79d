/*
 * Evo starts the magnet power-up for GameAssist.TalentTime, removes its icon from the game view
 * and sets Magnet.range to 50; UnEvo and ReadyGo add nothing.
 */
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine;
using DG.Tweening;

public class SunHongLei : Hero
{
    public override void ReadyGo(HeroInfo heroInfo)
    {
        base.ReadyGo(heroInfo);
    }
    public override void Evo()
    {
        GameAssist.UsePowerUp(Consts.POWERUP_ID_MAGNET, true, GameAssist.TalentTime);
        Debug.LogError("TalentTime:" + GameAssist.TalentTime);
        ViewGame.RemovePowerUpIcon(Consts.POWERUP_ID_MAGNET);

        Magnet.range = 50f;
    }

    public override void UnEvo()
    {

    }
}
