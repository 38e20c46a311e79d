/*
 * Popup with only an exit button wired to Back; Show adds nothing to the base View.
 */
using System.Security.Cryptography;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ViewNoticeActive : View
{
	public override void Init()
	{
		content.transform.Find("btn_exit").GetComponent<Button>().onClick.AddListener(Back);
	}

	public override void Show()
	{
		base.Show();
	}
}
