/*
 * Drives the end-of-level result screen in a Unity UI, with DOTween animations for victory and
 * defeat. Init resolves the fixed child hierarchy once and wires the buttons. Callers then use
 * ShowVictoryInfo or ShowFailInfo, which start coroutines that first reset the layout through
 * Common and then animate shield, wings, stars and panels in timed steps. ShowReward fills up to
 * four prop slots and may open gift popups. Hide stops the looping pass-bag tween that
 * ShowFailInfo starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.melretra.jxtz.protobuf;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ViewResult : View
{
    /// <summary>
    /// Root of the animated badge; shild, the wings, victory and defeat all sit under it.
    /// </summary>
    Transform result;
    Transform victory;
    Transform defeat;
    Text levelLabel;
    Text scoreLabel;
    Text scoreAddLabel;
    Button btn_restart, btn_continue, btn_quit;
    Button btn_passLevelBag;
    Button btn_passBag;
    Image[] stars = new Image[3];
    Transform shild;
    Image leftWing, rightWing;
    RectTransform evaluate;
    GameObject reward, tip;
    GameObject rewardItem;
    /// <summary>
    /// The four reward slots, filled from the first four children of reward/items.
    /// </summary>
    Transform[] items = new Transform[4];
    RectTransform rectTrans_firstThirdPass, rectTrans_normalPass;
    GameObject win, over;
    List<Tween> tweens = new List<Tween>();
    private Sequence sequence_passBag;
    public override void Init()
    {
        result = content.Find("result");
        victory = result.Find("victory").transform;
        defeat = result.Find("defeat").transform;
        // Shown in place of normal_pass only on a victory that newly reaches three stars.
        rectTrans_firstThirdPass = content.Find("reward/first_pass") as RectTransform;
        rectTrans_normalPass = content.Find("reward/normal_pass") as RectTransform;


        levelLabel = content.Find("levelLabel").GetComponent<Text>();
        scoreLabel = content.Find("score").GetComponent<Text>();
        scoreAddLabel = content.Find("score/scoreAddLabel").GetComponent<Text>();

        btn_restart = content.Find("btns/btn_restart").GetComponent<Button>();
        btn_continue = content.Find("btns/btn_continue").GetComponent<Button>();
        btn_quit = content.Find("btns/btn_quit").GetComponent<Button>();

        btn_restart.onClick.AddListener(ClickRestart);
        btn_continue.onClick.AddListener(ClickContinue);
        btn_quit.onClick.AddListener(ClickQuit);

        btn_passLevelBag = content.Find("result/victory/btn_passLevelBag").GetComponent<Button>();
        btn_passLevelBag.onClick.AddListener(PassLevelBag);

        defeat.Find("strongers/btn_upgradeHero").GetComponent<Button>().onClick.AddListener(ClickUpgradeHero);
        defeat.Find("strongers/btn_sign").GetComponent<Button>().onClick.AddListener(ClickSignHero);
        defeat.Find("strongers/btn_prop").GetComponent<Button>().onClick.AddListener(ClickBuyProp);
        btn_passBag = defeat.Find("btn_passBag").GetComponent<Button>();
        btn_passBag.onClick.AddListener(ClickPassBag);

        shild = result.Find("shild");
        leftWing = result.Find("wing_l").GetComponent<Image>();
        rightWing = result.Find("wing_r").GetComponent<Image>();

        evaluate = victory.Find("evaluate") as RectTransform;

        stars[0] = victory.Find("star1").GetComponent<Image>();
        stars[1] = victory.Find("star2").GetComponent<Image>();
        stars[2] = victory.Find("star3").GetComponent<Image>();

        win = content.Find("win").gameObject;
        over = content.Find("over").gameObject;

        reward = content.Find("reward").gameObject;
        tip = reward.transform.Find("tip").gameObject;
        rewardItem = reward.transform.Find("items").gameObject;
        // The items node needs at least four children, or GetChild throws here.
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = rewardItem.transform.GetChild(i);
        }
    }

    public void ShowVictoryInfo(int oldStar, int star, int score)
    {
        AndroidInterface.Instance.adBannerRemove();
        CoroutineRunner.StartCoroutineRunner(ShowVictory(oldStar, star, score));
    }

    public void ShowFailInfo(int score)
    {
        AndroidInterface.Instance.adBannerRemove();
        CoroutineRunner.StartCoroutineRunner(ShowFail(score));
        // Loops forever: each cycle waits 2 s, then punch-rotates the pass-bag button for 0.5 s.
        // It keeps running until ClearTween kills it on Hide.
        sequence_passBag = DOTween.Sequence().Append(btn_passBag.transform.DOPunchRotation(new Vector3(0, 0, 10), 0.5f, 10, 1).SetDelay(2)).SetLoops(-1);
    }

    IEnumerator ShowVictory(int oldStar, int star, int score)
    {
        if (ViewGuide.isGuideUpdate)
        {
            ViewGuide.isGuideUpdate = false;
        }
        over.SetActive(false);
        Common(score);

        // Example: oldStar 2, star 3 shows first_pass; oldStar 3, star 3 shows normal_pass, as
        // does any result below three stars.
        rectTrans_firstThirdPass.gameObject.SetActive(oldStar != star && star == 3);
        rectTrans_normalPass.gameObject.SetActive(!rectTrans_firstThirdPass.gameObject.activeSelf);
        yield return new WaitForSeconds(0.2f);
        SoundManage.PlaySound("result_victory");
        result.gameObject.SetActive(true);
        // The shield starts at triple size and shrinks to 1 in 0.2 s. The wings start rotated
        // ±200° and swing back to zero over 1 s.
        shild.localScale = new Vector3(3, 3, 3);
        shild.DOScale(1, 0.2f).SetEase(Ease.InBack);
        leftWing.transform.localRotation = Quaternion.Euler(0, 0, 200f);
        rightWing.transform.localRotation = Quaternion.Euler(0, 0, -200);
        leftWing.transform.DORotate(Vector3.zero, 1).SetEase(Ease.OutBack);
        rightWing.transform.DORotate(Vector3.zero, 1).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(0.35f);
        victory.gameObject.SetActive(true);
        victory.Find("effect").GetComponent<ParticleSystem>().Play();
        for (int i = 0; i < 3; i++)
            stars[i].gameObject.SetActive(false);
        // Reveals one star per 0.2 s step, each scaling from 5 to 1 and fading in, so star must be
        // 0 to 3 to stay inside stars.
        for (int i = 0; i < star; i++)
        {
            stars[i].gameObject.SetActive(true);
            stars[i].transform.localScale = new Vector3(5, 5, 5);
            stars[i].transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);
            stars[i].color = new Color(1, 1, 1, 0);
            stars[i].DOFade(1, 0.1f);
            SoundManage.PlaySound("result_star");
            yield return new WaitForSeconds(0.2f);
        }

        if (star == 3 && BlackPackageManage.BlackGiftShow("Probability3star"))
        {
            ViewGift.Open(ViewGift.GiftType.Pass, 0);
        }
        for (int i = 0; i < 3; i++)
        {
            evaluate.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Relies on evaluate having a child named after the star count; the loop above hides only
        // its first three children by index.
        evaluate.transform.Find((star).ToString()).gameObject.SetActive(true);
        evaluate.gameObject.SetActive(true);
        evaluate.localScale = new Vector3(3, 3, 3);
        evaluate.DOScale(1, 0.3f).SetEase(Ease.OutBack);

        yield return new WaitForSeconds(0.2f);
        win.SetActive(true);

        //show-ad
        if (DataScene.CurrentLevel.name.Contains("1") || DataScene.CurrentLevel.name.Contains("5"))
        {
            CoroutineRunner.DelayRun(() =>
            {
                AndroidInterface.Instance.adIntervalShow();
            }, 0.5f);
        }

    }

    IEnumerator ShowFail(int score)
    {
        // Counts failed attempts, defaulting to 1 when nothing is stored. Traced: 1 saves 2, then
        // 2 saves 3, then 3 opens the Pass gift and resets to 0. When isBlack("Result") is true at
        // 3 or more, nothing is opened or saved, so the count stays put.
        var failedTime = DataHelper.LoadInt("passFailed", 1);
        if (failedTime >= 3)
        {
            if (!BlackPackageManage.isBlack("Result"))
            {
                ViewGift.Open(ViewGift.GiftType.Pass, 0);
                DataHelper.Save("passFailed", 0);
            }
        }
        else
        {
            DataHelper.Save("passFailed", failedTime + 1);
        }
        if (ViewGuide.isGuideUpdate)
        {
            ViewGuide.isGuideUpdate = false;
        }
        win.SetActive(false);
        Common(score);


        yield return new WaitForSeconds(0.1f);
        SoundManage.PlaySound("result_defeat");
        result.gameObject.SetActive(true);
        leftWing.color = new Color(1, 1, 1, 0);
        rightWing.color = new Color(1, 1, 1, 0);
        leftWing.DOFade(1, 1);
        rightWing.DOFade(1, 1);

        yield return new WaitForSeconds(0.35f);

        defeat.gameObject.SetActive(true);

        // A temporary CanvasGroup lets the whole defeat panel fade as one. It is destroyed once
        // the 0.5 s fade completes, so it doesn't stay on the panel.
        var cg = defeat.GetComponent<CanvasGroup>();
        if (cg == null)
        {
            cg = defeat.gameObject.AddComponent<CanvasGroup>();
        }
        cg.alpha = 0;
        cg.DOFade(1, 0.5f).OnComplete(() =>
        {
            Destroy(cg);
        });
        if (BlackPackageManage.BlackGiftShow("ProbabilityLevelFail"))
        {
            // Unity's integer Range excludes the upper bound, giving 1–99. Values 1–50 pick
            // LittleSheep and 51–99 pick shuaiLeiLei.
            var random = UnityEngine.Random.Range(1, 100);
            if (random <= 50)
            {
                ViewGift.Open(ViewGift.GiftType.LittleSheep, 0);
            }
            else ViewGift.Open(ViewGift.GiftType.shuaiLeiLei, 0);
        }
        yield return new WaitForSeconds(0.2f);
        over.SetActive(true);
    }

    /// <summary>
    /// Puts the screen into a known state before either outcome animates. It hides every child of
    /// content, including reward, which only ShowReward turns back on. It then shows the level name
    /// and a score counting up from 0, and picks the button set for guide, boss or normal levels.
    /// </summary>
    void Common(int score)
    {
        content.gameObject.SetActive(true);

        foreach (Transform child in content)
        {
            child.gameObject.SetActive(false);
        }
        evaluate.gameObject.SetActive(false);
        victory.gameObject.SetActive(false);
        defeat.gameObject.SetActive(false);
        btn_passLevelBag.gameObject.SetActive(false);

        tip.SetActive(false);
        reward.gameObject.SetActive(false);

        levelLabel.gameObject.SetActive(true);
        levelLabel.text = DataScene.CurrentLevel.name;
        scoreLabel.gameObject.SetActive(true);
        scoreLabel.text = "0";
        // Counts the text from "0" up to the final score over 2 s, scrambling with digits while it
        // runs.
        scoreLabel.DOText(score.ToString(), 2f, true, ScrambleMode.Numerals);
        scoreLabel.transform.localScale = new Vector3(3, 3, 3);
        scoreLabel.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);

        if (ViewGuide.isGuideLevel())
        {
            btn_restart.gameObject.SetActive(false);
            btn_continue.gameObject.SetActive(false);
            btn_quit.gameObject.SetActive(true);
            btn_quit.transform.Find("Text").GetComponent<Text>().text = "继续";
        }
        else if (DataScene.CurrentLevel.mode == Level.Mode.Boss)
        {
            // Boss levels hide Continue, so the two remaining buttons are spaced wider (100 vs
            // 25).
            btn_quit.transform.parent.GetComponent<GridLayoutGroup>().spacing = new Vector2(100, 0);
            btn_restart.gameObject.SetActive(true);
            btn_continue.gameObject.SetActive(false);
            btn_quit.gameObject.SetActive(true);
            btn_quit.transform.Find("Text").GetComponent<Text>().text = "主界面";
        }
        else
        {
            btn_restart.gameObject.SetActive(true);
            btn_continue.gameObject.SetActive(true);
            btn_quit.gameObject.SetActive(true);
            btn_quit.transform.parent.GetComponent<GridLayoutGroup>().spacing = new Vector2(25, 0);
            btn_quit.transform.Find("Text").GetComponent<Text>().text = "主界面";
        }
        btn_restart.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// propCounts may hold at most four entries, because each one indexes a slot in items. An empty
    /// list hides the reward panel.
    /// </summary>
    public void ShowReward(List<PropCount> propCounts)
    {
        rewardItem.SetActive(true);
        Debug.Log("Count:" + propCounts.Count);
        reward.gameObject.SetActive(propCounts.Count > 0);
        for (int i = 0; i < items.Length; i++)
        {
            items[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < propCounts.Count; i++)
        {
            var item = propCounts[i];
            items[i].gameObject.SetActive(true);
            items[i].Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(item.propId);
            items[i].Find("txt_num").GetComponent<Text>().text = item.count.ToString();
        }

        // For the "Result" black path, the first prop is cut to a third by integer division and
        // handed out separately. With a single entry it is obtained three times, e.g. count 10
        // becomes 3, granting 9. With more entries only the remaining entries are obtained, at
        // full count.
        if (propCounts.Count > 0 && BlackPackageManage.isBlack("Result"))
        {
            var c = propCounts[0];
            var c2 = new List<PropCount>();
            c2.AddRange(propCounts);
            c2.RemoveAt(0);
            c.count = c.count / 3;
            ViewGift.Open(ViewGift.GiftType.passBlack, 0);
            if (propCounts.Count == 1)
            {
                DataProp.Obtain(c, "black", null);
                DataProp.Obtain(c, "black", null);
                DataProp.Obtain(c, "black", null);
            }
            else DataProp.Obtain(c2, "black", null);
        }
    }

    public void ShowNoNetTip()
    {
        tip.SetActive(true);
    }

    public override void Show()
    {
        na.SetActive(true);
        ViewWidget.HideSubtitle("phy");
        HeroAgent.Stop(false);
    }

    public override void Hide()
    {
        ClearTween();
        na.SetActive(false);
    }

    /// <summary>
    /// Kills any tracked tweens and the pass-bag loop, so no animation keeps running on the hidden
    /// view.
    /// </summary>
    void ClearTween()
    {
        if (tweens != null)
        {
            for (int i = 0, max = tweens.Count; i < max; i++)
            {
                if (tweens[i] != null)
                    tweens[i].Kill();
                tweens[i] = null;
            }
        }
        tweens.Clear();
        sequence_passBag.Kill();
        sequence_passBag = null;
    }

    /// <summary>
    /// Ends the running game, returns to the station view and then opens the ready view, so the
    /// level can start again.
    /// </summary>
    static void ClickRestart()
    {
        Game.curController.GameQuit();
        ViewManage.DirectPop("ViewStation");
        ViewManage.Show("ViewReady");
    }

    void ClickContinue()
    {
        Game.curController.GameQuit();
        ViewManage.DirectPop("ViewStation");
    }

    void ClickQuit()
    {
        Game.curController.GameQuit();
        ViewManage.DirectPop("ViewHome");
    }

    void ClickSignHero()
    {
        ViewManage.Show("ViewCompany_Artist");
    }

    void ClickUpgradeHero()
    {
        // Opens the artist view on the hero currently selected in HeroAgent.
        ViewCompany_Artist.OpenWithHeroId(HeroAgent.HERO_IDS[HeroAgent.curID]);
    }

    void ClickBuyProp()
    {
        ViewShop.JumpTargetTabAndProp(ShopItem.Tab.PROP, 100);
    }

    void ClickPassBag()
    {
        ViewGift.Open(ViewGift.GiftType.Pass, 0);
    }

    void PassLevelBag()
    {
        ViewGift.Open(ViewGift.GiftType.Pass, 0);
    }
    /// <summary>
    /// Back acts like the quit button: it ends the game and returns home.
    /// </summary>
    public override void Back()
    {
        Game.curController.GameQuit();
        ViewManage.DirectPop("ViewHome");
    }
}
