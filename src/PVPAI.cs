using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// Versus-mode state for two players. Both sides report position, score, kills and coins; the game
/// ends only after both P1Die and P2Die have been called, in either order.
/// </summary>
public class PVPAI
{

    public float map_len = 2100;

    /// <summary>
    /// 死亡的z坐标
    /// </summary>
    public float die_pos_z;

    /// <summary>
    /// P1的分数
    /// </summary>
    public int p1_score;

    /// <summary>
    /// P1的杀敌数
    /// </summary>
    public int p1_killcount;

    /// <summary>
    /// P1的金币
    /// </summary>
    public int p1_coin;

    /// <summary>
    /// P2的分数
    /// </summary>
    public int p2_score;

    /// <summary>
    /// P2的杀敌数
    /// </summary>
    public int p2_killcount;

    /// <summary>
    /// P2的金币
    /// </summary>
    public int p2_coin;

    /// <summary>
    /// P1的z轴坐标
    /// </summary>
    public float p1_posZ;

    /// <summary>
    /// P2的z轴坐标
    /// </summary>
    public float p2_posZ;

    /// <summary>
    /// P2的变换 自己
    /// </summary>
    private Transform p2_trans;

    /// <summary>
    /// 对手名称
    /// </summary>
    public string rival_name = string.Empty;

    public int rival_heroid;

    public bool isGameEnd;

    /// <summary>
    /// P1是否结束
    /// </summary>
    public bool p1_end;

    /// <summary>
    /// P2是否结束
    /// </summary>
    public bool p2_end;

    private Coroutine runner;

    /// <summary>
    /// 同步P1数据到P2并且更新
    /// </summary>
    /// <param name="posZ"></param>
    /// <param name="s"></param>
    /// <param name="k"></param>
    /// <param name="c"></param>
    protected virtual void Update_P1ToP2(float posZ, int s, int k, int c)
    {
    }

    /// <summary>
    /// 接收P2数据并且更新
    /// </summary>
    protected virtual void Update_P2ToP1(float posZ, int s, int k, int c)
    {
    }

    /// <summary>
    /// 内部基类更新 用在派生类
    /// </summary>
    protected virtual void Update()
    {
    }

    /// <summary>
    /// Marks P1 finished. isGameEnd turns true only when P2 has already finished too, so the update
    /// loop keeps reporting P2 until then.
    /// </summary>
    public virtual void P1Die()
    {
        p1_end = true;
        if (p1_end && p2_end)
        {
            isGameEnd = true;
        }
        Debug.Log("===> P1Die");
    }

    public virtual void UploadScores(int state, int score)
    {
    }

    /// <summary>
    /// Mirror of P1Die: whichever side dies second is the one that ends the game.
    /// </summary>
    public virtual void P2Die()
    {
        p2_end = true;
        if (p1_end && p2_end)
        {
            isGameEnd = true;
        }
        Debug.Log("===> P2Die");
    }

    /// <summary>
    /// Clears the end flags before starting the loop; without this a second match would end its
    /// loop after the first tick.
    /// </summary>
    public virtual void StartGame()
    {
        isGameEnd = false;
        p1_end = false;
        p2_end = false;
        runner = CoroutineRunner.StartCoroutineRunner(update());
        p2_trans = GameObject.Find("Character").transform;
    }

    /// <summary>
    /// Ticks every 0.5 s until isGameEnd. A side that has finished is no longer synced, but the
    /// other side keeps updating. The end check runs before the wait, so after the game ends one
    /// more tick still runs.
    /// </summary>
    IEnumerator update()
    {
        while (!isGameEnd)
        {
            yield return new WaitForSeconds(0.5f);
            Update();
            if (!p1_end)
                Update_P1ToP2(p1_posZ, p1_score, p1_killcount, p1_coin);
            if (!p2_end)
                Update_P2ToP1(p2_posZ, p2_score, p2_killcount, p2_coin);
        }
        Debug.Log("===> GameEnd");
    }

    public virtual void StartMatch(UnityAction match_success, UnityAction match_fail)
    {
    }

    /// <summary>
    /// Stops the update coroutine even if the game has not ended.
    /// </summary>
    public virtual void Destory()
    {
        p2_trans = null;
        CoroutineRunner.StopRunner(runner);
    }
}
