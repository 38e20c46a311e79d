/*
 * Gives a collidable scenery unit an optional random pooled decoration when it starts. When
 * struck, it turns off its collider, tweens away and destroys itself when the tween completes.
 * Reset turns the collider back on, so Start must have cached it first.
 */
using UnityEngine;
using DG.Tweening;

public class ColliderUnit : Unit
{
    protected Collider coll;
    public Transform self;
    public string[] randomWidget;
    public int widgetOffestY = 0;

    public virtual void Start()
    {
        self = transform;
        coll = self.GetComponent<Collider>();
        RandomWidget();
    }

    public override void Reset()
    {
        coll.enabled = true;
    }

    public void RandomWidget()
    {
        if (randomWidget.Length > 0)
        {
            string name = randomWidget[Random.Range(0, randomWidget.Length)];
            GameObject widget = ObjectPool.GetObsObj(name);
            widget.transform.SetParent(self);
            widget.transform.localPosition = new Vector3(0, widgetOffestY, 0);
            widget.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }

    public virtual void HitFly()
    {
        coll.enabled = false;
        // Relative offset: x jitter in [-1, 1], y from 10 to 18 and z from 10 to 14, since the int
        // Random.Range excludes its maximum.
        Vector3 dir = new Vector3(Random.Range(-1f, 1f),Random.Range(10, 19), Random.Range(10, 15));
        self.transform.DOMove(dir, 0.3f).SetRelative().OnComplete(Destroy);
        Effect.Play("Hurt", new Vector3(0, 1.2f, 0), HeroAgent.tran);
    }
}
