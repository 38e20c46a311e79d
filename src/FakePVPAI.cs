/*
 * Fakes an online opponent. StartMatch waits a random 5 to 10 seconds in a coroutine, names a
 * rival and reports success. Update then drives the inherited second-player score, kills and
 * coins. While the player runs, the opponent copies most of the player's gains; after the player
 * ends, it waits in proportion to the remaining distance and finishes with a random bonus.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FakePVPAI : PVPAI
{
    // for singleton
    static FakePVPAI instance;
    /// <summary>
    /// Created lazily on first access; after Destory clears it, the next access builds a fresh
    /// object with every field reset.
    /// </summary>
    public static FakePVPAI Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FakePVPAI();
            }
            return instance;
        }
    }

    // private fields
    float random_time;
    float random_time_timer = 0;
    bool matchEnd;

    UnityEngine.Events.UnityAction callback_fail;
    UnityEngine.Events.UnityAction callback_success;

    int preScore;
    int preKill;
    int preCoin;

    float delay_time;
    float dist_from_endpoint;
    float time_now;

    /// <summary>
    /// Early death distance, or -1 when the opponent runs to the end of the map.
    /// </summary>
    float dieDist = -1;

    public override void StartMatch(UnityEngine.Events.UnityAction match_success, UnityEngine.Events.UnityAction match_fail)
    {
        random_time = UnityEngine.Random.Range(5f, 10f);
        matchEnd = false;
        callback_fail = match_fail;
        callback_success = match_success;
        CoroutineRunner.StartCoroutineRunner(match());
    }

    IEnumerator match()
    {
        while (!matchEnd)
        {
            yield return 1;
            random_time_timer += Time.deltaTime;
            if (random_time_timer >= random_time)
            {
                matchEnd = true;
                rival_name = DataRank.RandomName();
                callback_success();
            }
        }
    }

    protected override void Update_P2ToP1(float posZ, int s, int k, int c)
    {
    }

    public override void StartGame()
    {
        base.StartGame();
        // In about one game in twenty, the opponent dies somewhere between 200 and the map length.
        if (UnityEngine.Random.Range(0f, 1f) < 0.05f)
        {
            dieDist = UnityEngine.Random.Range(200f, map_len);
        }
        else dieDist = -1;
    }

    protected override void Update()
    {
        base.Update();

        // Computed only once, because delay_time stays non-zero afterwards. Example: map_len 2100
        // and the player ending at 700 leave 1400, which gives a 20 second delay at 70 units per
        // second.
        if (p1_end && delay_time == 0f)
        {
            dist_from_endpoint = (dieDist == -1 ? map_len : dieDist) - p1_posZ;
            delay_time = dist_from_endpoint / 70f;
            time_now = Time.realtimeSinceStartup;
            Debug.Log("wait ai to end... time=" + delay_time);
        }

        if (p1_end && !p2_end)
        {
            // Uses real time, so changes to the game time scale do not affect the wait.
            if (Time.realtimeSinceStartup - time_now > delay_time)
            {
                Debug.Log("ai ends up");
                float random = UnityEngine.Random.Range(0.9f, 1.05f);
                p2_score += (int)(random * dist_from_endpoint);
                p2_killcount += (int)(UnityEngine.Random.Range(0.1f, 1f) * 10);
                p2_coin += (int)(UnityEngine.Random.Range(0.1f, 1f) * 100);
                P2Die();
            }
        }
        else
        {
            // Each positive gain since the last frame is mirrored with 95 percent probability; the
            // pre values advance either way, so a skipped gain is lost.
            int ds = p1_score - preScore;
            if (ds > 0)
            {
                preScore = p1_score;
                p2_score += UnityEngine.Random.Range(0f, 1f) < 0.95f ? ds : 0;
            }
            int dk = p1_killcount - preKill;
            if (dk > 0)
            {
                preKill = p1_killcount;
                p2_killcount += UnityEngine.Random.Range(0f, 1f) < 0.95f ? dk : 0;
            }
            int dc = p1_coin - preCoin;
            if (dc > 0)
            {
                preCoin = p1_coin;
                p2_coin += UnityEngine.Random.Range(0f, 1f) < 0.95f ? dc : 0;
            }
        }
    }

    public override void Destory()
    {
        base.Destory();
        if (instance != null)
        {
            instance = null;
        }
    }
}
