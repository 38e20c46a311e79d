/*
 * Runs a thief enemy that, while robbing, eats coins it touches and drops a power-up every few
 * seconds, leaving after four drops. SetEnable arms the trigger and the robbing state, Behaviour
 * drives Drop, and SetDisable or Die end the robbery; Die also scatters coins and a second
 * power-up.
 */
using UnityEngine;
using DG.Tweening;

public class GoldRobber : AICharacter {

	private bool inRob = false;
	private SphereCollider sphereCollider;
	private int eatCount = 0;
	private float curTime = 0;

	private int dropCount = 0;

	private int dropTime = 3;

	/// <summary>
	/// Adds a gravity-free Rigidbody and a radius-2 trigger sphere, kept disabled until SetEnable
	/// so coins register only during a robbery.
	/// </summary>
	void Awake() {
		isRunning = false;

		tran = transform;
		this.animator = tran.GetComponentInChildren<Animator>();
		Rigidbody r = gameObject.AddComponent<Rigidbody> ();
		r.useGravity = false;

		sphereCollider = gameObject.AddComponent<SphereCollider>();
		sphereCollider.radius = 2;
		sphereCollider.center = new Vector3(0, 1, 0);
		sphereCollider.isTrigger = true;
		sphereCollider.enabled = false;
	}

	public override void Behaviour() { 
		if (inRob) {
			Drop ();
		}
	}

	public override void SetEnable () {
		distance = 15;
		dropCount = 0;
		eatCount = 0;
		inRob = true;
		isDie = false;
		sphereCollider.enabled = true;
		ViewGame.ShowTopHP(true);
		isRunning = true;
	}

	public override void SetDisable () {
		isDie = true;
		isRunning = false;
		inRob = false;
		sphereCollider.enabled = false;

		//向前移开后清除
		if (tran.gameObject.activeSelf) {
			// Moves the robber a further 150 units along z over 3 s, then clears it.
			tran.DOMoveZ (150, 3).SetRelative ().OnComplete (Clear);
		}

	}

	public override void Die() {
		Effect.Play( "Game_xiyiren_die", tran.position + new Vector3(0, 0, 0) );
		SetDisable();
		ViewGame.ShowTopHP(false);

		//掉落20个金币
		Vector3 starPos = tran.position;
		// Twenty coins jump from the robber to a random x between −3 and 3, 2 to 19 units ahead.
		for (int i = 0; i < 20; i++) {
			GameObject obj = ObjectPool.GetPropObj("prop_5");
			obj.transform.position = starPos;
			Vector3 v3 = new Vector3 (Random.Range (-3f, 3f), 0.1f, tran.position.z + Random.Range (2, 20));
			obj.transform.DOJump (v3, 2, 1, 0.4f);
		}

		//减速
		GameObject power = ObjectPool.GetPropObj ("powerUp_203");
		power.transform.position = new Vector3 (0, 0, tran.position.z);
		Game.curController.CharacterDie();
	}

	/// <summary>
	/// Every dropTime seconds, drops a power-up 2 units ahead in the lane matching the sign of the
	/// robber's x. Its height is 0.2 above whatever a 10-unit downward linecast hits, and it
	/// bounces 4 up and back. The fourth drop, 12 s in, ends the robbery.
	/// </summary>
	private void Drop () {
		curTime += Time.deltaTime;
		if (curTime > dropTime) {
			curTime = 0;
			GameObject power = ObjectPool.GetPropObj ("powerUp_401"); //磁铁
			int direction = 0;

			if (tran.position.x < 0) {
				direction = -1;
			} else if (tran.position.x > 0) {
				direction = 1;
			}

			float height = 0;
			RaycastHit hit;
			if (Physics.Linecast(tran.position, tran.position - new Vector3(0, 10, 0), out hit))
			{
				height = hit.transform.position.y + 0.2f;
			}

			Vector3 pos = new Vector3(direction * Game.roadWidth, height , tran.position.z + 2);
			power.transform.position = pos;
			power.transform.DOMoveY (pos.y + 4, 0.2f).SetLoops (2, LoopType.Yoyo);

			dropCount++;
			if (dropCount >= 4) {
				SetDisable ();
				ViewWidget.ShowSubtitle ("runaway");
			}
		}
	}

	void OnTriggerEnter( Collider collider ) {
		int layer = collider.gameObject.layer;
		// Only COIN-layer colliders that carry a Coin are eaten and counted.
		if ( layer == (int)Layer.COIN ) {
			if (collider.GetComponent<Coin> () != null) {
				collider.GetComponent<Coin> ().Eat (tran);
				eatCount++;
			}
		}
	}
}
