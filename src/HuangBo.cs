using System.Runtime.CompilerServices;
using Frequency;
using UnityEngine.Events;
using ZalvirexSDK;
using ZalvirexSDKAPI;
using UnityEngine;
using DG.Tweening;

public class HuangBo : Hero
{
    /// <summary>
    /// Only logs the talent duration; the hero has no effect of its own.
    /// </summary>
    public override void Evo()
    {
        Debug.LogError("TalentTime:" + GameAssist.TalentTime);
    }

    public override void UnEvo()
    {

    }
}
