/*
 * Acts as a static front end for the player's hero. It persists the selected hero index, maps it
 * to a hero code through HERO_IDS, fetches that hero from CharacterPool, and forwards birth,
 * movement, health and animation calls to it. curHero must be set by SelectHero, SelectRandomHero,
 * HideCurHero or DirectSelect before the other members are used, since they all go through it.
 * ReadyGo also spends start-of-run props and triggers their effects through GameAssist.
 */
using UnityEngine;
using DG.Tweening;
public class HeroAgent
{
	/// <summary>
	/// curID is a position in this array, while ID, DataHero and CharacterPool work with the stored
	/// code.
	/// </summary>
	public static byte[] HERO_IDS = new byte[8] { 200,201,202,203,204,205,206,208 };
	/// <summary>
	/// Matches HERO_IDS.Length; SelectHeroByDir wraps around with it.
	/// </summary>
	private static byte totalHeroNum = 8;
	/// <summary>
	/// 虽然cur code可能是不变的，但是hero所属的近路ID还是要知道的，下面的语句的作用是告诉我，当前使用的英雄代号是什么
	/// </summary>
	public static Hero curHero;//当前控制的哪一个英雄,同时他的值设给current脚本
	public static int curID
	{
		get
		{
			// A stored value outside 0..7 reads as 0, so a bad save falls back to the first hero;
			// the setter clamps the same way.
			int code = DataHelper.LoadInt ("selectHero", 0);
			if (code <= 7 && code >= 0)
				return code;
			else
				return 0;
		}
		set
		{
			if (value >= 0 && value <= 7)
				DataHelper.Save ("selectHero", value);
			else
				DataHelper.Save ("selectHero", 0);
		}
	}


	public static int ID
	{
		get
		{
			return HERO_IDS[curID];
		}
	}
	public static RoleAni roleAni 
	{
		get
		{
			// Looked up by child name on each access, so it follows whichever hero curHero is at
			// that moment.
			return curHero.transform.Find("model") .GetComponent<RoleAni>();
		}
	}
	public static Vector3 heroPos
	{
		get
		{
			return curHero.heroPos;
		}
	}


	public static Transform tran
	{
		get
		{
			return curHero.transform;
		}
	}

	/// <summary>
	/// 根据id获得英雄
	/// </summary>
	private static Hero GetHero(int id){
		return CharacterPool.GetHero(id);
	}

	/// <summary>
	/// 再次进入游戏的时候选择上次保存的英雄
	/// </summary>
	public static void SelectRandomHero()
	{
		SelectHero(curID);
	}

