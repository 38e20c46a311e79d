/*
 * Runs the time robber's sequence. Birth places it waiting at a z position. SetEnable hides Unit
 * objects in the 100 units ahead and starts Escape, which slows time briefly, then makes the
 * robber follow the hero at a distance tweened to 1 before starting the rob through
 * RobTimeController. While isEscape is set, Behaviour pins its z to the hero's z plus distance;
 * StopRobber and SetDisable clear it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class TimeRobber : AICharacter
{
    private bool isEscape = false;

    public override void Birth(int showZ)
    {
        base.Birth(showZ);
        tran.localPosition = new Vector3(0, 0, showZ);
        isEscape = false;
        animator.Play("wait");
        tran.gameObject.SetActive(true);
    }

    public override void Behaviour()
    {
        if (isEscape)
        {
            // Keeps a fixed gap ahead of the hero. Only z follows the hero; x and y keep their
            // current values.
            tran.position = new Vector3(tran.position.x, tran.position.y, HeroAgent.heroPos.z + distance);
        }
    }

    public void SetRunning(bool running)
    {
        isRunning = running;
        // One specific hero makes the robber use the "run 0" animation instead of "run".
        if (HeroAgent.ID == Consts.HEROID_LINZHILING)
        {
            animator.Play("run 0");
        }
        else
        {
            animator.Play("run");
        }
    }

    public override void SetEnable()
    { 
        StartCoroutine(Escape());

            // The ray starts at x 0 and height 1.5 at the robber's z and runs 100 units forward.
            // It hides a Unit found on the hit collider, or else on the collider's parent.
            RaycastHit[] hits = Physics.RaycastAll(new Vector3(0, 1.5f, tran.position.z), transform.forward, 100f);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.GetComponent<Unit>())
                {
                    hits[i].collider.gameObject.SetActive(false);
                }
                else if (hits[i].transform.parent.GetComponent<Unit>())
                {
                    hits[i].transform.parent.gameObject.SetActive(false);
                }
            }
    }

    private IEnumerator Escape()
    {
        // Time.deltaTime is scaled, so 0.5 scaled seconds at scale 0.3 takes about 1.67 real
        // seconds.
        Time.timeScale = 0.3f;
        animator.Play("provocation");
        float t = 0;
        // The gap is captured here so the robber holds its place relative to the hero during the
        // slow motion.
        distance = tran.position.z - HeroAgent.heroPos.z;

        while (t < 0.5)
        {
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime;
            tran.position = new Vector3(tran.position.x, tran.position.y, HeroAgent.heroPos.z + distance);
        }

        Time.timeScale = 1;

        isEscape = true;
        // The gap shrinks to 1 over one second, then the rob starts.
        DOTween.To(() => distance, x => distance = x, 1, 1).OnComplete(() =>
        {
            StartRobber();
        });
    }

    public void ModifyPos()
    {
        // Nudges the robber back toward the centre, one action per call: x below -0.5 turns right,
        // x above 0.5 turns left, and y above 1 drops down.
        if (tran.position.x < -0.5f)
        {
            TurnRight();
        }
        else if (tran.position.x > 0.5f)
        {
            TurnLeft();
        }
        else if(tran.position.y > 1f)
        {
            TurnDown();
        }
    }

    public override void SetDisable()
    {
        isEscape = false;
        tran.gameObject.SetActive(false);
    }

    private void StartRobber()
    {
        RobTimeController.Instance.StartRob();
        animator.Play("escape2");
        ViewWidget.ShowBubble("handle");
    }

    public void StopRobber()
    {
        // Resets the gap to 10 and stops the hero-following in Behaviour.
        distance = 10;
        isEscape = false;
    }
}
