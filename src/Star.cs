/*
 * Star pickup that plays a five-loop punch-scale once it is within 70 units of the hero. Within
 * 0.9 units it is collected: it plays a sound and the Coin_Collect effect at the hero's position,
 * then hides. Reset reactivates it at scale 2.
 */
using UnityEngine;
using DG.Tweening;

public class Star : Unit
{
	private Transform self;
	private bool isAni;

	public Star ()
	{
		
	}

	void Start ()
	{
		self = transform;
	}

	private void Animation ()
	{
		isAni = true;
		self.DOPunchScale (new Vector3 (1f, 1f, 1f), 1f, 2, 1f).SetLoops (5, LoopType.Restart);
	}

	void Update ()
	{
		if (HeroAgent.curHero == null) {
			return;
		}
		if (Vector3.Distance (self.position, HeroAgent.heroPos) < 0.9f) {
			Destroy ();
		}

		if (isAni) {
			return;
		}
		if (Vector3.Distance (transform.position, HeroAgent.heroPos) < 70) {
			Animation ();
		}
	}

	public override void Reset ()
	{
		isAni = false;
		self.gameObject.SetActive (true);
		self.localScale = new Vector3 (2f, 2f, 2f);
	}

	public override void Destroy ()
	{
		SoundManage.PlaySound ("collect_star");
		Effect.Play ("Coin_Collect", HeroAgent.heroPos - new Vector3 (0, 0, 0), HeroAgent.tran);
		self.gameObject.SetActive (false);
	}
}