	/// <summary>
	/// 隐藏当前英雄
	/// </summary>
	public static void HideCurHero()
	{
		curHero = GetHero(HERO_IDS[curID]);
		curHero.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 根据方向选择英雄
	/// </summary>
	/// <param name="dir">1 next -1 previous</param>
	public static sbyte SelectHeroByDir(sbyte dir)
	{
		// Wraps around, e.g. curID 7 with dir 1 gives 8, which becomes 0; curID 0 with dir -1
		// gives 7.
		sbyte  id = (sbyte)(curID + dir);
		if (id > totalHeroNum - 1)
			id = 0;
		else if (id < 0)
			id = (sbyte)(totalHeroNum - 1);
		SelectHero(id);
		return id;
	}

	/// <summary>
	/// 根据id选择英雄
	/// </summary>
	/// <param name="id">英雄序列号0，1，2，3，4..</param>
	public static void SelectHero(int id)
	{
		// True when id is the previous hero in the ring. For example, curID 3 and id 2 gives
		// (2+1-3+8)%8 = 0, and curID 0 and id 7 gives 16%8 = 0. It is computed before curID
		// changes and sets the animation direction.
		bool flag = (id + 1 - curID + HERO_IDS.Length) % HERO_IDS.Length == 0;
		if (id != curID && curHero != null)
		{
			// Must run before curHero is reassigned, because roleAni still reads the old hero
			// here.
			roleAni.Stop(flag);
		}
		curID = id;//英雄代号存储下来供游戏中使用，因为游戏中会发现是使用了哪一个英雄
		int heroID = HERO_IDS[id];//英雄代号，通过英雄代号进入英雄池获取英雄
		curHero = GetHero(heroID);
		curHero.gameObject.SetActive(true);
		roleAni.PlayRunToCenter(flag);
	}

	/// <summary>
	/// Classic模式下 角色上升动画的处理
	/// </summary>
	public static void PlayRunToClassicTop()
	{
		roleAni.PlayRunToClassicTop();
	}

	/// <summary>
	/// 直接选择英雄，一般是有内购的时候调用
	/// </summary>
	public static void DirectSelect(int id)
	{
		// id is a hero code, not an index; if no code matches, curID keeps its old value while
		// curHero still becomes the hero for id.
		for (int i = 0; i < HERO_IDS.Length; i++)
		{
			if (HERO_IDS[i] == id)
				curID = i;
		}
		curHero = GetHero(id);
		curHero.gameObject.SetActive(true);
	}
	#region 游戏过程中常用方法
	/// <summary>
	/// 英雄诞生
	/// </summary>
	/// <param name="birthPos">诞生地址</param>
	/// <param name="lane">英雄位于的跑道</param>
	/// <param name="angle">出生时候的角度，一般中跑道是0，左边跑道是60，右边跑道是-60</param>
	public static void HeroBirth(Vector3 birthPos, HeroController.Lane lane, Vector3 angle)
	{
		// Kills running tweens on the hero transform so that an older tween cannot keep moving it
		// after the new birth position is set.
		tran.DOKill();
		//step1.设置旋角度
		curHero.transform.rotation = Quaternion.Euler (angle);
		//step2.代码层监控故事跑，包括跑到什么地方会执行什么方法,同时也要给代码层设定出身位置
		curHero.Birth(birthPos,lane);
		//step3.播放角色动画
		roleAni.PlayMain();
	}
	/// <summary>
	/// 英雄重生
	/// </summary>
	/// <param name="birthPos">诞生地址</param>
	/// <param name="lane">英雄位于的跑道</param>
	public static void HeroRelay(Vector3 birthPos,HeroController.Lane lane)//extern birth
	{
		// Unlike HeroBirth, it faces straight ahead and does not restart the main animation.
		tran.DOKill();
		//step1.设置朝正前方
		curHero.transform.rotation = Quaternion.identity;
		//step2.代码层监控故事跑，包括跑到什么地方会执行什么方法,同时也要给代码层设定出身位置
		curHero.Birth(birthPos,lane);
	}
	
	/// <summary>
	/// 英雄准备开跑
	/// </summary>
	public static void ReadyGo()
	{
		roleAni.Clear();
		HeroInfo info = DataHero.GetHero(HERO_IDS[curID]);
		curHero.transform.rotation = Quaternion.Euler (0, 0, 0);
		curHero.ReadyGo(info);
		curHero.DefaultStart();
		switch (DataScene.CurrentLevel.mode)
		{
			case Level.Mode.Boss:
				break;
			case Level.Mode.GoldRank:
				break;
			case Level.Mode.Normal:
				break;
			case Level.Mode.Rob:
				break;
			case Level.Mode.RobTime:
				break;
			default:
				break;
		}
		//开局道具
		if (DataProp.GetProp(150).num > 0)
		{
			Game.curController.PowerUpUse(150);
			Game.curController.AddBonusPlus(30f);
		}
		if (DataProp.GetProp(151).num > 0)
		{
			Game.curController.PowerUpUse(151);
			GameAssist.UsePowerUp(Consts.POWERUP_ID_RUSHTIME);
		}
		if (DataProp.GetProp(152).num > 0)
		{
			Game.curController.PowerUpUse(152);
			GameAssist.UsePowerUp(Consts.POWERUP_ID_TALENT);
		}
	}
	#endregion

	#region 作用于英雄身上的道具
	public static void Evo()
	{
		curHero.Evolve();
	}
	public static void Degenerate()
	{
		curHero.Degenerate();
	}
	public static void Revive()
	{
		curHero.Revive();
	}

	/// <summary>
	/// 扣血扣血的特效显示，hpvalue是血量，此方法也可以在障碍物和道具碰撞的时候使用
	/// </summary>
	public static void SubHP(int value)
	{
		curHero.Hurt(value);
	}

	/// <summary>
	/// 加血加血特效显示,hpvalue是血量，此方法也可以在障碍物和道具碰撞的时候使用
	/// </summary>
	public static void AddHP(int value)
	{
		curHero.AddHP(value);
		// Only healing shows a green number here; SubHP shows none.
		ViewWidget.PopNum(value, heroPos, Color.green);
	}

	/// <summary>
	/// 停止英雄运动
	/// </summary>
	public static void Stop(bool isHide = false)
	{
		// Ends the evolve state before the controller is cleared; isHide also deactivates the hero
		// object.
		Degenerate();
		curHero.ClearController();
		if (isHide)
			curHero.gameObject.SetActive(false);
	}

	/// <summary>
	/// 设置英雄是否可以操作，如果为false，那么英雄诞生在原地，然后滚回去，相当于英雄正在出生过程中不能操作
	/// </summary>
	public static void SetEnable(bool value)
	{
		curHero.SetEnable(value);
	}

	/// <summary>
	/// 设置英雄是否可以输入操作,仅仅英雄不可以输入操作，但英雄还会一直跑动
	/// </summary>
	public static void SetInputEnable(bool value) {
		curHero.heroController.SetInputEnable(value);
	}


	/// <summary>
	/// 设置英雄不可以操作,真个英雄封存起来，不会跑动
	/// </summary>
	public static void SetControllerEnable(bool value) {
		// Turns off both the component and input, where SetInputEnable alone blocks input and lets
		// the hero keep running.
		curHero.heroController.enabled = value;
		curHero.heroController.SetInputEnable(value);
	}

	/// <summary>
	/// 将限制跑道拔成飞行模式
	/// </summary>
	public static void SetFlyMode(bool value) {
		curHero.heroController.SetFlyMode(value);
	}

	/// <summary>
	/// 强行下跌
	/// </summary>
	public static void ForceDown(TweenCallback callBack) {
		curHero.heroController.ForceDown(callBack);
	}
	#endregion

	#region 作用于英雄跑动技能的方法
	/// <summary>
	/// 速度渐变，比如加速和减速
	/// </summary>
	/// <param name="dua">加速或减速时间</param>
	public static void SpeedFade(int value, float dua)
	{
		curHero.heroController.SetSpeedFade(value, dua);
	}

	/// <summary>
	/// 速度回默认
	/// </summary>
	public static void SpeedDefault()
	{
		curHero.heroController.SetDefaultSpeed();
	}

	/// <summary>
	/// 速度添加
	/// </summary>
	public static void SpeedAdd( float val = 1f)
	{
		curHero.heroController.SpeedAdd(val);
	}


	/// <summary>
	/// 获取英雄继续器
	/// </summary>
	public static HeroController GetCurController()
	{
		return curHero.heroController;
	}

	/// <summary>
	/// 播放英雄动作，此方法针对英雄而调用的
	/// </summary>
	/// <param name="isTrriger">因为我有一部分ani是依靠gamecontroller处理的，所以该变量是防止这种情况出现</param>
	public static void PlayAni(string name, bool isTrriger = false)
	{
		curHero.heroController.PlayAnimation(name, isTrriger);
	}
	#endregion
}
