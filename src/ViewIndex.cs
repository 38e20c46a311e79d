/*
 * Plays the title screen's intro. Show hides the main group, shows a splash, and schedules
 * OpenAnima through CoroutineRunner.DelayRun with a 0.7 second delay. OpenAnima then scales, drops
 * and fades the backdrop, heroes, logo and tip into place with DOTween. Each tween is collected in
 * one list so that Hide can kill them together through ClearTweens. The enter button stays
 * disabled until the tip fade completes; OnAnimFinished then enables it and requests the notice,
 * and a click starts the login.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class ViewIndex : View
{
    RectTransform bg;
    Image logo;
    /// <summary>
    /// Filled in reverse child order, so heros[0] is the last child under "heros" and is the first
    /// to animate.
    /// </summary>
    List<RectTransform> heros;
    List<Tween> tweens;
    Button btn;
    Transform trans_main;
    CanvasGroup cg_tips;
    GameObject splash;
    Tween pre_tweenbg;

    public AnimationCurve bg_curve;
    public AnimationCurve float_curve;

    public override void Init()
    {
        splash = content.Find("splash").gameObject;
        bg = content.Find("bg") as RectTransform;
        trans_main = content.Find("main");
        cg_tips = content.Find("tips").GetComponent<CanvasGroup>();

        logo = trans_main.Find("logo").GetComponent<Image>();
        Transform trans = trans_main.Find("heros");
        heros = new List<RectTransform>();
        for (int i = 0, len = trans.childCount; i < len; i++)
        {
            heros.Add(trans.GetChild(len - i - 1) as RectTransform);
        }        

        tweens = new List<Tween>();
        
        btn = cg_tips.transform.Find("tip").GetComponent<Button>();
        btn.onClick.AddListener(ClickEnter);
        tweens.Add(btn.transform.DOScale(1.1f, 0.5f).SetLoops(-1, LoopType.Yoyo));
    }

    public override void Show()
    {
        na.SetActive(true);
        trans_main.gameObject.SetActive(false);

        cg_tips.alpha = 0;

        splash.SetActive(true);
        CoroutineRunner.DelayRun(OpenAnima, 0.7f);
    } 

    public override void Hide()
    {
        base.Hide();
        ClearTweens();
    }

    /// <summary>
    /// Kills each tween without completing it and then removes it. The i-- after RemoveAt keeps the
    /// index on the element that shifted down, so the list ends empty.
    /// </summary>
    void ClearTweens()
    {
        for (int i = 0; i < tweens.Count; i++)
        {
            if (tweens[i] != null)
            {
                tweens[i].Kill(false);
                tweens[i] = null;
            }

            if (tweens[i] == null)
            {
                tweens.RemoveAt(i--);
            }
        }
    }

    void ClickEnter()
    {
        LoginController.Instance.Login();
        SoundManage.stop();
        SoundManage.PlaySound("logo");
    }

    protected override void OpenAnima()
    {
        splash.SetActive(false);
        trans_main.gameObject.SetActive(true);

        bg.localScale = Vector3.one * 3;
        // Disabling the Button component blocks ClickEnter until OnAnimFinished, so login cannot
        // start in the middle of the intro.
        btn.enabled = false;

        tweens.Add(bg.DOScale(1, 0.1f));
        
        for (int i = 0, len = heros.Count; i < len; i++)
        {
            Image img = heros[i].GetComponent<Image>();

            heros[i].localScale = Vector3.zero * 0.1f;

            Vector2 pos = heros[i].anchoredPosition;
            heros[i].anchoredPosition = new Vector2(pos.x, pos.y + 200);
            img.color = new Color(img.color.r, img.color.g, img.color.b, 0);

            int index = i;
            // A hero's drop, scale and fade share a delay of 0.08*i + 0.3 seconds; for example,
            // hero 2 starts at 0.46 s. Once it lands, it loops a 3 second drift toward 5,20 above
            // its rest position, shaped by float_curve. index copies i for the closure.
            tweens.Add(heros[i].DOAnchorPosY(pos.y, 0.1f).SetDelay(0.1f * i - i * 0.02f+0.3f).OnComplete(() => {
                tweens.Add(heros[index].DOAnchorPos(pos + new Vector2(5, 20), 3).SetLoops(-1).SetEase(float_curve));
            }));
            tweens.Add(heros[i].DOScale(1, 0.1f).SetDelay(0.1f * i - i * 0.02f + 0.3f));
            tweens.Add(img.DOFade(1, 0.1f).SetDelay(0.1f * i - i * 0.02f + 0.3f));
        }

        logo.transform.localScale = Vector3.one * 5;
        logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, 0);
        // The logo starts at five times its size and transparent, then at 1 s it fades in and
        // shrinks to scale 1.
        tweens.Add(logo.DOFade(1, 0.1f).SetDelay(1f));
        tweens.Add(logo.transform.DOScale(1, 0.15f).SetDelay(1f).SetEase(ICurve));

        cg_tips.alpha = 0;
        // The tip fade runs from 0.8 s to 1.3 s, and its completion ends the intro.
        tweens.Add(cg_tips.DOFade(1, 0.5f).SetDelay(0.8f).OnComplete(() => {
            OnAnimFinished();
        }));

    }

    void OnAnimFinished()
    {
        CheckNotice();
        btn.enabled = true;
    }

    void CheckNotice()
    {
        NetHelper.RequestFoNotice();
    }

    protected override void OutAnim(Action callBack = null)
    {        
    }

}
