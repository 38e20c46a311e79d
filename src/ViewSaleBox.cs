/*
 * Shows one randomly chosen gift box for sale. On each enable RandomBox takes a gift id from
 * DataShop and shows only the boxs child with that name, and the buy button buys the shop item
 * whose pay code matches that id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ViewSaleBox : MonoBehaviour {
    private Transform saleBox;
    private Transform boxs;
    private Text buyText;
    private Text price;
    private string curGiftPID = string.Empty;

    private void OnEnable() {
        // Child lookups and the button listener are set up only on the first enable, so enabling
        // the object again does not stack listeners.
        if (saleBox == null) {
            saleBox = transform;
            boxs = saleBox.Find("boxs");
            price = saleBox.Find("price").GetComponent<Text>();
            buyText = saleBox.Find("buy/text").GetComponent<Text>();
            saleBox.Find("buy").GetComponent<Button>().onClick.AddListener(BuyGiftBag);
        }
        RandomBox();
    }

    private void RandomBox(){
        curGiftPID = DataShop.RandomGift;
        foreach (Transform item in boxs) {
            item.gameObject.SetActive(false);
        }
        // Each child of boxs must be named exactly as a gift id; if none matches, Find returns
        // null and this line throws.
        boxs.Find(curGiftPID).gameObject.SetActive(true);
        buyText.text = "立即购买";
        price.color = Color.white;
    }

    private void BuyGiftBag() {
        // The gift id is the item's pay code.
        Shop.Buy(DataShop.shopItems.Find(i => DataShop.GetShopItem(i).payCode == curGiftPID));
    }
}
