/*
 * Displays every artist as a scrollable strip of cards, with a detail panel for the centred one,
 * and lets the player sign an unowned artist. Show copies the artist id list, asks DataHero to
 * reload artist info, and calls Refresh. Refresh builds or reuses one card per artist, paints
 * every card, then fills the detail panel for centerIndex. Scroll centring, a card tap and the
 * static Open each change centerIndex, repaint only the old and new cards, and refill the panel. A
 * completed sign plays a particle effect and reloads artist info, which repaints everything.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 展示艺员
/// 影响范围：
///     1. 签到
///     2. 艺员达成
/// </summary>
public class ViewShowArtist : View {
    private Button btn_exit;
    private Button btn_artist_up;
    private Button btn_skill_up;
    private Button btn_buy;

    private Text text_art_name;
    private Text text_art_lv;

    private Text text_physical_num;

    private Text text_skill_name;
    private Text text_skill_lv;
    private Text text_skill_desc;

    private Text text_buy_num;

    private Image img_physical_progress;
    private Image img_art_big;

    private Transform content_left;
    private Transform content_additive;
    private Transform content_skill;
    private Transform content_right;
    private Transform content_rightBtn;
    private Transform content_bottom;

    private Transform text_buy_type_dis;
    private Transform text_buy_type_gold;

    private GridLayoutGroup content_arts_grid;
    /// <summary>
    /// Scroll controller whose onCenterChange callback is the usual way centerIndex changes as the
    /// player drags the strip.
    /// </summary>
    private CenterOnChild center_arts;

    /// <summary>
    /// 底部艺员缓存
    /// </summary>
    private List<Transform> items;

    /// <summary>
    /// 签到特效
    /// </summary>
    private ParticleSystem effect_buy;

    /// <summary>
    /// 当前选中的艺员的下标
    /// </summary>
    private int centerIndex = 0;
    /// <summary>
    /// 游戏中所有的艺员id
    /// </summary>
    private List<int> heroList = new List<int>();

    /// <summary>
    /// Set at the end of Init so the static Open can reach the live view; it is null until the view
    /// has been initialised once.
    /// </summary>
    private static ViewShowArtist instance;
    /// <summary>
    /// Resolves every control by fixed path under content and wires its listener; a path that no
    /// longer matches the prefab makes Find return null and the chained GetComponent throw.
    /// </summary>
    public override void Init() {
        btn_exit = content.Find("exit").GetComponent<Button>();
        btn_exit.onClick.AddListener(onClickBtnExit);

        content_left = content.Find("left");
        text_art_name = content_left.Find("text_Name").GetComponent<Text>();
        text_art_lv = content_left.Find("text_Lv").GetComponent<Text>();
        btn_artist_up = content_left.Find("btn_artist_up").GetComponent<Button>();
        btn_artist_up.onClick.AddListener(onClickBtnArtUp);

        content_additive = content_left.Find("additive");
        text_physical_num = content_additive.Find("magnet/txt_num").GetComponent<Text>();
        img_physical_progress = content_additive.Find("magnet/proccess_bg/proccess_val").GetComponent<Image>();

        content_skill = content_left.Find("skill");
        text_skill_name = content_skill.Find("txt_name").GetComponent<Text>();
        text_skill_lv = content_skill.Find("txt_level").GetComponent<Text>();
        text_skill_desc = content_skill.Find("txt_desc").GetComponent<Text>();
        btn_skill_up = content_skill.Find("btn_skill_up").GetComponent<Button>();
        btn_skill_up.onClick.AddListener(onClickBtnSkillUp);

        content_right = content.Find("right");
        img_art_big = content_right.Find("hero_icon").GetComponent<Image>();

        content_rightBtn = content.Find("rightBtn");
        text_buy_num = content_rightBtn.Find("num").GetComponent<Text>();
        text_buy_type_dis = content_rightBtn.Find("num/dis");
        text_buy_type_gold = content_rightBtn.Find("num/gold");
        btn_buy = content_rightBtn.Find("buy").GetComponent<Button>();
        btn_buy.onClick.AddListener(onClickBtnBuy);

        content_bottom = content.Find("bottom");
        center_arts = content_bottom.Find("Scroll View").GetComponent<CenterOnChild>();
        // Plain assignment, so this view's handler replaces anything previously set on the
        // scroller.
        center_arts.onCenterChange = onCenterChange;
        content_arts_grid = content_bottom.Find("Scroll View/Viewport/Content").GetComponent<GridLayoutGroup>();

        effect_buy = content.Find("effect").GetComponent<ParticleSystem>();

        // Two endless yoyo tweens drift the large portrait: X toward 20 over 3 s and Y toward -120
        // over 1.5 s, so the combined motion repeats every 6 s; they start once in Init, not on
        // each Show.
        img_art_big.rectTransform.DOAnchorPosX(20,3).SetEase(Ease.InOutCirc).SetLoops(-1,LoopType.Yoyo);
        img_art_big.rectTransform.DOAnchorPosY(-120, 1.5f).SetLoops(-1, LoopType.Yoyo);

        instance = this;
    }

    public override void Show() {
        // Music is turned down while the view is open; onClickBtnExit sets it back to 1.
        SoundManage.audioBGM.volume = 0.1f;
        base.Show();

        // FindAll with an always-true predicate returns a new list holding every id, so this copy
        // is not altered by later changes to DataHero.heroList.
        heroList = DataHero.heroList.FindAll(c=>true);

        // Refresh is passed as the reload callback, so the view is painted now from current data
        // and again when InitHerosInfo invokes it.
        ReGetHeroInfos();

        Refresh();
       
        // Centring the first card is deferred 0.1 s through Invoke, after the cards were activated
        // and painted above.
        Invoke("CenterFirstItem",0.1f);
        // The int overload of Random.Range excludes the upper bound, so clickRAD is 1 to 99; 1–50
        // opens the JXSJ gift and 51–99 opens HongXing.
        int clickRAD = UnityEngine.Random.Range(1, 100);
        // A gift pops up only if the saved TargetLevID for this user and current level is above 18
        // (a missing key reads as -1) or guide 8 is finished.
        if (DataHelper.LoadInt(DataLevelMapLevel.user_id + "-" + DataLevelMapLevel.curLevel.id + "-" + "TargetLevID", -1) > 18 || DataGuide.GetGuideById(8).finish)
        {
            if (clickRAD <= 50)
            {
                ViewGift.Open(ViewGift.GiftType.JXSJ, 0.2f);
            }
            else
            {
                ViewGift.Open(ViewGift.GiftType.HongXing, 0.2f);
            }
        }
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    private void Refresh() {
        // Order matters: cards must exist before RefreshHeroList indexes items, and FillHeroData
        // reads the centerIndex the cards were highlighted with.
        InitAndCacheHeroItems();
        RefreshHeroList();
        FillHeroData();
    }

    /// <summary>
    /// 初始化并缓存控件
    /// </summary>
    private void InitAndCacheHeroItems() {
        if (items == null) {
            items = new List<Transform>();
        }

        // Rebuilt on every refresh: existing grid children are reused by position and child 0 is
        // cloned for extra artists. Example: 5 children and 7 artists clones two; 9 children and 7
        // artists hides children 7 and 8.
        items.Clear();
        // Child 0 is the clone template, so the grid must always keep at least one child.
        GameObject itemPrefab = content_arts_grid.transform.GetChild(0).gameObject;
        int heroCount = DataHero.heroList.Count;
        int items_count = content_arts_grid.transform.childCount;

        for (int i = 0; i < heroCount; i++) {
            Transform item = null;
            if (i >= items_count) {
                item = GameObject.Instantiate(itemPrefab, content_arts_grid.transform).transform;
            } else {
                item = content_arts_grid.transform.GetChild(i);
            }

            // Each card is named after its index; onClickItem parses that name back into
            // centerIndex.
            item.name = i.ToString();
            item.gameObject.SetActive(true);
            items.Add(item);
        }

        for (int i = items_count - 1; i >= heroCount; i--) {
            content_arts_grid.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新艺员
    /// </summary>
    /// <param name="index"></param>
    private void RefreshHeroList(int? index = null) {
        // Paints one card from DataHero.heroList at that index; an index outside items does
        // nothing, so a stale previous index passed in is harmless.
        Action<int> action = _index => {
            if (items == null || _index < 0 || _index >= items.Count) {
                return;
            }

            var heroInfo = DataHero.GetHero(DataHero.heroList[_index]);
            string name = heroInfo.name;
            var icon = GameRes.GetHead("show_" + heroInfo.id);
            items[_index].Find("txt_name").GetComponent<Text>().text = name;
            items[_index].Find("icon").GetComponent<Image>().sprite = icon;

            // Listeners are cleared first so repeated refreshes do not stack duplicate onClickItem
            // calls; the handler takes no index and reads the selected object instead.
            items[_index].Find("icon").GetComponent<Button>().onClick.RemoveAllListeners();
            items[_index].Find("icon").GetComponent<Button>().onClick.AddListener(() => {
                onClickItem();
            });

            // Only the centred card shows the selection frame, and the lock overlay shows while
            // the artist is not owned.
            items[_index].Find("icon_choose").gameObject.SetActive(_index == centerIndex);
            items[_index].Find("icon_lock").gameObject.SetActive(!heroInfo.IsOwn);
        };
        // With an index only that card is repainted; without one every cached card is.
        if (index.HasValue) {
            action(index.Value);
        } else {
            for (int i = 0, len = items.Count; i < len; i++) {
                action(i);
            }
        }
    }

    /// <summary>
    /// 填充数据
    /// </summary>
    private void FillHeroData() {
        // Reads the artist at centerIndex from the copied list; every call also plays that
        // artist's slogan, so each change of selection triggers audio.
        var hero = DataHero.GetHero(heroList[centerIndex]);
        var icon_big = GameRes.GetHead("show_big_" + hero.id);
        string name = hero.name;

        var shopItem = Shop.GetItemByPropId(hero.id);
        float price = 0;
        ShopItem.PriceType priceType = ShopItem.PriceType.diamond;
        // Without a shop entry the price stays 0 and the type diamond, and the buy panel is hidden
        // below. rmb prices are divided by 100, so a stored 600 shows as 6.
        if (shopItem != null) {
            priceType = shopItem.priceType;//货币类型
            price = priceType == ShopItem.PriceType.rmb ? shopItem.price / 100f : shopItem.price;
        }
        SoundManage.PlaySlogan("slogan_" + hero.id);
        text_buy_type_dis.gameObject.SetActive(priceType == ShopItem.PriceType.diamond);
        text_buy_type_gold.gameObject.SetActive(priceType == ShopItem.PriceType.rmb);
        // The buy panel appears only when the artist is for sale and not yet owned.
        content_rightBtn.gameObject.SetActive(shopItem != null && !hero.IsOwn);


        int physical = hero.phy;
        int maxPhysical = hero.maxPhy;
        int physical_plus = Mathf.RoundToInt(physical * (DataVip.curVipInfo.vipInfo.phy_plus / 100f));

        int special_attr = hero.variety;
        int level = hero.level;

        //技能条目
        Sprite skill_icon = GameRes.GetIcon(DataHeroPowerUp.talent.id);
        string skill_name = hero.talentName;
        int skill_level = hero.talentLev;
        string skill_desc = hero.talentDes;
        img_art_big.sprite = icon_big;

        // Owned artists show at full colour; unowned ones are dimmed to half grey.
        if (hero.IsOwn) {
            img_art_big.color = new Color(1, 1, 1);
        } else {
            img_art_big.color = new Color(0.5f, 0.5f, 0.5f);
        }

        text_physical_num.text = physical.ToString();
        // Fill fraction of current to max physical; example: 30 of 120 fills a quarter of the bar.
        img_physical_progress.fillAmount = (float)physical / (float)maxPhysical;

        text_art_name.text = name;
        text_art_lv.text = "等级" + level.ToString();

        text_skill_name.text = skill_name;
        text_skill_lv.text = string.Format("等级{0}", skill_level);
        text_skill_desc.text = skill_desc;

        this.text_buy_num.text = price.ToString();
    }

    /// <summary>
    /// 移动至艺员列表最左侧
    /// </summary>
    private void CenterFirstItem() {
        // Centres grid child 0, the first artist card.
        center_arts.CenterOn(content_arts_grid.transform.GetChild(0));
    }

    /// <summary>
    /// 点击返回按钮
    /// </summary>
    private void onClickBtnExit() {
        // Leaves the view and undoes the music volume change made in Show before stopping the
        // sound channel.
        Back();
        SoundManage.audioBGM.volume = 1;
        SoundManage.audioSound.Stop();
        ViewHome.OpenHighestPhyHero();
    }

    /// <summary>
    /// 点击艺员信息按钮
    /// </summary>
    private void onClickBtnArtUp() {
        // Opens the detail view for the artist currently centred.
        ViewCompany_Artist.OpenWithHeroId(heroList[centerIndex]);
    }

    /// <summary>
    /// 点击技能详情按钮
    /// </summary>
    private void onClickBtnSkillUp() {
        // The talent view reads DataHero.curHeroId, so it is set before the view is shown.
        DataHero.curHeroId = heroList[centerIndex];
        ViewManage.Show("ViewTalentProps");
    }

    /// <summary>
    /// 点击购买按钮
    /// </summary>
    private void onClickBtnBuy() {
        // On completion signCallBack plays the effect and reloads artist info.
        DataHero.SignHero(heroList[centerIndex], signCallBack);
    }

    /// <summary>
    /// 点击右侧列表
    /// </summary>
    public void onClickItem(int id = -1) {
        Tab();
        // The old index is kept so only the previously highlighted card and the new one are
        // repainted.
        int temp = centerIndex;
        // -1 means a card tap: the index comes from the name of the tapped button's parent, which
        // InitAndCacheHeroItems set to the card index; tapping card "3" sets centerIndex to 3.
        if (id != -1) {
            centerIndex = id;
        } else {

            centerIndex = int.Parse(EventSystem.current.currentSelectedGameObject.transform.parent.name);
        }

        RefreshHeroList(temp);
        RefreshHeroList(centerIndex);
        FillHeroData();
    }

    //打开界面
    public static void Open(int heroID = 6) {
        // Shows the view only if it was never initialised or is inactive; after 0.5 s the value is
        // passed to onClickItem, which uses it directly as the list index.
        if (instance == null || !instance.gameObject.activeSelf)
        {
            ViewManage.Show("ViewShowArtist");
        }
        CoroutineRunner.DelayRun(()=> { instance.onClickItem(heroID); },0.5f);
    }

    /// <summary>
    /// 签到回调
    /// </summary>
    private void signCallBack() {
        // Play(true) also starts child particle systems; the reload then repaints lock state and
        // the buy panel.
        effect_buy.Play(true);
        ReGetHeroInfos();
    }

    /// <summary>
    /// 刷新艺员信息
    /// </summary>
    private void ReGetHeroInfos() {
        // Refresh runs as the reload callback, repainting cards and panel from the new data.
        DataHero.InitHerosInfo(Refresh);
    }

    /// <summary>
    /// 艺员居中改变的响应
    /// </summary>
    /// <param name="obj"></param>
    private void onCenterChange(GameObject obj) {
        int temp = centerIndex;
        // Cards are children of the grid in artist order, so the centred card's sibling index is
        // its artist index.
        centerIndex = obj.transform.GetSiblingIndex();

        RefreshHeroList(temp);
        RefreshHeroList(centerIndex);
        FillHeroData();
    }
}
