using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ViewMsg : View
{
    private static Button btn_confirm;
    private static Text text_confirm;

    private static Button btn_yes;
    private static Button btn_no;

    private static Text text_yes;
    private static Text text_no;

    private static GameObject yes_no_obj;

    private static Text msg;

    private static Text tit;
    private static Button btn_close;

    //一个确认的回调事件
    private static UnityEngine.Events.UnityAction callBack;


    //yesno的回调
    private static UnityEngine.Events.UnityAction callback_yes;
    private static UnityEngine.Events.UnityAction callback_no;

    public ViewMsg() { }

    public override void Init()
    {
        //确认按钮
        btn_confirm = content.transform.Find("btn_confirm").GetComponent<Button>();
        text_confirm = btn_confirm.GetComponentInChildren<Text>();
        //关闭按钮
        btn_close = content.transform.Find("btn_close").GetComponent<Button>();


        msg = content.transform.Find("msg").GetComponent<Text>();
        tit = content.transform.Find("title/value").GetComponent<Text>();


        btn_close.onClick.AddListener(Back);

        yes_no_obj = content.transform.Find("btn_yes_no").gameObject;
        btn_yes = yes_no_obj.transform.Find("btn_yes").GetComponent<Button>();
        text_yes = btn_yes.GetComponentInChildren<Text>();

        btn_no = yes_no_obj.transform.Find("btn_no").GetComponent<Button>();
        text_no = btn_no.GetComponentInChildren<Text>();

        btn_yes.onClick.AddListener(() =>
        {
            // Back and the restore of the single-button layout that OpenYesNo replaced run before
            // the callback, so a callback that opens another message box keeps its layout.
            Back();
            yes_no_obj.SetActive(false);
            btn_confirm.gameObject.SetActive(true);
            if (callback_yes != null)
            {
                callback_yes();
            }
        });

        btn_no.onClick.AddListener(() =>
        {

            Back();
            yes_no_obj.SetActive(false);
            btn_confirm.gameObject.SetActive(true);
            if (callback_no != null)
            {
                callback_no();
            }
        });
    }

    public static void OpenYesNo(string str, string title = "提示"
        , string yes_str = "是"
        , string no_str = "否"
        , UnityEngine.Events.UnityAction func_yes = null
        , UnityEngine.Events.UnityAction func_no = null
        )
    {
        // Text and title are only stored here; Show copies them into the labels, so they must be
        // set before ViewManage.Show runs.
        msgStr = str;
        titleStr = title;
        callback_yes = func_yes;
        callback_no = func_no;

        // The button layout is switched after Show, so these fields must already be filled by
        // Init.
        ViewManage.Show("ViewMsg");
        yes_no_obj.SetActive(true);
        btn_confirm.gameObject.SetActive(false);

        text_no.text = no_str;
        text_yes.text = yes_str;

        // The close button stays hidden so the box can only be left through yes or no; Open and
        // OpenBuy show it again.
        btn_close.gameObject.SetActive(false);

    }

    public static void Open(string str, string title = "提示"
        , UnityEngine.Events.UnityAction func = null
        , int fontSize = 36
        , TextAnchor anchor = TextAnchor.MiddleCenter
        )
    {
        msgStr = str;
        titleStr = title;
        callBack = func;
        // The null check lets Open run before Init, but the lines after Show still need the fields
        // set.
        if (btn_close != null) { btn_close.gameObject.SetActive(true); }
        ViewManage.Show("ViewMsg");
        btn_confirm.gameObject.SetActive(true);
        yes_no_obj.SetActive(false);

        // The font size and alignment persist on the shared label, and OpenYesNo does not reset
        // them.
        msg.alignment = anchor;
        msg.fontSize = fontSize;

        Debug.Log("ViewMsg " + str);
    }

    public static void OpenBuy(string str
        , UnityEngine.Events.UnityAction func = null
        , int fontSize = 36
        , TextAnchor anchor = TextAnchor.MiddleCenter
        )
    {
        msgStr = str;
        // An empty title gives the purchase box a blank title label.
        titleStr = string.Empty;
        callBack = func;
        if (btn_close != null) { btn_close.gameObject.SetActive(true); }
        ViewManage.Show("ViewMsg");
        btn_confirm.gameObject.SetActive(true);
        yes_no_obj.SetActive(false);

        msg.alignment = anchor;
        msg.fontSize = fontSize;

        Debug.Log("ViewMsg " + str);
    }

    private static string msgStr = string.Empty;
    private static string titleStr = string.Empty;
    public override void Show()
    {
        na.SetActive(true);
        content.transform.localScale = Vector3.one;
        // From() tweens from zero scale up to the scale just set, so the reset to one keeps a box
        // interrupted mid-tween from starting small. SetUpdate(true) keeps the pop-in running when
        // Time.timeScale is zero.
        this.content.transform.DOScale(Vector3.zero, 0.2f).From().SetUpdate(true).Restart(true);

        // Listeners are cleared on every Show so the callback from an earlier Open is not run
        // again; Back is added first, so the box closes before the callback runs.
        btn_confirm.onClick.RemoveAllListeners();
        btn_confirm.onClick.AddListener(Back);
        if (callBack != null)
        {
            btn_confirm.onClick.AddListener(callBack);
        }

        msg.text = msgStr;
        tit.text = titleStr;
    }

    public override void Hide()
    {
        Close();
    }
    public override void Close()
    {
        na.SetActive(false);
    }


}
