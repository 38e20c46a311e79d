/*
 * Shows a reward popup with the props received, a rotating shine behind them and a confirm button.
 * Callers use the static Open overloads, which store the title, props and callback in static
 * fields and ask ViewManage to show the view; Show then reads those fields. Show pauses the game
 * and Hide resumes it, and the confirm button runs Back and then the stored callback. One prop
 * uses the single layout; several use up to ten slots placed from fixed position tables by count.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

/// <summary> 奖励界面。 </summary>
public class ViewAward : View
{
    /// <summary>
    /// Show compares it with "black" to choose the button label.
    /// </summary>
    private static string titleStr;

    /// <summary>
    /// Set by Open and read by Show, ShowOne and ShowMultiple. It must be set before the view is
    /// shown.
    /// </summary>
    private static Prop[] propArr;

    private GameObject style_multiple;
    private GameObject style_single;

    private RectTransform bg_shine;
    //多个物体
    private RectTransform[] items = new RectTransform[10];
    /// <summary>
    /// Parallel to items and values. Slot i is child i of style_multiple/prop, so Init needs at
    /// least ten children there.
    /// </summary>
    private Image[] icons = new Image[10];
    private Text[] values = new Text[10];

    //动态缩放比例
    private float[] scales = { 1, 1, 1, 0.8f, 0.7f, 0.6f };

    //物体的位置
    private Vector3[,] POS =
    {
        {
            Vector3.zero,
			Vector3.zero,
			Vector3.zero,
			Vector3.zero,
			Vector3.zero,
			Vector3.zero
        },
        {
            new Vector3(-129, 0, 0),
			new Vector3(129, 0, 0),
			Vector3.zero,
			Vector3.zero,
			Vector3.zero,
			Vector3.zero
			
        },
       {
            new Vector3(-195, 0, 0),
			new Vector3(0, 0, 0),
			new Vector3(195, 0, 0),
			Vector3.zero,
			Vector3.zero,
			Vector3.zero
        },
        {
            new Vector3(-225, 0, 0),
            new Vector3(-75, 0, 0),
            new Vector3(75, 0, 0),
            new Vector3(225, 0, 0),
			Vector3.zero,
			Vector3.zero
        },
        {
            new Vector3(-100,  98, 0),
            new Vector3(100,  98, 0),
			new Vector3(-190, -70, 0),
            new Vector3(0  , -70, 0),
			new Vector3(190, -70, 0),
			Vector3.zero
        },
        {
            new Vector3(-165, 100, 0),
            new Vector3(0  , 100, 0),
			new Vector3(165, 100, 0),
            new Vector3(-165, -78, 0),
            new Vector3(0  , -78, 0),
			new Vector3(165, -78, 0),
        }
    };
    /// <summary>
    /// POS row n−1 places n props for n from 1 to 6, and scales[n−1] sizes them; for example, 4
    /// props sit at x −225, −75, 75, 225 at scale 0.8. More than six props use these ten positions,
    /// in two rows of five at scale 0.6.
    /// </summary>
    private Vector3[] Ten =
    {
        new Vector3(-230,  80, 0),
            new Vector3(-115,  80, 0),
            new Vector3(0  , 80, 0),
            new Vector3(115, 80, 0),
        new Vector3(230, 80, 0),
        new Vector3(-230, -90, 0),
            new Vector3(-115, -90, 0),
            new Vector3(0  , -90, 0),
            new Vector3(115, -90, 0),
        new Vector3(230, -90, 0)
    };
    private static Text text_get;
    private Button btn_get;

    /// <summary>
    /// Static like the other Open arguments, so each Open call replaces the previous callback, or
    /// clears it when null is passed.
    /// </summary>
    private static UnityAction callBack;
    /// <summary>
    /// Caches the ten slots of the multiple layout plus the button, its label and the shine.
    /// </summary>
    public override void Init()
    {
        style_multiple = content.Find("style_multiple").gameObject;
        style_single = content.Find("style_single").gameObject;
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = content.Find("style_multiple/prop").GetChild(i).GetComponent<RectTransform>();
            icons[i] = items[i].Find("icon").GetComponent<Image>();
            values[i] = items[i].Find("value").GetComponent<Text>();
        }
        btn_get = content.transform.Find("btn_get").GetComponent<Button>();
        text_get = content.transform.Find("btn_get/Text").GetComponent<Text>();
        bg_shine = content.transform.Find("bg_shine") as RectTransform;
    }





    /// <summary> 显示获得的道具。 </summary>
    public static void Open(Prop prop, string title = "获得", UnityAction func = null)
    {
        // Wraps the single prop in a one-element array so both overloads share one path.
        Prop[] props = new Prop[1];
        props[0] = prop;

        Open(props, title, func);
    }
    /// <summary> 显示获得的道具。 </summary>
    public static void Open(Prop[] props, string title = "获得", UnityAction func = null)
    {
        titleStr = title;

        propArr = props;

        callBack = func;

        // Show reads the static fields set just above, so these assignments must come first.
        ViewManage.Show("ViewAward");
    }

    public override void Show()
    {
        // Paired with Game.Resume in Hide.
        Game.Pause();

        na.SetActive(true);

        // Only the label changes here; titleStr is not displayed in this code.
        if (titleStr == "black") {
           
            text_get.text = "领取";
          
        }
        else {
            text_get.text = "确定";
        }

        // Pops the panel in from zero scale. SetUpdate(true) runs the tween on unscaled time,
        // independent of Time.timeScale.
        content.transform.localScale = Vector3.zero;
        content.transform.DOScale(1, 0.2f).SetEase(this.ICurve).SetUpdate(true);

        // One prop goes to ShowOne, which reads propArr[0].
        if (propArr.Length == 1)
        {
            ShowOne();
        }
        else
        {
            ShowMultiple();
        }

        //动画
        bg_shine.DOKill();
        // The previous rotation tween is killed and the angle reset, so repeated Shows don't stack
        // rotations.
        bg_shine.localRotation = Quaternion.identity;
        // Loops forever with incremental 360-degree turns every 3 seconds, on unscaled time. Hide
        // kills it.
        bg_shine.DOLocalRotate(new Vector3(0, 0, 360), 3, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true);

        btn_get.onClick.RemoveAllListeners();
        // Back is added before the callback, so the view closes first and the caller's callback
        // runs after.
        btn_get.onClick.AddListener(Back);
        if (callBack != null)
        {
            btn_get.onClick.AddListener(callBack);
        }

    }

    private void ShowOne()
    {
        // The shine sits lower for the single layout (y 90) than for the multiple one (y 200).
        bg_shine.anchoredPosition = new Vector2(0, 90);
        style_single.SetActive(true);
        style_multiple.SetActive(false);

        style_single.transform.Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(propArr[0].id);
        style_single.transform.Find("value").GetComponent<Text>().text = propArr[0].name + " X" + propArr[0].num;
    }

    private void ShowMultiple()
    {
        bg_shine.anchoredPosition = new Vector2(0, 200);
        style_single.SetActive(false);
        style_multiple.SetActive(true);

        for (int i = 0; i < icons.Length; i++)
        {
            // Hides all ten slots first, so only as many slots as there are props end up visible.
            items[i].gameObject.SetActive(false);
        }
        for (int i = 0, len = propArr.Length; i < len; i++)
        {
            items[i].gameObject.SetActive(true);
            icons[i].sprite = GameRes.GetIcon(propArr[i].id);
            values[i].text = "X" + propArr[i].num;
            // Counts up to the row count of POS (six) use the table row; larger counts use the
            // fixed ten-slot layout.
            if (len <= POS.GetLength(0))
            {
                items[i].anchoredPosition = POS[len - 1, i];
                items[i].localScale = new Vector3(scales[len - 1], scales[len - 1], 1);
            }
            else
            {
                items[i].anchoredPosition = Ten[i];
                items[i].localScale = new Vector3(0.6f, 0.6f, 1);
            }
        }
    }

    public override void Hide()
    {
        // Stops the shine loop and resumes the game that Show paused.
        Close();
        bg_shine.DOKill();

        Game.Resume();
    }
}
