/*
 * Shows a popup near the first touch point that lists props as icon rows, each with the name and
 * count, and keeps the popup inside the canvas. Open loads the view once through ViewManage,
 * caches it in the static Instance, activates it, fills the grid rows, sets the content height and
 * then calls AdjustPos. AdjustPos relies on canvas, rt_content and root_conners, which Init sets.
 * Update hides the view again when the mouse button or the first touch is released.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
public class ViewTips : View
{
	static private ViewTips Instance;

	static private RectTransform rt_content;
	static private Canvas canvas;

	/// <summary>
	/// Canvas corners in canvas-local space, ordered top-left, top-right, bottom-right,
	/// bottom-left; they are computed once in Init.
	/// </summary>
	static Vector2[] root_conners;

	/// <summary>
	/// Rows in use, where row i shows props[i]; the list is kept across Opens so rows are reused.
	/// </summary>
	List<Transform> items;
	GridLayoutGroup grid;

	public ViewTips()
	{

	}

	public override void Init()
	{
		canvas = transform.GetComponent<Canvas>();
		rt_content = content;

		grid = content.Find("grid").GetComponent<GridLayoutGroup>();

		RefreshRootConner();
	}

	static void RefreshRootConner()
	{
		// The corners are symmetric about the origin, which fits a centred pivot; for a 1280x720
		// canvas they are (-640,360), (640,360), (640,-360) and (-640,-360).
		float w = (canvas.transform as RectTransform).sizeDelta.x / 2;
		float h = (canvas.transform as RectTransform).sizeDelta.y / 2;
		root_conners = new Vector2[4];
		root_conners[0] = new Vector2(-w, h);
		root_conners[1] = new Vector2(w, h);
		root_conners[2] = new Vector2(w, -h);
		root_conners[3] = new Vector2(-w, -h);
	}

	public override void Show()
	{

	}


	public override void Hide()
	{

	}

	public override void Back()
	{


	}

	public override void Close()
	{

	}

	/// <summary>
	/// 打开显示一些角标提示
	/// </summary>
	/// <param name="props"></param>
	static public void Open(Prop[] props)
	{
		if (Instance == null)
		{
			Instance = ViewManage.ViewLoad("ViewTips") as ViewTips;
		}
		Instance.gameObject.SetActive(true);
		Instance.RefreshContents(props);

		AdjustPos();

	}

	void RefreshContents(Prop[] props)
	{
		// Null or empty input leaves the previous rows as they are, but Open still activates and
		// repositions the view.
		if (props == null || props.Length == 0)
			return;

		if (items == null)
		{
			items = new List<Transform>();
		}

		// The first grid child is the template for cloned rows, so the grid needs at least one
		// child.
		GameObject model = grid.transform.GetChild(0).gameObject;


		for (int i = 0, iMax = props.Length; i < iMax; i++)
		{
			Transform item = null;
			if (i < items.Count)
			{
				item = items[i];
			}
			else
			{
				// Children that exist but are not yet tracked, such as those dropped by the
				// trimming loop below, are reused before any new clone is made.
				if (i >= grid.transform.childCount)
				{
					item = GameObject.Instantiate(model, grid.transform).transform;
				}
				else
				{
					item = grid.transform.GetChild(i);
				}
				items.Add(item);
			}

			item.Find("icon").GetComponent<Image>().sprite = GameRes.GetIcon(props[i].id);
			item.Find("Text").GetComponent<Text>().text = props[i].name + "   X" + props[i].num;

			item.gameObject.SetActive(true);

		}

		// Hides every child past props.Length and removes it from items, so a later, longer list
		// fetches it again through GetChild.
		for (int i = grid.transform.childCount - 1, iMax = props.Length; i >= iMax; i--)
		{
			grid.transform.GetChild(i).gameObject.SetActive(false);

			if(i < items.Count)
			{
				items.RemoveAt(i);
			}
		}

		Vector2 val = content.sizeDelta;
		// Height is rows plus gaps plus a fixed margin: with cellSize.y 60, spacing.y 10 and 3
		// props it is 180 + 20 + 80 = 280.
		val.y = grid.cellSize.y * props.Length + grid.spacing.y * (props.Length -1) + 80;
		content.sizeDelta = val;


	}

	static void AdjustPos()
	{
		//引用UI中用手指的位置
		Vector2 anchPos = Vector2.zero;
		// Without a touch, for example with only a mouse, the content is anchored at zero; a
		// touch's screen position is used directly as the anchored position.
		if(Input.touches.Length > 0)
		{ 
			anchPos = Input.touches[0].position;
		}

		rt_content.anchoredPosition = anchPos;

		Bounds bound = UnityEngine.RectTransformUtility.CalculateRelativeRectTransformBounds(canvas.transform, rt_content);

		Debug.Log("bound " + bound + " " + rt_content.anchoredPosition);

		Vector2 ct = bound.center;
		Vector3 ext = bound.extents;


		Vector2[] curRectConner = new Vector2[4];
		curRectConner[0] = new Vector2(ct.x - ext.x, ct.y + ext.y);
		curRectConner[1] = new Vector2(ct.x + ext.x, ct.y + ext.y);
		curRectConner[2] = new Vector2(ct.x + ext.x, ct.y - ext.y);
		curRectConner[3] = new Vector2(ct.x - ext.x, ct.y - ext.y);

		Vector2 delta = Vector2.zero;

		// Shifts right when the left edge passes the canvas, otherwise left when the right edge
		// does; a left edge at -700 against -640 gives delta.x = 60.
		if(curRectConner[0].x < root_conners[0].x)
		{
			delta.x = root_conners[0].x - curRectConner[0].x;
		}
		else if (curRectConner[1].x > root_conners[1].x)
		{
			delta.x = root_conners[1].x - curRectConner[1].x;
		}

		// The same vertical clamp: the top edge is checked first, then the bottom.
		if (curRectConner[0].y > root_conners[0].y)
		{
			delta.y = root_conners[0].y - curRectConner[0].y;
		}
		else if(curRectConner[2].y < root_conners[2].y)
		{
			delta.y = root_conners[2].y - curRectConner[2].y;
		}

		rt_content.anchoredPosition += delta;
	}

	void Update()
	{
		if(Input.GetMouseButtonUp(0) || ( Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended))
		{
			gameObject.SetActive(false);
		}

	}



}
