/*
 * Runs a barrier whose pole starts at 90 degrees about z and swings to 0 or 180 once the hero gets
 * close. Update checks the hero's distance every frame. Inside 100 units it resets the pole once,
 * records whether the gate was rotated and zeroes the gate's rotation. Inside 10 units it tweens
 * the pole over 0.3 seconds and latches isDown so the swing happens only once. Reset restores the
 * pole and all three flags, so a reused gate repeats the cycle.
 */
using DG.Tweening;
using UnityEngine;

public class CarGate : ColliderUnit
{
    private GameObject pole;
    private bool isDown = false;
    private bool isInitState = false;

    public override void Start()
    {
        base.Start();
        pole = self.GetChild(0).gameObject;
        pole.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
    }

    public override void Reset()
    {
        base.Reset();
        pole.GetComponent<Collider>().enabled = true;
        pole.SetActive(true);
        pole.transform.localPosition = new Vector3(0, 1.8f, 0);
        pole.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
        isDown = false;
        isInitState = false;
        is180 = false;
    }
    private bool is180 = false;
    private void Update()
    {
        if (!isDown)
        {
            if (!isInitState && Vector3.Distance(self.position, HeroAgent.heroPos) < 100)
            {
                pole.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                isInitState = true;
                // A nonzero y component of the gate's rotation quaternion sets is180, which sends
                // the pole to 180 instead of 0 degrees once the gate's own rotation has been
                // cleared on the next line.
                is180 = !(self.localRotation.y == 0);
                self.localRotation = Quaternion.Euler(Vector3.zero);
            }

            if (Vector3.Distance(self.position, HeroAgent.heroPos) < 10)
            {
                pole.transform.DOLocalRotate(new Vector3(0, 0, is180 ? 180 : 0), 0.3f);
                isDown = true;
            }
        }
    }

    public override void Destroy()
    {
        self.gameObject.SetActive(false);
    }
}
