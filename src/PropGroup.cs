/*
 * Group of collectibles under a child named root. It starts spinning once it is within 70 units
 * ahead of the hero. When the controller reports double-star or rose mode and the hero is within
 * 20 units of it, it splits into two copies or swaps to a rose model. Animation clones root as
 * root2 for the double layout, and Reset destroys that clone and resets every child Unit.
 */
using DG.Tweening;
using UnityEngine;

public class PropGroup : Unit
{

	private bool isAni;
	/// <summary>
	/// Shared by SetDouble and SetRose, so whichever switches on first makes the other's true call
	/// return early until Reset clears it.
	/// </summary>
	private bool flag = false;

	private bool enable = true;

	public override void Reset ()
	{
		isAni = false;
		gameObject.SetActive (true);
		transform.localRotation = Quaternion.Euler (Vector3.zero);
		transform.Find ("root").DOKill ();
		transform.Find ("root").gameObject.SetActive (true);
		if (transform.Find ("root2") != null) {
			GameObject.Destroy (transform.Find ("root2").gameObject);
			transform.Find ("root").localPosition = Vector3.zero;
		}
		flag = false;
		transform.Find ("root/star/UI_jinbi").gameObject.SetActive (false);
		transform.Find ("root/gold/UI_jinbi").gameObject.SetActive (false);
		// Each direct child is expected to carry a Unit component.
		foreach (Transform tf in transform) {
			tf.GetComponent<Unit> ().Reset ();
		}
	}

	public void SetDouble (bool isDouble)
	{
		if (this.flag == isDouble) {
			return;
		}
		this.flag = isDouble;
		if (isDouble) {
			// Animation is the only place root2 is created, so it is called here if the group has
			// not animated yet.
			if (transform.Find ("root2") == null) {
				Animation ();
			}
			transform.Find ("root2").gameObject.SetActive (true);
			transform.Find ("root").localPosition = new Vector3 (0, 0.7f, 0);
			transform.Find ("root2").localPosition = new Vector3 (0, 0.7f, 0);
			// Both copies start raised by 0.7 and slide 0.4 apart sideways over 0.4 s. After 0.2 s
			// they hop 0.1 up and back down, which takes two yoyo loops.
			transform.Find ("root").DOLocalMoveX (-0.4f, 0.4f);
			transform.Find ("root2").DOLocalMoveX (0.4f, 0.4f);
			var tf = transform.Find ("root");
			tf.DOLocalMoveY (0.1f, 0.2f).SetRelative (true).SetLoops (2, LoopType.Yoyo).SetDelay (0.2f);
			tf = transform.Find ("root2");
			tf.DOLocalMoveY (0.1f, 0.2f).SetRelative (true).SetLoops (2, LoopType.Yoyo).SetDelay (0.2f);
		} else {
			transform.Find ("root").localPosition = new Vector3 (0, 0, 0);
			transform.Find ("root2").gameObject.SetActive (false);
		}
	}

	public void SetRose (bool isRose)
	{
		if (this.flag == isRose) {
			return;
		}
		this.flag = isRose;
		if (isRose) {
			transform.Find ("root").localPosition = new Vector3 (0, 0.7f, 0);
			transform.Find ("root").DOLocalMoveX (-0.4f, 0.4f);
			transform.Find ("root/rose").gameObject.SetActive (true);
			transform.Find ("root/star").gameObject.SetActive (false);
			var tf = transform.Find ("root");
			tf.DOLocalMoveY (0.1f, 0.2f).SetRelative (true).SetLoops (2, LoopType.Yoyo).SetDelay (0.2f);
		} else {
			transform.Find ("root").localPosition = new Vector3 (0, 0, 0);
			transform.Find ("root2").gameObject.SetActive (false);
		}

	}

	public override void Recovery ()
	{
		foreach (Transform tf in transform) {
			tf.GetComponent<Unit> ().Recovery ();
		}
	}

	void Update ()
	{
		// These checks run before the isAni return so the mode switch can still happen after the
		// spin has started; the flag guard makes repeat calls return at once.
		if (Game.curController.IsRose ()) {
			if (HeroAgent.tran.position.z - transform.position.z > -20f) {
				SetRose (true);
			}
		}
		if (Game.curController.IsDoubleStar ()) {
			if (HeroAgent.tran.position.z - transform.position.z > -20f) {
				SetDouble (true);
			}
		}

		if (isAni) {
			return;
		}
		if (transform.position.z - HeroAgent.heroPos.z < 70) {
			Animation ();
		}
	}

	void Animation ()
	{
		transform.Find ("root/rose").gameObject.SetActive (false);
		transform.Find ("root/star").gameObject.SetActive (true);
		isAni = true;
		// The start angle grows 10 degrees for each unit the group is inside the 70-unit range,
		// e.g. 65 units ahead gives 50.
		float rotateY = (70 - transform.position.z + HeroAgent.heroPos.z) * 10 % 360;
		transform.GetChild (0).localRotation = Quaternion.Euler (new Vector3 (0, rotateY, 0));
		transform.GetChild (0).DORotate (new Vector3 (0, rotateY + 360, 0), 2f, RotateMode.FastBeyond360).SetEase (Ease.Linear).SetLoops (20).Restart ();
		var obj = GameObject.Instantiate (transform.GetChild (0).gameObject);
		obj.transform.SetParent (transform);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = new Vector3 (0.5f, 0f, 0);
		obj.transform.localRotation = Quaternion.Euler (new Vector3 (0, rotateY, 0));
		obj.transform.DORotate (new Vector3 (0, rotateY + 360, 0), 2f, RotateMode.FastBeyond360).SetEase (Ease.Linear).SetLoops (20).Restart ();
		obj.name = "root2";
		obj.SetActive (false);
	}
}
