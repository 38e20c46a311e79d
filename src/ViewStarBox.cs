/*
 * Star box popup: Init finds the close and claim buttons, a star text and a props container and
 * wires the buttons; refresh runs in Init, on every Show and when DataStarBox.getBoxReg calls
 * back.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ViewStarBox : View
{
    private Button btn_exit;
    private Button btn_get;

    private Text star_text;

    private Transform props;

    public override void Init()
    {
        btn_exit = content.Find("exit").GetComponent<Button>();
        btn_exit.onClick.AddListener(onClickBtnExit);
        btn_get = content.Find("btn_get").GetComponent<Button>();
        btn_get.onClick.AddListener(onClickBtnGet);
        star_text = content.Find("content/txt_before").GetComponent<Text>();
        props = content.Find("content/props");
        refresh();
    }

    private void refresh()
    {
    }

    public override void Show()
    {
        base.Show();

        refresh();
    }

    #region event
    /// <summary>
    /// 点击关闭
    /// </summary>
    private void onClickBtnExit()
    {
        Back();
    }

    /// <summary>
    /// 点击领取
    /// </summary>
    private void onClickBtnGet()
    {
    }

    /// <summary>
    /// Asks DataStarBox for the box and repaints through getBoxCallBack once it answers.
    /// </summary>
    private void TakePassStarCallBack()
    {
        DataStarBox.getBoxReg(getBoxCallBack);
    }

    private void getBoxCallBack()
    {
        refresh();
    }
    #endregion
}
