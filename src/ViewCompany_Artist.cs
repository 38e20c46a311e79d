/*
 * Drives the agency artist screen: a scrolling grid of hero head icons plus a detail panel for the
 * selected hero with stats, talent, upgrade costs and signing price. Init looks up every widget
 * under content once and wires the button handlers. Show copies DataHero.heroList, builds the item
 * slots, reselects the last hero by id, and requests fresh hero data whose callback, Refresh,
 * redraws the icons and the panel. Selection is held as curIndex, shared by heroList and items,
 * plus curHeroId, and each handler acts on heroList[curIndex]. Upgrade and sign actions call
 * DataHero, then DataCompany.GetCompanyInfo, then ReGetHeroInfos, so the screen redraws from
 * reloaded data.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ViewCompany_Artist : View
{
    Button btn_exit;          // 退出按钮

    Text txt_zhimingdu;        //  知名度


    Transform trans_propety_phy; // 属性体力
    Transform trans_propety_act;// 属性演技
    Transform trans_propety_pop;// 属性人气
    Transform trans_propety_varity;// 属性综艺
    Transform trans_propety_song;// 属性唱功
    Text txt_talent_name;     // 天赋名称
    Text txt_talent_level;    // 天赋等级
    Button btn_talent_upgrade;// 天赋升级按钮
    Text txt_talent_desc;     // 天赋介绍
    Image icon_hero;          // 大头像
    ScrollRect scroll;        // 滚动列表
    GridLayoutGroup grid;     // 滚动列表内容
    Text txt_level;           // 艺人等级数值
    Image icon_unSigned;      // 艺人未签名标记
    RectTransform Trans_grade; // 艺人升级栏
    RectTransform Trans_sign; // 艺人签名栏


    /// <summary>
    /// One entry per child of center/upgrade/costs, collected in Init; FillHeroData fills the first
    /// cost.Length slots and hides the rest.
    /// </summary>
    List<Transform> costs;    // 升级消耗列表
    Button btn_upgrade;       // 升级按钮

    Text txt_sign_fee;            // 签名价格
    Button btn_sign;              // 签约按钮
    Transform trans_signIcons;    // 签名icons

    Transform trans_fullGrade;    // 满级标志

    // 缓存视图的静态实例
    static ViewCompany_Artist Instance;

    /// <summary>
    /// Copy of DataHero.heroList made in Show; its order matches items, so one index (curIndex)
    /// addresses both.
    /// </summary>
    List<int> heroList;        // 英雄id列表
    List<Transform> items;     // 英雄头像条目列表
    int curIndex;              // 当前选择的英雄索引
    /// <summary>
    /// Starts at -1 so the first Show finds no match and falls back to index 0; later Shows
    /// reselect the same hero by id even if its position changed.
    /// </summary>
    int curHeroId = -1;        // 当前选择的英雄id

    ParticleSystem effect_buy;
    /// <summary>
    /// Upgrade effect; Show hides it and a successful upgrade activates and plays it again.
    /// </summary>
    ParticleSystem effect;

    public override void Init()
    {
        // Stored so the static Open methods can reach this view; they replace it with the result
        // of ViewManage.Show when it is null or its object is inactive.
        Instance = this;

        btn_exit = content.Find("exit").GetComponent<Button>();
        btn_exit.onClick.AddListener(onClickBtnExit);

        trans_propety_phy = content.Find("center/propety/phy");
        trans_propety_act = content.Find("center/propety/act");
        trans_propety_pop = content.Find("center/propety/pop");
        trans_propety_varity = content.Find("center/propety/variety");
        trans_propety_song = content.Find("center/propety/singing");

        btn_talent_upgrade = content.Find("center/talent/btn_up").GetComponent<Button>();
        btn_talent_upgrade.onClick.AddListener(onClickBtnAdditiveUpgrade);
        txt_talent_level = content.Find("center/talent/txt_level").GetComponent<Text>();
        txt_talent_name = content.Find("center/talent/txt_name").GetComponent<Text>();
        txt_talent_desc = content.Find("center/talent/txt_desc").GetComponent<Text>();

        icon_hero = content.Find("center/hero_icon").GetComponent<Image>();
        scroll = content.Find("Scroll View").GetComponent<ScrollRect>();
        grid = scroll.content.GetComponent<GridLayoutGroup>();

        txt_level = content.Find("center/txt_level").GetComponent<Text>();
        txt_zhimingdu = content.Find("center/txt_zhimingdu").GetComponent<Text>();
        icon_unSigned = content.Find("center/icon_unSigned").GetComponent<Image>();
        Trans_sign = content.Find("center/sign") as RectTransform;
        Trans_grade = content.Find("center/upgrade") as RectTransform;
        trans_fullGrade = content.Find("center/txt_fullGrade");        // 满级标志

        costs = new List<Transform>();
        var costsTrans = content.Find("center/upgrade/costs");
        for (int i = 0, count = costsTrans.childCount; i < count; i++)
        {
            costs.Add(costsTrans.GetChild(i));
        }
        btn_upgrade = content.Find("center/upgrade/btn").GetComponent<Button>();
        btn_upgrade.onClick.AddListener(onClickBtnBottomUpgrade);

        txt_sign_fee = Trans_sign.Find("diamond/txt_num").GetComponent<Text>();
        btn_sign = Trans_sign.Find("btn").GetComponent<Button>();
        btn_sign.onClick.AddListener(onClickBtnSign);
        trans_signIcons = Trans_sign.Find("diamond/icons");

        effect_buy = content.Find("effect_buy").GetComponent<ParticleSystem>();
        effect = content.Find("UI_shengji_jingjigongsi").GetComponent<ParticleSystem>();
    }

    public override void Show()
    {
        base.Show();
        // 初始化页面的总体数据逻辑
        heroList = DataHero.heroList.FindAll(c => true);
        // Items must exist before onSelectHeroItem below indexes them; ReGetHeroInfos then loads
        // hero data and calls Refresh when done.
        InitAndCacheHeroItems();
        ReGetHeroInfos();
        // Random.Range with ints excludes the upper bound, so ran is 1..99 and the popup check ran
        // <= 40 passes for 40 of the 99 values.
        var ran = Random.Range(1, 100);
        if (!BlackPackageManage.isCuStandard())
        {
            if (ViewGuide.isShowGift() && ran <= 40)
            {
                int random;
                // With int bounds Range(1, 3) yields 1 or 2 and Range(1, 2) yields only 1, so off
                // the cucc_wo channel the LittleSheep gift is the one opened.
                if (DataAppInfo.SmsPayPlat == "cucc_wo")// cucc_wo 渠道才可能弹月卡
                {
                    random = Random.Range(1, 3);
                }
                else
                {
                    random = Random.Range(1, 2);
                }
                if (random == 1)
                {
                    ViewGift.Open(ViewGift.GiftType.LittleSheep, 0.2f);
                }
                else if (random == 2)
                {
                    ViewManage.Show("ViewMonthCard");
                }
                else
                {
                    ViewGift.Open(ViewGift.GiftType.ptvip, 0.2f);
                }
            }
        }

        // Maps the remembered hero id back to a position; -1 (first open or hero no longer listed)
        // selects the first hero.
        int index = heroList.FindIndex(c => c == curHeroId);
        index = index >= 0 ? index : 0;
        onSelectHeroItem(index);
        // Deferred by 0.02 s; JumpToCurHeroItem reads the item's anchoredPosition, which the
        // GridLayoutGroup assigns during layout.
        Invoke("JumpToCurHeroItem", 0.02f);
        effect.gameObject.SetActive(false);
    }

    /// <summary>
    /// 打开经纪公司艺人界面(当前不选中艺人)
    /// </summary>
    public static void OpenWithOutHero()
    {
        if (Instance == null || !Instance.gameObject.activeSelf)
            Instance = ViewManage.Show("ViewCompany_Artist") as ViewCompany_Artist;

        // 设置选中的艺人
        Instance.onSelectHeroItem(0);
        Instance.FillHeroData();
    }

    /// <summary>
    /// 打开经纪公司艺人界面
    /// </summary>
    /// <param name="heroId"></param>
    public static void OpenWithHeroId(long heroId)
    {
        if (Instance == null || !Instance.gameObject.activeSelf)
            Instance = ViewManage.Show("ViewCompany_Artist") as ViewCompany_Artist;

        // 设置选中的艺人
        int index = Instance.heroList.FindIndex(c => c == heroId);
        index = index < 0 ? 0 : index;
        Instance.onSelectHeroItem(index);
        Instance.FillHeroData();
    }

    void ReGetHeroInfos()
    {
        DataHero.InitHerosInfo(Refresh);
    }

    void JumpToCurHeroItem()
    {
        // Moves the grid opposite to the item's x so the selected item sits at the left edge; an
        // item at x = 300 puts the grid at x = -300.
        Vector3 pos = (items[curIndex] as RectTransform).anchoredPosition;
        (grid.transform as RectTransform).anchoredPosition = new Vector2(-pos.x, pos.y);
        onSelectHeroItem(curIndex);
        FillHeroData();
    }

    /// <summary>
    /// 选中英雄条目
    /// </summary>
    /// <param name="index"></param>
    void onSelectHeroItem(int index)
    {
        // curIndex is 0 before any selection, so the first call resets item 0 and then reselects
        // it. Only the old index is bounds-checked, covering items having shrunk since; the new
        // index must be valid for both items and heroList.
        int oldIndex = curIndex;
        curIndex = index;
        if (oldIndex >= 0 && oldIndex < items.Count)            // 重置之前选中条目
        {
            items[oldIndex].Find("content").localScale = Vector3.one;
            (items[oldIndex].Find("content") as RectTransform).anchoredPosition = new Vector2(0, -20);
            items[oldIndex].Find("content/hook").gameObject.SetActive(false);
        }
        items[curIndex].Find("content").localScale = Vector3.one * 1.2f;              // 放大当前条目
        (items[curIndex].Find("content") as RectTransform).anchoredPosition = new Vector3(0, -10, 0);        // 当前条目置顶
        items[curIndex].Find("content/hook").gameObject.SetActive(true);         // 激活钩钩
        curHeroId = heroList[curIndex];
    }

    // 刷新状态
    void Refresh()
    {
        // Runs as the InitHerosInfo callback; RefreshHeroList and FillHeroData both index items
        // and heroList, so the slots are rebuilt first.
        InitAndCacheHeroItems();
        RefreshHeroList();
        FillHeroData();
    }

    // 初始化及缓存英雄
    void InitAndCacheHeroItems()
    {
        // Grid children are reused as slots: child 0 is the template, slot i is child i, and
        // copies are appended when heroes outnumber children, so an item's sibling index equals
        // its list index, which onClickHeroItem relies on.
        if (items == null)
        {
            items = new List<Transform>();
        }
        items.Clear();

        GameObject heroItem = grid.transform.GetChild(0).gameObject;
        var heroCount = DataHero.heroList.Count;
        var childCount = grid.transform.childCount;
        for (int i = 0; i < heroCount; i++)
        {
            Transform trans = null;
            if (i >= childCount)
            {
                trans = Instantiate(heroItem, grid.transform).transform;
            }
            else
            {
                trans = grid.transform.GetChild(i);
            }

            var btn = trans.Find("content/icon_hero").GetComponent<Button>();
            // Clearing first keeps reused slots from stacking another handler each time this runs.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(onClickHeroItem);
            trans.gameObject.SetActive(true);
            items.Add(trans);
        }

        // Surplus children are only hidden, so they can be reused if the hero count grows again.
        for (int i = childCount - 1; i >= heroCount; i--)
        {
            grid.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新英雄头像
    /// </summary>
    void RefreshHeroList(int? index = null)
    {
        // Sets one slot's head sprite and check mark; a null items list or an out-of-range index
        // is ignored.
        var refresh = new System.Action<int>(_index =>
        {
            if (items == null || _index < 0 || _index >= items.Count)
            {
                return;
            }
            var heroInfo = DataHero.GetHero(heroList[_index]);
            var name = heroInfo.name;
            // The sprite name is built from the hero id, e.g. id 201 gives head_star_201.
            var sprite = GameRes.GetHead("head_star_" + heroInfo.id);                 // 英雄头像
            items[_index].Find("content/icon_hero").GetComponent<Image>().sprite = sprite;         // 英雄头像
            items[_index].Find("content/hook").gameObject.SetActive(_index == curIndex);          // 是否选中
        });

        // A given index refreshes just that slot; null refreshes every slot.
        if (index != null)
        {
            refresh(index.Value);
        }
        else
        {
            for (int i = 0, count = items.Count; i < count; i++)
            {
                refresh(i);
            }
        }
    }

    // 填充英雄信息
    void FillHeroData()
    {
        // The unicom monthly bonus adds a flat 10% to physique only, on top of the VIP percentage.
        var unicomOn = DataCompany.unicomMonthlyAdd_enable;
        var unicomVal = unicomOn ? 0.1f : 0f;

        HeroInfo curHeroInfo = DataHero.GetHero(heroList[curIndex]);
        DataVip.VIP vipInfo = DataVip.curVipInfo;
        // 英雄大头像
        var sprite = GameRes.GetHead("big_" + curHeroInfo.id);
        icon_hero.sprite = sprite;

        // 英雄等级
        txt_level.text = "等级" + curHeroInfo.level.ToString();
        //  英雄属性
        int val = (int)(curHeroInfo.phy * (1 + vipInfo.vipInfo.phy_plus / 100f + unicomVal) + 0.5f);
        // Values round by adding 0.5 before truncating. Example: phy 80, VIP phy_plus 10 and
        // unicom on give val = 80 × 1.2 + 0.5 = 96.5 → 96, plus = 80 × 0.2 + 0.5 = 16.5 → 16, and
        // maxPhy 100 gives 120.
        int maxVal = (int)(curHeroInfo.maxPhy * (1 + vipInfo.vipInfo.phy_plus / 100f + unicomVal) + 0.5f);
        int plus = (int)(curHeroInfo.phy * (vipInfo.vipInfo.phy_plus / 100f + unicomVal) + 0.5f);
        trans_propety_phy.Find("txt_val").GetComponent<Text>().text = string.Format("{0}/{1} (vip+{2})", val, maxVal, plus);
        // The bar fills by the boosted ratio, 96/120 in the example above.
        trans_propety_phy.Find("proccess/proccess_val").GetComponent<Image>().fillAmount = (float)val / (float)maxVal;

        trans_propety_act.Find("txt_val").GetComponent<Text>().text = string.Format("{0}/{1}", curHeroInfo.acting, curHeroInfo.maxActing);
        trans_propety_act.Find("proccess/proccess_val").GetComponent<Image>().fillAmount = (float)curHeroInfo.acting / (float)curHeroInfo.maxActing;

        // Popularity gets only the VIP percentage, without the unicom bonus.
        int popVal = (int)(curHeroInfo.popular * (1 + vipInfo.vipInfo.popular_plus / 100f) + 0.5f);
        maxVal = (int)(curHeroInfo.maxPopularity * (1 + vipInfo.vipInfo.popular_plus / 100f) + 0.5f);
        int extra = (int)(curHeroInfo.popular * vipInfo.vipInfo.popular_plus / 100f + 0.5f);
        trans_propety_pop.Find("txt_val").GetComponent<Text>().text = string.Format("{0}/{1} (vip+{2})", popVal, maxVal, extra);
        trans_propety_pop.Find("proccess/proccess_val").GetComponent<Image>().fillAmount = (float)popVal / (float)maxVal;

        trans_propety_varity.Find("txt_val").GetComponent<Text>().text = string.Format("{0}/{1}", curHeroInfo.variety, curHeroInfo.maxVariety);
        trans_propety_varity.Find("proccess/proccess_val").GetComponent<Image>().fillAmount = (float)curHeroInfo.variety / (float)curHeroInfo.maxVariety;

        trans_propety_song.Find("txt_val").GetComponent<Text>().text = string.Format("{0}/{1}", curHeroInfo.song, curHeroInfo.maxSong);
        trans_propety_song.Find("proccess/proccess_val").GetComponent<Image>().fillAmount = (float)curHeroInfo.song / (float)curHeroInfo.maxSong;
        //  经纪公司知名度
        int val_zhiming = (curHeroInfo.acting + val + curHeroInfo.song + curHeroInfo.variety) * 400 + popVal * 2000;
        txt_zhimingdu.text = "经纪公司知名度加成: " + val_zhiming;
        // 天赋
        txt_talent_name.text = curHeroInfo.talentName;
        txt_talent_level.text = string.Format("等级{0}", curHeroInfo.talentLev);
        txt_talent_desc.text = curHeroInfo.talentDes;

        // 升级消耗
        for (int i = 0, count = costs.Count; i < count; i++)
        {
            // Slots past the hero's cost count are hidden; costs beyond the number of slots are
            // not shown.
            if (i >= curHeroInfo.cost.Length)
            {
                costs[i].gameObject.SetActive(false);
                continue;
            }
            costs[i].Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(curHeroInfo.cost[i].id);
            costs[i].Find("txt_num").GetComponent<Text>().text = Util.TranslateNumber(curHeroInfo.cost[i].num);
            costs[i].gameObject.SetActive(true);
        }

        // A shop entry decides whether the sign area appears; without one, only hero 206 gets its
        // own page, and other unowned heroes show neither.
        ShopItem shopItemInfo = Shop.GetItemByPropId(curHeroInfo.id);
        if (!curHeroInfo.IsOwn)
        {
            // 未签名 签名区域
            if (shopItemInfo != null)
            {
                // Cost id 1012 is the one shown with the rmb icon and its num is divided by 100;
                // under the 0.## format 650 displays as 6.5 and 600 as 6.
                txt_sign_fee.text = string.Format("{0:0.##}", shopItemInfo.costProp.id == 1012 ? shopItemInfo.costProp.num / 100f : shopItemInfo.costProp.num);
                trans_signIcons.Find("diamond").gameObject.SetActive(shopItemInfo.costProp.id == 1001);
                trans_signIcons.Find("gold").gameObject.SetActive(shopItemInfo.costProp.id == 1000);
                trans_signIcons.Find("rmb").gameObject.SetActive(shopItemInfo.costProp.id == 1012);
                Trans_sign.gameObject.SetActive(true);

                // 签约赠品
                var gift = Trans_sign.Find("gift").gameObject;

                // 【特殊处理，小猴送来的超级明星无法显示】
                if (curHeroInfo.id != 200)
                {
                    gift.SetActive(true);
                    // The gift takes the sprite of its child named after the hero id, so each
                    // signable hero other than 200 needs such a child.
                    gift.GetComponent<Image>().sprite = gift.transform.Find(curHeroInfo.id.ToString()).GetComponent<Image>().sprite;
                }
                else
                {
                    gift.SetActive(false);
                }

                // 206签约页面
                var sign206 = content.Find("center/sign206").gameObject;
                sign206.SetActive(false);
            }
            else if (curHeroInfo.id == 206)
            {
                Trans_sign.gameObject.SetActive(false);
                var sign206 = content.Find("center/sign206").gameObject;
                sign206.SetActive(true);
                var sign206Btn = sign206.GetComponent<Button>();
                sign206Btn.onClick.RemoveAllListeners();
                // This page's button opens ViewDraw and closes this view rather than signing here.
                sign206Btn.onClick.AddListener(() => { ViewManage.Show("ViewDraw"); Close(); });
            }
            icon_unSigned.gameObject.SetActive(true);        // 未签名标记
            // Unowned heroes cannot be upgraded: both buttons stop responding and are tinted
            // black, and the owned branch restores them with a white tint.
            btn_upgrade.enabled = false;                     // 关闭升级按钮
            btn_upgrade.image.color = new Color(0f, 0f, 0f);
            btn_talent_upgrade.enabled = false;              // 关闭天赋升级按钮
            btn_talent_upgrade.image.color = new Color(0f, 0f, 0f);
        }
        else
        {
            Trans_sign.gameObject.SetActive(false);        // 签名区域
            content.Find("center/sign206").gameObject.SetActive(false);
            icon_unSigned.gameObject.SetActive(false);     // 签名图标
            btn_upgrade.enabled = true;                    // 打开升级按钮
            btn_upgrade.image.color = new Color(1f, 1f, 1f);
            btn_talent_upgrade.enabled = true;             // 打开天赋升级按钮
            btn_talent_upgrade.image.color = new Color(1f, 1f, 1f);
        }

        // 是否满级命令
        Trans_grade.gameObject.SetActive(curHeroInfo.level < curHeroInfo.maxLevel);      // 未满级激活，满级隐藏
        trans_fullGrade.gameObject.SetActive(curHeroInfo.level >= curHeroInfo.maxLevel); // 满级激活，未满级隐藏
    }

    // 退出按钮
    void onClickBtnExit()
    {
        Back();
    }

    // 天赋升级按钮
    void onClickBtnAdditiveUpgrade()
    {
        // The chosen hero is handed to the talent view through DataHero.curHeroId before it opens.
        DataHero.curHeroId = heroList[curIndex];
        ViewManage.Show("ViewTalentProps");
    }

    // 升级按钮
    void onClickBtnBottomUpgrade()
    {
        Prop[] cost = DataHero.GetHero(heroList[curIndex]).cost;
        for (int i = 0, cout = cost.Length; i < cout; i++)
        {
            // Checks each cost in order and stops at the first shortage; gold and diamond have
            // their own checks, and every cost, those included, also goes through PropEnough,
            // whose callback shows a shortage message with the prop name.
            if (cost[i].id == 1000 && !DataProp.GoldEnough(cost[i].num)) return;
            if (cost[i].id == 1001 && !DataProp.DiamondEnough(cost[i].num)) return;
            if (!DataProp.PropEnough(cost[i].id, cost[i].num, () => { ViewMsg.Open(cost[i].name + "不足", "提示", null, 36, TextAnchor.MiddleCenter); })) return;
        }
        // On success the effect plays, then company info reloads and ReGetHeroInfos reloads
        // heroes, ending in Refresh so the panel shows the new level.
        DataHero.HeroUpgrade(heroList[curIndex], () =>
        {
            effect.gameObject.SetActive(true);
            effect.Play();
            DataCompany.GetCompanyInfo(ReGetHeroInfos);
        });
    }

    void onClickBtnFullGrade()
    {
        // Same reload chain as a normal upgrade, for a one-step max-level upgrade.
        DataHero.OneKeyFullLevel(heroList[curIndex], () => DataCompany.GetCompanyInfo(ReGetHeroInfos));
    }

    // 签约
    void onClickBtnSign()
    {
        // On success the purchase effect plays and the same reload chain runs, so the panel
        // switches to the owned state once data returns.
        DataHero.SignHero(heroList[curIndex], () =>
        {
            effect_buy.Play(true);
            DataCompany.GetCompanyInfo(ReGetHeroInfos);
        });
    }

    // 点击英雄条目
    void onClickHeroItem()
    {
        // The selected object is the icon_hero button; its parent is content and the grandparent
        // is the item slot, whose sibling index equals its position in items.
        int index = EventSystem.current.currentSelectedGameObject.transform.parent.parent.GetSiblingIndex();
        onSelectHeroItem(index);
        FillHeroData();
    }
}
