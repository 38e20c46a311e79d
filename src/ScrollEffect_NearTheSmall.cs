/*
 * Scales items inside a ScrollRect by their distance from a point near the middle of the view,
 * recomputing whenever the scroll position changes. Awake caches the items once and Start hooks
 * the scroll event. Adjust converts each item into the scroll's local space, measures its distance
 * from the centre along the scrolling axes, and applies scale and alpha.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

// based on center adjust
public class ScrollEffect_NearTheSmall: MonoBehaviour
{
	ScrollRect scroll;
	
	/// <summary>
	/// Filled only in Awake, so Refresh does not pick up children added later.
	/// </summary>
	List<Transform> contents;
	
	Vector2 centerPoint;
	
	Vector2 viewPort_size;
	
	Vector2[] Conners; // four point of the scroll view port

	//property
	float minAlpha = 1.0f;
	
	float minScale_x = 0.3f; 		// this case test value
	float minScale_y = 0.3f; 		// this case test value
	float normalScale = 1.0f;
	
	float leftPos = -200f;
	float rightPos = 200f;
	
	void Awake()
	{
		scroll = transform.GetComponentInParent<ScrollRect>();
		
		CacheContents();
	}
	
	void Start()
	{
		scroll.onValueChanged.AddListener( onScroll );
		Adjust();
	}
	
	/// <summary>
	/// Expects each child to hold a "city" and a "clouds" transform; it collects the city and every
	/// grandchild under clouds.
	/// </summary>
	void CacheContents()
	{
		if ( contents == null )
		{
			contents = new List<Transform>() ;
		}
		
		contents.Clear();
		
		for (int i = 0; i < transform.childCount; i ++)
		{
			Transform item = transform.GetChild(i);     
			
			var city  = item.Find("city");
			
			contents.Add(city);
			
			
			var clouds = item.Find("clouds");
			
			for (int j = 0; j < clouds.childCount; j ++)
			{
				var child = clouds.GetChild(j);
				for (int k = 0; k < child.childCount; k ++)
				{
					contents.Add(child.GetChild(k));
				}
			}
		}
	}
	
	// in this case, center point is calculated in scroll view port
	void CalCenterPoint()
	{
		// canvas getting the all scollView area
		viewPort_size = (   scroll.transform as  RectTransform).rect.size;
		
		// get zero point of the scoll view port
		Vector3 zeroPoint =Vector3.zero;
		
		//calculate four Conners around zeroPoint
		Vector2 offset = viewPort_size / 2;
		
		Conners = new Vector2[4];
		
		Conners[0] = new Vector2(-offset.x,offset.y);
		Conners[1] = new Vector2(offset.x,offset.y);
		Conners[2] = new Vector2(offset.x,-offset.y);
		Conners[3] = new Vector2(-offset.x,-offset.y);
		
		// The corners are symmetric about the origin, so this is (0, 0), which is then lowered to
		// (0, -130) in the scroll's local space.
		centerPoint = (Conners[0] + Conners[2] ) *0.5f;
		
		centerPoint.y -= 130f;
	}
	
	void onScroll(Vector2 vec)
	{
		Adjust();
	}
	
	public void Refresh()
	{
		Debug.Log("ScrollEffect adjust");
		Adjust();
	}
	
	void Adjust()
	{
		CalCenterPoint();
		
		for (int i = 0; i < contents.Count; i ++)
		{
			Vector3  itemPoint = scroll.transform.InverseTransformPoint ( contents[i].position);
			
			// Pinning a non-scrolling axis to the centre makes the distance measure only movement
			// along the scrolling axis.
			if (!scroll.horizontal)
			{
				itemPoint.x = centerPoint.x;
			}
			if (!scroll.vertical)
			{
				itemPoint.y = centerPoint.y;
			}
			itemPoint.z =0;
			
			
			float dis = Vector3.Distance(centerPoint,itemPoint);
			
			
			// Items above the centre shrink toward 0.3 as they move away, but minAlpha is 1, so
			// their alpha stays 1. Items at or below the centre lerp from 1 to 1 and keep full
			// size.
			if (itemPoint.y > centerPoint.y)
			{
			
				AdjustScale(i,dis, minScale_x,minScale_y);
				AdjustAlpha(i,dis,minAlpha);
			}
			else
			{
			
				AdjustScale(i,dis,1f,1f);
			
			}
		}
		
	}
	
	void AdjustScale(int index, float dis, float minScale_x,float minScale_y)
	{
		// Mathf.Lerp clamps the ratio to 0..1. Example: in a view 800 high, an item 200 away gives
		// 0.5 and a scale of 0.65, and one 400 or more away gives 0.3.
		float radio =1 - dis / (viewPort_size.y / 2);
		
		float scale_x = Mathf.Lerp(minScale_x,normalScale,radio);
		float scale_y =	Mathf.Lerp(minScale_y,normalScale,radio) ;
		Vector3 scale = Vector3.zero;
		scale.x = scale.z = scale_x;
		scale.y = scale_y;
		
		contents[index].localScale = scale;
	}
	
	void AdjustPosition(int index, float dis, float minVal)
	{
		float radio = 1 - dis / (viewPort_size.y / 2);
		// Moves x between minVal and 170 with minVal's sign, getting nearer 170 the closer the
		// item is to the centre.
		float pos =	Mathf.Lerp(minVal, 170f*(minVal/Mathf.Abs(minVal)), radio) ;
		
		Vector3 position = contents[index].localPosition;
		position.x = pos;
		contents[index].localPosition= position;
	}
	
	void AdjustAlpha(int index,float dis,float minVal)
	{
		float radio =1 - dis / (viewPort_size.y / 2);
		
		float value = Mathf.Lerp(minVal,1,radio);
		
		// CanvasGroup is much better :-)
		var canvas = contents[index].GetComponent<CanvasGroup>();
		// Only items that carry a CanvasGroup fade.
		if ( canvas!= null)
		{
			canvas.alpha = value;
		}
	}
}
