using System.Collections;
using UnityEngine;

public class Lighty : Hero
{
    /// <summary>
    /// Starts a cooldown that restarts itself every skillValue seconds for as long as the object
    /// lives.
    /// </summary>
    public override void ReadyGo(HeroInfo heroInfo)
    {
        base.ReadyGo(heroInfo);

        SkillTrigger();
    }

    float curTime = 0f;

    private void SkillTrigger()
    {
        StartCoroutine(CDCool());
    }

    private IEnumerator CDCool()
    {
        curTime = skillValue;
        Debug.Log("skillValue:" + curTime);
        // Counts the cooldown down one frame at a time; a skillValue of 0 or less waits a single frame.
        if (curTime <= 0) yield return 1;
        while (curTime > 0)
        {
            curTime -= Time.deltaTime;
            yield return 1;
        }
        SkillTrigger();
    }
}
