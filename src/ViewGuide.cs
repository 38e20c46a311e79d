using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Static tutorial overlay: menu guides run step by step through NextStep/ShowStep, in-level guides
/// through CheckKeyPoint/CheckHeroPass, and all UI handles are static fields set once in Init, so
/// every static method needs Init to have run first.
/// </summary>
public class ViewGuide : View
{
    static ViewGuide Instance;

    static GameObject panel;
    static Image bgImg;
    static Button nextBtn;
    static RectTransform msg;
    static GameObject msgbg;
    static Transform hand;
    static Transform arrow;
    static Transform effect_click;

    static Transform curBtn;
    static Transform btn_parent;
    static Transform btn_root;
    static int btn_index;

    static Text text;
    static Text titleText;
    static GameObject btnNext;

    static Image head;

    static Vector3 origin_pos;

    static GameObject wishPanel;
    static GameObject art_img;
    static Transform imgGuide;
    static Text art_name;
    static RectTransform badge;
    static RectTransform badge_bg;
    static RectTransform badge_up;

    public static int targetLevID;
    public static bool IsGuideOpen = false;

    static int curStepIndex = 0;
    static Guide curGuide = null;
    public static bool isGuideUpdate = false;
    public static int curLevelStepIndex = 0;
    public static int curGuideId = 0;

    static bool isLeft = false;
    static bool isRight = false;
    static bool isDown = false;
    static bool isUp = false;
    public static bool isPassLevelGuide = true;
    static bool inputUp = false;
    static bool textFinish = false;

    static Tweener textTweener;

    static Transform nowChild;

    static AnimationCurve curve;
    public AnimationCurve badge_curve;
    static AnimationCurve _badge_curve;

    static List<Tween> tweens = new List<Tween>();

    static RectTransform guide1_arrow;
    static RectTransform guide2_arrow;

    static LevelGuide curLevelGuide;
    static LevelStep[] curLevelSteps;
    static int checkID;

    static Vector3 currentPos = new Vector3();
    static bool activeInput;

    public AnimationCurve curve_float;

    public static int getLev()
    {
        targetLevID = DataHelper.LoadInt("0-0-TargetLevID", -1) + 1;
        return targetLevID;
    }
    public static bool CheckGuideLevel(int id, int lv = 5)
    {
        Debug.Log("GuideFinsh=" + DataLevelGuide.getGuideFinsh(id) + "TargetLevID=" + DataScene.TargetLevID);
        if (DataLevelGuide.getGuideFinsh(id) == false && DataScene.TargetLevID <= lv && DataCompany.level <= 1 && !DataScene.CurrentLevel.isHard)
        {
            return true;
        }
        return false;
    }

    public static bool CheckGuideOut(int id, int lv)
    {
        targetLevID = DataHelper.LoadInt("0-0-TargetLevID", -1) + 1;
        Debug.Log("GuideFinsh=" + DataGuide.GetGuideById(id).finish + "TargetLevID=" + DataScene.TargetLevID);

        if (DataGuide.GetGuideById(id).finish == false && targetLevID <= lv && DataCompany.level <= 1 && !DataScene.CurrentLevel.isHard)
        {
            return true;
        }
        return false;
    }

