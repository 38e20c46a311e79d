/*
 * Shows the company administration screen: stats, per-hour income, upgrade conditions with
 * progress bars, level effects and upgrade costs. Init looks up children by path and builds the
 * effect and cost slot lists in hierarchy order. Show, rename and a successful upgrade all fetch
 * company info with Refresh as the callback, and Refresh rewrites every field from DataCompany and
 * DataHero. The upgrade click checks hero count, popularity and each cost before calling the
 * server. Two explanation panels are tracked through curTrans, and Back is ignored while either
 * panel is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewCompany_Administration : View
{
    Button btn_exit;

    Image icon_comapny;
    Text txt_companyName;
    Text txt_companyTime;
    Text txt_companyLevel;
    Text txt_companyPerProfit;
    Text txt_companyMarketVal;
    Text txt_companyPop;
    Text txt_companyArtist;
    Button btn_detail_pop;
    Button btn_detail_marketVal;

    Transform trans_fullLevel;
    Transform trans_conditions;
    Text txt_condition1;
    Text txt_condition2;
    Image proccess_condition1;
    Image proccess_condition2;

    /// <summary>
    /// Texts taken in child order; Refresh writes indices 0 to 5, so the effect node needs at least
    /// six Text children.
    /// </summary>
    List<Text> effects;

    /// <summary>
    /// Cost slots in child order; Refresh fills one slot per upgrade cost and hides the rest.
    /// </summary>
    List<Transform> costs;
    Button btn_upgrade;
    ParticleSystem effect;

    RectTransform trans_explain_pop;
    RectTransform trans_explain_marketVal;

    /// <summary>
    /// The explanation panel currently open, or null; at most one panel is open through these
    /// handlers.
    /// </summary>
    RectTransform curTrans;

    public override void Init()
    {
        btn_exit = content.Find("exit").GetComponent<Button>();
        btn_exit.onClick.AddListener(onClickBtnExit);

        icon_comapny = content.Find("company/icon").GetComponent<Image>();
        txt_companyName = content.Find("company/txt_name").GetComponent<Text>();
        txt_companyTime = content.Find("company/txt_time").GetComponent<Text>();
        txt_companyLevel = content.Find("company/level/txt_val").GetComponent<Text>();
        txt_companyArtist = content.Find("company/artist/txt_val").GetComponent<Text>();
        txt_companyPop = content.Find("company/popularity/txt_val").GetComponent<Text>();
        txt_companyMarketVal = content.Find("company/marketvalue/txt_val").GetComponent<Text>();
        txt_companyPerProfit = content.Find("company/perprofit/txt_val").GetComponent<Text>();
        btn_detail_pop = content.Find("company/popularity/btn_ask").GetComponent<Button>();
        btn_detail_pop.onClick.AddListener(onClickBtnDetail_popularity);
        btn_detail_marketVal = content.Find("company/marketvalue/btn_ask").GetComponent<Button>();
        btn_detail_marketVal.onClick.AddListener(onClickBtnDetail_marketVal);

        content.Find("company/btn_changName").GetComponent<Button>().onClick.AddListener(onClickBtnChangeName);

        trans_fullLevel = content.Find("condition/txt_fullLevel");
        trans_conditions = content.Find("condition/conditions");
        txt_condition1 = trans_conditions.Find("item_1/txt_content").GetComponent<Text>();
        proccess_condition1 = trans_conditions.Find("item_1/proccess_val").GetComponent<Image>();
        txt_condition2 = trans_conditions.Find("item_2/txt_content").GetComponent<Text>();
        proccess_condition2 = trans_conditions.Find("item_2/proccess_val").GetComponent<Image>();

        effects = new List<Text>();
        Transform effectBase = content.Find("effect");
        int ecount = effectBase.childCount;
        // Child order decides which effect line each Text receives in Refresh.
        for (int i = 0; i < ecount; i++)
        {
            effects.Add(effectBase.GetChild(i).GetComponent<Text>());
        }

        costs = new List<Transform>();
        Transform costBase = content.Find("bottom/upgrade/costs");
        int count = costBase.childCount;
        for (int i = 0; i < count; i++)
        {
            costs.Add(costBase.GetChild(i));
        }
        btn_upgrade = content.Find("bottom/upgrade/btn").GetComponent<Button>();
        btn_upgrade.onClick.AddListener(onClickBtnUpgrade);
        effect = content.Find("UI_shengji_jingjigongsi").GetComponent<ParticleSystem>();

        trans_explain_pop = content.Find("explain_popularity") as RectTransform;
        trans_explain_marketVal = content.Find("explain_marketvalue") as RectTransform;
    }


    public override void Show()
    {
        base.Show();
        GetCompanyInfo();
        // The particle is hidden on show, so it only appears after an upgrade succeeds.
        effect.gameObject.SetActive(false);
    }

    public override void Back()
    {
        // While an explanation panel is open, Back does nothing; onClickHideTrans must close it
        // first.
        if (trans_explain_marketVal.gameObject.activeSelf || trans_explain_pop.gameObject.activeSelf)
        {
            return;
        }
        base.Back();
    }

    //拉取经纪公司详细信息
    void GetCompanyInfo()
    {
        DataCompany.GetCompanyInfo(Refresh);
    }

    //重置经纪公司界面
    void Refresh()
    {
        txt_companyName.text = DataCompany.companyName;
        // Month and day are padded to two digits.
        txt_companyTime.text = string.Format("成立于 {0}年{1:00}月{2:00}日", DataCompany.buildTime.Year, DataCompany.buildTime.Month, DataCompany.buildTime.Day);
        txt_companyLevel.text = string.Format("{0}级", DataCompany.level);
        txt_companyPop.text = string.Format("{0}", DataCompany.popularity);
        txt_companyMarketVal.text = string.Format("{0}", DataCompany.marketValue);
        txt_companyArtist.text = DataHero.heroNum.ToString();

        string outPut = string.Empty;
        // Joins the incomes as num followed by name, comma separated; for example, two props with
        // num 100 and 5 give "100" plus the first name, a comma, then "5" plus the second name.
        for (int i = 0, count = DataCompany.hourlyInCome.Length; i < count; i++)
        {
            Prop income = DataCompany.hourlyInCome[i];
            if (i > 0)
            {
                outPut += ",";
            }
            outPut += income.num + income.name;
        }
        txt_companyPerProfit.text = outPut;

        txt_condition1.text = string.Format("{0}/{1}", DataHero.heroNum, DataCompany.upGradeRequire_actor);
        RectTransform rt1 = proccess_condition1.transform as RectTransform;
        float a = 0;
        // Bar width is the ratio clamped to 1, times 406.5; for example, 3 heroes of 4 required
        // gives 0.75, about 304.9, and 6 of 4 gives the full 406.5.
        a = (float)DataHero.heroNum / DataCompany.upGradeRequire_actor;
        a = a > 1 ? 1 : a;
        rt1.sizeDelta = new Vector2(406.5f * a, rt1.sizeDelta.y);

        txt_condition2.text = string.Format("{0}/{1}", DataCompany.popularity, DataCompany.upGradeRequire_pop);
        RectTransform rt2 = proccess_condition2.transform as RectTransform;
        a = (float)DataCompany.popularity / DataCompany.upGradeRequire_pop;
        a = a > 1 ? 1 : a;
        rt2.sizeDelta = new Vector2(406.5f * a, rt2.sizeDelta.y);

        // At full level, the max-level text replaces the condition rows.
        trans_fullLevel.gameObject.SetActive(DataCompany.isFullLevel);
        trans_conditions.gameObject.SetActive(!DataCompany.isFullLevel);

        // The six effect lines map to fixed indices; each shows its bonus value in green.
        effects[0].text = string.Format("跑酷金砖收益 <color=#279914FF>+{0}%</color>", DataCompany.gameGoldPlus);
        effects[1].text = string.Format("能量值瓶恢复效果 <color=#279914FF>+{0}点</color>", DataCompany.phyBottlePlus);
        effects[2].text = string.Format("无尽模式积分 <color=#279914FF>+{0}%</color>", DataCompany.classicScorePlus);
        effects[3].text = string.Format("双倍积分时间 <color=#279914FF>+{0}秒</color>", DataCompany.doubleScoreTimePlus);
        effects[4].text = string.Format("派遣任务时间 <color=#279914FF>-{0}%</color>", DataCompany.taskTimePlus);
        effects[5].text = string.Format("冲刺时间 <color=#279914FF>+{0}秒</color>", DataCompany.rushTimePlus);

        Debug.Log("CostCount " + costs.Count);
        for (int i = 0, count = costs.Count; i < count; i++)
        {
            // Slots beyond the cost array are hidden; the others show the cost's icon by id and
            // its formatted number.
            if (i >= DataCompany.upGradeCost.Length)
            {
                costs[i].gameObject.SetActive(false);
            }
            else
            {
                costs[i].Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(DataCompany.upGradeCost[i].id);
                costs[i].Find("txt_num").GetComponent<Text>().text = Util.TranslateNumber(DataCompany.upGradeCost[i].num);
                costs[i].gameObject.SetActive(true);
            }
        }

        // At full level the button is disabled and shown dark with grey text; otherwise its normal
        // colors return.
        if (DataCompany.isFullLevel)
        {
            btn_upgrade.enabled = false;
            btn_upgrade.image.color = new Color(0, 0, 0);
            (btn_upgrade.transform.Find("Text").GetComponent<Text>()).color = new Color(107f / 255, 107f / 255, 107f / 255);
        }
        else
        {
            btn_upgrade.enabled = true;
            btn_upgrade.image.color = new Color(1, 1, 1);
            (btn_upgrade.transform.Find("Text").GetComponent<Text>()).color = new Color(158f / 255, 84f / 255, 17f / 255);
        }
    }


    void onClickBtnExit()
    {
        Back();
    }

    void onClickBtnDetail_popularity()
    {
        // Opening a panel hides the previous one first, so only one stays visible.
        if (curTrans != null)
        {
            curTrans.gameObject.SetActive(false);
        }
        curTrans = trans_explain_pop;
        curTrans.gameObject.SetActive(true);
    }

    void onClickBtnDetail_marketVal()
    {
        if (curTrans != null)
        {
            curTrans.gameObject.SetActive(false);
        }

        curTrans = trans_explain_marketVal;
        curTrans.gameObject.SetActive(true);
    }

    /// <summary>
    /// Closes the open panel and clears curTrans, which lets Back work again.
    /// </summary>
    public void onClickHideTrans()
    {
        if (curTrans != null)
        {
            curTrans.gameObject.SetActive(false);
            curTrans = null;
        }
    }

    void onClickBtnUpgrade()
    {
        // Checks run in order: hero count (offering a jump to the artist view), popularity
        // (showing a tip), then each cost; the first failure returns before any server call.
        if (DataHero.heroNum < DataCompany.upGradeRequire_actor)
        {
            ViewMsg.Open("当前艺人数量不足\n是否前往签约艺人？", "提示",
                () => { ViewManage.Show("ViewCompany_Artist", View.ViewType.Undefined); }, 36, TextAnchor.MiddleCenter
            );

            return;
        }

        if (DataCompany.popularity < DataCompany.upGradeRequire_pop)
        {
            ViewCurrencyTips.Open(ViewCurrencyTips.TipType.morePopular, null, null, null);
            return;
        }

        Prop[] cost = DataCompany.upGradeCost;
        int count = cost.Length;
        for (int i = 0; i < count; i++)
        {
            // Gold (id 1000) and diamond (id 1001) use their own helpers; any cost that passes
            // them still goes through PropEnough, whose callback shows a shortage message.
            if (cost[i].id == 1000 && !DataProp.GoldEnough(cost[i].num))
            {
                return;
            }

            if (cost[i].id == 1001 && !DataProp.DiamondEnough(cost[i].num))
            {
                return;
            }

            if (!DataProp.PropEnough(cost[i].id, cost[i].num,
                () =>
                {
                    ViewMsg.Open(cost[i].name + "不足!", "提示", null, 36, TextAnchor.MiddleCenter);
                }
                ))
            {
                return;
            }
        }

        // On success, the particle is shown and played, then info is fetched again, which reruns
        // Refresh.
        DataCompany.UpGradeCompany(() =>
        {
            effect.gameObject.SetActive(true);
            effect.Play();
            GetCompanyInfo();
        });
    }

    void onClickBtnChangeName()
    {
        // Opens the name box in company mode; when naming finishes, GetCompanyInfo refreshes the
        // screen.
        ViewNameBox vw = ViewManage.Show("ViewNameBox", View.ViewType.Undefined) as ViewNameBox;
        //显示修改名字界面

        vw.setNameType(ViewNameBox.nameType.company, GetCompanyInfo);
    }
}
