/*
 * Base class for UI screens. Awake caches the GameObject and its "content" child, then calls the
 * subclass Init. Show activates the object and scales content up from 0.1 along ICurve. Hide kills
 * that tween without completing it, then Close deactivates the object and plays the close sound.
 */
using UnityEngine;
using DG.Tweening;

public abstract class View : MonoBehaviour
{

    public ViewType type = ViewType.Undefined;
    public bool hasCurrency = false;
    public bool hasSceneLoading = false;
    protected GameObject na;

    protected RectTransform content;
    public AnimationCurve ICurve;
    protected Tween tween;


    private void Awake()
    {
        na = this.gameObject;
        // This is looked up before Init runs, so subclasses can use content there. It is null when
        // no "content" child exists, and OpenAnima then skips the scale-in.
        content = na.transform.Find("content") as RectTransform;
        Init();
    }

    public abstract void Init();
    public float duration = 0.5f;
    public virtual void Show()
    {
        na.SetActive(true);
        OpenAnima();
    }


    public virtual void Hide()
    {
        OutAnim(Close);
    }

    public virtual void Close()
    {
        na.SetActive(false);
        SoundManage.PlayUISound("btn_close");
        Debug.Log("close:"+na.name);
    }


    public virtual void Back()
    {
        ViewManage.Pop();
    }

    public virtual void Tab()
    {
        SoundManage.PlaySound("tab_click");
    }

    protected virtual void OpenAnima()
    {
        Debug.LogWarning("OpenAnima:" + this.name);
        if (null != content)
        {
            content.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            // SetAutoKill(false) keeps the finished tween alive so OutAnim can still Kill it.
            tween = content.DOScale(Vector3.one, duration).SetEase(ICurve).SetAutoKill(false).SetUpdate(true);
        }
    }

    protected virtual void OutAnim(System.Action callBack = null)
    {
        if (null != tween)
        {
            tween.Kill(false);
            tween = null;
        }
        if (null != callBack)
        {
            callBack();
        }
    }

    public enum ViewType
    {
        Panel,
        Popup,
        AutoPop,
        Undefined
    }
}
