/*
 * Floating power-up pickup that bobs and pulses, and spins unless id equals Item.Potion. The first
 * time the hero comes within 1.5 units, it plays a sound, applies power-up id through
 * GameAssist.UsePowerUp, hides itself and notifies the current controller. Reset uses self and
 * mesh cached in Start.
 */
using UnityEngine;
using DG.Tweening;

public class PowerUpProp : Unit
{

	public int id;
	private Transform self;
	private Transform mesh;
	private Vector3 oriScale;
	private bool isTrigger;

	void Start ()
	{
		self = transform;
		mesh = self.GetChild (0);
		oriScale = mesh.localScale;
		Reset ();

		GameObject shine = Effect.GetEffectObj ("PowerUp_Shine");
		shine.transform.SetParent (self);
		shine.transform.localPosition = new Vector3 (0, 0.1f, 0);
	}

	public override void Reset ()
	{
		isTrigger = false;
		self.gameObject.SetActive (true);
		// Existing mesh tweens are killed first so a repeated Reset does not stack a second set of
		// infinite loops.
		DG.Tweening.DOTween.Kill (mesh);
		mesh.localRotation = Quaternion.identity;
		mesh.localScale = oriScale;
		if (id != (int)Item.Potion) {
			mesh.DOLocalRotate (new Vector3 (0, -360f, 0), 3f, RotateMode.FastBeyond360).SetLoops (-1, LoopType.Incremental).SetEase (Ease.Linear);
		}
		mesh.DOScale (oriScale * 0.85f, 0.6f).SetEase (Ease.InOutQuad).SetLoops (-1, LoopType.Yoyo);
		mesh.DOLocalMoveY (0.8f, 0.6f).SetEase (Ease.Linear).SetLoops (-1, LoopType.Yoyo);
	}

	void Update ()
	{
		if (isTrigger) {
			return;
		}
		if (HeroAgent.curHero == null) {
			return;
		}
		if (Vector3.Distance (self.position, HeroAgent.heroPos) < 1.5f) {
			isTrigger = true;
			SoundManage.PlaySound ("powerUp");
			GameAssist.UsePowerUp (id, true);
			self.gameObject.SetActive (false);

			Game.curController.PowerUpsTrigger ();
		}
	}
}
