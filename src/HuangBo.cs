/*
 * A Hero whose Evo only logs GameAssist.TalentTime as an error and whose UnEvo does nothing.
 */
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine;
using DG.Tweening;

public class HuangBo : Hero
{
    public override void Evo()
    {
        Debug.LogError("TalentTime:" + GameAssist.TalentTime);
    }

    public override void UnEvo()
    {

    }
}
