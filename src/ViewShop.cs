/*
 * Runs the shop screen. Init caches the exit button, the scroll view, its grid and the tab
 * buttons. Show fetches buy counts first, then selects either a pending target tab or tab 0, and
 * may scroll to a pending item. Selecting a tab filters shop ids by the tab type taken from the
 * button's name, and RefreshData maps each id onto a reused or cloned grid row. A buy click turns
 * the clicked row's sibling index back into a shop id, and a successful purchase refetches buy
 * counts and rebuilds the list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;

public class ViewShop : View
{
	public float time = 0.3f;
	private GridLayoutGroup grid;
	private ScrollRect scroll;
	private Button btn_exit;
	private List<Button> tabs;
	/// <summary>
	/// Index into tabs of the selected tab; it starts at 0, and CheckTab deselects this entry
	/// before selecting the new one.
	/// </summary>
	private int curTabIndex;
	/// <summary>
	/// Numeric suffix of the selected tab button's name, compared against ShopItem.Tab values and
	/// also checked for 5 to show the vip requirement.
	/// </summary>
	private int curTabType;

	/// <summary>
	/// Shop ids for the current tab, in grid order: entry i is drawn in grid child i, and
	/// onClickBuy relies on that match.
	/// </summary>
	private List<int> shopList;

	/// <summary>
	/// Set in Init, and read by JumpTargetTabAndProp to decide whether the open view can be driven
	/// directly.
	/// </summary>
	public static ViewShop Instance
	{
		get ; private set;
	}

	private bool firstInGame = true;

	public override void Init ()
	{
		Instance = this;

		btn_exit = transform.Find ("content/bottom/btn_back").GetComponent<Button> ();
		btn_exit.onClick.AddListener (onClickExit);

		scroll = transform.Find ("content/Scroll View").GetComponent<ScrollRect> ();
		grid = scroll.transform.Find ("Viewport/Content").GetComponent<GridLayoutGroup> ();


		// The tab list is built here, so CheckTab and onClickTab can only run after Init.
		CacheTabs ();
	}

	/// <summary>
	/// The order of the children under content/tabs becomes the tab index, which must match the
	/// sibling index that onClickTab reads.
	/// </summary>
	private void CacheTabs ()
	{
		if (tabs == null) {
			tabs = new List<Button> ();
		}
		tabs.Clear ();

		Transform trans = transform.Find ("content/tabs");
		int childCount   = trans.childCount ;
		for (int i = 0; i < childCount; i++) {
			Button tab = trans.GetChild (i).GetComponent<Button> ();
			tab.onClick.AddListener (onClickTab);
			tabs.Add (tab);
		}
	}

    /// <summary>
    /// Pending jump request left by JumpTargetTabAndProp when the view is closed; Show consumes it
    /// and clears it.
    /// </summary>
    private static ShopItem.Tab? targetTab = null;
    private static int? targetProp;

    public override void Show()
    {
        base.Show();
        // Everything below waits for the buy-count reply, so the sold-out state of each row is
        // computed from fresh counts.
        Shop.GetShopsBuyCountInfo(() =>
        {
            if (targetTab != null)
            {
                CheckTab(targetTab.Value);
                targetTab = null;
            } else {
                CheckTab(0);
                if (ViewGuide.isShowGift()) {
                    if (!BlackPackageManage.isCuStandard()) {
                        // The int overload of Random.Range excludes its maximum, so a falls in
                        // 1..99 and 60 of those 99 values open a gift; b is 1 or 2 with equal
                        // odds.
                        int a = UnityEngine.Random.Range(1, 100);
                        if (a <= 60) {
                            int b = UnityEngine.Random.Range(1,3);
                            if (b == 1) {
                                ViewGift.Open(ViewGift.GiftType.LittleSheep, 0.5f);
                            } else {
                                ViewGift.Open(ViewGift.GiftType.shuaiLeiLei, 0.5f);
                            }
                        }
                    }
                    firstInGame = false;
                }
            }
            if (targetProp != null)
            {
                SpringToOnePropItem(targetProp.Value);
                targetProp = null;
            }
        });

    }

	/// <summary>
	/// tabIndex must be a valid index into tabs. The old tab's button is re-enabled and the new one
	/// disabled, so the active tab can't be clicked again; the grid is then reset to its origin and
	/// scroll inertia is stopped.
	/// </summary>
	private void CheckTab (int  tabIndex)
	{
		Button oldTab = tabs [curTabIndex];
		oldTab.enabled = true;
		oldTab.transform.Find ("checked").gameObject.SetActive (false);

		curTabIndex = tabIndex;
		Button curTab = tabs [curTabIndex];
		curTab.enabled = false;
		curTab.transform.Find ("checked").gameObject.SetActive (true);
		// The tab type comes from the button name, for example "tab_3" splits into "tab" and "3",
		// giving 3; a name without an underscore would throw.
		curTabType = int.Parse (curTab.gameObject.name.Split ('_') [1]);
		RefreshShopList ();
		(grid.transform as RectTransform).anchoredPosition = Vector3.zero;
		scroll.StopMovement ();
	}

	private void RefreshShopList ()
	{
		if (Shop.shopItem == null) {
			Debug.Log ("shopitem null");
		}
		// An id is kept only if Shop.GetItem resolves it and the item's tab equals the current tab
		// type.
		shopList = Shop.shopItem.FindAll (c => {
			ShopItem item = Shop.GetItem (c);
			if(item == null){
				return false;
			}
			return item.tab == (ShopItem.Tab)curTabType;
		});

		RefreshData ();
	}

	/// <summary>
	/// Grid child 0 acts as the template, so the grid needs at least one child. For example, with 3
	/// children and 5 items, children 0 to 2 are reused and 2 clones are added; with 7 children and
	/// 5 items, children 6 and 5 are hidden.
	/// </summary>
	private void RefreshData ()
	{

		int childCount = grid.transform.childCount;
		GameObject prefab = grid.transform.GetChild (0).gameObject;
		for (int i = 0, imax = shopList.Count; i < imax; i++) {
			Transform item;
			if (i >= childCount) {

				item = GameObject.Instantiate<GameObject> (prefab, grid.transform).transform;
			} else {
				item = grid.transform.GetChild (i);
			}
			item.gameObject.SetActive(true);
			ShopItem shopItem = Shop.GetItem (shopList [i]);
			setShopItemMsg (item,shopItem);
		}

		// Uses the child count from before cloning, so only surplus rows that already existed get
		// hidden.
		for (int i = childCount - 1, imax = shopList.Count; i >= imax; i--) {
			grid.transform.GetChild (i).gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Both layouts are hidden first, so a reused row shows only the one that fits its item. A
	/// VIPSALE item picks the hero layout when its first prop is a role.
	/// </summary>
	private void setShopItemMsg (Transform item,ShopItem shopItem)
	{
		Transform propInfo = item.Find ("propInfo");
		Transform heroInfo = item.Find ("heroInfo");

		propInfo.gameObject.SetActive (false);
		heroInfo.gameObject.SetActive (false);

		switch (shopItem.tab)
		{
			case ShopItem.Tab.CURRENCY:
				fillPropInfo (propInfo, shopItem);
				break;
			case ShopItem.Tab.GIFT:
				fillPropInfo (propInfo, shopItem);
				break;
			case ShopItem.Tab.PROP:
				fillPropInfo (propInfo, shopItem);
				break;
			case ShopItem.Tab.ROLE:
				fillHeroInfo (heroInfo, shopItem);
				break;
			case ShopItem.Tab.VIPSALE:
				if (shopItem.props [0].type == PropType.ROLE) {
					fillHeroInfo (heroInfo, shopItem);
				} else {
					fillPropInfo (propInfo, shopItem);
				}
				break;
			default:
				GameObject.Destroy (item.gameObject);
				break;
		}
	}

	private void fillCommonData (Transform trans, ShopItem shopItem)
	{
		Button btnBuy = trans.Find ("btn_buy").GetComponent<Button> ();
		// Rows are reused across refreshes, so old listeners are cleared to keep a click from
		// firing onClickBuy more than once.
		btnBuy.onClick.RemoveAllListeners ();
		btnBuy.onClick.AddListener (onClickBuy);

		btnBuy.transform.Find ("icon_diamond").gameObject.SetActive (shopItem.priceType == ShopItem.PriceType.diamond);
		btnBuy.transform.Find ("icon_rmb").gameObject.SetActive (shopItem.priceType == ShopItem.PriceType.rmb);
		// An rmb price is stored in hundredths, for example 650 shows as "6.5购买"; a diamond price
		// shows as stored, and "0.##" drops trailing zeros.
		float price = shopItem.priceType == ShopItem.PriceType.rmb ? shopItem.price / 100f : shopItem.price;
		btnBuy.transform.Find ("txt_price").GetComponent<Text> ().text = string.Format("{0:0.##}购买",price);
		
		if (curTabType == 5) {
			Text txtViprequire = trans.transform.Find ("txt_viprequire").GetComponent<Text> ();
			txtViprequire.text = string.Format("vip{0}购买", shopItem.vipLevel);
			txtViprequire.gameObject.SetActive (true);
		} else {
			Text txtViprequire = trans.transform.Find ("txt_viprequire").GetComponent<Text> ();
			txtViprequire.gameObject.SetActive (false);
		}

		// A totalLimit of 0 means no limit; otherwise the item is sold out once its buy count
		// reaches the limit.
		bool buyedflag = (shopItem.totalLimit != 0) && (Shop.GetBuyCount (shopItem.id) >= shopItem.totalLimit);//是否已买

		if (buyedflag) {  //根据道具类型，刷新界面
            btnBuy.enabled = false;
            trans.Find ("buyedMark").gameObject.SetActive (true);
			Prop rolePresent = Array.Find (shopItem.props, c => DataProp.GetProp (c.id).type == PropType.ROLE);
			// A sold-out bundle that holds a role shows the signed mark, and any other sold-out
			// item shows the bought mark.
			trans.Find ("buyedMark/buyed_mark").gameObject.SetActive ( rolePresent == null);
			trans.Find ("buyedMark/signed_mark").gameObject.SetActive ( rolePresent != null);
			btnBuy.transform.Find ("txt_price").GetComponent<Text> ().color = new Color (107/255f, 107/255f, 107/255f);
			btnBuy.image.color = new Color (0, 0, 0);
		} else {
			Prop role = Array.Find (shopItem.props, c => DataProp.GetProp (c.id).type == PropType.ROLE);
			if (role != null) {
				// Swaps the shop's prop entry for the one DataProp returns, whose expireData and
				// num then decide below whether the role is already owned.
				role = DataProp.GetProp (role.id);
			}
            if (shopItem.tab == ShopItem.Tab.ROLE || shopItem.tab == ShopItem.Tab.VIPSALE) {
                if (role != null)
                {
                    // An expireData of 0 together with a positive num counts as owned, so the
                    // button is greyed out and locked; any other state stays buyable.
                    if (role.expireData == 0 && role.num > 0)
                    {
						//已经买过
                        btnBuy.enabled = false;
                        trans.Find("buyedMark").gameObject.SetActive(true);
						trans.Find ("buyedMark/signed_mark").gameObject.SetActive (true);
						trans.Find ("buyedMark/buyed_mark").gameObject.SetActive (false);
						btnBuy.transform.Find ("txt_price").GetComponent<Text>().color = new Color(107 / 255f, 107 / 255f, 107 / 255f);
						btnBuy.image.color = new Color(0, 0, 0);
                    }
                    else
                    {
						//可以买
						btnBuy.enabled = true;
                        trans.Find("buyedMark").gameObject.SetActive(false);
						btnBuy.transform.Find("txt_price").GetComponent<Text>().color = new Color(172 / 255f, 93 / 255f, 11 / 255f);
						btnBuy.image.color = new Color(1, 1, 1);
                    }
                }
                else
                {
                    btnBuy.enabled = true;
                    trans.Find("buyedMark").gameObject.SetActive(false);
                    btnBuy.transform.Find("txt_price").GetComponent<Text>().color = new Color(172 / 255f, 93 / 255f, 11 / 255f);
                    btnBuy.image.color = new Color(1, 1, 1);
                }
            }
            else
            {
                btnBuy.enabled = true;
                trans.Find("buyedMark").gameObject.SetActive(false);
                btnBuy.transform.Find("txt_price").GetComponent<Text>().color = new Color(172 / 255f, 93 / 255f, 11 / 255f);
                btnBuy.image.color = new Color(1, 1, 1);
            }

        }
	}

	private void fillPropInfo (Transform propInfo, ShopItem shopItem)
	{
		fillCommonData (propInfo, shopItem);

		propInfo.Find ("icon").GetComponent <Image> ().sprite = GameRes.GetShopIcon (shopItem.iconId);
		propInfo.Find ("txt_name").GetComponent <Text>().text = shopItem.name;

		propInfo.Find ("oldPrice/icon_diamond").gameObject.SetActive (shopItem.priceType == ShopItem.PriceType.diamond);
		propInfo.Find ("oldPrice/icon_rmb").gameObject.SetActive (shopItem.priceType == ShopItem.PriceType.rmb);
		propInfo.Find ("nowPrice/icon_diamond").gameObject.SetActive (shopItem.priceType == ShopItem.PriceType.diamond);
		propInfo.Find ("nowPrice/icon_rmb").gameObject.SetActive (shopItem.priceType == ShopItem.PriceType.rmb);

		// The struck-out old price is always 1.5 times the current price, for example rmb 600
		// shows old 9 and now 6, and diamond 100 shows 150 and 100.
		float oldPrice = shopItem.priceType == ShopItem.PriceType.rmb ? shopItem.price * 1.5f / 100 : shopItem.price * 1.5f;
		float nowPrice = shopItem.priceType == ShopItem.PriceType.rmb ? shopItem.price / 100f : shopItem.price;
		propInfo.Find ("oldPrice/txt_price").GetComponent <Text>().text = string.Format("{0:0.##}" , oldPrice);
		propInfo.Find ("nowPrice/txt_price").GetComponent <Text>().text = string.Format("{0:0.##}" , nowPrice);
		propInfo.Find ("txt_desc").GetComponent <Text>().text = shopItem.des;

		// The first-purchase mark appears only for the item whose id is 205, and only while its
		// buy count is zero.
		propInfo.Find ("firstMark").gameObject.SetActive ((Shop.GetBuyCount (shopItem.id) == 0) && shopItem.id == 205);

		propInfo.gameObject.SetActive (true);
	}

	private void fillHeroInfo (Transform heroInfo, ShopItem shopItem)
	{
		fillCommonData (heroInfo, shopItem);
		// Stats are read for the hero of the first prop at level 1 and at its max level, so each
		// bar shows level-1 value over max-level value.
		HeroLevelInfo heroLevelInfoMin = DataHero.GetBaseHeroInfo(shopItem.props [0].id, 1);
		HeroLevelInfo heroLevelInfoMax = DataHero.GetBaseHeroInfo(shopItem.props [0].id, heroLevelInfoMin.maxLvel);
		
		// Each row holds a label, the level-1 value and the max value, boxed as objects, so the
		// (int) unboxing below needs those fields to be ints.
		object[,] propertys = new object[,]{
			{ "能量值",heroLevelInfoMin.phy,heroLevelInfoMax.phy },
			{ "歌艺",heroLevelInfoMin.song,heroLevelInfoMax.song },
			{ "演技",heroLevelInfoMin.acting,heroLevelInfoMax.acting },
			{ "综艺",heroLevelInfoMin.variety,heroLevelInfoMax.variety },
			{ "人气",heroLevelInfoMin.popular,heroLevelInfoMax.popular },
		};

		Transform propertyRoot = heroInfo.Find ("propertys");
		Transform giftRoot = heroInfo.Find ("gift");
		// Assumes exactly five property rows under "propertys", one for each array row.
		for (int i = 0; i < 5; i++) {
			Transform item = propertyRoot.GetChild (i);
			RectTransform procressBg = item.Find ("proccess")as RectTransform;
			float procWidth = procressBg.sizeDelta.x;
			RectTransform proccessVal = procressBg.Find ("proccess_val") as RectTransform;
			Vector2 propValSize = proccessVal.sizeDelta;
			// Example: song 20 at level 1 and 80 at max, with a 200-wide background, gives a
			// 50-wide bar; a max of 0 would divide by zero.
			propValSize.x = ((int)propertys [i, 1] / (float)(int)propertys [i, 2]) * procWidth;
			proccessVal.sizeDelta = propValSize;

			procressBg.Find ("txt_val").GetComponent<Text> ().text = propertys [i, 1].ToString ();
			item.Find ("txt_name").GetComponent<Text> ().text = propertys [i, 0].ToString ();

			Transform presentItem = giftRoot.GetChild (i);
			// The gift image takes the sprite of its child named after the hero prop id; every
			// iteration sets the same value.
			giftRoot.GetComponent<Image> ().sprite = giftRoot.transform.Find (shopItem.props [0].id.ToString ())
				.GetComponent<Image> ().sprite;
		}


		heroInfo.Find ("icon").GetComponent <Image> ().sprite = GameRes.GetShopIcon (shopItem.iconId);
		heroInfo.Find ("txt_name").GetComponent <Text>().text = shopItem.name;

		heroInfo.gameObject.SetActive (true);
	}


	//===========================event handle

	public static void JumpTargetTabAndProp (ShopItem.Tab tab, int propId)
	{
        // An open view switches tab and scrolls at once; otherwise the request is stored for
        // Show's callback and the view is opened.
        if(Instance != null && Instance.gameObject.activeSelf)
        {
            Instance.CheckTab(tab);
            Instance.SpringToOnePropItem(propId);
        }
        else
        {
            targetTab = tab;
            targetProp = propId;
            ViewManage.Show("ViewShop");
        }
	}

	private void CheckTab (ShopItem.Tab tab)
	{
		// Looks for the button named "tab_" plus the enum's number; FindIndex returns -1 when none
		// matches.
		int tabIndex = tabs.FindIndex (c => c.name.Equals( "tab_" + ((int)tab)));
		CheckTab (tabIndex);
	}

	private void SpringToOnePropItem (int propId)
	{
		// Finds the first row whose first prop has the given id; -1 means no scroll happens.
		int targetProp = shopList.FindIndex (c => {
            ShopItem item = Shop.GetItem(c);
            return item.props[0].id == propId; 
        });

		if(targetProp >=0 && targetProp < grid.transform.childCount)
		{
			// The row's position is read only after a 0.01 second wait. The grid is then shifted
			// by minus that x, which brings the row to the left edge.
			StartCoroutine(InvokeDelay(()=>{
				 RectTransform targetItem = grid.transform.GetChild (targetProp) as RectTransform;

				Vector2 pos = (grid.transform as RectTransform).anchoredPosition;
				pos.x = -targetItem.anchoredPosition.x;
				(grid.transform as RectTransform).anchoredPosition = pos;
			}, 0.01f));
		}
	}

	private void onClickExit ()
	{
		Back ();
	}

	private void onClickTab ()
	{
		// Relies on the clicked object being a direct child of the tabs container, whose sibling
		// order matches the tabs list.
		int tabIndex = EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex ();
		CheckTab (tabIndex);
        Tab();
	}

	private void onClickBuy ()
	{
		// The button sits under propInfo or heroInfo, which sits under the row, so parent.parent
		// is the row and its sibling index is the shopList index.
		int itemIndex = EventSystem.current.currentSelectedGameObject.transform.parent.parent.GetSiblingIndex ();
		Shop.Buy (Shop.GetItem (shopList [itemIndex]).id, ()=> {
			// After a purchase, counts are refetched before the list is rebuilt, so limits and
			// sold-out marks update.
			Shop.GetShopsBuyCountInfo (RefreshShopList);
		});
	}

	/// <summary>
	/// Runs the action once after the given delay; a null action is skipped.
	/// </summary>
	IEnumerator InvokeDelay(Action action,float delay)
	{
		yield return new WaitForSeconds(delay);
		if (action != null) {
			action ();
		}
	}
}
