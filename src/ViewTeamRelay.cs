/*
 * Lets the player pick up to three owned heroes for a relay team and start a run. Init builds one
 * scrollable entry per id in DataHero.AllHero by cloning the first entry, then wires the three
 * team slots, the arrow buttons and the start button. Refresh redraws entries and slots from
 * TeamRelay.team. Clicking a hero toggles team membership, or for unowned heroes opens a gift view
 * and then reloads data. Start saves the team as space-separated ids and launches the classic
 * controller.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ViewTeamRelay : View
{
    /// <summary>
    /// Slot i shows team[i]; the slot's parent name holds that hero id, or -1 when empty, and
    /// Remove reads it.
    /// </summary>
    static Image[] curTeamHead = new Image[3];
    int[] heroIds;
    static Button exit;
    static Transform content_own;
    static Transform content_buy;

    static Transform all_heros;
    static Button btn_left;
    static Button btn_right;

    static UnityAction startCall = null;
    public override void Init()
    {
        Transform curTeam = content.transform.Find("curTeam");
        for (int i = 0; i < curTeamHead.Length; i++)
        {
            Button btn = curTeam.Find("hero_" + i).GetComponentInChildren<Button>();
            btn.onClick.AddListener(Remove);
            curTeamHead[i] = btn.transform.GetComponent<Image>();
        }


        // Entry order follows AllHero, and Refresh assumes child i is entry i.
        heroIds = DataHero.AllHero;
        content.Find("allHero").GetComponent<ScrollRect>().onValueChanged.AddListener(ScrollRectValueChange);
        all_heros = content.Find("allHero/Viewport/Content");
        Transform all_hero0 = all_heros.GetChild(0);
        // Entry names carry the hero id, which onClick and Refresh parse back.
        all_hero0.name = heroIds[0] + "";
        all_hero0.Find("icon").GetComponent<Image>().sprite = GameRes.GetHead("teamrelay_" + heroIds[0]);
        all_hero0.GetComponentInChildren<Button>().onClick.AddListener(onClick);

        // Each clone is appended last and its scale reset after reparenting, so GetChild(i) finds
        // clone i.
        for (int i = 1; i < heroIds.Length; i++)
        {
            GameObject g = GameObject.Instantiate(all_hero0.gameObject);
            g.transform.SetParent(all_heros);
            g.transform.localScale = Vector3.one;
            g.name = heroIds[i] + "";
            g.GetComponentInChildren<Button>().onClick.AddListener(onClick);
            Transform trans = all_heros.GetChild(i);
            trans.Find("icon").GetComponent<Image>().sprite = GameRes.GetHead("teamrelay_" + heroIds[i]);
        }


        btn_left = content.Find("allHero/arrow_left").GetComponent<Button>();
        btn_right = content.Find("allHero/arrow_right").GetComponent<Button>();

        // Endless yo-yo tweens: the left arrow moves +16 and back in x, the right one -16.
        btn_left.transform.DOLocalMoveX(16, 0.4f).SetRelative().SetLoops(-1, LoopType.Yoyo);
        btn_right.transform.DOLocalMoveX(-16, 0.4f).SetRelative().SetLoops(-1, LoopType.Yoyo);

        btn_left.onClick.AddListener(arrow_click);
        btn_right.onClick.AddListener(arrow_click);

        Button btn_start = content.transform.Find("btn_start").GetComponent<Button>();
        btn_start.onClick.AddListener(ClickStart);

        exit = content.Find("exit").GetComponent<Button>();
        exit.onClick.AddListener(() => { Back(); });
    }
    void ScrollRectValueChange(Vector2 v2)
    {
        // The left arrow hides near the start (normalized x at or below 0.01), the right one near
        // the end (at or above 0.99).
        btn_left.transform.gameObject.SetActive(v2.x > 0.01f);
        btn_right.transform.gameObject.SetActive(v2.x < 0.99f);
    }
    void arrow_click()
    {
        name = EventSystem.current.currentSelectedGameObject.name;
        // Kills any running tween so the relative move starts from the current position.
        all_heros.GetComponent<RectTransform>().DOKill();
        int count = 180;
        int min = 0;
        // For example, with 10 heroes (10+1)/2 is 5 and max = -180 × 2 = -360; a non-negative
        // result is clamped to 0.
        int max = -count * ((heroIds.Length + 1) / 2 - 3);
        if (max > 0)
            max = 0;
        int cur = (int)all_heros.GetComponent<RectTransform>().anchoredPosition.x;
        if (name.Contains("arrow_right") && cur > max)
        {
            // Right from cur -100: max climbs -360, -180, 0; the move is 0+100-180 = -80, ending
            // at -180, the next 180 step to the left.
            while (max < cur)
            {
                max += 180;
            }
            all_heros.GetComponent<RectTransform>().DOAnchorPosX(max - cur - 180, 0.3f).SetRelative();
        }
        else if (name.Contains("arrow_left") && cur < min)
        {
            // Left from cur -100: min drops to -180; the move is -180+100+180 = 100, ending at 0,
            // the previous step boundary.
            while (cur < min)
            {
                min -= 180;
            }

            all_heros.GetComponent<RectTransform>().DOAnchorPosX(min - cur + 180, 0.3f).SetRelative();
        }
    }

    void onClick()
    {
        // The clicked button's parent is the entry, whose name is the hero id.
        int heroId = int.Parse(EventSystem.current.currentSelectedGameObject.transform.parent.name);
        HeroInfo hero = DataHero.GetHero(heroId);
        if (hero.IsOwn)
        {
            if (TeamRelay.InTeam(heroId))
            {
                TeamRelay.Remove(heroId);
            }
            else
            {
                // A fourth member is refused, which keeps the team within the three slots Refresh
                // fills.
                if (TeamRelay.team.Count == 3)
                {
                    ViewMsg.Open("至多选择三个角色");
                }
                else
                {
                    TeamRelay.InsertTeam(heroId);
                }
            }
            Refresh();
        }
        else
        {
            Debug.LogError(hero.id);
            // After the gift view's callback, DelayRun with 1 reloads hero info and then redraws.
            ViewGift.OpenWithHeroID(hero.id, () => { CoroutineRunner.DelayRun(() => { DataHero.InitHerosInfo(() => { Refresh(); }); }, 1); }, 0);
        }
    }

    void Refresh()
    {
        // Assumes all_heros has at least heroIds.Length children, as Init built.
        for (int i = 0; i < heroIds.Length; i++)
        {
            Transform trans = all_heros.GetChild(i);
            int heroId = int.Parse(trans.name); ;
            HeroInfo hero = DataHero.GetHero(heroId);
            trans.Find("icon").GetComponent<Image>().sprite = GameRes.GetHead("teamrelay_" + heroId);
            trans.Find("checkmark").gameObject.SetActive(TeamRelay.InTeam(heroId));
            trans.Find("state").gameObject.SetActive(!hero.IsOwn);
        }

        for (int i = 0; i < curTeamHead.Length; i++)
        {
            // Clears every slot first, so slots past the team size stay hidden and named -1.
            curTeamHead[i].gameObject.SetActive(false);
            curTeamHead[i].transform.parent.name = -1 + "";
        }
        List<int> team = TeamRelay.team;
        for (int i = 0; i < team.Count; i++)
        {
            int heroId = team[i];
            curTeamHead[i].gameObject.SetActive(true);
            curTeamHead[i].sprite = GameRes.GetHead("big_" + heroId);
            curTeamHead[i].transform.parent.name = heroId + "";
        }

    }

    public override void Show()
    {
        na.SetActive(true);
        content.localPosition = new Vector3(0, 900, 0);
        // SetUpdate(true) runs this DOTween slide from y=900 on unscaled time.
        content.DOLocalMoveY(0, 0.3f).SetUpdate(true);
        Refresh();
    }

    public void SetCallBack(UnityAction call)
    {
        startCall = call;
    }
    void ClickStart()
    {
        // At least one member is required; with one, the join below still yields a leading space
        // to strip.
        if (TeamRelay.team.Count < 1)
        {
            ViewMsg.Open("至少选择一个角色出战");
            return;
        }

        ViewManage.Pop();
        string s = string.Empty;
        for (int i = 0; i < TeamRelay.team.Count; i++)
        {
            // Ids are joined with a leading space and Substring(1) drops it, so the team [3,7] is
            // saved as "3 7".
            s = s + " " + TeamRelay.team[i];
        }

        DataHelper.Save("TeamRelayHeros", s.Substring(1));

        Game.SetClassicController();
        Game.curController.Init();
        Game.curController.Start();
    }

    void Remove()
    {
        // Empty slots carry -1, so clicking them does nothing.
        int heroId = int.Parse(EventSystem.current.currentSelectedGameObject.transform.parent.name);
        if (heroId < 0)
        {
            return;
        }
        if (TeamRelay.InTeam(heroId))
        {
            TeamRelay.Remove(heroId);
            Refresh();
        }
    }

    public override void Back()
    {
        ViewManage.Pop();
        // Pops the view and leaves in-game state only when a controller exists and a game is
        // running.
        if (Game.curController != null && Game.InGame)
        {
            Game.SetInGame(false);
        }
    }

    public override void Hide()
    {
        // Hide only deactivates na through Close.
        Close();
    }
    public override void Close()
    {
        na.SetActive(false);
    }
}
