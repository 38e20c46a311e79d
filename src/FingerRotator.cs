/*
 * Loops a UI element's Z rotation toward 10 degrees every half second, shaped by curve. Each
 * enable restarts the rotation from zero, and each disable kills the tween.
 */
using UnityEngine;
using DG.Tweening;

public class FingerRotator : MonoBehaviour
{
    public AnimationCurve curve;

    public Tween tween;

    Vector2 startPos;

    void Awake()
    {
        startPos = (transform as RectTransform).anchoredPosition;
    }

    void OnEnable()
    {
        (transform as RectTransform).localEulerAngles = Vector3.zero;
        tween = (transform as RectTransform).DORotate(new Vector3(0, 0, 10), 0.5f).SetEase(curve).SetLoops(-1);
    }

    void OnDisable()
    {
        if (tween != null)
        {
            tween.Kill();
            tween = null;
        }
    }
}
