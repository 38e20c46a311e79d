/*
 * Runs the week and month card screen. Show requests the card reward status with Refresh as its
 * callback and subscribes Refresh to currency notifications; Hide unsubscribes it. The screen
 * therefore redraws whenever data arrives while it is open. Refresh derives each button's
 * visibility, enabled state and label, and the remaining-days text, from DataMonthCard. The buy
 * and claim handlers send a card id to DataMonthCard and, in their callbacks, request the status
 * again so that Refresh runs on fresh data.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ViewMonthCard:View
{
    private Text txt_leftTime_week;
    private Text txt_leftTime_month;

    private Button btn_buy_week;
    private Button btn_buy_month;
    private Button btn_reward_week;
    private Button btn_reward_month;

    public override void Init()
    {
        txt_leftTime_week = content.Find("weekCard/txt_leftTime").GetComponent<Text>();
        txt_leftTime_month = content.Find("monthCard/txt_leftTime").GetComponent<Text>();

        content.Find("btn_exit").GetComponent<Button>()
            .onClick.AddListener(onClickBtnExit);
        btn_buy_week = content.Find("weekCard/btn_buy").GetComponent<Button>();
        btn_buy_week.onClick.AddListener(onClickBtnBuyWeekCard);
        btn_buy_month = content.Find("monthCard/btn_buy").GetComponent<Button>();
        btn_buy_month.onClick.AddListener(onClickBtnBuyMonthCard);
        btn_reward_week = content.Find("weekCard/btn_reward").GetComponent<Button>();
        btn_reward_week.onClick.AddListener(onClickBtnRewardsWeekCard);
        btn_reward_month = content.Find("monthCard/btn_reward").GetComponent<Button>();
        btn_reward_month.onClick.AddListener(onClickBtnRewardsMonthCard);
    }

    public override void Show()
    {
        base.Show();
        DataMonthCard.GetCardRewardsStatus(Refresh);

        DataProp.RegisterCurrencyNotify(Refresh);
    }

    public override void Hide()
    {
        base.Hide();
        DataProp.RemoveCurrencyNotify(Refresh);
    }
    
    /// <summary>
    /// A card with num above 0 shows its claim button instead of its buy button. The claim button
    /// only responds when its status is 0, and status 1 switches its label to the claimed text. For
    /// example, weekCard.num 1 with weekCardStatus 1 shows a disabled claim button marked as
    /// claimed.
    /// </summary>
    private void Refresh()
    {
        btn_buy_week.gameObject.SetActive(DataMonthCard.weekCard.num <= 0);
        btn_buy_month.gameObject.SetActive(DataMonthCard.monthCard.num <= 0);
        btn_reward_week.gameObject.SetActive(DataMonthCard.weekCard.num > 0);
        btn_reward_month.gameObject.SetActive(DataMonthCard.monthCard.num > 0);
        btn_reward_week.enabled = DataMonthCard.cardStatus.weekCardStatus == 0;
        btn_reward_month.enabled = DataMonthCard.cardStatus.monthCardStatus == 0;
        btn_reward_week.transform.Find("Text").GetComponent<Text>().text = DataMonthCard.cardStatus.weekCardStatus == 1 ? "已领取" : "领取";
        btn_reward_month.transform.Find("Text").GetComponent<Text>().text = DataMonthCard.cardStatus.monthCardStatus == 1 ? "已领取" : "领取";
        if (DataMonthCard.weekCard.num <= 0)
        {
            txt_leftTime_week.text = string.Empty;
        }
        else
        {
            // Counts the days from server time to expiry. A value of 3 shows "剩余3天". A negative
            // value treats the card as expired and overrides the earlier toggles, showing buy
            // instead of claim.
            int days = Util.DateDiffOfDay(NetHelper.SysTime, DataMonthCard.weekCard.expireData);
            Debug.Log(String.Format("ExpireDay {0} {1} days {2}", Util.CovertIntDateTime(NetHelper.SysTime), Util.CovertIntDateTime(DataMonthCard.weekCard.expireData), days));
            if (days<0)
            {
                txt_leftTime_week.gameObject.SetActive(false);
                btn_buy_week.gameObject.SetActive(true);
                btn_reward_week.gameObject.SetActive(false);
            }
            else
            {
                txt_leftTime_week.gameObject.SetActive(true);
                txt_leftTime_week.text = String.Format("剩余{0}天", days);
            }
        }

        if (DataMonthCard.monthCard.num <= 0)
        {
            txt_leftTime_month.text = string.Empty;
        }
        else
        {
            // Applies the same expiry check and toggles to the month card.
            int days = Util.DateDiffOfDay(NetHelper.SysTime, DataMonthCard.monthCard.expireData);
            Debug.Log(String.Format("ExpireDay {0} {1} days {2}", Util.CovertIntDateTime(NetHelper.SysTime), Util.CovertIntDateTime(DataMonthCard.monthCard.expireData), days));
            if (days < 0)
            {
                txt_leftTime_month.gameObject.SetActive(false);
                btn_buy_month.gameObject.SetActive(true);
                btn_reward_month.gameObject.SetActive(false);
            }
            else
            {
                txt_leftTime_month.gameObject.SetActive(true);
                txt_leftTime_month.text = String.Format("剩余{0}天", days);
            }
        }
    }

    void onClickBtnExit()
    {
        Back();
    }
    void onClickBtnBuyWeekCard()
    {
        // The week handlers pass 1007 and the month handlers pass 1006, both for buying and for
        // claiming.
        DataMonthCard.BuyCard(1007, () => {
            DataMonthCard.GetCardRewardsStatus(Refresh);
        });
    }
    void onClickBtnBuyMonthCard()
    {
        DataMonthCard.BuyCard(1006, () => {
            DataMonthCard.GetCardRewardsStatus(Refresh);
        });
    }
    void onClickBtnRewardsWeekCard()
    {
        DataMonthCard.TakeCardRewards(1007, () => {
            DataMonthCard.GetCardRewardsStatus(Refresh);
        });
        // Redraws at once with the data already held; the callback redraws again after the status
        // is fetched anew.
        Refresh();
    }
    void onClickBtnRewardsMonthCard()
    {
        DataMonthCard.TakeCardRewards(1006, () => {
            DataMonthCard.GetCardRewardsStatus(Refresh);
        });
        Refresh();
    }
}
