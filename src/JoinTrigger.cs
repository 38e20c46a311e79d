/*
 * Acts only when the hero is within 27 z-units. Input is disabled and the camera set near while
 * the hero is between 26 units before and 24 units past this object; otherwise input is enabled
 * and the camera goes to run mode.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class JoinTrigger : MonoBehaviour
{
    void Update()
    {
        if (Mathf.Abs(HeroAgent.heroPos.z - transform.position.z) > 27.0f)
            return;

        bool flag = Mathf.Abs(HeroAgent.heroPos.z - transform.position.z+1) > 25.0f;
        HeroAgent.GetCurController().SetInputEnable(flag);

        if (flag) GameCamera.Instance.ToRun();
        else GameCamera.Instance.SetNear();
    }
}
