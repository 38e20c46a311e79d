using UnityEngine;

//placedepth same to the properity of ugui suiting and turn off the Image.sorting！！！！
public class UIDepth : MonoBehaviour
{
	public int order;
	//true:UI false:non-ui
	public bool isUI = true;
	/// <summary>
	/// Applied once in Start, so later changes to order have no effect. overrideSorting lets a
	/// nested Canvas use its own sortingOrder.
	/// </summary>
	void Start ()
	{
		if(isUI)
		{
			Canvas dep=GetComponent<Canvas>();
			if(dep==null)
			{
				dep=this.gameObject.AddComponent<Canvas>();
				
			}
			dep. overrideSorting=true;
			dep.sortingOrder=order;
		}
		else
		{
			// Inactive children are not included.
			Renderer[] render = this.GetComponentsInChildren<Renderer>();
			foreach (Renderer item in render)
			{
				item.sortingOrder = order;
			}   
		}
	}
}
