/*
 * Keeps the relay team as a static list of up to three hero ids with a cursor, index, into it.
 * HeroRelay takes the next id; when it differs from the running hero it swaps heroes in place and
 * plays a transition effect, and from the second member on it also grants a flight power-up.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 组队联赛
/// </summary>
public class TeamRelay
{

	//我方队伍
	public static List<int> team = new List<int> ();
	//当前成员序号
	public static int index = 0;

	public static bool InTeam(int id)
	{
		if (team.Contains (id)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// PVE时自动生成默认队伍，包括自己
	/// </summary>
	public static void SetDefaultTeam()
	{
		Debug.Log ("SetDefaultTeam");
		team.Clear ();
		// The saved value is space-separated hero ids with "200" as default; duplicates are
		// skipped and reading stops once three are kept, e.g. "200 200 105 300 400" gives 200,
		// 105, 300.
		string[] defaultTeam = DataHelper.LoadString ("TeamRelayHeros","200").Split(' ');
		for (int i = 0; i < defaultTeam.Length; i++)
		{
			if (team.Count > 2)
				break;
			int x = int.Parse (defaultTeam [i]);
			if (!team.Contains (x))
				team.Add (x);
		}
	}


	public static void Reset()
	{
		index = 0;
	}

	/// <summary>
	/// PVE时候加入新队友
	/// </summary>
	public static void InsertTeam(int id)
	{
		if (team.Count < 3 && !team.Contains (id)) {
			team.Add (id);
		}
	}

	public static void Remove(int id)
	{
		if (team.Contains (id)) {
			team.Remove (id);
		}
	}

	/// <summary>
	/// 接力时用，获取下一个队形成员
	/// </summary>
	private  static int GetNextHeroID()
	{
		// Returns -1 once every member has been used, which HeroRelay reports as false.
		if (index >= team.Count)
			return -1;
		int heroId = team [index];
		index ++;
		return heroId;
	}

	/// <summary>
	/// 切换。进场加技能，飞机道具等，做切换处理
	/// true切换成功
	/// false直接撞死
	/// </summary>
	public static  bool HeroRelay()
	{
		int heroId = GetNextHeroID ();
		if (heroId == -1) {
			return false;
		}
		int curId = HeroAgent.ID;
		if (ClassicController.Instance.bGuide && curId != heroId)	//是PV引导情况下
		{
			if (curId == Consts.HEROID_WANGXUN) {
                CoroutineRunner.DelayRun(() => {
                    ViewWidget.ShowBubble("relay_pig");                    
                }, 1.5f);
				DataScene.CurrentLevel.obsHurt = 100;
			}
			else if (curId == Consts.HEROID_LUOZHIXIANG)
			{
                CoroutineRunner.DelayRun(() => {
                    ViewWidget.ShowBubble("relay_ray");
                }, 1.5f);
				DataScene.CurrentLevel.obsHurt = 300;
			}
		}
		if (heroId != curId) {		//非同一个英雄则需要切换
			Debug.LogError ("HeroRelay:" + heroId);
			Vector3 relayPos = HeroAgent.heroPos;
			// Snaps the hero to a lane centre, e.g. x = -1.3 becomes -Game.roadWidth and x = 0.1
			// becomes 0.
			if (relayPos.x < -0.2f)
				relayPos.x = -Game.roadWidth;
			else if (relayPos.x > 0.2f)
				relayPos.x = Game.roadWidth;
			else
				relayPos.x = 0;
			// The lane is read from the outgoing hero before Stop and DirectSelect, then handed to
			// HeroAgent.HeroRelay for the incoming one.
			var lane = HeroAgent.curHero.heroController.CurLane;
			HeroAgent.Stop (true);
			HeroAgent.DirectSelect (heroId);
			HeroAgent.HeroRelay (relayPos, lane);
			//skipRun
			HeroAgent.tran.GetComponentInChildren<RoleAni> ().SetSkipFirst ();
			ClassicController.Instance.ClearNearObs (40);

			//以下较特别，是 切换必须有的
			GameObject evo = Effect.GetEffectObj ("EVO");
			evo.transform.SetParent (HeroAgent.tran);
			evo.transform.localScale = Vector3.one;
			evo.transform.rotation = Quaternion.identity;
			evo.transform.localPosition = Vector3.zero;
			ViewGame.UpdateHeadImage ();
		}
		GameCamera.Instance.SetGameLens ();
		GameCamera.Instance.SetTargetBack ();
		HeroAgent.ReadyGo ();
		// index is already incremented, so it is 1 for the first member and above 1 for every
		// later one.
		if (index > 1) {	//非第一次初始化时，还需运行跑步状态动画
			HeroAgent.PlayAni ("run", false);
			Effect.Play ("ui_smoke", new Vector3 (0, 0, 3), Camera.main.transform);
			GameAssist.UsePowerUp (Consts.POWERUP_ID_FLY,true,5);
			float flyDist = GameAssist.FlyTime * 30f;
			Debug.LogError ("flyDist=" + flyDist +" pos.z=" + HeroAgent.tran.position.z +" sec="+GameAssist.FlyTime);
			//首先要修正自己的位置不致重出界  				
			bool inCity = (int)((HeroAgent.tran.position.z +flyDist +60) / 850f) != (int)(HeroAgent.tran.position.z / 850f);
			if (inCity) {
				HeroAgent.tran.position += new Vector3(0,0,850f+10-HeroAgent.tran.position.z % 850f);
				HeroAgent.SetInputEnable (true);
			}
		}
		ViewGame.ResetCD ();
		return true;
	}

}
