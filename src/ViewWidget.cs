using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Overlay above the other views, loaded first by ViewManage and never stacked: the loading ring
/// around requests, the keyed bubbles and subtitles of a run, the numbers that pop up over the
/// characters, and the collected item's icon that flies to the run's bar.
/// </summary>
public class ViewWidget : View
{
    private static RectTransform root;

    private static GameObject ring;
    private static Text ringMsg;

    private static Transform bubbles;
    private static Transform subtitles;

    // Templates that PopNum and FlyCollectProp copy.
    private static Text popNum;
    private static Image flyProp;

    // How long a bubble or a subtitle stays up, in unscaled seconds.
    private const float HINT_TIME = 3f;

    public override void Init()
    {
        root = na.transform as RectTransform;
        // Drawn above the canvases of the views loaded after it.
        GetComponent<Canvas>().sortingOrder = 100;

        ring = na.transform.Find("ring").gameObject;
        ringMsg = ring.transform.Find("msg").GetComponent<Text>();
        ring.SetActive(false);

        bubbles = na.transform.Find("bubbles");
        subtitles = na.transform.Find("subtitles");
        foreach (Transform t in bubbles)
        {
            t.gameObject.SetActive(false);
        }
        foreach (Transform t in subtitles)
        {
            t.gameObject.SetActive(false);
        }

        popNum = na.transform.Find("pop_num").GetComponent<Text>();
        popNum.gameObject.SetActive(false);
        flyProp = na.transform.Find("fly_prop").GetComponent<Image>();
        flyProp.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the loading ring; msg, when given, is written under it.
    /// </summary>
    public static void ShowRing(bool show, string msg = null)
    {
        ring.SetActive(show);
        ringMsg.text = msg == null ? string.Empty : msg;
    }

    /// <summary>
    /// Keys: boss_guide, relay_pig, relay_ray, handle, guide_phy.
    /// </summary>
    public static void ShowBubble(string key)
    {
        PopHint(bubbles.Find(key));
    }

    /// <summary>
    /// Keys: boss, runaway, phy.
    /// </summary>
    public static void ShowSubtitle(string key)
    {
        PopHint(subtitles.Find(key));
    }

    public static void HideSubtitle(string key)
    {
        Transform hint = subtitles.Find(key);
        hint.DOKill();
        hint.gameObject.SetActive(false);
    }

    // Scales the hint in, and out again after HINT_TIME; showing it again starts over.
    static void PopHint(Transform hint)
    {
        hint.DOKill();
        hint.gameObject.SetActive(true);
        hint.localScale = Vector3.zero;
        hint.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetUpdate(true);
        hint.DOScale(0f, 0.3f).SetDelay(HINT_TIME).SetUpdate(true).OnComplete(() => hint.gameObject.SetActive(false));
    }

    public static void PopNum(int value, Vector3 worldPos, Color color)
    {
        Pop("+" + value, worldPos, color);
    }

    public static void PopHurt(int value, Vector3 worldPos)
    {
        Pop("-" + value, worldPos, Color.red);
    }

    public static void PopAIHurt(int value, Vector3 worldPos)
    {
        Pop("-" + value, worldPos, Color.yellow);
    }

    // A copy of the number template rises from the world position's place on screen and goes.
    static void Pop(string str, Vector3 worldPos, Color color)
    {
        Text num = GameObject.Instantiate<GameObject>(popNum.gameObject, popNum.transform.parent).GetComponent<Text>();
        num.text = str;
        num.color = color;
        RectTransform rt = num.rectTransform;
        rt.anchoredPosition = WorldToCanvas(worldPos);
        num.gameObject.SetActive(true);
        rt.DOAnchorPosY(rt.anchoredPosition.y + 100, 0.8f).OnComplete(() => Destroy(num.gameObject));
    }

    // The main camera's screen point of a world position, in the canvas's units from its centre.
    static Vector2 WorldToCanvas(Vector3 worldPos)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(worldPos);
        Vector2 size = root.sizeDelta;
        return new Vector2((screen.x / Screen.width - 0.5f) * size.x, (screen.y / Screen.height - 0.5f) * size.y);
    }

    /// <summary>
    /// Flies the item's icon to the collect goal on ViewGame's bar.
    /// </summary>
    public static void FlyCollectProp(int id)
    {
        Image icon = GameObject.Instantiate<GameObject>(flyProp.gameObject, flyProp.transform.parent).GetComponent<Image>();
        icon.sprite = GameRes.GetIcon(id);
        icon.gameObject.SetActive(true);
        Transform target = ViewManage.GetTransformByPath("ViewGame/top_right/goal/mode_normal/goal_0/icon");
        icon.transform.DOMove(target.position, 0.5f).OnComplete(() => Destroy(icon.gameObject));
    }
}
