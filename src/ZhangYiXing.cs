/*
 * While evolved, a coroutine grants the helmet power-up every secGap seconds; UnEvo stops it.
 */
using System.Collections;
using UnityEngine;

public class ZhangYiXing : Hero
{
    float timer = 0f;
    public float secGap = 2f;
    Coroutine runner;

    IEnumerator GenHelmet() {
        // Starting at secGap makes the first helmet arrive one frame after Evo.
        timer = secGap;
        while (true) {
            yield return 1;
            timer += Time.deltaTime;
            if (timer >= secGap) {
                timer = 0f;
                GameAssist.UsePowerUp(Consts.POWERUP_ID_HELMET, true, 0);
            }
        }
    }

    public override void Evo()
    {
        runner = CoroutineRunner.StartCoroutineRunner(GenHelmet());
    }

    public override void UnEvo()
    {
        if (runner != null) {
            CoroutineRunner.StopRunner(runner);
        }
    }
}
