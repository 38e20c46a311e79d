/*
 * Shows a revive offer during play. Open stores a static callback and shows the view 2.4 s later,
 * but only if the game is still running. Show pauses the game and animates the popup. Buying shop
 * item 603 pops the view, resumes and invokes the callback, while closing resumes and ends the run
 * through Game.curController.End.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ViewRevive : View
{
    private Button btn_close;
    private Button btn_buy;
    private Text text_buy;
    private GameObject price;
    private GameObject price_black;
    /// <summary>
    /// Static so Open can set it before the view is shown; ConfirmRevive invokes it after a
    /// purchase.
    /// </summary>
    private static Action confirmCallBack;

    public override void Init()
    {
        btn_buy = content.Find("btn_buy").GetComponent<Button>();
        text_buy = content.Find("btn_buy/Text").GetComponent<Text>();
        btn_buy.onClick.AddListener(Buy);

        btn_close = na.transform.Find("content/btn_close").GetComponent<Button>();
        btn_close.onClick.AddListener(Back);

        FillRewardItems(content.Find("rewards"), 603);
        price = content.Find("price").gameObject;
        price_black = content.Find("price_black").gameObject;
    }

    /// <summary>
    /// Fills each child with the matching prop of the shop item and hides children beyond the
    /// item's props; an unknown shop id leaves all children unchanged.
    /// </summary>
    private void FillRewardItems(Transform trans_rewards, int shopId)
    {
        ShopItem shopItem = Shop.GetItem(shopId);
        if (shopItem == null)
        {
            return;
        }

        for (int i = 0, max = trans_rewards.childCount; i < max; i++)
        {
            Transform trans_child = trans_rewards.GetChild(i);
            if (i >= shopItem.props.Length)
            {
                trans_child.gameObject.SetActive(false);
            }
            else
            {
                trans_child.gameObject.SetActive(true);
                Prop prop = shopItem.props[i];
                trans_child.Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(prop.id);
                trans_child.Find("txt_name").GetComponent<Text>().text = prop.name;
                trans_child.Find("txt_num").GetComponent<Text>().text = "X" + prop.num;
            }
        }
    }

    public static void Open(Action confirmfunc)
    {
        confirmCallBack = confirmfunc;
        CoroutineRunner.StartCoroutineRunner(DelayShow());
    }

    static IEnumerator DelayShow()
    {
        yield return new WaitForSeconds(2.4f);
        Debug.Log("InGame: " + Game.InGame);
        if (Game.InGame)
        {
            ViewManage.Show("ViewRevive");
        }
    }

    private void Buy()
    {
        // Disables the button for 1 s so repeated taps in that time start no further purchases.
        btn_buy.interactable = false;
        CoroutineRunner.DelayRun(dontClick, 1);
        Shop.BuyNotAutoShow(603, ConfirmRevive);
    }

    private void dontClick()
    {
        btn_buy.interactable = true;
    }

    /// <summary>
    /// Pops the view and resumes the game before invoking the callback.
    /// </summary>
    private void ConfirmRevive()
    {
        BackContinue();
        confirmCallBack();

    }
    public override void Show()
    {
        Game.Pause();
        na.SetActive(true);
        na.transform.Find("content").localScale = Vector3.zero;
        // SetUpdate(true) runs the pop-in on unscaled time, independent of Time.timeScale.
        na.transform.Find("content").DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack).SetUpdate(true);

        // When the 'Revive' check is true, the label and price swap and the close button fades to
        // 10% alpha instantly.
        if (BlackPackageManage.isBlack("Revive"))
        {
            text_buy.text = "立即复活";
            price.SetActive(false);
            price_black.SetActive(true);
            btn_close.GetComponent<Image>().DOFade(0.1f, 0);
        }
        else
        {
            text_buy.text = "立即购买";
            price.SetActive(true);
            price_black.SetActive(false);
        }

        btn_buy.transform.localScale = Vector3.one;
        // Loops without end until Close kills it with DOKill; the scale reset above makes each
        // Show start from size 1.
        btn_buy.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0), 0.3f, 3, 1).SetLoops(-1).SetUpdate(true);
    }

    public override void Hide()
    {
        Close();
    }

    public override void Close()
    {
        na.SetActive(false);
        btn_buy.transform.DOKill();
    }

    private void BackContinue()
    {
        ViewManage.Pop();
        Game.Resume();
    }

    /// <summary>
    /// Declining the revive resumes the game and then ends the run.
    /// </summary>
    public override void Back()
    {
        base.Back();
        Game.Resume();
        Game.curController.End();
    }

}
