/*
 * Drives the loading screen. Show starts a slow background zoom, drops in the logo and swings
 * eight light beams. HomeLoad or GameLoad runs IELoad on the coroutine runner to fill the progress
 * bar: it fills to 30%, waits until AssetManager reports finished, calls OnMiddle, fills to 100%
 * and then calls OnComplete. OutAnim slides, zooms and fades the background away before invoking
 * its callback.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ViewLoad : View
{
    GameObject progress_bar;
    RectTransform progress_bar_value;
    Transform particle;
    /// <summary>
    /// The array is fixed at eight entries, and Init expects children named "lights/0" through
    /// "lights/7".
    /// </summary>
    Transform[] lightArr = new Transform[8];
    Image logo;

    Image bg;
    Tween slowlyTween;

    public override void Init()
    {
        bg = content.Find("bg").GetComponent<Image>();
        this.logo = content.transform.Find("logo").GetComponent<Image>();
        this.progress_bar = content.transform.Find("progress_bar").gameObject;
        this.progress_bar_value = progress_bar.transform.Find("value").GetComponent<RectTransform>();
        this.particle = progress_bar.transform.Find("particle");

        for (int i = 0; i < lightArr.Length; i++)
        {
            lightArr[i] = content.Find("lights/" + i);
        }
    }

    public override void Show()
    {
        na.SetActive(true);

        OpenAnima();

        logo.color = new Color(1, 1, 1, 0);

        logo.transform.localScale = new Vector3(8, 8, 8);
        logo.transform.DOScale(Vector3.one * 1.3f, 0.3f).SetEase(Ease.OutBack).SetDelay(0.3f);
        logo.DOColor(Color.white, 0.3f).SetDelay(0.3f);

        for (int i = 0; i < lightArr.Length; i++)
        {
            // Random.Range with int arguments excludes the upper bound. Each beam therefore starts
            // between 65 and 114 degrees and swings to a target between 50 and 129 degrees and
            // back each second, until Close kills it.
            lightArr[i].rotation = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(65, 115)));
            int angle = UnityEngine.Random.Range(50, 130);
            lightArr[i].DORotate(new Vector3(0, 0, angle), 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }
    }

    public override void Hide()
    {
        Close();
    }

    public override void Close()
    {
        na.SetActive(false);

        for (int i = 0; i < lightArr.Length; i++)
        {
            lightArr[i].DOKill(false);
        }
    }


    #region load

    /// <summary>
    /// Unlike GameLoad, this activates the progress bar first; GameLoad leaves the bar's visibility
    /// as it is.
    /// </summary>
    public void HomeLoad(Action OnMiddle, Action OnComplete)
    {
        progress_bar.SetActive(true);
        CoroutineRunner.StartCoroutineRunner(IELoad(OnMiddle, OnComplete));
    }

    public void GameLoad(Action OnMiddle, Action OnComplete)
    {
        CoroutineRunner.StartCoroutineRunner(IELoad(OnMiddle, OnComplete));
    }

    /// <summary>
    /// The bar width is progress*600 and the particle sits at width-300, so it travels from -300 to
    /// 300. After a 1 s pause, the first phase fills at 0.5 per second, so 0 to 0.3 takes about 0.6
    /// s. Both callbacks are invoked without null checks, so callers must pass non-null delegates.
    /// </summary>
    IEnumerator IELoad(Action OnMiddle, Action OnComplete)
    {
        float progress = 0;
        progress_bar_value.sizeDelta = new Vector2(progress, 18);
        particle.localPosition = new Vector3(progress_bar_value.sizeDelta.x - 300, 0, 0);

        yield return new WaitForSeconds(1);

        while (progress < 0.3f)
        {
            progress += Time.deltaTime * 0.5f;
            progress_bar_value.sizeDelta = new Vector2(progress * 600, 18);
            particle.localPosition = new Vector3(progress_bar_value.sizeDelta.x - 300, 0, 0);
            yield return 1;
        }

        while (AssetManager.curStatus != AssetManager.updateAssetStatus.finished)
        {
            yield return 1;
        }

        OnMiddle();

        // This phase fills at 0.3 per second, about 2.3 s. The last frame can push progress
        // slightly past 1; for example, 0.99 plus 0.015 gives a 603 unit bar.
        while (progress < 1f)
        {
            progress += Time.deltaTime * 0.3f;
            progress_bar_value.sizeDelta = new Vector2(progress * 600, 18);
            particle.localPosition = new Vector3(progress_bar_value.sizeDelta.x - 300, 0, 0);
            yield return 1;
        }

        yield return new WaitForSeconds(0.2f);

        OnComplete();
    }

    #endregion

    protected override void OpenAnima()
    {
        bg.transform.localScale = Vector3.one;
        bg.color = new Color(1, 1, 1, 1);

        // A 100 second zoom to 1.3. OutAnim kills it before starting its own scale tween on the
        // same transform.
        slowlyTween = bg.transform.DOScale(1.3f,100);

        (bg.transform as RectTransform).anchoredPosition = Vector2.zero;
    }

    protected override void OutAnim(Action callBack = null)
    {
        if (slowlyTween != null)
        {
            slowlyTween.Kill();
        }

        (bg.transform as RectTransform).DOAnchorPosY(-1190, 3);

        // The callback fires when the fade completes at 1.5 s, while the slide and the zoom keep
        // running.
        bg.DOFade(0, 1).SetDelay(0.5f).SetEase(ICurve).OnComplete(() => {
            if (callBack != null)
                callBack();
        });

        bg.transform.DOScale(10, 5);
    }

    /// <summary>
    /// Left empty, so ViewManage's Escape handling does nothing while this view is on top.
    /// </summary>
    public override void Back()
    {
    }
}
