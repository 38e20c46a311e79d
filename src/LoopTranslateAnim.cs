/*
 * Snaps to local x 0, then loops a linear move to endX over dua seconds, restarting each cycle.
 */
using UnityEngine;
using DG.Tweening;

public class LoopTranslateAnim : MonoBehaviour
{

    public float dua;

    public float endX;

    void Start()
    {
        transform.localPosition = new Vector3(0, transform.localPosition.y, 0);
        transform.DOLocalMoveX(endX, dua).SetEase(Ease.Linear).SetLoops(-1);
    }
}
