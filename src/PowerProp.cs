/*
 * Base for timed power-ups. Trigger stores the id, duration and callbacks and calls OnAdd, which
 * may change dura; it then either starts the Continued coroutine or ends at once. Continued calls
 * Update every frame, and Update reports progress through updateCallBack. OnEnd reports the id
 * through endCallBack and destroys effectObj.
 */
using System;
using UnityEngine;
using System.Collections;

public class PowerProp
{
    public int id;
    public Action<int> endCallBack;
    public Action<int, float> updateCallBack;

    public float curTime;
    public float dura;

    protected GameObject effectObj;

    protected Coroutine coroutine;

    public void Trigger(int id, float duraValue, Action<int> endCallBack, Action<int, float> updateCallBack)
    {
        this.id = id;
        this.dura = duraValue;
        this.endCallBack = endCallBack;
        this.updateCallBack = updateCallBack;

        OnAdd();

        // dura -1 runs until Remove; 0 or any other negative value ends at once.
        if (dura > 0 || dura == -1)
        {
            coroutine = CoroutineRunner.StartCoroutineRunner(Continued());
        } 
        else
        {
            OnEnd();
        }
    }

    public virtual void OnAdd()
    {

    }

    public virtual void OnEnd()
    {
        endCallBack(this.id);
        if (this.effectObj != null)
        {
            GameObject.Destroy(this.effectObj);
        }
    }

    IEnumerator Continued()
    {
        // With negative dura the loop never exits, so OnEnd comes only from Remove or a subclass.
        if (dura < 0)
        {
            while (true)
            {
                Update();
                yield return 1;
            }
        }
        curTime = 0;

        float tmp = Time.realtimeSinceStartup;
        while (curTime < dura)
        {
            curTime += Time.deltaTime;
            Update();
            yield return new WaitForEndOfFrame();
        }

        OnEnd();
    }

    public virtual void Update()
    {
        // Progress is curTime over dura; for example, 3 of 10 seconds gives 0.3.
        updateCallBack(this.id, curTime / dura);
    }

    public void Remove()
    {
        CoroutineRunner.StopRunner(coroutine);
        OnEnd();
    }

}
