/*
 * Computes game bonus values from company, VIP, monthly-add and hero talent data, and runs timed
 * power-ups keyed by their id. UsePowerUp picks a PowerProp subtype for the id, and PowerUpTrigger
 * registers it in powerUpDic, shows its icon, resolves its duration from the timing properties and
 * starts it. When a prop ends, its callback PowerUpRemove drops the entry and the icon. Only one
 * prop per id is active at a time, so a repeat use ends the old one first, and Clear ends one or
 * all props through the same removal path.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 游戏辅助类
/// 用于集中处理游戏过程中的辅助数值，如道具使用，属性加成等等
/// </summary>
public class GameAssist
{
	#region 游戏中使用的各种数值，基础值加上英雄加成，加成，VIP加成，商城道具，公司任务加成，等等，
	//只有持续时间类的道具会有缓存，一次性作用的道具会直接获取
	#region 公司加成
	/// <summary>
	/// 公司加成的金币数
	/// </summary>
	public static int GameGoldPlus
	{
		get
		{
			// Sums three sources: the company bonus, the current VIP level's pass gold bonus, and
			// the monthly add gold only while that add is enabled.
			int val = DataCompany.gameGoldPlus;
			val += DataVip.curVipInfo.vipInfo.pass_gold_plus;
			val += DataCompany.unicomMonthlyAdd_enable ? DataCompany.unicomMonthlyAdd_gold : 0;
			return val;
		}
	}

	/// <summary>
	/// 公司加成的经典模式分数
	/// </summary>
	public static int ClassicScorePlus
	{
		get
		{
			int val = DataCompany.classicScorePlus;
			val += DataVip.curVipInfo.vipInfo.classic_score_plus;
			val += DataCompany.unicomMonthlyAdd_enable ? DataCompany.unicomMonthlyAdd_score : 0;
			return val;
		}
	}

	/// <summary>
	/// 公司任务的内购时间永久延长
	/// </summary>
	public static float CompanyTaskTimePlus
	{
		get
		{
			float val = DataCompany.taskTimePlus;
			return val;
		}
	}
	#endregion

	/// <summary>
	/// Vip意志加成
	/// </summary>
	public static int HeroPhyPlus
	{
		get
		{
			// Without VIP info the result is 0, even when the monthly add is enabled.
			if (DataVip.curVipInfo == null)
			{
				return 0;
			}
			return DataVip.curVipInfo.vipInfo.phy_plus + (DataCompany.unicomMonthlyAdd_enable ? DataCompany.unicomMonthlyAdd_phy : 0);
		}
	}

	#region 道具时效数值
	/// <summary>
	/// 体力瓶回复值
	/// </summary>
	public static int PhyBottleValue
	{
		get
		{
			//英雄体力瓶天赋加成
			int heroLev = DataHero.GetHero(HeroAgent.ID).phyBottleLev;
			// The talent level indexes the power-up curve, and that result is truncated to int
			// before the company bonus is added, e.g. 12.7 becomes 12.
			int val = DataCompany.phyBottlePlus + (int)DataHeroPowerUp.phyBottle.value(heroLev);
			return val;
		}
	}

	/// <summary>
	/// 双倍金币道具持续时间
	/// </summary>
	public static float DoubleScoreTime
	{
		get
		{
			//英雄双倍金币天赋加成
			int heroLev = DataHero.GetHero(HeroAgent.ID).doubleGoldLev;
			float val = DataCompany.doubleScoreTimePlus + DataHeroPowerUp.doubleGold.value(heroLev);
			return val;
		}
	}

	/// <summary>
	/// 加速道具持续时间
	/// </summary>
	public static float RushTime
	{
		get
		{
			//英雄加速道具天赋加成
			int heroLev = DataHero.GetHero(HeroAgent.ID).rushLev;
			float val = DataCompany.rushTimePlus + DataHeroPowerUp.rush.value(heroLev);
			return val;
		}
	}

	/// <summary>
	/// 磁铁道具持续时间
	/// </summary>
	public static float MagnetTime
	{
		get
		{
			//英雄磁铁道具天赋加成
			int heroLev = DataHero.GetHero(HeroAgent.ID).magnetLev;
			float val = DataHero.GetHero(HeroAgent.ID).magnetPlus + DataHeroPowerUp.magnet.value(heroLev);
			return val;
		}
	}

	/// <summary>
	/// 飞行器道具持续时间
	/// </summary>
	public static float FlyTime
	{
		get
		{
			//英雄飞行器道具天赋加成
			int heroLev = DataHero.GetHero(HeroAgent.ID).flyLev;
			float val = DataHero.GetHero(HeroAgent.ID).flyPlus + DataHeroPowerUp.fly.value(heroLev);
			return val;
		}
	}

	/// <summary>
	/// 金盔甲道具持续时间
	/// </summary>
	public static float HelmetTime
	{
		get
		{
			//英雄金盔甲道具天赋加成
			int heroLev = DataHero.GetHero(HeroAgent.ID).helmetLev;
			float val = DataHero.GetHero(HeroAgent.ID).helmetPlus + DataHeroPowerUp.helmet.value(heroLev);
			return val;
		}
	}

	/// <summary>
	/// 进化道具持续时间
	/// </summary>
	public static float TalentTime
	{
		get
		{
			//英雄进化道具天赋加成
			int heroLev = DataHero.GetHero(HeroAgent.ID).talentLev;
			float val = DataHeroPowerUp.talent.value(heroLev);
			return val;
		}
	}
	#endregion
	#endregion

	#region 道具类型游戏化
	/// <summary>
	/// Holds active props keyed by power-up id, so different ids run side by side; entries leave
	/// only through PowerUpRemove.
	/// </summary>
	private static Dictionary<int, PowerProp> powerUpDic = new Dictionary<int, PowerProp>();//正在使用的道具的库
	public static void UsePowerUp(int id, bool free = true,float specifiedDur = 0f)
	{
		//step1.缓存道具类
		PowerProp powerProp = null;
		// Unknown ids fall to a Helmet object but are still registered under their own id, so
		// their duration is PowerUpTrigger's 10-second default, not HelmetTime.
		switch (id)
		{
			case Consts.POWERUP_ID_HELMET:
				powerProp = new Helmet();
				break;
			case Consts.POWERUP_ID_RUSHTIME:
				powerProp = new Rush();
				break;
			case Consts.POWERUP_ID_DOUBLEGOLD:
				powerProp = new DoubleScore();
				break;
			case 108:
				powerProp = new ReBlood();
				break;
			case Consts.POWERUP_ID_MAGNET:
				powerProp = new Magnet();
				break;
			case Consts.POWERUP_ID_TALENT:
				powerProp = new Evolve();
				break;
			case Consts.POWERUP_ID_PHY:
				powerProp = new HPBottle();
				break;
			case 102:
				powerProp = new Super();
				break;
			case Consts.POWERUP_ID_FLY:
				powerProp = new AirPlane();
				break;
			case 401:
				powerProp = new Spoon();
				break;
			default://其他id一律按金盔甲处理,使用type Helmet
				powerProp = new Helmet();
				break;
		}
		//step2.出发道具
		PowerUpTrigger(id, powerProp, specifiedDur);
		// With free=false the prop is triggered first, then reported to the controller, and one
		// unit is deducted from DataProp.
		if (!free)
		{
			//step3.来自消耗道具的触发,同步persist,同步后台
			Game.curController.PowerUpUse(id);
			//step4.如果消耗道具的话,让数据类扣除道具
			DataProp.FalseReduceProp(id, 1);
		}

	}

	/// <summary>
	/// 单独道具的处理
	/// </summary>
	private static void PowerUpTrigger(int id, PowerProp powerProp, float specifiedDur = 0)
	{
		if (powerUpDic.ContainsKey(id))
		{//假如之前有相同的道具正在执行，那么要干掉之前那个道具，新的道具将代替它的位置
			// Add below throws on a duplicate key, so this relies on Remove calling back into
			// PowerUpRemove synchronously to drop the old entry.
			powerUpDic[id].Remove();//remove的时候，会调用powerUpRemove进行回收处理，然后再执行下面的代码
		}
		powerUpDic.Add(id, powerProp);
		ViewGame.AddPowerUpIcon(id);//显示到界面

		// Ids not matched below, such as the HP bottle, 102 and 401, keep this 10-second default;
		// 108 is fixed at 5.
		float curDur = 10;
		switch (id)
		{
			case Consts.POWERUP_ID_HELMET://金盔甲
				curDur = HelmetTime;
				break;
			case Consts.POWERUP_ID_RUSHTIME://超级加速
				curDur = RushTime;
				break;
			case Consts.POWERUP_ID_DOUBLEGOLD://双倍时间
				curDur = DoubleScoreTime;
				break;
			case 108:
				curDur = 5;
				break;
			case Consts.POWERUP_ID_MAGNET://磁铁
				curDur = MagnetTime;
				break;
			case Consts.POWERUP_ID_TALENT://贝爷
				curDur = TalentTime;
				break;
			case Consts.POWERUP_ID_FLY://飞行器
				curDur = FlyTime;
				break;
		}
		// A positive specifiedDur overrides every computed value, e.g. 3 for the magnet gives 3
		// seconds whatever MagnetTime is.
		if (specifiedDur > 0)
		{
			curDur = specifiedDur;
		}
		// PowerUpRemove is passed as the end callback, which is how the entry leaves powerUpDic.
		powerProp.Trigger(id, curDur, PowerUpRemove, ViewGame.UpdatePowerUpCool);
	}



	/// <summary>
	/// 道具结束以后的处理
	/// </summary>
	private static void PowerUpRemove(int id)
	{
		if (powerUpDic.ContainsKey(id))
		{
			powerUpDic.Remove(id);
			ViewGame.RemovePowerUpIcon(id);//同时让界面移除图标
		}
	}

	/// <summary>
	/// 清楚道具
	/// </summary>
	public static void Clear(int id = -1)//如果id是-1表示清楚所有已经存在的道具，直接使用道具（复活）
	{
		if (id == -1)
		{
			// Values are copied first because each Remove leads to PowerUpRemove editing
			// powerUpDic, and enumerating a dictionary while it changes would throw.
			List<PowerProp> list = new List<PowerProp>(powerUpDic.Values);
			for (int i = 0; i < list.Count; i++)
			{
				list[i].Remove();
			}
			list.Clear();
		}
		else if (powerUpDic.ContainsKey(id))
		{
			//step1.清楚内部处理,会出发PowerUpRemove
			powerUpDic[id].Remove();
		}

	}

	#endregion
}
