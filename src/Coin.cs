/*
 * Collectible coin that moves toward a target transform at 30 units per second once Fly is called,
 * shrinks near the end, and is then hidden by Eat; Reset restores the pose cached in Start.
 */
using System;
using UnityEngine;

public class Coin : Unit
{
    private Transform self;
    private Vector3 oriPos;
    private Quaternion oriAngle;

    private bool isFlying;
    private Transform target;
    /// <summary>
    /// len is the distance at the moment Fly was called, used to turn the remaining distance into a
    /// ratio from 0 to 1.
    /// </summary>
    private float len;

    void Start()
    {
        self = this.transform;
        oriPos = self.localPosition;
        oriAngle = self.localRotation;
    }

    void Update()
    {
        if (target == null) return;

        if (isFlying)
        {
            self.position = Vector3.MoveTowards(self.position, target.position, 30 * Time.deltaTime);

            // Above 40% remaining the scale stays full. Below it, sqrt(2.5 * ratio) is 1 at 0.4,
            // so the size does not jump, and it is 0.05 at 0.001.
            float curLen =Vector3.Distance(self.position , target.position) / len;
            if (curLen > 0.4f)
            {
                curLen = 1;
            }
            else
            {

                curLen = Mathf.Sqrt(4 * 0.625f  * curLen);
            }

            self.localScale = Vector3.one * (curLen * 0.9f + 0.1f);

            // Reached when the remaining distance falls below 0.1% of len, for example under 0.02
            // units on a 20-unit flight.
            if (curLen < 0.05f)
            {
                Eat(target);
            }
            
        }



    }

    public void Fly(Transform tran)
    {
        // A coin already in flight ignores new targets, so calling Fly every frame does not reset
        // len.
        if (isFlying) return;
        isFlying = true;
        target = tran;
        len = Vector3.Distance(self.position ,target.position);
    }

    public void Eat(Transform tran)
    {
        isFlying = false;
        this.gameObject.SetActive(false);
        // Only a target whose name starts with Hero scores and plays the sound; other targets only
        // get the effect.
        if (tran.name.StartsWith("Hero"))
        {
            Effect.Play("Star_Collect", new Vector3(0, 1.2f, 0), tran);
            SoundManage.PlaySound("collect_coin");
            Game.curController.EatScore();
        }
        else
        {
            Effect.Play("Star_Collect", new Vector3(0,3,-0.5f), tran);
        }
    }

    public override void Reset()
    {
        // Skips coins whose Start has not run, since self and the cached pose are unset then.
        if (this.self != null && this.gameObject != null)
        {
            this.gameObject.SetActive(true);
            this.self.localPosition = oriPos;
            this.self.localRotation = oriAngle;
            this.self.localScale = Vector3.one;
            isFlying = false;
        }
        
    }

}
