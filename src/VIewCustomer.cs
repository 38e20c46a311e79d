/*
 * A static popup that builds itself on the first Open: it finds the ViewCustomer panel through
 * ViewRoot and wires the confirm button to Close.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ViewCustomer
{
    static GameObject panel;
    static Transform content;

    static UnityEngine.Events.UnityAction ov;

    static void Init()
    {
        panel = ViewRoot.GetPanel("ViewCustomer");
        content = panel.transform.Find("content");

        Button btn_close = content.Find("btn_confirm").GetComponent<Button>();
        btn_close.onClick.AddListener(Close);
    }

    public static void Open()
    {
        if (panel == null)
        {
            Init();
        }
        panel.SetActive(true);

        // Scale is reset to zero so the 0.3 s OutBack tween grows, overshoots slightly and settles
        // on every open.
        content.localScale = Vector3.zero;
        content.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
    }

    static void Close()
    {
        panel.SetActive(false);
    }
}
