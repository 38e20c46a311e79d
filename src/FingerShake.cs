/*
 * Loops a UI element's anchored Y from its Awake position toward 20 units higher over one second,
 * eased by curve. Each enable first resets the position, and each disable kills the tween.
 */
using UnityEngine;
using DG.Tweening;

public class FingerShake : MonoBehaviour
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
        (transform as RectTransform).anchoredPosition = startPos;
        tween = (transform as RectTransform).DOAnchorPosY(startPos.y + 20, 1).SetEase(curve).SetLoops(-1);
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
