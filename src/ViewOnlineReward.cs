/*
 * A gift button counts down to the next online reward. On enable it asks DataOnlineReward for the
 * status when the network is up, and otherwise hides itself. Refresh then reads the next reward
 * time and starts CountSec, which Update repeats about once per second while bCountSec is set. The
 * View lifecycle overrides are left empty, so this component is driven only by enable, disable and
 * clicks.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class ViewOnlineReward : View
{
    private Text txt_lefttime;
    private Button btn;
    private Tween rewardTw;

    private GameObject UI_lihe;

    /// <summary>
    /// True only while the reward time is positive and still in the future; both Update and
    /// onClickReward check it.
    /// </summary>
    bool bCountSec = false;
    private List<Tween> tweens = new List<Tween>();

    private float lastTime;

    private long nextRewardsTime;
    private Tween tw_reward;

    public override void Init()
    {
        txt_lefttime = transform.Find("time").GetComponent<Text>();
        UI_lihe = transform.Find("UI_lihe").gameObject;
        UI_lihe.SetActive(false);
        btn = transform.GetComponent<Button>();
        btn.onClick.AddListener(onClickReward);

    }
    public override void Show()
    {
        
    }
    public override void Back()
    {
        
    }
    public override void Hide()
    {
        
    }
    public override void Close()
    {
        
    }
    void OnEnable()
    {
        if (NetHelper.HasNet)
        {
            DataOnlineReward.GetOnlineRewardStatus(Refresh);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    private void OnDisable()
    {
        ClearTweens();
    }

    private void ClearTweens()
    {
        // The i-- after each RemoveAt keeps the index at 0, so every entry is killed and the list
        // ends empty.
        for (int i = 0; i < tweens.Count; i++)
        {
            if (tweens[i] != null)
            {
                tweens[i].Kill();
                tweens[i] = null;
            }
            tweens.RemoveAt(i--);
        }
    }

    private void Update()
    {
        if(bCountSec)
        {
            if (Time.time - lastTime >= 1)
            {
                lastTime = Time.time;
                CountSec();
            }
        }
    }

    private void Refresh()
    {
        nextRewardsTime = DataOnlineReward.getNextRefreshTime();
        if (tw_reward != null)
        {
            tw_reward.Kill();
            tw_reward = null;
        }
        CountSec();
    }
  
    private void CountSec()
    {
        // A time of 0 stops the countdown and falls into the claimable branch below, because
        // SysTime is at least 0.
        bCountSec = NetHelper.SysTime < nextRewardsTime && nextRewardsTime>0;
        // A negative time means all rewards are taken, so the button hides itself, and its
        // OnDisable clears the tweens.
        if (nextRewardsTime < 0)
        {
            UI_lihe.SetActive(false);
            txt_lefttime.text = "已完成";
            gameObject.SetActive(false);
        }else if (NetHelper.SysTime >= nextRewardsTime)
        {
            UI_lihe.SetActive(true);
            txt_lefttime.text = "领取";
        }else
        {
            UI_lihe.SetActive(false);
            long countTime = nextRewardsTime - NetHelper.SysTime;
            // The difference is taken as milliseconds. For example, 125000 ms gives 125 s, shown
            // as "02:05". Minutes are not capped, so two hours shows "120:00".
            int i = (int)(countTime / 1000);
            txt_lefttime.text = string.Format("{0:00}:{1:00}", i / 60, i % 60);
        }
    }

    private void onClickReward()
    {
        if(bCountSec)
        {
             ViewMsg.Open("当前礼包领取时间未到", "提示", null, 36, TextAnchor.MiddleCenter);
            return;
        }
        if (!NetHelper.HasNet)
        {
             ViewMsg.Open("当前网络未连接，请连接网络，再来领取!", "提示", null, 36, TextAnchor.MiddleCenter);
            return;
        }
        // After a successful claim the status is fetched again, so Refresh picks up the next
        // reward time and restarts the countdown.
        DataOnlineReward.TakeOnlineReward(delegate()
        {
            DataOnlineReward.GetOnlineRewardStatus(Refresh);
        });
       
    }

}
