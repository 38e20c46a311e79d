/*
 * Runs a boss that rides a set distance ahead of the hero and cycles through attack patterns,
 * while the hero fights back by touching the darts it drops. Update drives everything: it keeps
 * the boss ahead, drops timed darts outside the obstacle phase, and hands off to the
 * obstacle-and-dart, tornado or laser generator for attack_type. Each generator moves attack_type
 * on when it finishes, and lasers lead back to obstacles. A type switch only takes effect after
 * the boss has travelled a set distance, and then spawned objects behind the hero are destroyed.
 * Caught darts fly back and hurt the boss, and UpdateBallon turns the remaining HP into a stage
 * that caps which types may run; Update does nothing until Enable sets isActive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public partial class BalloonMan : AICharacter
{
	private bool isActive = false;
	public bool isAutoAttack = true;
	/// <summary>
	/// Darts the hero can catch and send back at the boss; CheckDartAttack scans it every frame.
	/// </summary>
	private List<GameObject> dartList = new List<GameObject>();

	//三个气球
	private GameObject balloon_L;
	private GameObject balloon_M;
	private GameObject balloon_S;

	private GameObject dart;
	private GameObject tornado;
	
	private GameObject brick;


	/// <summary>
	/// Scales the tornado coroutine's waits; 0.6 gives the base 0.4 s and 0.2 s pauses. Enable
	/// overwrites it from bossData when that is present.
	/// </summary>
	private float tornado_freq = 0.6f;
	/// <summary>
	/// Seconds between timed darts while attack_type is not 0.
	/// </summary>
	private float dart_freq = 0.6f;

	//龙卷风减道宽度
	private int tornado_lines = 1;

	/// <summary>
	/// Divides 80 to give a tornado's travel time; with 140 a tornado covers its 70 units in about
	/// 0.57 s.
	/// </summary>
	private int tornado_speed = 140;
	private int tornado_cnt = 2;

	/// <summary>
	/// Bounds for the Random.Range roll of tornado_cnt; the upper bound is exclusive, so 2 and 4
	/// give 2 or 3 volleys.
	/// </summary>
	private int tornado_cnt_l;
	private int tornado_cnt_h;

	/// <summary>
	/// Boss z on the last frame the current and previous attack types matched; a pending switch
	/// measures the boss's travel from here.
	/// </summary>
	private float lastPosZ;
	/// <summary>
	/// Every spawned brick, dart and tornado, so DeletePreGen and SetDisable can destroy them.
	/// </summary>
	private List<GameObject> all_gen_list = new List<GameObject>();


	private Coroutine runner;
	private Coroutine shieldRunner;

	//进入第几阶段了
	private int stage = 0;

	//3种攻击方式
	private int attack_type = 0;
	/// <summary>
	/// Type whose objects are still on the road; it differs from attack_type while a switch is
	/// pending.
	/// </summary>
	private int pre_attack_type = 0;

	private float dart_timer;

	private RaycastHit hit;

	//金币障碍
	List<Vector3> list_obs = new List<Vector3>();
	/// <summary>
	/// Next list_obs entry to spawn; entries are in rising z because init_list_obs adds them with a
	/// growing offset.
	/// </summary>
	int obs_index;

	//飞镖位置序列
	List<Vector3> list_dart = new List<Vector3>();
	int dart_index;
	private float intervalHit = 0.3f;
	/// <summary>
	/// Starts equal to intervalHit, so the first frame of laser contact already passes the
	/// threshold and deals damage.
	/// </summary>
	private float curTimeHit = 0.3f;

	public override void Birth( int showZ ) {
		isAutoAttack = true; // 默认开启自动攻击，用于关卡演示
		tran.rotation = Quaternion.Euler( 0, 180, 0 );
		balloon_L = tran.Find( "BalloonMan/Balloon01" ).gameObject;
		balloon_M = tran.Find( "BalloonMan/Balloon02" ).gameObject;
		balloon_S = tran.Find( "BalloonMan/Balloon03" ).gameObject;
		dart = tran.Find("BalloonMan/dart").gameObject;
		tornado = tran.Find("BalloonMan/tornado").gameObject;
		brick = tran.Find("BalloonMan/brick").gameObject;

		// The template brick gets an Obstacle, a trigger box around its body and a thin solid box
		// on top, then is hidden so only clones appear. The dart template gets a trigger box. The
		// null check stops a repeated Birth from stacking components.
		if (brick.GetComponent<Obstacle>() == null) {
			brick.AddComponent<Obstacle>();
			BoxCollider box = brick.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(2.8f, 1.2f, 2.8f);
			box.center = new Vector3(0, 0.6f, 0);

			box = brick.AddComponent<BoxCollider>();
			box.isTrigger = false;
			box.size = new Vector3(2.2f, 0.2f, 2.2f);
			box.center = new Vector3(0, 2,0);
			brick.SetActive(false);

			box = dart.AddComponent<BoxCollider>();
			box.isTrigger = true;
		}

		lazers = tran.Find("BalloonMan/lazers").gameObject;
		lazers.SetActive(false);
	}

	private void OnEnable() {
		// Skipped when this component sits on the hero's own transform; guide darts appear only on
		// level 10010.
		if (transform != HeroAgent.curHero.transform)
			if (DataScene.CurrentLevel.id == 10010) {
				SetGuideDart();
			}
	}

	/// <summary>
	/// Places six darts 50 units ahead of the hero in two rows across x −2.5, 0 and 2.5; i 3 to 5
	/// form the second row, 3 units nearer.
	/// </summary>
	private void SetGuideDart() {
		Vector3 pos = HeroAgent.curHero.transform.position;
		Debug.LogError("heroPos "+pos);
		pos.z += 50;
		//6个
		for (int i = 0; i < 6; i++) {
			Transform t = GameObject.Instantiate(dart).transform;
			Vector3 p = pos;
			p.z += i > 2 ? -3 : 0;
			int index = i % 3;
			p.x = -2.5f + index * 2.5f;
			t.position = p;
			all_gen_list.Add(t.gameObject);
			dartList.Add(t.gameObject);
			t.gameObject.SetActive(true);
		}
		ViewWidget.ShowBubble("boss_guide");
	}

	/// <summary>
	/// Also rewinds GenGuideSample to its first pattern.
	/// </summary>
	public void SetDisableAutoAttack() {
		isAutoAttack = false;
		atkIndex = 0;
	}
	int cnt;
	void Update( ) {
		if ( !isActive )
			return;

		// Holds the boss distance units ahead of the hero on z, while x stays free for the lane
		// tweens.
		tran.position = new Vector3 (tran.position.x, tran.position.y, HeroAgent.tran.position.z + distance);

		if (attack_type != 0) {
			dart_timer += Time.deltaTime;
			if ( dart_timer > dart_freq ) {
				dart_timer = 0;
				GenDart (tran.position.z - 25);
			}
		}else{
			// Negative, so after leaving type 0 the first timed dart waits dart_freq plus 2
			// seconds.
			dart_timer = -2;
		}
		
		//如果和上一次攻击方式不一样，先把旧物体清除干净
		if (pre_attack_type != attack_type) {
			// The boss must pass lastPosZ by 50 after obstacles, 20 after tornados or 30 after
			// lasers. No generator runs during this wait.
			float disToDelete = pre_attack_type == 0 ? 50 : pre_attack_type == 1 ? 20 : 30;
			if (tran.position.z - lastPosZ > disToDelete) {
				// tran z minus distance is the hero's z, so only objects already behind the hero
				// are destroyed.
				DeletePreGen (tran.position.z - distance);
				pre_attack_type = attack_type;
			}
		} else {
			//由于自动回复能量，所以需要循环攻击
			//当攻击方式超出当前阶段时，再还原为第一种攻击方式
			if (attack_type > stage) {
				// Stage 0 allows only type 0, stage 1 adds tornados and stage 2 adds lasers. A
				// type beyond the stage falls back to obstacles, with a fresh list starting 20
				// units ahead.
				attack_type = 0;
				init_list_obs (tran.position.z + 20, 10);
			}

			switch ( attack_type ) {
			case 0://障碍物+飞镖
				GenObsAndDart(tran.position.z);
				break;
			case 1://龙卷风
				GenTornado ();
				break;
			case 2:
				GenLazer();
				break;
			}

			lastPosZ = tran.position.z;
		}



		CheckDartAttack();
		CheckLazerAttack();
	}

	/// <summary>
	/// While the beam is on, a ray from the boss's lane at height 0.6 runs 70 units along −z.
	/// Hitting an object whose name contains Hero_ deals obsHurt every intervalHit seconds.
	/// </summary>
	private void CheckLazerAttack() {
		if (isLazerEmitting)
		{
			if (Physics.Raycast(new Vector3(tran.position.x, 0.6f, tran.position.z), new Vector3(0, 0, -1), out hit, 70))
			{
				string n = hit.collider.gameObject.name;
				if (n.Contains("Hero_"))
				{
					curTimeHit += Time.deltaTime;
					if (curTimeHit > intervalHit)
					{
						HeroAgent.SubHP(DataScene.CurrentLevel.obsHurt);//障碍物对兔子造成的伤害
						curTimeHit = 0;
					}
				}
			}
			else
			{
				// Resetting to intervalHit makes the next contact hurt on its first frame.
				curTimeHit = intervalHit;
			}
		}
		else
		{
			curTimeHit = intervalHit;
		}
	}
	/// <summary>
	/// Set while a volley coroutine runs, so GenTornado starts no second one.
	/// </summary>
	private bool isGeneratingTornado = false;
	List<Vector3> all_pos = new List<Vector3>();

	private int  total_tornade;
	/// <summary>
	/// Lane (−1, 0 or 1) the boss last moved to; tornados and lasers share it, so each attack
	/// changes lane.
	/// </summary>
	private int last_tornado_lane = 0;

	private bool isShield = false;

	private GameObject lazers;
	private bool isLazerEmitting = false;

	//生成障碍物和飞镖
	private void GenObsAndDart(float transZ) {
		
		// Spawns every queued brick the boss has passed on z; each clone starts 30 units up and
		// drops to its slot in 0.3 s after a 0.4 s delay.
		while (obs_index < list_obs.Count && list_obs[obs_index].z < transZ) {
			GameObject token = GameObject.Instantiate (brick);
			Vector3 pos = list_obs [obs_index];
			token.SetActive (true);
			all_gen_list.Add (token);
			token.transform.position = pos + new Vector3 (0, 30, 0);
			token.transform.DOMoveY (pos.y, 0.3f).SetDelay(0.4f);

			obs_index++;
			if ( !isPlaying ) {
				isPlaying = true;
				StartCoroutine( PlayAnimAndSound( "casting1" ) );
			}
		}

		while (dart_index < list_dart.Count && list_dart[dart_index].z < transZ) {
			GameObject token = GameObject.Instantiate (dart);
			Vector3 pos = list_dart [dart_index];
			token.SetActive (true);
			dartList.Add (token);
			all_gen_list.Add (token);
			token.transform.position = pos + new Vector3 (0, 30, 0);
			token.transform.DOMoveY (pos.y, 0.3f).SetDelay(0.4f);

			dart_index++;
		}

		// Once every brick is out, tornado_cnt is rolled and the type moves to tornados; Update
		// then waits out the 50-unit gap.
		if (obs_index >= list_obs.Count) {
			tornado_cnt = Random.Range (tornado_cnt_l, tornado_cnt_h);
			attack_type = 1;
		}
	}

	private bool isBusy = false;
	/// <summary>
	/// Bursts fired this phase; calls one to four fire and the fifth ends the phase, so four bursts
	/// run.
	/// </summary>
	private int lazer_times = 0;

	/// <summary>
	/// Stops PlayAnimAndSound from restarting during its 0.2 s window.
	/// </summary>
	private bool  isPlaying = false;
	//发射龙卷风
	private void GenTornado() {
		if (isGeneratingTornado)
			return;

		isGeneratingTornado = true;

		total_tornade++;
		// With tornado_cnt 2, calls one and two fire volleys and call three switches to lasers and
		// recentres the boss.
		if (total_tornade > tornado_cnt) {
			total_tornade = 0;
			attack_type = 2;
			tran.DOMoveX (0, 0.3f);
			last_tornado_lane = 0;
			isGeneratingTornado = false;
		} else {
			if ( !isPlaying ) {
				isPlaying = true;
				StartCoroutine( PlayAnimAndSound( "casting2" ) );
			}
			runner = StartCoroutine (Tornado ());
		}
	}

	private void GenDart(float z) {
		// Random.Range(-1, 2) gives lane −1, 0 or 1. The dart starts 40.5 up, and rays probe 40
		// units down at its z and 1.4 units to either side.
		Vector3 pos = new Vector3 (Game.roadWidth * Random.Range (-1, 2), 40.5f, z);
		RaycastHit hit,hit1,hit2;
		bool b = Physics.Raycast (pos, new Vector3(0,-1,0), out hit, 40);
		bool b1 = Physics.Raycast (pos + new Vector3(0,0,1.4f), new Vector3(0,-1,0), out hit1, 40);
		bool b2 = Physics.Raycast (pos - new Vector3(0,0,1.4f), new Vector3(0,-1,0), out hit2, 40);

		if (!b && ! b2) {
			//超过40高度没障碍物，目标点高度设为30
			pos = new Vector3 (pos.x, 30, pos.z);
		}else if (b && hit.collider.name.Contains("brick")) {
			//如果射线穿过障碍物
			pos = hit.collider.transform.position + new Vector3(0, 31.9F, 0);
		} else if (b2 && hit2.collider.name.Contains("brick")) {
			// 31.9 above the brick ends 1.9 above it after the 30-unit drop.
			pos = hit2.collider.transform.position + new Vector3 (0, 31.9f, 0);
		}

		GameObject t = GameObject.Instantiate (dart);
		t.SetActive (true);
		all_gen_list.Add (t);
		dartList.Add (t);
		t.transform.position = pos;
		// With no hit below, the dart starts at 30 and lands at y 0.
		t.transform.DOMoveY (pos.y - 30, 0.3f);
		Debug.LogError ("gen dart pos:" + pos);
	}

	//尝试生成龙卷风
	IEnumerator Tornado() {
		// Rerolls until the lane differs from the previous attack's lane.
		int lane;
		do {
			lane = Random.Range(-1, 2);	
		} while (lane == last_tornado_lane);
		last_tornado_lane = lane;

		tran.DOMoveX (Game.roadWidth * last_tornado_lane, 0.3f);
		// Both waits scale by tornado_freq/0.6; at 0.6 the boss gets 0.4 s to reach the lane, and
		// the volley ends 0.2 s after spawning.
		yield return new WaitForSeconds (0.4f * (tornado_freq/0.6f));

		// With one line the tornado takes the boss's lane; otherwise the other two lanes each get
		// one and the boss's lane stays open.
		if (tornado_lines == 1) {
			InstantiateTornado (last_tornado_lane);
		} else {
			for (int i = -1; i < 2; i++) {
				if (i == last_tornado_lane)
					continue;
				InstantiateTornado (i);
			}
		}
		yield return new WaitForSeconds (0.2f * (tornado_freq/0.6f));
		// Clearing the flag lets the next Update start the next volley.
		isGeneratingTornado = false;
		runner = null;
	}

	/// <summary>
	/// Spawns a ground-level tornado at the boss's z in the given lane and moves it linearly 70
	/// units back toward the hero.
	/// </summary>
	private void InstantiateTornado(int lane) {
		float f = Game.roadWidth * lane;
		GameObject t = GameObject.Instantiate (tornado);
		t.SetActive (true);
		all_gen_list.Add (t);
		t.transform.position = new Vector3 (f, 0, tran.position.z);
		t.transform.DOMoveZ (tran.position.z - 70, 80.0f / tornado_speed).SetEase(Ease.Linear);
	}

	//检测飞镖是否被英雄碰到，碰到则飞回击中Boss
	private void CheckDartAttack() {
		if (isDie)
			return;

		// In Unity, destroyed darts compare equal to null and are dropped here.
		for (int i = 0; i < dartList.Count; i++) {
			if (i == dartList.Count)
				break;
			if (dartList [i] == null) {
				dartList.RemoveAt (i);
				continue;
			}
			GameObject d = dartList [i];
			// A dart within 2 units of the hero leaves the list, so it is caught once. It then
			// flies to a point 3 up and 8 ahead of the boss in 0.3 s and hurts the boss by atk
			// when it arrives.
			if (Vector3.Distance (d.transform.position, HeroAgent.tran.position) < 2) {
				SoundManage.PlaySound ("boss_dart");
				dartList.Remove (d);
				d.transform.Find ("shine").gameObject.SetActive (false);
				d.transform.Find ("mesh").localRotation = Quaternion.Euler (-30, 0, 0);
				d.transform.Find ("mesh").DOLocalRotate (new Vector3 (-130, 0, 0), 0.4f, RotateMode.Fast);
				d.transform.DOMove (tran.position + new Vector3 (0, 3, 8), 0.3f).OnComplete (() => {
					BossHurt (d, atk);
				});
				d.transform.Find ("mesh/particle").gameObject.SetActive (true);
				d.transform.Find ("mesh/particle").GetComponent<ParticleSystem> ().Play ();
			}
		}
	}

	/// <summary>
	/// Destroys the returning dart, applies the damage, shows a hurt effect on the boss and
	/// refreshes balloons and stage from the new HP.
	/// </summary>
	private void BossHurt(GameObject dart, int value) {
		Destroy (dart);
		Hurt (value);
		GameObject effect = Effect.GetEffectObj ("Game_boss_hurt");
		effect.transform.SetParent (tran);
		effect.transform.localPosition = new Vector3 (0, 5, 1);
		effect.transform.localScale = new Vector3 (2, 2, 2);
		UpdateBallon ();
	}

	int atkIndex;

	//切换一个障碍物模式的间距
	float init_list_obs(float startZ, int gap = 12) {

		// Rebuilds both queues from startZ and rewinds their indices, with acc_z pushing each
		// group further along z. The out pos of gen_obs_arr gives the dart slot for a group.
		if (list_obs == null) {
			list_obs = new List<Vector3>();
		}
		if (list_dart == null) {
			list_dart = new List<Vector3>();
		}

		obs_index = 0;
		dart_index = 0;

		list_obs.Clear ();
		list_dart.Clear ();

		List<Vector3> now_gen_list = new List<Vector3> ();

		int arr_index = 0;
		Vector3 pos = new Vector3 ();

		float acc_z = 0; //距离叠加


		int type = 1;

		arr_index = 0;
		// Random.Range(3, 6) is rolled again at every loop check. Each of these dart-free type 1
		// groups advances gap*2 + 2.7, which is 22.7 with gap 10.
		for (; arr_index < Random.Range (3, 6); arr_index++) {
			Vector3[] lis = gen_obs_arr (type, Random.Range (1, 3), out pos);
			for (int i = 0; i < lis.Length; i++) {
				list_obs.Add (new Vector3 (lis [i].x, lis [i].y, lis [i].z + startZ + acc_z));
			}
			acc_z += gap * 2 + type * 2.7f;
		}

		//高高障碍
		type = 6;
		// One type 6 group with its dart follows, advancing gap + 16.2.
		Vector3[] list_type_6 = gen_obs_arr (type, 2, out pos);
		for (int i = 0; i < list_type_6.Length; i++) {
			list_obs.Add (new Vector3 (list_type_6 [i].x, list_type_6 [i].y, list_type_6 [i].z + startZ + acc_z));
		}
		list_dart.Add (new Vector3 (pos.x, pos.y, pos.z + startZ + acc_z));
		acc_z += gap + type * 2.7f;


		//好几组链接的
		int cnt = Random.Range (6, 9);
		float lastDartX = -100;
		arr_index = 0;
		for (; arr_index < cnt; arr_index++) {
			type = Random.Range (2, 4);
			Vector3[] l = gen_obs_arr (type, 2, out pos);

			// Rerolls until this group's dart x differs from the previous one, so consecutive
			// darts change lane.
			while (pos.x == lastDartX) {
				l = gen_obs_arr (type, 2, out pos);
			}
			lastDartX = pos.x;

			for (int i = 0; i < l.Length; i++) {
				list_obs.Add (new Vector3 (l [i].x , l [i].y, l [i].z + startZ + acc_z));
			}
			list_dart.Add (new Vector3 (pos.x, pos.y, pos.z + startZ + acc_z));
			// Type 2 advances gap + 5.4 and type 3 advances gap + 8.1.
			acc_z += gap + type * 2.7f;
		}
		// Length covered, without the trailing gap.
		return acc_z - gap;
	}


	/// <summary>
	/// Each call, when not busy, moves the boss to a new lane and starts a burst.
	/// </summary>
	private void GenLazer(){//激光
		if (isBusy)
			return;
		isBusy = true;

		lazer_times++;
		if (lazer_times > 4) {
			obs_index = 0;
			dart_index = 0;
			lazer_times = 0;
			attack_type = 0;
			tran.DOMoveX (0, 0.3f);
			init_list_obs (tran.position.z + 20, 10);
			isBusy = false;
			return;
		}

		int lane;
		do {
			lane = Random.Range(-1, 2);
		} while (lane == last_tornado_lane);
		last_tornado_lane = lane;

		tran.DOMoveX (Game.roadWidth * last_tornado_lane, 0.3f);

		if ( !isPlaying ) {
			isPlaying = true;
			StartCoroutine( PlayAnimAndSound( "BigSkills" ) );
		}
		runner = StartCoroutine (LazerAttackRunner ());
	}

	/// <summary>
	/// Each burst has a 0.8 s windup, 1 s of live beam that CheckLazerAttack reads through
	/// isLazerEmitting, and 1 s more before isBusy clears: 2.8 s in all.
	/// </summary>
	IEnumerator LazerAttackRunner(){
		yield return new WaitForSeconds (0.8f);
		animator.Play ("continuous");
		isLazerEmitting = true;
		lazers.SetActive (true);
		yield return new WaitForSeconds (1);
		animator.Play ("CloseHire");
		lazers.SetActive (false);
		isLazerEmitting = false;

		yield return new WaitForSeconds (1);
		isBusy = false;
		runner = null;
	}

	/// <summary>
	/// Reopens the isPlaying gate 0.2 s after the cast animation and hit sound start.
	/// </summary>
	private IEnumerator PlayAnimAndSound(string anim) {
		animator.Play(anim);
		SoundManage.PlaySound("boss_hit");
		yield return new WaitForSeconds (0.2f);
	
		isPlaying = false;
	}

	/// <summary>
	/// Destroys tracked objects behind z and drops them and dead entries; i-- after each RemoveAt
	/// keeps the next entry from being skipped.
	/// </summary>
	private void DeletePreGen(float z) {
		for (int i = 0; i < all_gen_list.Count; i++) {
			if (i >= all_gen_list.Count)
				break;
			if (all_gen_list [i] == null) {
				all_gen_list.RemoveAt (i);
				i--;
				continue;
			}
			GameObject obj = all_gen_list [i];
			if (obj.transform.position.z < z) {
				Destroy (obj);
				all_gen_list.RemoveAt (i);
				i--;
			}
		}
	}

	public override void SetEnable() {
		tran.gameObject.SetActive (true);
		StartCoroutine (Show());
	}

	/// <summary>
	/// Destroys every spawned object, empties all queues, clears flags and indices, stops the
	/// shield coroutine and removes the hero's shield.
	/// </summary>
	public override void SetDisable() {
		isActive = false;

		for (int i = 0; i < all_gen_list.Count; i++) {
			if (all_gen_list [i] != null) {
				Destroy (all_gen_list [i]);
			}
		}
		all_gen_list.Clear ();
		dartList.Clear ();
		list_dart.Clear ();
		list_obs.Clear ();
		isGeneratingTornado = false;
		isBusy = false;
		isLazerEmitting = false;
		obs_index = 0;
		dart_index = 0;

		if (shieldRunner != null)
			StopCoroutine (shieldRunner);

		HeroAgent.curHero.SetShield (false);
	}

	public override void Die() {
		Effect.Play("Boss_Die_new", new Vector3(0, 1, 2) + tran.position);
		tran.gameObject.SetActive (false);
		isActive = false;
		isDie = true;

		ViewGame.ShowTopHP(false);
		// Reports the death to the current controller.
		Game.curController.CharacterDie();
	}

	/// <summary>
	/// Drops one scripted row for the guide, with atkIndex picking obs1 to obs4; later calls repeat
	/// obs4. Each entry puts nothing (−1), a brick (0) or a dart (1) in lane i−1, 10 units ahead of
	/// the boss, falling from 15 to 0 in 0.2 s regardless of Time.timeScale.
	/// </summary>
	public void GenGuideSample() {
		int[] arr;
		if (atkIndex == 0)
			arr = obs1;
		else if (atkIndex == 1)
			arr = obs2;
		else if (atkIndex == 2)
			arr = obs3;
		else
			arr = obs4;

		atkIndex++;
			
		for (int i = 0; i < arr.Length; i++) {
			GameObject obj = null;
			int num = arr[i];
			switch (num) {
			case 0:
				obj = Instantiate (brick);
				all_gen_list.Add (obj);
				break;
			case 1:
				obj = Instantiate (dart);
				dartList.Add (obj);
				break;
			default:
				break;
			}

			if (obj != null) {
				obj.SetActive (true);
				obj.transform.position = new Vector3(Game.roadWidth * (i - 1), 15, tran.position.z + 10);
				obj.transform.DOMoveY (0, 0.2f).SetUpdate(true);
			}
		}
	}



	/// <summary>
	/// For example, obs2 leaves the middle lane open between two bricks and obs3 puts a dart there.
	/// </summary>
	private int[] obs1 = new int[]{-1,0,0};
	private int[] obs2 = new int[]{0, -1, 0};
	private int[] obs3 = new int[]{0, 1, 0};
	private int[] obs4 = new int[]{1, 1, 1};

	/// <summary>
	/// Seconds of hero shield left; starting at 1 shields the hero for the first second after
	/// Enable.
	/// </summary>
	private float shield_time = 1;

	/// <summary>
	/// Set as the hero's hurt callback, giving two seconds of shield after each hit.
	/// </summary>
	void hurt_callback() {
		shield_time = 2;
		Debug.LogError( "hurt callback..." );
	}

	/// <summary>
	/// Counts shield_time down every frame, turning the hero's shield on while time is left and off
	/// once it runs out.
	/// </summary>
	IEnumerator CheckShieldStatus(){   
		while (true) {
			yield return new WaitForEndOfFrame ();
			shield_time -= Time.deltaTime;
			if (!isShield && shield_time > 0) {
				isShield = true;
				HeroAgent.curHero.SetShield (true);
			} else if (shield_time <= 0) {
				HeroAgent.curHero.SetShield (false);
				isShield = false;
			}
		}
	}

	private void UpdateBallon() {
		// For example, bossHP 100 and hp 50 give 0.5, the middle balloon and stage 1.
		float f = ((float)hp) / DataScene.CurrentLevel.bossHP;
		if ( f > 0.7f ) {
			balloon_L.SetActive( true );
			balloon_M.SetActive( false );
			balloon_S.SetActive( false );
			stage = 0;
		} else if ( f > 0.3f ) {
			balloon_L.SetActive( false );
			balloon_M.SetActive( true );
			balloon_S.SetActive( false );
			stage = 1;
		} else if ( f > 0 ) {
			balloon_L.SetActive( false );
			balloon_M.SetActive( false );
			balloon_S.SetActive( true );
			stage = 2;
		} else {
			balloon_S.SetActive( false );
		}

		// At zero HP the running tornado or laser coroutine is stopped.
		if ( this.hp == 0 && runner != null )
			StopCoroutine( runner );
	}
		
	/// <summary>
	/// Hides the model, starts the fight, plays the entrance effect and reveals the model 0.3 s
	/// later.
	/// </summary>
	IEnumerator Show() {
		transform.Find( "BalloonMan" ).gameObject.SetActive( false );

		Enable();

		Effect.Play( "Boss_Show", new Vector3( 0, 8, 3 ), transform );

		yield return new WaitForSeconds( 0.3f );
		transform.Find( "BalloonMan" ).gameObject.SetActive( true );

		yield return new WaitForSeconds( 2 );
	}

	/// <summary>
	/// Starts the fight with the boss 50 units ahead and the first list 30 beyond that; bossData
	/// tuning replaces the defaults when present.
	/// </summary>
	private void Enable() {
		isActive = true; 
		isDie = false;

		tran.gameObject.SetActive (true);
		this.tran.position = Vector3.zero;

		distance = 50;
		animator.Play( "idle" );
		ViewGame.ShowTopHP(true);
		ViewWidget.ShowSubtitle ("boss");
		init_list_obs (HeroAgent.tran.position.z + distance + 30, 10);
		((ViewGame)ViewManage.GetCurrentView ()).HideGoalPanel (false);

		BossData bd = DataScene.CurrentLevel.bossData;
		if (bd != null) {
			tornado_cnt_l = bd.tornado_cnt_l;
			tornado_cnt_h = bd.tornado_cnt_h;
			tornado_freq = bd.tornado_freq;
			dart_freq = bd.dart_freq;
			tornado_lines = bd.tornado_lines;
			tornado_speed = bd.tornado_speed;
			Debug.LogError ("bossData= " + tornado_freq +","+tornado_lines+","+dart_freq+","+
				tornado_speed+","+tornado_cnt_l+"-"+tornado_cnt_h);
		}

		UpdateBallon ();

		// UpdateBallon sets stage from HP, but every fight here starts at stage 0.
		stage = 0;
		lastPosZ = 0;
		shieldRunner = StartCoroutine (CheckShieldStatus ());
		HeroAgent.curHero.hurtCallBack = hurt_callback;
		Debug.LogError( "SetEnable..." );
	}
}
