/*
 * Obstacle that, once within 70 units of the hero, slides 100 units toward negative z over
 * moveDura seconds and blinks its day lights if it has them; Reset and Destroy stop the slide.
 */
using UnityEngine;
using DG.Tweening;

public class MoveObstacle : ColliderUnit
{
    public float moveDura = 2;

    private bool isMove;
    private Tweener tweener;

    void Update()
    {
        // isMove makes this fire once until Reset. With moveDura 2 the slide runs at 50 units per
        // second.
        if (!isMove && Vector3.Distance(self.position, HeroAgent.heroPos) < 70)
        {
            isMove = true;
            Move();
        }
    }

    private void Move()
    {
        tweener = self.DOMoveZ(-100, moveDura).SetEase(Ease.Linear).SetRelative();

        if (self.Find("day_light") != null)
        {
            self.Find("day_light").gameObject.SetActive(true);
            Transform l = self.Find("day_light/l");
            Transform r = self.Find("day_light/r");

            // Each fade takes 0.2 seconds, so 20 yoyo loops give 10 blinks over 4 seconds.
            l.GetComponent<Renderer>().material.DOFade(0, 0.2f).SetLoops(20, LoopType.Yoyo);
            r.GetComponent<Renderer>().material.DOFade(0, 0.2f).SetLoops(20, LoopType.Yoyo);
        }

    }

    public override void Reset()
    {
        if (tweener != null)
        {
            tweener.Kill(false);
        }

        base.Reset();
        isMove = false;
        if (self.Find("day_light") != null)
        {
            self.Find("day_light").gameObject.SetActive(false);
            self.Find("night_light").gameObject.SetActive(false);
        }
    }

    public override void Destroy()
    {
        if (tweener != null)
        {
            tweener.Kill(false);
        }

        Effect.Play("Obstacle_Destroy", self.position);
        self.gameObject.SetActive(false);
    }

}
