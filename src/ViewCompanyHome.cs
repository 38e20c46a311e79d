/*
 * Runs the company home screen: Init wires the three entrance buttons, the hourly reward button
 * and the back button, and starts an endless lid-shake tween. Show plays the entrance animation,
 * fetches company info and missions, and switches scene and music. When the company name has not
 * been changed, the info callback forces the naming dialog; otherwise it fills the name and calls
 * Refresh. Refresh compares the time since the last hourly income with the income interval. If the
 * reward is due, it offers the claim; otherwise it shows an mm:ss countdown and sets bCountSec so
 * Update calls Refresh again once per second.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ViewCompanyHome : View
{
    private Text txt_company;
    private RectTransform _stroke;
    private RectTransform _administration;
    private RectTransform _artist;
    private Button btn_reward;
    private Text txt_timeCount;
    private Button btn_exit;
    private Transform box_up;
    private RectTransform bottom;

    /// <summary>
    /// True only while Refresh is showing a countdown; it gates the per-second refresh in Update.
    /// </summary>
    private bool bCountSec;
    /// <summary>
    /// Time.time of the last refresh driven by Update.
    /// </summary>
    private float lastTime;

    public override void Init()
    {
        _stroke = content.Find("mask_stroke/_stroke") as RectTransform;
        content.Find("mask_stroke/_btn").GetComponent<Button>().onClick.AddListener(onClickBtnStroke);

        _administration = content.Find("mask_admin/_administration") as RectTransform;
        content.Find("mask_admin/_btn").GetComponent<Button>().onClick.AddListener(onClickBtnAdministration);

        _artist = content.Find("mask_artist/_artist") as RectTransform;
        content.Find("mask_artist/_btn").GetComponent<Button>().onClick.AddListener(onClickBtnArtist);
        
        bottom = content.Find("bottom") as RectTransform;

        btn_reward = content.Find("btn_reward/img").GetComponent<Button>();
        btn_reward.onClick.AddListener(onClickBtnHourlyReward);
        txt_timeCount = content.transform.Find("btn_reward/Text").GetComponent<Text>();

        btn_exit = bottom.Find("btn_back").GetComponent<Button>();
        btn_exit.onClick.AddListener(onClickBtnExit);

        txt_company = bottom.Find("txt_companyname").GetComponent<Text>();

        box_up = content.Find("btn_reward/City_props_019_ganzi");
        // Waits 5 s, gives a 0.5 s punch rotation on X, tilts to 65 degrees in 0.2 s, waits 3 s
        // and tilts back in 0.2 s, then restarts forever (loop count -1).
        DOTween.Sequence()
        .Append(box_up.DOPunchRotation(new Vector3(1.5f, 0, 0), 0.5f, 10, 1).SetDelay(5))
        .Append(box_up.DORotate(new Vector3(65.0f, -10.39f, 0.000f), 0.2f))
        .Append(box_up.DORotate(new Vector3(0, -10.39f, 0.000f), 0.2f).SetDelay(3))
        .SetLoops(-1, LoopType.Restart);
    }

    void Update()
    {
        // Runs at most one Refresh per second; once the reward is claimable, Refresh clears
        // bCountSec and the ticking stops.
        if (bCountSec && Time.time - lastTime >= 1)
        {
            Refresh();
            lastTime = Time.time;
        }
    }

    public override void Show()
    {
        na.SetActive(true);
        OpenAnima();
        ReGetCompanyInfo();
        RefreshMissionRedPoint();
        Scene.Instance.FadeToCompany();
        SoundManage.PlayCompany();
    }

    //打开界面，重新拉去经纪公司信息
    private void ReGetCompanyInfo()
    {
        DataCompany.GetCompanyInfo(() =>
        {
            this.txt_company.text = DataCompany.companyName;
            // On an unchanged name, shows placeholder text, opens the name box and returns before
            // the status refresh; the name box callback starts guide 5 and fetches again, so this
            // callback reruns with the new name.
            if (!DataCompany.isCompanyNameChanged)  //未知名字，打开立即起名界面
            {
                this.txt_company.text = "未注册经纪公司";

                ViewNameBox vw = ViewManage.Show("ViewNameBox", View.ViewType.Undefined) as ViewNameBox;
                vw.setNameType(ViewNameBox.nameType.company, () =>
                {
                    ViewGuide.StartGuide(5);
                    ReGetCompanyInfo();
                });
                return;
            }

            Scene.Instance.RefreshCompanyStatus();
            Refresh();

            DataHero.InitHerosInfo(null);
        });
    }

    /// <summary>
    /// 刷新当前任务红点
    /// </summary>
    private void RefreshMissionRedPoint()
    {
        DataCompanyMission.GetMyCompanyMissions(() =>
        {
            // The red point shows if any mission has isReceive set and a takeAwardTime already
            // reached by server time.
            bool bReward = DataCompanyMission.missions.Find((c) => { return c.isReceive && NetHelper.SysTime >= c.takeAwardTime; }) != null;
            _stroke.Find("redPoint").gameObject.SetActive(bReward);
        });
    }

    //刷新经纪公司详细信息
    private void Refresh()
    {
        this.txt_company.text = DataCompany.companyName + "经济公司";

        // Elapsed time is server time, converted to a DateTime, minus the last hourly income time.
        TimeSpan timeSpan = Util.CovertIntDateTime(NetHelper.SysTime).Subtract(DataCompany.lastHourlyIncomeTime);
        // Example: with inComeSec 3600 and 3000 s elapsed, the remaining 600 s gives min 10 and
        // sec 0, shown as "10:00"; from 3600 s elapsed onward the reward is claimable.
        if (timeSpan.TotalSeconds >= DataCompany.inComeSec)
        {
            bCountSec = false;
            btn_reward.enabled = true;
            txt_timeCount.text = "领取奖励";
            // Bobs the button between its current Y and 20 over 0.5 s, yoyo, endlessly.
            btn_reward.transform.GetComponent<RectTransform>().DOAnchorPosY(20, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            bCountSec = true;
            int min = (int)((DataCompany.inComeSec - timeSpan.TotalSeconds) / 60);
            int sec = (int)((DataCompany.inComeSec - timeSpan.TotalSeconds) % 60);
            btn_reward.enabled = false;
            txt_timeCount.text = string.Format("{0:00}:{1:00}", min, sec);
            // Kills the bob tween and resets the position, so the countdown state always sits
            // still at the origin.
            btn_reward.transform.DOKill();
            btn_reward.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }

        // Icon id is 1000 below level 8 and 1001 from level 8 upward.
        btn_reward.transform.Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(1000 + (DataCompany.level < 8 ? 0 : 1));
    }

    public override void Close()
    {
        na.SetActive(false);
        SoundManage.PlayMain();
    }


    void onClickBtnExit()
    {
        Back();
    }

    void onClickBtnStroke()
    {
        ViewManage.Show("ViewCompany_Stroke", View.ViewType.Undefined);
    }

    void onClickBtnAdministration()
    {
        ViewManage.Show("ViewCompany_Administration", View.ViewType.Undefined);
    }

    void onClickBtnArtist()
    {
        ViewCompany_Artist.OpenWithOutHero();
    }

    void onClickBtnHourlyReward()
    {
        // Disables every child Button, inactive ones included, so nothing can be pressed while the
        // claim request is pending; the callback re-enables them.
        EnableButtons(false);
        DataCompany.GetHourlyInComeReward(() =>
        {
            //reget
            ReGetCompanyInfo();

            // iconType is 0 for a single gold reward, 1 for a single other reward and 2 for two or
            // more rewards; in case 2, cCoinNum sums the first two counts.
            int type = DataCompany.rewards.Count;
            bool IsCoin = DataCompany.rewards[0].propId == Consts.PROP_GOLD;
            int iconType = type == 1 ? (IsCoin ? 0 : 1) : 2;
            int cCoinNum = DataCompany.rewards[0].count;
            if (iconType == 2)
            {
                cCoinNum += DataCompany.rewards[1].count;
            }

            DataCompany.ObtainRewards();

            EnableButtons(true);
        });
    }


    void EnableButtons(bool isEnable)
    {
        Button[] btns = GetComponentsInChildren<Button>(true);
        foreach (Button btn in btns)
        {
            btn.enabled = isEnable;
        }
    }

    void ClickMarketValAdd()
    {
        ViewShop.JumpTargetTabAndProp(ShopItem.Tab.GIFT, 1010);
    }

    void ClickCoinAdd()
    {
        ViewShop.JumpTargetTabAndProp(ShopItem.Tab.CURRENCY, 1000);
    }

    void ClickDiamondAdd()
    {
        ViewShop.JumpTargetTabAndProp(ShopItem.Tab.CURRENCY, 1001);
    }

    protected override void OpenAnima()
    {
        RectTransform admin = _administration;
        RectTransform stroke = _stroke;
        RectTransform artist = _artist;

        // Each panel starts at a raised Y and scale 0.1, then slides to Y 7 and grows to scale 1
        // with OutBack, staggered 0.2, 0.3 and 0.4 s; the scale lasts three times the slide
        // duration.
        admin.anchoredPosition = new Vector2(admin.anchoredPosition.x, 65);
        stroke.anchoredPosition = new Vector2(stroke.anchoredPosition.x, 74);
        artist.anchoredPosition = new Vector2(artist.anchoredPosition.x, 50);

        admin.localScale = new Vector3(0.1f, 0.1f, 1);
        stroke.localScale = new Vector3(0.1f, 0.1f, 1);
        artist.localScale = new Vector3(0.1f, 0.1f, 1);

        admin.DOAnchorPosY(7, duration).SetDelay(0.2f);
        stroke.DOAnchorPosY(7, duration).SetDelay(0.3f);
        artist.DOAnchorPosY(7, duration).SetDelay(0.4f);

        // Each sound starts with the same delay as its panel's tween, so audio and motion line up.
        StartCoroutine(PlaySound("company_sound1", 0.2f));
        StartCoroutine(PlaySound("company_sound2", 0.3f));
        StartCoroutine(PlaySound("company_sound3", 0.4f));

        admin.DOScale(1, duration * 3).SetDelay(0.2f).SetEase(Ease.OutBack);
        stroke.DOScale(1, duration * 3).SetDelay(0.3f).SetEase(Ease.OutBack);
        artist.DOScale(1, duration * 3).SetDelay(0.4f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Coroutine that waits the given seconds, then plays the named sound.
    /// </summary>
    IEnumerator PlaySound(string sound, float delay)
    {
        yield return new WaitForSeconds(delay);
        SoundManage.PlaySound(sound);
    }
}
