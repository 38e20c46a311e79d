/*
 * Obstacle whose first child moves up or down by dist over moveDura seconds when the hero comes 10
 * to 12 z-units in front of it; Reset puts the child back at local y -2.
 */
using UnityEngine;
using DG.Tweening;

public class RiseFallObstacle : ColliderUnit
{
	public float moveDura=0.4f;

	private bool isMove;
	public bool isRise;
	public float dist = 2;
	private float origin_y=-2;
	private Tweener tweener;


	void Update()
	{
        // The move fires once on entering the window between 10 and 12 units. Leaving it on either
        // side clears isMove, so coming back in fires again, starting from wherever the child is.
        if (self.position.z - HeroAgent.heroPos.z < 12 )
        {
            if (self.position.z - HeroAgent.heroPos.z > 10)
            {
                if (!isMove)
                {
                    isMove = true;
                    if (tweener != null)
                    {
                        tweener.Kill(false);
                    }
                    // The move is relative: up by dist when isRise, otherwise down by dist.
                    tweener = this.transform.GetChild(0).DOMoveY(isRise ? dist : -dist, moveDura).SetEase(Ease.Linear).SetRelative();
                }

            }
            else
            {
                isMove = false;
            }
        }
        else
        {
            isMove = false;
        }
	}

    public override void Reset()
    {
        if (tweener != null)
        {
            tweener.Kill(false);
        }
        base.Reset();
        this.transform.GetChild(0).localPosition = new Vector3(0, origin_y, 0);
        isMove = false;
    }

    public override void Destroy()
    {
        if (tweener != null)
        {
            tweener.Kill(false);
        }
        
        Effect.Play("Obstacle_Destroy",self.position);
        self.gameObject.SetActive(false);
    }

}