    public static bool isGuideLevel()
    {
        if (DataHelper.LoadInt("1-0-TargetLevID", -1) > 1) return false;

        targetLevID = DataHelper.LoadInt("0-0-TargetLevID", -1) + 1;
        for (int i = 0; i < DataGuide.GuideList.Count; i++)
        {
            if (targetLevID == DataGuide.GuideList[i].startLv)
            {
                return true;
            }
        }
        return false;
    }
    public static bool isShowGift()
    {
        if (DataHelper.LoadInt("1-0-TargetLevID", -1) > 1) return true;
        targetLevID = DataHelper.LoadInt("0-0-TargetLevID", -1) + 1;

        for (int i = 0; i < DataGuide.GuideList.Count; i++)
        {
            // Returns false for every target level of 4 or lower before any guide is checked.
            if (targetLevID <= 4)
            {
                return false;
            }

            if (targetLevID == DataGuide.GuideList[i].startLv && DataGuide.GuideList[i].finish == false)
            {
                return false;
            }
        }
        return true;
    }
    public static bool CheckViewGuide()
    {
        targetLevID = DataHelper.LoadInt("0-0-TargetLevID", -1) + 1;
        // Once the "1-0" progress key is set, the target becomes 10 + that level, so a stored 2
        // gives 13 and chapter-one guides no longer match.
        if (DataHelper.LoadInt("1-0-TargetLevID", -1) + 1 > 1)
        {
            targetLevID = 10 + DataHelper.LoadInt("1-0-TargetLevID", -1) + 1;
        }

        refreshGuideWish();
        IsGuideOpen = DataHelper.LoadBool("isGuideOpen", true);
        if (IsGuideOpen == false)
        {
            return false;
        }

        if (DataGuide.GetGuideById(0).finish == false && targetLevID <= 1)
        {
            StartGuide(0);
        }
        else if (DataGuide.GetGuideById(0).finish && targetLevID == 1 && DataGuide.GetGuideById(11).finish == false)
        {
            DataHero.InitHerosInfo(null);
            HeroAgent.SelectHero(0);

            StartGuide(11);
        }
        else
        {
            for (int i = 0; i < DataGuide.GuideList.Count; i++)
            {
                if (targetLevID == DataGuide.GuideList[i].startLv && targetLevID != 1)
                {
                    // Returns without starting anything when guide 3 is due and isDrawShow reports
                    // 0, which also ends the scan over later guides.
                    if (DataGuide.GuideList[i].id == 3 && BlackPackageManage.isDrawShow() == 0)
                    {
                        return false;
                    }
                    if (DataGuide.GuideList[i].finish == false && targetLevID <= DataGuide.GuideList[i].startLv && DataGuide.GuideList[i].startLv != 99)
                    {
                        StartGuide(DataGuide.GuideList[i].id);
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public static void refreshGuideWish()
    {
        wishPanel.SetActive(false);
        badge.gameObject.SetActive(false);
    }

    //展示心愿英雄-----------------
    public static void GuideWish()
    {
        if (!NetHelper.HasNet) return;

        Open();

        // The GuideWish key picks which showcase pair plays; each second item waits 2.5 seconds so
        // it follows the first.
        switch (DataHelper.LoadInt("GuideWish", 2))
        {
            case 2:
                CoroutineRunner.StartCoroutineRunner(ShowGuideWish(201, 0));
                CoroutineRunner.StartCoroutineRunner(ShowGuideWish(205, 2.5f));
                break;
            case 3:
                CoroutineRunner.StartCoroutineRunner(ShowGuideWish(203, 0));
                CoroutineRunner.StartCoroutineRunner(ShowGuideWish(202, 2.5f));
                break;
            case 4:
                CoroutineRunner.StartCoroutineRunner(ShowGuideWish(204, 0));
                break;
            default:
                break;
        }

        // Saving targetLevID + 1 stops the same showcase from playing again.
        DataHelper.Save("GuideWish", targetLevID + 1);
    }

    public static System.Collections.IEnumerator ShowGuideWish(int id, float dealy)
    {
        // Realtime wait, so the wait still ends while timeScale is 0.
        yield return new WaitForSecondsRealtime(dealy);
        SoundManage.audioBGM.volume = 0.3f;
        wishPanel.SetActive(true);
        bgImg.DOFade(0.7f, 0.2f);
        wishPanel.transform.localScale = Vector3.zero;
        wishPanel.transform.DOScale(Vector3.one, 0.1f).SetEase(curve).SetDelay(0.5f);
        CoroutineRunner.DelayRun(playWishSound, 0.5f);

        art_img.GetComponent<RectTransform>().anchoredPosition = new Vector3(-500, 207, 0);
        art_img.GetComponent<RectTransform>().DOAnchorPosX(180, 0.5f).SetEase(Ease.OutBack).SetDelay(1f);
        art_img.GetComponent<Image>().sprite = GameRes.GetHead("show_big_" + id);
        art_name.text = DataHero.GetHero(id).name;

        CoroutineRunner.DelayRun(GuideWishOver, 2);
    }

    public static void GuideWishOver()
    {
        wishPanel.transform.DOScale(Vector3.zero, 0.3f);
    }

    static void playWishSound()
    {
        SoundManage.PlaySound("guide_atr");
    }

    #region 继续游戏
    /// <summary>
    /// Left empty so the back key does nothing while the guide is showing.
    /// </summary>
    public override void Back()
    {
    }

    public static void GuideWishContinue()
    {
        badge.gameObject.SetActive(true);
        badge.localScale = Vector3.zero;
        badge.transform.DOScale(Vector3.one, 0.3f).SetDelay(0.8f).SetEase(curve);
        foreach (Transform child in badge_up)
        {
            child.gameObject.SetActive(false);
            // Badge children are named by number: those below GuideWish - 1 show at once, and the
            // child equal to it pops from 3x scale as the new badge, so each child name must parse
            // as an int.
            if (int.Parse(child.name) < DataHelper.LoadInt("GuideWish", 1) - 1)
            {
                child.gameObject.SetActive(true);
            }

            if (int.Parse(child.name) == DataHelper.LoadInt("GuideWish", 1) - 1)
            {
                child.localScale = new Vector3(3f, 3f, 3f);
                nowChild = child;
                child.DOScale(1f, 0.5f).SetEase(_badge_curve).SetDelay(1.5f);
                CoroutineRunner.DelayRun(badgeRun, 1.5f);
            }
        }
    }

    public static void badgeRun()
    {
        SoundManage.PlaySound("guide_badge");
        nowChild.gameObject.SetActive(true);
        badge.transform.DOScale(Vector3.zero, 0.3f).SetDelay(4f).OnComplete(closeBadge);
    }

    public static void closeBadge()
    {
        SoundManage.audioBGM.volume = 1f;
        wishPanel.SetActive(false);
        badge.gameObject.SetActive(false);
        DataHelper.Save("GuideWish", targetLevID + 1);
    }
    #endregion

    //出现引导-----------------
    public static void StartGuide(int guideID)
    {
        if (IsGuideOpen == false) return;
        // Without a network only guide 0 may start.
        if (NetHelper.HasNet == false && guideID != 0) return;

        curGuide = DataGuide.GetGuideById(guideID);
        if (curGuide.finish == false)
        {
            // The guide counts as finished as soon as it starts, so quitting halfway never shows
            // it again.
            isGuideUpdate = true;
            DataGuide.SetGuideFinsh(curGuide);
            Open();
            curStepIndex = 0;
            NextStep();
            Debug.Log("start guide:" + curGuide.guideName);
        }
    }

    public static System.Collections.IEnumerator ShowStep(Step step)
    {
        // Any button borrowed by the previous step goes back to its own parent and position before
        // this step borrows another.
        ReturnButton();

        hand.gameObject.SetActive(false);
        msg.gameObject.SetActive(false);
        msgbg.SetActive(false);
        btnNext.SetActive(false);
        nextBtn.onClick.RemoveAllListeners();
        // On the first step of an early level (target 3 or lower), a long configured delay (over 4
        // seconds) is cut to 0.1 unless the GuideWish key equals targetLevID + 1, the value the
        // showcase saves when it runs.
        if (DataHelper.LoadInt("GuideWish", 2) != targetLevID + 1 && targetLevID <= 3 && step.delay > 4 && curStepIndex == 0)
        {
            step.delay = 0.1f;
        }
        yield return new WaitForSecondsRealtime(step.delay);

        bgImg.DOFade(0.0f, 0.2f);
        nextBtn.onClick.AddListener(textForceEnd); //点击跳过打字

        #region 对话
        if (!string.IsNullOrEmpty(step.dialog))
        {
            float _time = 0;

            msg.gameObject.SetActive(true);
            msg.anchoredPosition = new Vector2(step.dialogPos.x, -700);
            msgbg.SetActive(true);
            // The dialog is always placed at y -700 first, so this is true unless the step targets
            // -700 itself; only then does it appear without sliding.
            if (step.dialogPos.y != msg.anchoredPosition.y) _time = 0.2f;

            msg.DOAnchorPosY(step.dialogPos.y, _time);

            titleText.rectTransform.anchoredPosition = new Vector2(-500, titleText.rectTransform.anchoredPosition.y);
            titleText.text = step.title;
            titleText.rectTransform.DOAnchorPosX(37.6f, _time).SetDelay(_time);
            // Doubles the delay so typing starts after the title slide ends: a 0.2 slide gives a
            // 0.4 text delay, and 0 stays 0 when no slide is needed.
            _time += _time;

            if (step.headIconID == 0)
            {
                head.gameObject.SetActive(false);
            }
            else
            {
                head.gameObject.SetActive(true);
                head.sprite = GameRes.GetHead("show_big_" + step.headIconID);
            }

            text.DOKill(true);
            text.text = string.Empty;
            // Speed-based typing at 10 characters per second, so a 40-character line takes about 4
            // seconds after the slide-in delay; on completion or on a tap of the dialog,
            // textForceEnd shows the next button and rebinds the tap to NextStep.
            textTweener = text.DOText(step.dialog, 10.0f, true, ScrambleMode.None).SetSpeedBased().SetDelay(_time).OnComplete(textForceEnd);
        }
        #endregion

        #region 引导按钮
        if (!string.IsNullOrEmpty(step.btnPath))
        {
            Transform targetBtn = null;
            // Waits a frame per attempt until the button path resolves, because the target view
            // may still be building; a path that never resolves keeps this coroutine running with
            // no limit.
            while (targetBtn == null)
            {
                targetBtn = ViewManage.GetTransformByPath(step.btnPath);
                yield return 1;
            }
            curBtn = targetBtn;
            origin_pos = curBtn.localPosition;

            btn_parent = curBtn.parent;
            btn_index = curBtn.GetSiblingIndex();
            // The button is moved under btn_root so it draws above the overlay; its parent,
            // sibling index and local position were saved first so ReturnButton can restore them.
            curBtn.SetParent(btn_root);
            curBtn.SetSiblingIndex(0);
            curBtn.localScale = Vector3.one;
            curBtn.localRotation = Quaternion.Euler(Vector3.zero);
            // Fixed offset of -50 x and +50 y on the configured position; a zero btnPos keeps the
            // button where it was.
            if (step.btnPos != Vector2.zero) curBtn.GetComponent<RectTransform>().localPosition = new Vector2(step.btnPos.x - 50, step.btnPos.y + 50);
            // Pressing the borrowed button advances the guide; ReturnButton removes this listener
            // again.
            curBtn.GetComponentInChildren<Button>().onClick.AddListener(NextStep);

            hand.gameObject.SetActive(true);
            // handOffset is divided by 100 to turn layout units into world offsets, so an offset
            // of (50, -30) moves the hand by (0.5, -0.3).
            Vector3 handPos = curBtn.position + new Vector3(step.handOffset.x / 100, step.handOffset.y / 100);
            hand.DOMove(handPos, 0.5f)
                .OnComplete(() =>
                {
                    effect_click.gameObject.SetActive(true);
                    hand.DOKill(true);
                    hand.localScale = Vector3.one;
                    hand.DOScale(new Vector3(1.2f, 1.2f), 0.75f)
                            .SetLoops(-1, LoopType.Yoyo)
                            .SetUpdate(true);
                });
        }
        #endregion
    }

    static void textForceEnd()
    {
        textTweener.Kill(true);

        btnNext.SetActive(true);
        nextBtn.onClick.RemoveAllListeners();
        nextBtn.onClick.AddListener(NextStep);
    }

    /// <summary>
    /// The switch key is guide id * 100 + step index, read before the index advances, so guide 4 at
    /// step 2 gives 402.
    /// </summary>
    public static void NextStep()
    {
        int code = curGuide.id * 100 + curStepIndex;
        switch (code)
        {
            case 100:
                DataHelper.Save("lastCheckSignTime", NetHelper.SysTime);
                break;
            case 402:
                if (BlackPackageManage.BlackGiftShow("ProbabilityGuideOver"))
                {
                    ViewGift.Open(ViewGift.GiftType.LittleSheep, 0);
                }
                break;
        }
        effect_click.gameObject.SetActive(false);

        // One call past the last step closes the overlay and clears isGuideUpdate; the steps array
        // must not be empty unless ending at once is wanted.
        if (curStepIndex >= curGuide.steps.Length)
        {
            Close();
            isGuideUpdate = false;
            Debug.Log("指引结束");
            return;
        }

        Step step = curGuide.steps[curStepIndex];
        CoroutineRunner.StartCoroutineRunner(ShowStep(step));
        Debug.Log("code:" + code + " hasFuc:" + step.hasFuc);
        // Raised after the coroutine has started, so the key in the next call names the step that
        // just finished showing.
        curStepIndex++;
    }

    static void GetOnlineRewardsStatusResp(com.melretra.jxtz.protobuf.GetNewPlayerMillionRewardResp resp)
    {
        DataProp.GetPropInfo();
    }

    /// <summary>
    /// 归还按钮
    /// </summary>
    static void ReturnButton()
    {
        if (curBtn != null)
        {
            curBtn.GetComponentInChildren<Button>().onClick.RemoveListener(NextStep);
            // Also removes the in-level pass listener, so a late press of a borrowed button cannot
            // advance a guide that has since moved on.
            curBtn.GetComponentInChildren<Button>().onClick.RemoveListener(toPass); //防止久未点击，后续点击带来影响

            curBtn.SetParent(btn_parent);
            curBtn.SetSiblingIndex(btn_index);
            curBtn.localPosition = origin_pos;
            curBtn.localScale = Vector3.one;
            curBtn.localRotation = Quaternion.Euler(Vector3.zero);
            curBtn = null;
        }
    }

    public override void Init()
    {
        Instance = this;

        curve = this.ICurve;

        _badge_curve = badge_curve;

        panel = this.gameObject;
        panel.SetActive(false);

        bgImg = panel.transform.Find("bg").GetComponent<Image>();
        msg = panel.transform.Find("msg").GetComponent<RectTransform>();
        btn_root = panel.transform.Find("btn_root");
        hand = btn_root.Find("hand");
        btnNext = msg.transform.Find("btn_next").gameObject;
        msgbg = panel.transform.Find("msgbg").gameObject;
        nextBtn = msg.GetComponent<Button>();
        nextBtn.onClick.AddListener(NextStep);
        head = panel.transform.Find("msg/head").GetComponent<Image>();
        titleText = panel.transform.Find("msg/titleText").GetComponent<Text>();
        arrow = panel.transform.Find("arrow");
        arrow.gameObject.SetActive(false);
        effect_click = btn_root.Find("hand/effect_click");
        effect_click.gameObject.SetActive(false);
        text = panel.transform.Find("msg/text").GetComponent<Text>();
        // Replaced whenever a button is borrowed; this is only its first value.
        btn_parent = panel.transform.Find("btn_root");

        wishPanel = panel.transform.Find("wish").gameObject;
        art_img = panel.transform.Find("wish/art_img").gameObject;
        art_name = panel.transform.Find("wish/art_name").GetComponent<Text>();
        badge = panel.transform.Find("badge").GetComponent<RectTransform>();
        badge_bg = panel.transform.Find("badge/bg").GetComponent<RectTransform>();
        badge_up = panel.transform.Find("badge/up").GetComponent<RectTransform>();

        imgGuide = panel.transform.Find("imgGuide").transform;
        guide2_arrow = imgGuide.transform.Find("guide1/img_arrow").GetComponent<RectTransform>();
    }

    #region 关卡内引导
    public static void startLevelGuide(int id)
    {
        refreshGuideWish();
        curLevelStepIndex = 0;
        curGuideId = id;
        nextBtn.onClick.RemoveAllListeners();
        // isGuideUpdate is set only 0.3 seconds later, and the panel opens after 0.5 seconds.
        CoroutineRunner.DelayRun(() =>
        {
            isGuideUpdate = true;
        }, 0.3f);

        //特殊操作判断
        if (curGuideId == 2)
        {
            PassController passController = Game.curController as PassController;
            passController.boss.SetDisableAutoAttack();
        }

        CoroutineRunner.DelayRun(OpenGuide, 0.5f);

        curLevelGuide = DataLevelGuide.GetGuideById(id);
        curLevelSteps = curLevelGuide.steps;
        // Clears swipe flags left over from before the guide started.
        isUp = isDown = isRight = isLeft = false;
    }

    public static void CheckKeyPoint(float posZ, AICharacter ai = null)
    {
        // Does nothing once all level steps have passed.
        if (curLevelStepIndex > curLevelSteps.Length - 1)
        {
            return;
        }
        if (curGuideId == 0 && curLevelStepIndex == 0)
        {
            bgImg.gameObject.SetActive(true);
            HeroAgent.SetInputEnable(false);
        }
        // A step starts only when the hero passes its keyPosZ and the previous step has been
        // passed; isPassLevelGuide acts as the lock between steps. A step with a button waits,
        // a frame per attempt, until its path resolves.
        if (posZ > curLevelSteps[curLevelStepIndex].keyPosZ && isPassLevelGuide
            && (string.IsNullOrEmpty(curLevelSteps[curLevelStepIndex].btnPath) || ViewManage.GetTransformByPath(curLevelSteps[curLevelStepIndex].btnPath) != null))
        {
            inputUp = false;
            if (curLevelStepIndex == 0)
            {
                bgImg.gameObject.SetActive(true);
                HeroAgent.SetInputEnable(false);
                HeroAgent.tran.DOMoveX(0, 0);
            }

            // Key is guide id * 100 + step index, so guide 5 step 4 is 504 and guide 0 step 1 is
            // 1.
            checkID = curGuideId * 100 + curLevelStepIndex;
            Debug.Log("CurLevelStepIndex " + curLevelStepIndex + " " + curGuide);
            switch (checkID)
            {
                case 16:
                    imgGuide.gameObject.SetActive(true);
                    ViewWidget.ShowBubble("guide_phy");
                    DataScene.CurrentLevel.obsHurt = 50;
                    break;
                case 17:
                    break;
                case 504:
                    imgGuide.gameObject.SetActive(true);
                    imgGuide.Find("guide2").gameObject.SetActive(true);
                    break;
                case 505:
                    HeroAgent.SetInputEnable(false);
                    imgGuide.gameObject.SetActive(true);
                    imgGuide.Find("guide3").gameObject.SetActive(true);
                    break;
                case 220:
                    PassController p1 = Game.curController as PassController;
                    p1.boss.GenGuideSample();
                    break;
                case 203:
                    PassController p2 = Game.curController as PassController;
                    p2.boss.GenGuideSample();
                    break;
                case 204:
                    PassController p3 = Game.curController as PassController;
                    p3.boss.GenGuideSample();
                    CoroutineRunner.DelayRun(p3.boss.GenGuideSample, 3f);
                    break;
                case 1:
                    HeroAgent.curHero.SetRush(true);
                    break;
            }
            LevelStep step = curLevelSteps[curLevelStepIndex];
            if (!string.IsNullOrEmpty(step.btnPath))
            {
                Transform targetBtn = null;
                // The step started only once the path resolved, so this finds it at once.
                while (targetBtn == null)
                {
                    targetBtn = ViewManage.GetTransformByPath(step.btnPath);
                }
                Debug.LogError("targetBtn:" + targetBtn.name);
                curBtn = targetBtn;
                origin_pos = curBtn.localPosition;

                btn_parent = curBtn.parent;
                btn_index = curBtn.GetSiblingIndex();
                curBtn.GetComponentInChildren<Button>().onClick.AddListener(toPass);

                hand.gameObject.SetActive(true);
                Vector3 handPos = curBtn.position;
                // SetUpdate(true) lets the tween run while timeScale is 0, which is set just
                // below.
                hand.DOMove(handPos, 0.5f)
                    .SetUpdate(true)
                    .OnComplete(() =>
                    {
                        // The button is moved above the overlay only after the hand arrives; its
                        // parent and index were saved earlier so toPass can restore them.
                        curBtn.SetParent(btn_root);
                        curBtn.SetSiblingIndex(0);
                        curBtn.localScale = Vector3.one;
                        curBtn.localRotation = Quaternion.Euler(Vector3.zero);
                        effect_click.gameObject.SetActive(true);

                        hand.DOKill(true);
                        hand.localScale = Vector3.one;
                        hand.DOScale(new Vector3(1.2f, 1.2f), 0.75f)
                                .SetLoops(-1, LoopType.Yoyo)
                                .SetUpdate(true);
                    });
            }

            // Every step pauses the game except key 16, which keeps play running.
            if (checkID != 16)
            {
                Time.timeScale = 0;
            }
            isPassLevelGuide = false;

            if (!string.IsNullOrEmpty(step.title))
            {
                MsgShow(step.title, step.dialog, step.headIconID);
            }
            Debug.Log("pause:" + curLevelStepIndex);
        }

    }

    /// <summary>
    /// Called every frame; a finished tap first skips any typing still running, then the swipe that
    /// matches the step arrow passes the step.
    /// </summary>
    public static void CheckHeroPass(AICharacter ai = null)
    {
        if (inputUp && textTweener != null && textTweener.IsPlaying())
        {
            TextFinish();
        }

        if (isPassLevelGuide)
        {
            return;
        }

        if (curLevelSteps[curLevelStepIndex].arrow == "Left")
        {
            if (isLeft)
            {
                isPassLevelGuide = true;
                HeroAgent.GetCurController().TurnLeft();
                switch (checkID)
                {
                    case 7:
                        HeroAgent.SetInputEnable(true);
                        break;
                    default:
                        break;
                }
            }
        }
        else if (curLevelSteps[curLevelStepIndex].arrow == "Right")
        {
            if (isRight)
            {
                isPassLevelGuide = true;
                HeroAgent.GetCurController().TurnRight();
            }
        }
        else if (curLevelSteps[curLevelStepIndex].arrow == "Up")
        {
            if (isUp)
            {
                isPassLevelGuide = true;
                HeroAgent.GetCurController().Jump(true);
                switch (checkID)
                {
                    case 15:
                        CoroutineRunner.DelayRun(() =>
                        {
                            if (HeroAgent.ID == Consts.HEROID_LINZHILING)
                            {
                                HeroAgent.GetCurController().GetAnimator().Play("run 0");
                            }
                            else
                            {
                                HeroAgent.GetCurController().GetAnimator().Play("run");
                            }
                        }, 1f);
                        HeroAgent.curHero.SetRush(false);
                        GameAnalytics.FinishGuideLevel();
                        break;
                    default:
                        break;
                }
            }
        }
        else if (curLevelSteps[curLevelStepIndex].arrow == "Down")
        {
            if (isDown)
            {
                isPassLevelGuide = true;
                HeroAgent.GetCurController().Roll();
            }
        }
        else if (curLevelSteps[curLevelStepIndex].arrow == "text")
        {
            // A "text" step passes only on a release with no swipe registered.
            if (!isLeft && !isRight && !isUp && !isDown)
            {
                if (inputUp)
                {
                    switch (checkID)
                    {
                        case 16:
                            break;
                        case 17:
                            break;
                        case 504:
                            HeroAgent.SetInputEnable(true);
                            imgGuide.gameObject.SetActive(false);
                            imgGuide.Find("guide2").gameObject.SetActive(false);
                            break;
                        case 505:
                            imgGuide.gameObject.SetActive(false);
                            imgGuide.Find("guide3").gameObject.SetActive(false);
                            break;
                        case 103:
                            RobGoldController rg = Game.curController as RobGoldController;
                            rg.Attack(200);
                            break;
                        case 302:
                            RobTimeController controller = Game.curController as RobTimeController;
                            for (int i = 0; i < 20; i++)
                            {
                                // Schedules 20 RobTime calls, five per second, over 1 to 4.8
                                // seconds.
                                CoroutineRunner.DelayRun(controller.RobTime, 1 + i / 5f);
                            }
                            break;
                    }
                    isPassLevelGuide = true;
                    inputUp = false;
                }
            }
        }

        // On pass: heals, hides hints, resumes time, closes the guide after the last step, then
        // moves the index on.
        if (isPassLevelGuide)
        {
            HeroAgent.curHero.AddHP(100);
            ArrowHide();
            Time.timeScale = 1;
            textFinish = false;

            if (curLevelStepIndex == curLevelSteps.Length - 1)
            {
                DataLevelGuide.SetGuideFinsh(curLevelGuide);
                Close();
                HeroAgent.SetInputEnable(true);
                isGuideUpdate = false;
            }
            curLevelStepIndex++;
        }
    }

    /// <summary>
    /// 直接结束指引 for btn
    /// </summary>
    static void toPass()
    {
        ReturnButton();
        hand.gameObject.SetActive(false);
        effect_click.gameObject.SetActive(false);
        HeroAgent.curHero.AddHP(100);
        ArrowHide();
        Time.timeScale = 1;
        textFinish = false;

        if (curLevelStepIndex == curLevelSteps.Length - 1)
        {
            DataLevelGuide.SetGuideFinsh(curLevelGuide);
            Close();
            HeroAgent.SetInputEnable(true);
        }
        isPassLevelGuide = true;
        curLevelStepIndex++;
    }

    /// <summary>
    /// 检测方向，包括范围判定
    /// </summary>
    public static void TouchInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            currentPos = Input.mousePosition;
            activeInput = true;
        }

        // 鼠标左键输入
        if (Input.GetMouseButton(0))
        {
            if (!activeInput)
            {
                return;
            }
            // A drag of more than 40 pixels on either axis sets one flag and ends the gesture;
            // diagonal drags may set two flags in the same frame.
            if (Input.mousePosition.x - currentPos.x < -40)
            {
                isLeft = true;
                activeInput = false;
            }
            if (Input.mousePosition.x - currentPos.x > 40)
            {
                isRight = true;
                activeInput = false;
            }

            if (Input.mousePosition.y - currentPos.y < -40)
            {
                isDown = true;
                activeInput = false;
            }
            if (Input.mousePosition.y - currentPos.y > 40)
            {
                isUp = true;
                activeInput = false;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            inputUp = true;
            activeInput = false;
            // All direction flags clear on release, so a swipe must be seen by CheckHeroPass
            // before the finger lifts.
            isUp = isDown = isRight = isLeft = false;
        }
    }

    //关卡引导左右界面箭头动画
    public static void ShowLevelGuideArrow(string arrow)
    {
        switch (arrow)
        {
            case "Left":
                ArrowMove(180, new Vector3(160, 0, 0), new Vector3(-320, 0, 0));
                break;
            case "Right":
                ArrowMove(0, new Vector3(-160, 0, 0), new Vector3(320, 0, 0));
                break;
            case "Up":
                ArrowMove(90, new Vector3(0, -100, 0), new Vector3(0, 200, 0));
                break;
            case "Down":
                ArrowMove(-90, new Vector3(0, 100, 0), new Vector3(0, -200, 0));
                break;
        }
    }

    static void ArrowMove(int angle, Vector3 startPos, Vector3 endPos)
    {
        arrow.gameObject.SetActive(true);
        hand.gameObject.SetActive(true);

        arrow.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        // The arrow sits at the midpoint of the hand's path.
        arrow.localPosition = endPos / 2;

        hand.localPosition = startPos;
        // Relative loop with the default Restart type, so the hand moves from startPos by endPos
        // each second and jumps back, even while paused.
        hand.DOLocalMove(endPos, 1f).SetUpdate(true).SetLoops(-1).SetRelative();
    }

    static void MsgShow(string title, string str, int icon)
    {

        if (string.IsNullOrEmpty(str))
        {
            msg.gameObject.SetActive(false);
            msgbg.SetActive(false);
        }
        else
        {
            msg.gameObject.SetActive(true);
            msg.anchoredPosition = new Vector2(0, -700);
            msg.DOAnchorPosY(-477, 0.35f).SetUpdate(true);
            msgbg.SetActive(true);

            if (icon == 0)
            {
                head.gameObject.SetActive(false);
            }
            else
            {
                head.gameObject.SetActive(true);
                head.sprite = GameRes.GetHead("show_big_" + icon);
            }

            titleText.text = title;
            text.DOKill(true);
            text.text = str;
            // Level dialogs show the full text at once and then draw the direction arrow.
            TextFinish();
        }
    }

    static void TextFinish()
    {
        textFinish = true;
        // textTweener is only assigned in ShowStep, so this needs a menu dialog to have been shown
        // first.
        textTweener.Kill(true);
        ShowLevelGuideArrow(curLevelSteps[curLevelStepIndex].arrow);
    }

    public static void ArrowHide()
    {
        arrow.DOKill(false);
        hand.DOKill(false);
        arrow.gameObject.SetActive(false);
        msg.gameObject.SetActive(false);
        msgbg.SetActive(false);
        hand.gameObject.SetActive(false);
    }

    static void HandMove(Vector2 pos)
    {
        hand.gameObject.SetActive(true);
        hand.GetComponent<RectTransform>().DOAnchorPos(pos, 0.5f).SetUpdate(true)
            .OnComplete(() =>
            {
                hand.DOKill(true);
                hand.localScale = Vector3.one;
                hand.DOScale(new Vector3(1.2f, 1.2f), 0.3f)
                        .SetLoops(-1, LoopType.Yoyo)
                        .SetUpdate(true);
            });
    }

    public static void Open()
    {
        panel.SetActive(true);
        hand.gameObject.SetActive(false);
        msg.gameObject.SetActive(false);
        msgbg.SetActive(false);
        btnNext.SetActive(false);
        imgGuide.gameObject.SetActive(false);

        bgImg.DOFade(0.0f, 0);
    }

    public static void OpenGuide()
    {
        panel.SetActive(true);
        hand.gameObject.SetActive(false);
        msg.gameObject.SetActive(false);
        msgbg.SetActive(false);
        btnNext.SetActive(false);
        imgGuide.gameObject.SetActive(false);
        bgImg.DOFade(0.0f, 0);
        bgImg.gameObject.SetActive(false);
    }

    public static void Close()
    {
        ClearTween();
        panel.SetActive(false);
        hand.gameObject.SetActive(false);
        msg.gameObject.SetActive(false);
        msgbg.SetActive(false);
        imgGuide.gameObject.SetActive(false);
        // Clears the backdrop alpha at once, since a fade tween may still be running.
        bgImg.color = new Color(0, 0, 0, 0);
        arrow.gameObject.SetActive(false);

        ReturnButton();
    }

    static void ClearTween()
    {
        if (tweens != null)
        {
            for (int i = 0, len = tweens.Count; i < len; ++i)
            {
                if (tweens[i] != null)
                {
                    tweens[i].Kill(false);
                }
                tweens[i] = null;
            }
        }
        tweens.Clear();
    }

    public static Vector3 HandPos()
    {
        return Camera.main.WorldToScreenPoint(hand.position);
    }

    #endregion
}
