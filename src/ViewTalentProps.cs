/*
 * Shows a per-hero upgrade panel with three parts: a scrolling row of hero heads, the selected
 * hero's talent (level, next cost, pip track), and six skill rows that each show the same details.
 * Init looks up the widgets once. Show rebuilds the hero row from DataHero.heroList, highlights
 * the current hero and, after a short delay, scrolls to it and fills the panel. RefreshCurHeroData
 * redraws everything. It runs on hero clicks, on currency notifications (registered only between
 * Show and Hide) and after an upgrade reloads hero data. The skill upgrade button learns which
 * skill to raise from the row name that the redraw writes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewTalentProps : View
{
    Text txt_talentName;
    Text txt_talentLevel;
    Text txt_talentDesc;
    Image icon_talent;
    Image icon_talentFee;
    Text txt_talentFee;
    Text txt_talentUpgradeNum;
    Button btn_exit;
    Button btn_talentUpgrade;
    Transform trans_talentFull;
    GridLayoutGroup grid_talent;
    /// <summary>
    /// Played after a successful upgrade; Show hides it again.
    /// </summary>
    ParticleSystem effect;

    ScrollRect scroll;
    GridLayoutGroup grid;
    /// <summary>
    /// Skill rows in child order of the skills node; RefreshSkill's index argument selects a row
    /// from this list.
    /// </summary>
    List<RectTransform> skills;
    /// <summary>
    /// Hero grid entries, index-aligned with heroList; surplus grid children are hidden rather than
    /// destroyed.
    /// </summary>
    List<Transform> heros;
    /// <summary>
    /// Copy of DataHero.heroList taken in Show; curIndex indexes both this list and heros.
    /// </summary>
    List<int> heroList;
    int curIndex;

    /// <summary>
    /// Played whenever hero data is re-fetched.
    /// </summary>
    ParticleSystem effect_up;


    public override void Init()
    {
        // Every path below must exist in the prefab; a missing child makes Find return null and
        // the GetComponent call throw.
        trans_talentFull = content.Find("top/talentinfo/full_grade");
        txt_talentUpgradeNum = content.Find("top/talentinfo/txt_havPieces").GetComponent<Text>();
        icon_talent = content.Find("top/talentinfo/icon").GetComponent<Image>();
        txt_talentName = content.Find("top/talentinfo/txt_name").GetComponent<Text>();
        txt_talentLevel = content.Find("top/talentinfo/txt_level").GetComponent<Text>();
        txt_talentDesc = content.Find("top/talentinfo/txt_desc").GetComponent<Text>();
        icon_talentFee = content.Find("top/talentinfo/btn_upgrade/icon").GetComponent<Image>();
        txt_talentFee = content.Find("top/talentinfo/btn_upgrade/txt_price").GetComponent<Text>();
        effect_up = content.Find("effect").GetComponent<ParticleSystem>();
        grid_talent = content.Find("top/talentinfo/proccess").GetComponent<GridLayoutGroup>();
        btn_talentUpgrade = content.Find("top/talentinfo/btn_upgrade").GetComponent<Button>();
        btn_talentUpgrade.onClick.AddListener(onClickBtnUpgradeTalent);
        btn_exit = content.Find("exit").GetComponent<Button>();
        btn_exit.onClick.AddListener(onClickBtnExit);

        scroll = content.Find("top/Scroll View").GetComponent<ScrollRect>();
        grid = scroll.content.GetComponent<GridLayoutGroup>();

        skills = new List<RectTransform>();
        Transform ts = content.Find("skills");
        // Every skill row gets the same handler, which tells rows apart by the name RefreshSkill
        // gives each row (its skill id).
        for (int i = 0, count = ts.childCount; i < count; i++)
        {
            Transform t = ts.GetChild(i);
            t.Find("btn_upgrade").GetComponent<Button>().onClick.AddListener(onClickBtnUpgradeSkill);
            skills.Add(t as RectTransform);
        }
        effect = content.Find("UI_shengji_jingjigongsi").GetComponent<ParticleSystem>();

    }

    public override void Show()
    {
        base.Show();

        // Kept hidden until an upgrade succeeds.
        effect.gameObject.SetActive(false);

        // Paired with RemoveCurrencyNotify in Hide, so currency changes redraw the panel only
        // while it is open.
        DataProp.RegisterCurrencyNotify(RefreshCurHeroData);

        // FindAll with an always-true predicate returns a new list in the same order, so indices
        // here stay fixed for this Show.
        heroList = DataHero.heroList.FindAll(c => true);
        InitAndCacheHeroList();

        int idx = heroList.FindIndex(c => c == DataHero.curHeroId);
        // FindIndex gives -1 when the current hero id is absent, which falls back to index 0.
        idx = idx >= 0 ? idx : 0;
        // Must follow InitAndCacheHeroList because onSelectHeroItem indexes heros.
        onSelectHeroItem(idx);

        // Deferred 0.02 seconds through Invoke by method name; JumptoCurHero also fills the panel,
        // so the data appears only after the delay.
        Invoke("JumptoCurHero", 0.02f);
    }

    public override void Hide()
    {
        base.Hide();
        DataProp.RemoveCurrencyNotify(RefreshCurHeroData);

    }

    /// <summary>
    /// Plays the level-up effect, then reloads all hero info and redraws in the callback, so new
    /// levels and balances show.
    /// </summary>
    void ReGetHerosInfo()
    {
        effect_up.Play(true);
        DataHero.InitHerosInfo(RefreshCurHeroData);

    }

    /// <summary>
    /// Moves the grid left by the selected entry's x; for example, an entry at x=400 puts the grid
    /// at -400 with y reset to 0.
    /// </summary>
    void JumptoCurHero()
    {
        (grid.transform as RectTransform).anchoredPosition = new Vector2(-(heros[curIndex] as RectTransform).anchoredPosition.x, 0);
        RefreshCurHeroData();
    }

    /// <summary>
    /// Reuses grid children by index, clones child 0 for extra heroes and hides leftovers. With 3
    /// children and 5 heroes, two clones are made; with 5 children and 3 heroes, children 3 and 4
    /// are hidden. Child 0 is the template, so the grid needs at least one child.
    /// </summary>
    void InitAndCacheHeroList()
    {
        if (heros == null)
        {
            heros = new List<Transform>();

        }
        heros.Clear();

        GameObject go = grid.transform.GetChild(0).gameObject;
        int count = grid.transform.childCount;
        for (int i = 0, length = heroList.Count; i < length; i++)
        {
            Transform t = null;
            if (i >= count)
            {
                t = GameObject.Instantiate(go, grid.transform).transform;
            }
            else
            {
                t = grid.transform.GetChild(i);

            }

            Sprite heroSp = GameRes.GetHead("head_star_" + heroList[i]);
            Button head = t.Find("content/icon_hero").GetComponent<Button>();
            head.image.sprite = heroSp;
            head.onClick.AddListener(onClickHeroItem);

            // Unowned heroes show the unsigned mark; the hook is cleared here and set by
            // onSelectHeroItem for the selected entry.
            t.Find("content/mark_unsigned").gameObject.SetActive(!DataHero.GetHero(heroList[i]).IsOwn);
            t.Find("content/hook").gameObject.SetActive(false);

            t.gameObject.SetActive(true);
            heros.Add(t);
        }

        // Counts down from the last child to heroList.Count, hiding children left from a longer
        // list.
        for (int i = grid.transform.childCount - 1, length = heroList.Count; i >= length; i--)
        {
            grid.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    void RefreshCurHeroData()
    {
        // Guards against an empty heroList or a stale index.
        if (curIndex < 0 || curIndex >= heroList.Count)
        {
            return;
        }

        HeroInfo info = DataHero.GetHero(heroList[curIndex]);
        txt_talentName.text = info.talentName;
        txt_talentDesc.text = DataHeroPowerUp.talent.des(info.talentLev);//get talent des
        txt_talentLevel.text = string.Format("等级{0}", info.talentLev);
        icon_talent.sprite = GameRes.GetIcon(DataHeroPowerUp.talent.id);

        // Prices the next level, or the max level once maxed; for example, at level 3 of 5 it
        // prices level 4. Only fee[0] is used for the icon, the amount and the balance check.
        Prop[] fee = DataHeroPowerUp.talent.cost(info.talentLev < DataHeroPowerUp.talent.maxLevel ? (info.talentLev + 1) : DataHeroPowerUp.talent.maxLevel);
        icon_talentFee.sprite = GameRes.GetIcon(fee[0].id);
        txt_talentFee.text = fee[0].num.ToString();
        Prop prop = DataProp.GetProp(fee[0].id);

        txt_talentUpgradeNum.text = "已拥有:" + prop.num.ToString();

        // At max level the full-grade mark replaces the upgrade button.
        trans_talentFull.gameObject.SetActive(info.talentLev >= DataHeroPowerUp.talent.maxLevel);
        btn_talentUpgrade.gameObject.SetActive(info.talentLev < DataHeroPowerUp.talent.maxLevel);

        // Same reuse-clone-hide pattern as the hero grid: one pip per level, with val shown below
        // the current level, so level 2 fills pips 0 and 1.
        int childcount = grid_talent.transform.childCount;
        GameObject go = grid_talent.transform.GetChild(0).gameObject;
        for (int i = 0, length = DataHeroPowerUp.talent.maxLevel; i < length; i++)
        {
            Transform t = null;
            if (i >= childcount)
            {
                t = GameObject.Instantiate(go, grid_talent.transform).transform;
            }
            else
            {
                t = grid_talent.transform.GetChild(i);

            }
            t.Find("val").gameObject.SetActive(i < info.talentLev);
            t.gameObject.SetActive(true);
        }
        for (int i = grid_talent.transform.childCount - 1, length = DataHeroPowerUp.talent.maxLevel; i >= length; i--)
        {
            grid_talent.transform.GetChild(i).gameObject.SetActive(false);
        }

        // Usable only if the hero is owned and the balance covers fee[0]; otherwise the button is
        // disabled and darkened.
        if (info.IsOwn && prop.num >= fee[0].num)
        {
            btn_talentUpgrade.enabled = true;
            btn_talentUpgrade.image.color = new Color(1, 1, 1);
            btn_talentUpgrade.transform.Find("txt_price").GetComponent<Text>().color = new Color(0.61960787f, 0.32941177f, 0.06666667f, 1f);
        }
        else
        {
            btn_talentUpgrade.enabled = false;
            btn_talentUpgrade.image.color = new Color(0, 0, 0);
            btn_talentUpgrade.transform.Find("txt_price").GetComponent<Text>().color = new Color(0.41960785f, 0.41960785f, 0.41960785f, 1f);
        }

        //init Skill
        System.Action<int, PowerUp, int> RefreshSkill = (index, data, lv) =>
        {
            // This lambda applies the talent logic to one skill row and captures info, so the
            // ownership check uses the selected hero. Indices outside skills are skipped, so a
            // prefab with fewer than six rows shows fewer skills.
            if (index < 0 || index >= skills.Count)
            {
                return;
            }

            RectTransform rt = skills[index];
            rt.Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(data.id);
            rt.Find("txt_name").GetComponent<Text>().text = data.des(lv);

            Button btn = rt.Find("btn_upgrade").GetComponent<Button>();

            btn.gameObject.SetActive(lv < data.maxLevel);
            rt.Find("full_grade").gameObject.SetActive(lv >= data.maxLevel);

            Prop[] fee_rt = data.cost(lv < data.maxLevel ? (lv + 1) : data.maxLevel);
            Prop prop_rt = DataProp.GetProp(fee_rt[0].id);

            rt.Find("txt_havPieces").GetComponent<Text>().text = string.Format("已拥有:{0}", prop_rt.num);
            rt.Find("btn_upgrade/txt_price").GetComponent<Text>().text = fee_rt[0].num.ToString();
            rt.Find("btn_upgrade/icon").GetComponent<Image>().sprite = GameRes.GetIcon(fee_rt[0].id);

            if (info.IsOwn && prop_rt.num >= fee_rt[0].num)
            {
                btn.enabled = true;
                btn.image.color = new Color(1, 1, 1);
                btn.transform.Find("txt_price").GetComponent<Text>().color = new Color(0.61960787f, 0.32941177f, 0.06666667f, 1f);
            }
            else
            {
                btn.enabled = false;
                btn.image.color = new Color(0, 0, 0);
                btn.transform.Find("txt_price").GetComponent<Text>().color = new Color(0.41960785f, 0.41960785f, 0.41960785f, 1f);
            }

            Transform grid_rt = rt.Find("proccess");
            int childcount_rt = grid_rt.childCount;
            GameObject go_rt = grid_rt.GetChild(0).gameObject;
            for (int i = 0, length = data.maxLevel; i < length; i++)
            {
                Transform t = null;
                if (i >= childcount_rt)
                {
                    t = GameObject.Instantiate(go_rt, grid_rt).transform;
                }
                else
                {
                    t = grid_rt.GetChild(i);
                }
                t.Find("val").gameObject.SetActive(i < lv);
                t.gameObject.SetActive(true);
            }
            for (int i = grid_rt.childCount - 1, length = data.maxLevel; i >= length; i--)
            {
                grid_rt.GetChild(i).gameObject.SetActive(false);
            }

            // onClickBtnUpgradeSkill parses this id from the clicked button's parent, so
            // btn_upgrade must stay a direct child of the row.
            rt.name = data.id.ToString();
        };

        RefreshSkill(0, DataHeroPowerUp.helmet, info.helmetLev);
        RefreshSkill(1, DataHeroPowerUp.fly, info.flyLev);
        RefreshSkill(2, DataHeroPowerUp.magnet, info.magnetLev);
        RefreshSkill(3, DataHeroPowerUp.phyBottle, info.phyBottleLev);
        RefreshSkill(4, DataHeroPowerUp.rush, info.rushLev);
        RefreshSkill(5, DataHeroPowerUp.doubleGold, info.doubleGoldLev);
    }

    /// <summary>
    /// Reads the old curIndex before overwriting it, so that index must be valid in heros. The old
    /// entry goes back to scale 1 at y -20 without its hook; the new one is scaled 1.2 at y -10
    /// with its hook. Data is not redrawn here.
    /// </summary>
    void onSelectHeroItem(int index)
    {
        int temp = curIndex;
        curIndex = index;

        heros[temp].Find("content").localScale = Vector3.one;
        (heros[temp].Find("content") as RectTransform).anchoredPosition = new Vector2(0, -20);
        heros[temp].Find("content/hook").gameObject.SetActive(false);

        heros[curIndex].Find("content").localScale = Vector3.one * 1.2f;
        (heros[curIndex].Find("content") as RectTransform).anchoredPosition = new Vector3(0, -10, 0);
        heros[curIndex].Find("content/hook").gameObject.SetActive(true);
    }

    void onClickBtnExit()
    {
        Back();
    }

    void onClickBtnUpgradeTalent()
    {
        // Owned heroes get a talent level-up request whose success callback shows the effect and
        // reloads; unowned heroes get a message instead.
        HeroInfo info = DataHero.GetHero(heroList[curIndex]);
        if (info.IsOwn)
        {
            DataHero.UserHeroSkillLevelUp(heroList[curIndex], DataHeroPowerUp.talent.id, () =>
            {
                effect.gameObject.SetActive(true);
                effect.Play();
                ReGetHerosInfo();
            });
        }
        else
        {
            ViewMsg.Open("未签约的艺人", "提示", null, 36, TextAnchor.MiddleCenter);

        }
    }

    void onClickBtnUpgradeSkill()
    {
        HeroInfo info = DataHero.GetHero(heroList[curIndex]);
        if (info.IsOwn)
        {
            // The clicked button's parent is the skill row, named with the skill id by
            // RefreshSkill; int.Parse throws if the row name is not a number.
            int updateId = int.Parse(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.name);
            DataHero.UserHeroSkillLevelUp(heroList[curIndex], updateId, () =>
            {
                effect.gameObject.SetActive(true);
                effect.Play();
                ReGetHerosInfo();
            });
        }
        else
        {
            ViewMsg.Open("未签约的艺人", "提示", null, 36, TextAnchor.MiddleCenter);

        }
    }

    void onClickHeroItem()
    {
        // The button sits under content under the hero entry, so the entry's sibling index is the
        // hero index; this matches heroList because InitAndCacheHeroList keeps them in the same
        // order.
        int index = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.parent.GetSiblingIndex();
        onSelectHeroItem(index);
        RefreshCurHeroData();
    }
}
