/*
 * Hosts two child views, achievements and activity, under tabs that have selected markers and red
 * points. The static curTab remembers the chosen tab across openings. Show and OpenTab both route
 * it to the matching click handler, which toggles the markers and shows one child while hiding the
 * other. The static members work through Instance, which the first Init sets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ViewCareer : View
{
	public enum TabType : int
	{
		achive = 0,
		active = 1
	}

	static ViewCareer Instance;
	/// <summary>
	/// Defaults to achive (0) until OpenTab changes it; Show reapplies it on every opening.
	/// </summary>
	static TabType curTab;
	View _achive;
	View _active;
	Button tab_achive;
	Button tab_active;

	public ViewCareer() { }

	public override void Init()
	{
		if (Instance == null)
			Instance = this;
		content.transform.Find("exit").GetComponent<Button>().onClick.AddListener(Back);
		tab_achive = content.transform.Find("tabs/tab_achive").GetComponent<Button>();
		tab_achive.onClick.AddListener(onClickTab_Achive);
		tab_active = content.transform.Find("tabs/tab_active").GetComponent<Button>();
		tab_active.onClick.AddListener(onClickTab_Active);
		_achive = content.transform.Find("achive").GetComponent<View>();
		_active = content.transform.Find("active").GetComponent<View>();
	}

	public override void Show()
	{
		base.Show();
		if (curTab == TabType.achive)
			onClickTab_Achive();
		else if (curTab == TabType.active)
			onClickTab_Active();
		RefreshRedPoints();
		//礼包提示
		if (BlackPackageManage.BlackGiftShow("ProbabilityCareer"))
		{
			ViewGift.Open(ViewGift.GiftType.Pass);
		}
	}

	/// <summary>
	/// Reads the two reward flags from DataTask and needs Instance, which exists only after Init
	/// has run.
	/// </summary>
	public static void RefreshRedPoints()
	{
		Instance.tab_achive.transform.Find("redPoint").gameObject.SetActive(DataTask.havReward_achive);
		Instance.tab_active.transform.Find("redPoint").gameObject.SetActive(DataTask.havReward_active);
	}

	public static void OpenTab(TabType tab)
	{
		curTab = tab;
		// When the view is closed, ViewManage.Show opens it and its Show applies curTab; when the
		// view is already active, the tab is switched in place.
		if (Instance == null || !Instance.gameObject.activeSelf)
			Instance = ViewManage.Show("ViewCareer") as ViewCareer;
		else {
			if (curTab == TabType.achive)
				Instance.onClickTab_Achive();
			else if (curTab == TabType.active)
				Instance.onClickTab_Active();
		}
	}

	/// <summary>
	/// Shows the achievements child first, then hides the activity child only if it is active.
	/// </summary>
	void onClickTab_Achive()
	{
		tab_achive.transform.Find("checked").gameObject.SetActive(true);
		tab_active.transform.Find("checked").gameObject.SetActive(false);
		_achive.Show();
		if (_active.gameObject.activeSelf)
			_active.Hide();
	}

	void onClickTab_Active()
	{
		tab_achive.transform.Find("checked").gameObject.SetActive(false);
		tab_active.transform.Find("checked").gameObject.SetActive(true);
		if (_achive.gameObject.activeSelf)
			_achive.Hide();
		_active.Show();
	}
}
