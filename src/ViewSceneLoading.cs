/*
 * Plays a two-panel curtain over a scene change. Show slides the left and right panels in from
 * -1000 and 1000 to 0 while fading the group in. When the right slide ends, it fires onOcclusion
 * once and schedules Hide after waitSec. Hide plays the same tweens backwards, and when the right
 * one finishes it closes the view and fires onPoke once. Each Hide needs a Show before it, because
 * the tweens are created in Show and set to null again in Hide's callbacks.
 */
using UnityEngine;
using DG.Tweening;

public class ViewSceneLoading : View {
    public System.Action onOcclusion;
    public System.Action onPoke;
    private RectTransform left;
    private RectTransform right;
    private CanvasGroup cg;

    private Tween PT_left;
    private Tween PT_right;
    private Tween AT;

    public float waitSec = 0.7f;

    public override void Init() {
        left = transform.Find("left") as RectTransform;
        right = transform.Find("right") as RectTransform;
        cg = transform.GetComponent<CanvasGroup>();

    }

    public override void Show() {
        gameObject.SetActive(true);
        left.anchoredPosition = new Vector2(-1000, 0);
        right.anchoredPosition = new Vector2(1000, 0); ;
        cg.alpha = 0;
        AT = cg.DOFade(1, 0.3f);
        // Auto-kill is off so that Hide can replay these tweens in reverse; Hide's completion
        // callbacks kill them instead.
        PT_left = left.DOAnchorPosX(0, 0.3f).SetEase(DG.Tweening.Ease.OutBack).SetAutoKill(false);
        PT_right = right.DOAnchorPosX(0, 0.3f).SetEase(DG.Tweening.Ease.OutBack).SetAutoKill(false)
            .OnComplete(() => {
                if (onOcclusion != null) {
                    onOcclusion();
                    onOcclusion = null;
                }
                // Invoke finds Hide by its name, so renaming the method stops the curtain from
                // opening without any compile error.
                Invoke("Hide", waitSec);
            });
    }

    public override void Hide() {
        AT.OnStepComplete(() => { AT.Kill(false); AT = null; });
        PT_left.OnStepComplete(() => { PT_left.Kill(false); PT_left = null; });
        PT_right.OnStepComplete(() => {
            Close();
            if (onPoke != null) {
                onPoke();
                onPoke = null;
            }
            PT_right.Kill(false); PT_right = null;
        });
        AT.PlayBackwards();
        PT_left.PlayBackwards();
        PT_right.PlayBackwards();
    }

    public override void Back() {
        ////nothing
    }
}
