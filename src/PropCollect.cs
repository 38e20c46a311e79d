/*
 * Collectible whose model comes from the current level's collectId; a level with -1 hides the
 * whole object. When the hero comes within 2 units while it is enabled, Eat calls the controller's
 * PropCollect (twice for a super Shawn in game), hides it and flies a UI icon for propID + 300.
 * Fly stores a target transform and the starting distance. Update then moves the object toward
 * that target at 30 units per second and shrinks it on the way.
 */
using UnityEngine;
using DG.Tweening;

public class PropCollect : Unit
{

	private Transform self;
	private GameObject prop;
	private bool enable;
	private bool isFlying;
	private int propID;
	private Transform HeroTran;
	private float len;

	void Start ()
	{
		self = transform;
		GenPropCollect ();

		enable = true;
		isFlying = false;
	}

	public void Fly (Transform tran)
	{
		if (isFlying) {
			return;
		}
		isFlying = true;
		HeroTran = tran;
		len = Vector3.Distance (self.position, HeroTran.position);
	}

	public override void Reset ()
	{
		enable = true;
		GenPropCollect ();
		isFlying = false;
	}

	void GenPropCollect ()
	{
		Level level = DataScene.CurrentLevel;
		if (level.collectId != -1) {
			propID = level.collectId;
			// The previously taken pooled model is hidden before a new one is fetched, so a Reset
			// does not leave a stale model showing.
			if (prop != null) {
				prop.SetActive (false);
			}
			prop = ObjectPool.GetPropObj ("prop_collect_" + propID);
			prop.gameObject.SetActive (true);
			prop.transform.SetParent (self);
			prop.transform.localPosition = Vector3.zero;
			DG.Tweening.DOTween.Kill (prop.transform);
			prop.transform.localRotation = Quaternion.identity;
			prop.transform.localScale = Vector3.one;
			prop.transform.DOLocalRotate (new Vector3 (0, 360f, 0), 3f, RotateMode.FastBeyond360).SetLoops (-1, LoopType.Incremental).SetEase (Ease.Linear);
			prop.transform.DOScale (Vector3.one * 0.85f, 0.6f).SetEase (Ease.InOutQuad).SetLoops (-1, LoopType.Yoyo);
			prop.transform.DOLocalMoveY (0.8f, 0.6f).SetEase (Ease.Linear).SetLoops (-1, LoopType.Yoyo);
		} else {
			self.gameObject.SetActive (false);
		}
	}

	Vector3 target ()
	{
		var view = Camera.main.transform;
		return new Vector3 (view.position.x + 0.8f, view.position.y - 0.2f, HeroAgent.heroPos.z + 2f);
	}

	void Eat ()
	{
		enable = false;
		isFlying = true;
		len = Vector3.Distance (self.position, target ());

		SoundManage.PlaySound ("get_gift");
        if (prop != null) {
			prop.SetActive (false);
		}
		Game.curController.PropCollect ();
		if (HeroAgent.ID == Hero.Shawn && Game.InGame && HeroAgent.curHero.isSuper) {
			Game.curController.PropCollect ();
		}
		self.localScale = Vector3.one;
		self.gameObject.SetActive (false);
		ViewWidget.FlyCollectProp (propID + 300);

		HeroTran = null;
	}

	void Update ()
	{
		if (HeroAgent.curHero == null) {
			return;
		}
		if (enable && Vector3.Distance (self.position, HeroAgent.heroPos) < 2f) {
			Eat ();
		}
		if (isFlying && HeroTran != null) {
			self.position = Vector3.MoveTowards (self.position, HeroTran.position, 30f * Time.deltaTime);
			// k is the remaining distance over the starting distance. Above 0.4 the scale stays 1.
			// Below it, sqrt(2.5k) meets 1 at k = 0.4, so k = 0.1 gives 0.5 and a scale of 0.55,
			// and the scale falls to 0.1 at the target.
			float k = Vector3.Distance (self.position, HeroTran.position) / len;
			if (k > 0.4f) {
				k = 1f;
			} else {
				k = Mathf.Sqrt (2.5f * k);
			}
			self.localScale = Vector3.one * (k * 0.9f + 0.1f);
		}
	}
}
