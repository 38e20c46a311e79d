// Stand-in for the game server's calls: each protobuf URL of the game (UriConsts), answered from the request, the
// player's state (State.cs) and the config tables (Tables.cs). No game rules beyond keeping the protocol consistent.
using com.melretra.jxtz.protobuf;
using static Game;

public class MissionDef
{
	public int id, effectType, missionType, required, aliveReward;
	public string name;
	public List<PropCount> rewards;
	public Func<long> progress;
}

public static class Handlers
{
	static List<PropCount> P(params int[] idCount)
	{
		List<PropCount> list = new List<PropCount>();
		for (int i = 0; i < idCount.Length; i += 2) list.Add(new PropCount { propId = idCount[i], count = idCount[i + 1] });
		return list;
	}

	static int Today(string key) => S.todayCounts.TryGetValue(key, out int n) ? n : 0;
	static void CountToday(string key) { S.todayCounts[key] = Today(key) + 1; }

	// The tables in assets/ hold no tasks, company missions or card rewards, so the stand-in has these of its own.
	public static readonly List<MissionDef> Missions = new List<MissionDef>
	{
		new MissionDef { id = 1, effectType = 1, missionType = 6, name = "完成3次闯关", required = 3, aliveReward = 30, rewards = P(1000, 500), progress = () => Today("pass") },
		new MissionDef { id = 2, effectType = 1, missionType = 9, name = "完成2次无尽模式", required = 2, aliveReward = 30, rewards = P(1000, 500), progress = () => Today("infinity") },
		new MissionDef { id = 3, effectType = 1, missionType = 12, name = "在商城购买1次", required = 1, aliveReward = 40, rewards = P(1001, 10), progress = () => Today("buy") },
		new MissionDef { id = 11, effectType = 1, missionType = 17, name = "活跃度30", required = 30, rewards = P(1000, 300), progress = () => S.activity },
		new MissionDef { id = 12, effectType = 1, missionType = 17, name = "活跃度60", required = 60, rewards = P(1001, 10), progress = () => S.activity },
		new MissionDef { id = 13, effectType = 1, missionType = 17, name = "活跃度100", required = 100, rewards = P(1001, 20), progress = () => S.activity },
		new MissionDef { id = 21, effectType = 2, missionType = 6, name = "累计获得10颗星", required = 10, rewards = P(1001, 20), progress = () => TotalStars() },
		new MissionDef { id = 22, effectType = 2, missionType = 1, name = "公司升到2级", required = 2, rewards = P(1000, 1000), progress = () => S.companyLevel },
		new MissionDef { id = 23, effectType = 2, missionType = 9, name = "无尽模式得分达到5000", required = 5000, rewards = P(1001, 20), progress = () => S.infinityBest },
	};

	// Company missions: type (1 唱跳 and 2 影视 ask for acting, 3 综艺 for variety), name, minutes, cost in coupons (1002, the
	// client's own count, which it takes itself when the mission starts), rewards, artists needed, the stat asked for.
	static readonly (int type, string name, int minutes, List<PropCount> cost, List<PropCount> rewards, int artists, int stat)[] CompanyTemplates =
	{
		(1, "商业演出", 1, P(1002, 2), P(1000, 300), 1, 20),
		(2, "影视拍摄", 5, P(1002, 3), P(1000, 600), 1, 30),
		(3, "综艺录制", 10, P(1002, 5), P(1001, 10), 2, 40),
	};

	static readonly Dictionary<int, List<PropCount>> CardRewards = new Dictionary<int, List<PropCount>> { { 1007, P(1001, 10) }, { 1006, P(1001, 20) } };
	static readonly string[] RandomNames = { "星辰", "明月", "清风", "晨光", "远山", "流云" };

	/// <summary>Skill props (power-ups, PowerUp table) a hero levels up from 0, in the field order of UserHeroInfo.</summary>
	static readonly int[] Skills = { 105, 101, 104, 100, 103, 106, 107 };

	static CompanyMissionStatus MissionStatus(CompanyMission m)
	{
		var t = CompanyTemplates[(m.type - 1) % CompanyTemplates.Length];
		CompanyMissionInfo info = new CompanyMissionInfo { missionId = m.id, level = 1, type = m.type, name = t.name, des = t.name, minArtistNum = t.artists, timeCost = t.minutes };
		if (m.type == 3) info.minVariety = t.stat; else info.minActing = t.stat;
		info.cost.AddRange(t.cost);
		info.rewards.AddRange(t.rewards);
		CompanyMissionStatus st = new CompanyMissionStatus { companyMissionInfo = info, startMissionTime = m.startTime, isReceive = m.started, takeAwardTime = m.awardTime };
		st.heroIds.AddRange(m.heroIds);
		return st;
	}

	static void FillCompanyMissions()
	{
		for (int i = S.companyMissions.Count; i < CompanyTemplates.Length; i++)
		{
			// The kinds take turns by id, so that a new list offers each kind once.
			S.companyMissions.Add(new CompanyMission { id = S.nextMissionId, type = (S.nextMissionId - 1) % CompanyTemplates.Length + 1 });
			S.nextMissionId++;
		}
	}

	static AccountInfo Account() => new AccountInfo { userId = S.userId, pwd = S.pwd, authToken = S.authToken, province = S.province, city = S.city, registTime = S.registTime };

	static List<PropCount> Reward(string table, string key, int value, string column, List<int> taken, string notYet)
	{
		Row row = Tables.Find(table, key, value) ?? throw new Fail("奖励不存在");
		if (taken.Contains(value)) throw new Fail(notYet);
		taken.Add(value);
		return Grant(row.Props(column));
	}

	static void PassFinish(PassFinishReq r)
	{
		if (r.starCount > 0) S.stars[r.passId] = Math.Max(r.starCount, S.stars.TryGetValue(r.passId, out int st) ? st : 0);
		Spend(r.costPropCounts);
		CountToday("pass");
	}

	static List<PropCount> InfinityFinish(InfinityPassFinishReq r)
	{
		S.infinityBest = Math.Max(S.infinityBest, r.score);
		S.infinityToday = Math.Max(S.infinityToday, r.score);
		Spend(r.costPropCounts);
		CountToday("infinity");
		List<PropCount> given = new List<PropCount>();
		foreach (Row m in Tables.Get("PassInfinity"))
			if (m.I("score") <= r.score && !S.infinityMilestones.Contains(m.I("id")))
			{
				S.infinityMilestones.Add(m.I("id"));
				given.AddRange(Grant(m.Props("first_reach_rewards")));
			}
		return given;
	}

	static string ActivityKey(string rankType) => rankType == "FINISH_PASS" ? "pass" : rankType == "INFINITY_SCORE" ? "infinity" : "company";

	static bool ActivityBaseReached(string rankType)
	{
		string min = Tables.Config("rank.same.day.regist.on.rank.min." + (rankType == "COMPANY_VALUE" ? "company.value" : rankType == "INFINITY_SCORE" ? "infinity.score" : "pass"), "0");
		long value = RankValue(rankType);
		return value > 0 && value >= long.Parse(min);
	}

	public static void Map()
	{
		void R<TReq, TResp>(string path, Func<TReq, TResp> f, bool login = false) => Server.Proto(path, f, login);

		// ---- account, clock, pushes
		R<RegistReq, RegistResp>("/player/auth/regist.do", r =>
		{
			Register(r);
			return new RegistResp { AccountInfo = Account(), systemTime = Now };
		}, true);
		R<LoginReq, LoginResp>("/player/auth/login.do", r =>
		{
			if (S.userId == 0 || r.userId != S.userId || r.pwd != S.pwd) throw new Fail("账号或密码错误");
			NewToken();
			return new LoginResp { AccountInfo = Account(), systemTime = Now };
		}, true);
		R<KeepAliveReq, KeepAliveResp>("/player/keepAlive.do", r => new KeepAliveResp { sysTime = Now, haveBdc = S.pushes.Count > 0 });
		R<GetPushBDCMsgReq, GetPushBDCMsgResp>("/player/bdc/getUserBdcList.do", r =>
		{
			GetPushBDCMsgResp resp = new GetPushBDCMsgResp();
			foreach (KeyValuePair<int, byte[]> p in S.pushes) resp.bdcMsg.Add(new PushBDCMsg { bdcType = p.Key, msgByte = p.Value });
			S.pushes.Clear();
			return resp;
		});
		R<ChangeLocationReq, ChangeLocationResp>("/player/auth/changeLocation.do", r =>
		{
			S.city = r.city ?? "";
			S.province = r.province ?? "";
			return new ChangeLocationResp();
		});
		R<GetMyAllPropsReq, GetMyAllPropsResp>("/player/prop/getMyAllProp.do", r =>
		{
			GetMyAllPropsResp resp = new GetMyAllPropsResp();
			resp.propCounts.AddRange(Held());
			return resp;
		});

		// ---- passes and endless
		R<GetAllUserPassReq, GetAllUserPassResp>("/player/pass/getMyPassInfo.do", r =>
		{
			GetAllUserPassResp resp = new GetAllUserPassResp();
			foreach (Row p in Tables.Get("Pass"))
				if (p.I("city_id") == r.cityId && p.I("is_hard") == (r.isHard ? 1 : 0) && S.stars.TryGetValue(p.I("id"), out int st) && st > 0)
					resp.userPassList.Add(new UserPassInfo { passId = p.I("id"), starCount = st });
			return resp;
		});
		R<PassFinishReq, PassFinishResp>("/player/pass/common/finish.do", r =>
		{
			PassFinish(r);
			PassFinishResp resp = new PassFinishResp();
			if (r.coin > 0) resp.propCounts.AddRange(Grant(P(1000, r.coin)));
			return resp;
		});
		R<InfinityPassFinishReq, InfinityPassFinishResp>("/player/pass/inifinity/finish.do", r =>
		{
			InfinityPassFinishResp resp = new InfinityPassFinishResp();
			resp.propCounts.AddRange(InfinityFinish(r));
			return resp;
		});
		R<BatchPassFinishReq, BatchPassFinishResp>("/player/pass/common/batchfinish.do", r =>
		{
			foreach (PassFinishReq p in r.passFinishList)
			{
				PassFinish(p);
				if (p.coin > 0) Grant(P(1000, p.coin));
			}
			foreach (InfinityPassFinishReq p in r.InfinityPassFinishReq) InfinityFinish(p);
			return new BatchPassFinishResp();
		});
		R<GetPassStartBoxReq, GetPassStartBoxResp>("/player/pass/getShowStarBox.do", r =>
		{
			GetPassStartBoxResp resp = new GetPassStartBoxResp();
			foreach (Row b in Tables.Get("StarBox"))
				if (b.I("city_id") == r.cityId && S.starBoxes.Contains(b.I("id"))) resp.tookBoxIds.Add(b.I("id"));
			return resp;
		});
		R<TakePassStarBoxReq, TakePassStarBoxResp>("/player/pass/takeStarBoxRewards.do", r =>
		{
			Row box = Tables.Find("StarBox", "id", r.boxId) ?? throw new Fail("宝箱不存在");
			if (TotalStars(box.I("city_id"), 0) < box.I("star_count")) throw new Fail("星星数量不足");
			TakePassStarBoxResp resp = new TakePassStarBoxResp();
			resp.propCounts.AddRange(Reward("StarBox", "id", r.boxId, "rewards", S.starBoxes, "宝箱已领取"));
			return resp;
		});
		R<GetInfinityScoreReq, GetInfinityScoreResp>("/player/pass/inifinity/getScore.do", r => new GetInfinityScoreResp
		{
			score = S.infinityBest, scoreToday = S.infinityToday, scoreYesterday = S.infinityYesterday, isTakeYesterdayRewards = S.yesterdayRewardTaken
		});
		R<TakeYesterdayInfinityScoreRewardsReq, TakeYesterdayInfinityScoreRewardsResp>("/player/pass/inifinity/takeYesterdayRewards.do", r =>
		{
			TakeYesterdayInfinityScoreRewardsResp resp = new TakeYesterdayInfinityScoreRewardsResp();
			if (S.yesterdayRewardTaken || S.infinityYesterday <= 0) return resp;
			S.yesterdayRewardTaken = true;
			// The amounts that ViewStationPanel shows for a day's score.
			resp.propCounts.AddRange(Grant(P(1000, (int)(S.infinityYesterday / 1.5f), 1001, Math.Min(10 + S.infinityYesterday / 10000, 200))));
			return resp;
		});

		// ---- sign-in
		R<GetSignStatusReq, GetSignStatusResp>("/player/sign/getSignStatus.do", r =>
		{
			GetSignStatusResp resp = new GetSignStatusResp();
			resp.takedDaily.AddRange(S.signDaily);
			resp.takedDayCount.AddRange(S.signDayCount);
			return resp;
		});
		R<TakeSignDailyRewardReq, TakeSignDailyRewardResp>("/player/sign/takeSignDailyReward.do", r =>
		{
			Row day = Tables.Find("Sign", "day_index", r.day) ?? throw new Fail("签到日不存在");
			if (r.day > CurDays) throw new Fail("签到日未到");
			if (S.signDaily.Contains(r.day)) throw new Fail("今日已签到");
			if (r.day < CurDays) Pay(day.Props("resign_cost"));
			TakeSignDailyRewardResp resp = new TakeSignDailyRewardResp();
			resp.propCounts.AddRange(Reward("Sign", "day_index", r.day, "rewards", S.signDaily, "今日已签到"));
			return resp;
		});
		R<TakeSignDayCountRewardReq, TakeSignDayCountRewardResp>("/player/sign/takeSignDayCountReward.do", r =>
		{
			if (S.signDaily.Count < r.totalDay) throw new Fail("累计签到天数不足");
			TakeSignDayCountRewardResp resp = new TakeSignDayCountRewardResp();
			resp.propCounts.AddRange(Reward("Sign", "day_index", r.totalDay, "extra_rewards", S.signDayCount, "奖励已领取"));
			return resp;
		});

		// ---- tasks and achievements
		R<GetMissionStatusReq, GetMissionStatusResp>("/player/mission/getMyMission.do", r =>
		{
			GetMissionStatusResp resp = new GetMissionStatusResp();
			// effectType 0 asks for both kinds (DataTask.CheckRewardStatus, the home red point).
			foreach (MissionDef m in Missions.Where(m => r.effectType == 0 || m.effectType == r.effectType))
			{
				MissionInfo info = new MissionInfo { missionId = m.id, effectType = m.effectType, missionType = m.missionType, name = m.name, des = m.name, dialog = "", required = m.required, aliveReward = m.aliveReward };
				info.rewards.AddRange(m.rewards);
				resp.missionStatus.Add(new MissionStatus { missionInfo = info, myProgress = m.progress(), isTakeRewards = S.missionsTaken.Contains(m.id) });
			}
			return resp;
		});
		R<TakeMissionRewardsReq, TakeMissionRewardsResp>("/player/mission/takeMissionRewards.do", r =>
		{
			MissionDef m = Missions.Find(x => x.id == r.missionId) ?? throw new Fail("任务不存在");
			if (S.missionsTaken.Contains(m.id)) throw new Fail("奖励已领取");
			if (m.progress() < m.required) throw new Fail("任务尚未完成");
			S.missionsTaken.Add(m.id);
			S.activity += m.aliveReward;
			TakeMissionRewardsResp resp = new TakeMissionRewardsResp();
			resp.rewards.AddRange(Grant(m.rewards));
			return resp;
		});

		// ---- shop and orders
		R<BuyShopItemReq, BuyShopItemResp>("/player/shop/buyItem.do", r =>
		{
			Row item = Tables.Find("Shop", "id", r.itemId) ?? throw new Fail("商品不存在");
			PropCount cost = item.Props("cost").FirstOrDefault() ?? new PropCount();
			if (cost.propId != 1000 && cost.propId != 1001) throw new Fail("该商品需要支付购买");
			if (item.I("vip") > VipLevel()) throw new Fail("当前VIP等级不足");
			string pp = item.S("sky_pay_point");
			if (item.I("total_limit") > 0 && buyCount(pp) >= item.I("total_limit")) throw new Fail("已达购买上限");
			// A role (Prop type 2) with no expiry that the player already holds is not sold again.
			if (item.Props("goods").Exists(g => Tables.Find("Prop", "prop_id", g.propId)?.I("type") == 2 && !S.expires.ContainsKey(g.propId) && Count(g.propId) > 0)) throw new Fail("已拥有该艺人");
			Pay(new List<PropCount> { cost });
			S.buyCounts[pp] = buyCount(pp) + 1;
			CountToday("buy");
			BuyShopItemResp resp = new BuyShopItemResp();
			resp.propCounts.AddRange(Grant(item.Props("goods")));
			return resp;
		});
		R<GetPaypointBuyCountReq, GetPaypointBuyCountResp>("/player/shop/getPaypointBuyCounts.do", r =>
		{
			GetPaypointBuyCountResp resp = new GetPaypointBuyCountResp();
			foreach (KeyValuePair<string, int> c in S.buyCounts) resp.paypointBuyCount.Add(new PaypointBuyCount { paypoint = c.Key, count = c.Value });
			return resp;
		});
		R<CreateOrderReq, CreateOrderResp>("/player/shop/createOrder.do", r =>
		{
			Row item = Tables.Find("Shop", "id", r.itemId) ?? throw new Fail("商品不存在");
			PropCount cost = item.Props("cost").FirstOrDefault() ?? new PropCount();
			if (cost.propId == 1000 || cost.propId == 1001) throw new Fail("该商品无需支付");
			Order order = new Order { notifyId = "order-" + S.userId + "-" + (S.orders.Count + 1), itemId = r.itemId };
			int.TryParse(r.clientExtInfo.Find(k => k.key == "SHOP_HERO_ID")?.value, out order.heroId);
			S.orders.Add(order);
			return new CreateOrderResp
			{
				notifyId = order.notifyId, extInfo = "", spPayPoint = item.S("sky_pay_point"), skyPayPoint = item.S("sky_pay_point"),
				fee = cost.count, productName = item.S("name"), productDesc = item.S("des")
			};
		});
		// Reached only after a native payment, which never happens off Android: nothing to give.
		R<TakeMonthlyRewardsReq, TakeMonthlyRewardsResp>("/player/monthly/takeMonthlyRewards.do", r => new TakeMonthlyRewardsResp());

		// ---- company, its missions, VIP
		R<GetMyCompanyInfoReq, GetMyCompanyInfoResp>("/player/company/getMyCompanyInfo.do", r => new GetMyCompanyInfoResp
		{
			userCompany = new UserCompany
			{
				userId = S.userId, name = S.ceoName, companyName = S.companyName, level = S.companyLevel, vipScore = VipScore,
				famous = (int)Popularity, companyValue = Popularity, unicomMonthlyLevel = 0, changedCompName = S.companyNamed
			},
			lastTime = S.lastIncomeTime
		});
		R<PlayerCompanyUpLevelReq, PlayerCompanyUpLevelResp>("/player/company/upPlayerCompanyLevel.do", r =>
		{
			Row next = Tables.Find("Company", "level", S.companyLevel + 1) ?? throw new Fail("公司已满级");
			Pay(next.Props("cost"));
			S.companyLevel++;
			return new PlayerCompanyUpLevelResp();
		});
		R<TakePlayerHourlyInomeReq, TakePlayerHourlyInomeResp>("/player/company/getPlayerCompanyHourlyIncome.do", r =>
		{
			if (Now - S.lastIncomeTime < 3600 * 1000L) throw new Fail("收益时间未到");
			Row row = Tables.Find("Company", "level", S.companyLevel) ?? throw new Fail("公司等级不存在");
			S.lastIncomeTime = Now;
			TakePlayerHourlyInomeResp resp = new TakePlayerHourlyInomeResp();
			resp.propCounts.AddRange(Grant(row.Props("hourly_income")));
			return resp;
		});
		R<UserChangeNameReq, UserChangeNameResp>("/player/company/changePlayerName.do", r => { S.ceoName = r.name ?? ""; return new UserChangeNameResp(); });
		R<UserChangeCompanyNameReq, UserChangeCompanyNameResp>("/player/company/changePlayerCompanyName.do", r =>
		{
			S.companyName = r.companyName ?? "";
			S.companyNamed = true;
			return new UserChangeCompanyNameResp();
		});
		R<GetRandomNameReq, GetRandomNameResp>("/player/company/getPlayerRandomName.do", r => new GetRandomNameResp { name = RandomNames[Rng.Next(RandomNames.Length)] });
		R<GetMyCompanyMissionReq, GetMyCompanyMissionResp>("/player/company/mission/getMyCompanyMission.do", r =>
		{
			FillCompanyMissions();
			GetMyCompanyMissionResp resp = new GetMyCompanyMissionResp { nextRefreshTime = NextMidnight };
			resp.companyMissionStatus.AddRange(S.companyMissions.Select(MissionStatus));
			return resp;
		});
		R<RefreshUserCompanyMissionReq, RefreshUserCompanyMissionResp>("/player/company/mission/refreshMyCompanyMission.do", r =>
		{
			Pay(r.propId == 1001 ? P(1001, 100) : P(1008, 1));
			S.companyMissions.RemoveAll(m => !m.started);
			FillCompanyMissions();
			return new RefreshUserCompanyMissionResp();
		});
		R<StartCompanyMissionReq, StartCompanyMissionResp>("/player/company/mission/startCompanyMission.do", r =>
		{
			CompanyMission m = S.companyMissions.Find(x => x.id == r.missionId && !x.started) ?? throw new Fail("行程不存在");
			Row level = Tables.Find("Company", "level", S.companyLevel);
			if (level != null && S.companyMissions.Count(x => x.started) >= level.I("meanwhile_task")) throw new Fail("同时进行的行程已满");
			var t = CompanyTemplates[(m.type - 1) % CompanyTemplates.Length];
			Pay(t.cost.Where(p => p.propId != 1002).ToList());
			int timePlus = level == null ? 0 : level.I("task_time_plus");
			m.started = true;
			m.startTime = Now;
			m.awardTime = Now + t.minutes * 60000L * (100 - timePlus) / 100;
			m.heroIds = r.heroIds.ToList();
			m.heroStat = m.heroIds.Sum(id => Tables.Get("HeroLevel").Find(x => x.I("hero_id") == id && x.I("level") == Hero(id).level)?.I(m.type == 3 ? "variety" : "acting") ?? 0);
			return new StartCompanyMissionResp();
		});
		R<TakeCompanyMissionRewardsReq, TakeCompanyMissionRewardsResp>("/player/company/mission/takeCompanyMissionReward.do", r =>
		{
			CompanyMission m = S.companyMissions.Find(x => x.id == r.missionId && x.started) ?? throw new Fail("行程不存在");
			if (Now < m.awardTime) throw new Fail("行程尚未完成");
			S.companyMissions.Remove(m);
			var t = CompanyTemplates[(m.type - 1) % CompanyTemplates.Length];
			// ViewArtistSinging's tiers and chances: at or below the need 100; above it 200 by the shown chance, else 100;
			// above 1.5 times it 300 by the shown chance, else 200. The client shows 100/200/300 as 1×/2×/4×.
			float need = t.stat;
			int rate = m.heroStat <= need ? 100 : m.heroStat <= need * 1.5f
				? (Rng.Next(100) < (int)((m.heroStat - need) / (need * 0.5f) * 100) ? 200 : 100)
				: (Rng.Next(100) < (int)((m.heroStat - need * 1.5f) / (need * 0.5f) * 100) ? 300 : 200);
			TakeCompanyMissionRewardsResp resp = new TakeCompanyMissionRewardsResp { rate = rate };
			resp.propCounts.AddRange(Grant(t.rewards, rate == 300 ? 4 : rate / 100));
			return resp;
		});
		R<GetTookVipRewardsLevelsReq, GetTookVipRewardsLevelsResp>("/player/vip/tookRewardsLevels.do", r =>
		{
			GetTookVipRewardsLevelsResp resp = new GetTookVipRewardsLevelsResp();
			resp.vipLevels.AddRange(S.vipTaken);
			return resp;
		});
		R<TakeVipRewardsReq, TakeVipRewardsResp>("/player/vip/takeRewards.do", r =>
		{
			if (r.vipLevel > VipLevel()) throw new Fail("当前VIP等级不足");
			TakeVipRewardsResp resp = new TakeVipRewardsResp();
			resp.rewards.AddRange(Reward("Vip", "vip_level", r.vipLevel, "rewards", S.vipTaken, "奖励已领取"));
			return resp;
		});

		// ---- heroes
		R<GetUserHeroDetailReq, GetUserHeroDetailResp>("/player/hero/getUserHeroDetail.do", r =>
		{
			GetUserHeroDetailResp resp = new GetUserHeroDetailResp();
			foreach (int id in Tables.Get("Hero").Select(x => x.I("hero_id")).Where(id => Count(id) > 0))
			{
				HeroRecord h = Hero(id);
				int[] s = Skills.Select(k => h.skills.TryGetValue(k, out int lv) ? lv : 0).ToArray();
				resp.UserHeroInfo.Add(new UserHeroInfo
				{
					heroId = id, level = h.level, talentLevel = s[0], magnetLevel = s[1], flyLevel = s[2], phyLevel = s[3],
					helmetLevel = s[4], doubleCoinLevel = s[5], rushLevel = s[6]
				});
			}
			return resp;
		});
		R<UserHeroLevelUpReq, UserHeroLevelUpResp>("/player/hero/userHeroLvUp.do", r =>
		{
			if (Count(r.heroId) <= 0) throw new Fail("未签约的艺人");
			HeroRecord h = Hero(r.heroId);
			List<Row> levels = Tables.Get("HeroLevel").Where(x => x.I("hero_id") == r.heroId).ToList();
			Row cur = levels.Find(x => x.I("level") == h.level);
			if (cur == null || !levels.Exists(x => x.I("level") == h.level + 1)) throw new Fail("艺人已满级");
			Pay(cur.Props("cost"));
			h.level++;
			return new UserHeroLevelUpResp();
		});
		R<UserHeroSkillLevelUpReq, UserHeroSkillLevelUpResp>("/player/hero/userHeroSkillLvUp.do", r =>
		{
			if (Count(r.heroId) <= 0) throw new Fail("未签约的艺人");
			HeroRecord h = Hero(r.heroId);
			int next = (h.skills.TryGetValue(r.propId, out int lv) ? lv : 0) + 1;
			Row row = Tables.Get("PowerUp").Find(x => x.I("id") == r.propId && x.I("level") == next) ?? throw new Fail("已达最高等级");
			Pay(row.Props("cost"));
			h.skills[r.propId] = next;
			return new UserHeroSkillLevelUpResp();
		});

		// ---- draw, online time, cards
		// The free time is when the next free draw comes: now while some are left, else at midnight, when the day's count restarts.
		R<GetLuckyIndianaUserInfoReq, GetLuckyIndianaUserInfoResp>("/player/draw/getUserLuckyIndianaInfo.do", r => new GetLuckyIndianaUserInfoResp
		{
			goldFreeNum = S.goldFreeDraws, goldFreeTime = S.goldFreeDraws < int.Parse(Tables.Config("draw.gold.free.num", "0")) ? 0 : NextMidnight,
			cardFreeNum = S.cardFreeDraws, cardFreeTime = S.cardFreeDraws < int.Parse(Tables.Config("draw.card.free.num", "0")) ? 0 : NextMidnight
		});
		R<GetLuckyIndianaReq, GetLuckyIndianaResp>("/player/draw/getUserLuckyIndiana.do", r =>
		{
			bool gold = r.type == 1001;
			int count = r.count == 10 ? 10 : 1;
			string kind = gold ? "gold" : "card";
			int free = gold ? S.goldFreeDraws : S.cardFreeDraws;
			if (count == 1 && free < int.Parse(Tables.Config("draw." + kind + ".free.num", "0")))
			{
				if (gold) S.goldFreeDraws++; else S.cardFreeDraws++;
			}
			else Pay(P(gold ? 1001 : 1013, int.Parse(Tables.Config("draw." + kind + (count == 1 ? ".one" : ".ten") + ".cost", "0"))));
			List<Row> pool = Tables.Get("Draw").Where(d => (d.I("type") == 1) == gold).ToList();
			if (gold) S.goldDraws += count;
			GetLuckyIndianaResp resp = new GetLuckyIndianaResp();
			int total = pool.Sum(d => Math.Max(0, d.I("weight")));
			for (int i = 0; i < count && total > 0; i++)
			{
				int pick = Rng.Next(total);
				Row hit = pool.First(d => (pick -= Math.Max(0, d.I("weight"))) < 0);
				resp.propCounts.AddRange(Grant(hit.Props("prop").Take(1).ToList()));
			}
			return resp;
		});
		R<GetUserOnlineRewardsStatusReq, GetUserOnlineRewardsStatusResp>("/player/online/getOnlineRewardsStatus.do", r =>
		{
			GetUserOnlineRewardsStatusResp resp = new GetUserOnlineRewardsStatusResp();
			resp.rewardsStatus.AddRange(S.onlineTaken);
			return resp;
		});
		R<TakeOnlineRewardsReq, TakeOnlineRewardsResp>("/player/online/takeOnlineRewards.do", r =>
		{
			TakeOnlineRewardsResp resp = new TakeOnlineRewardsResp();
			resp.propCounts.AddRange(Reward("OnlineRewards", "online_time", r.min, "rewards", S.onlineTaken, "奖励已领取"));
			return resp;
		});
		R<GetUserCardRewardsStatusReq, GetUserCardRewardsStatusResp>("/player/card/getUserCardRewardsStatus.do", r => new GetUserCardRewardsStatusResp
		{
			weekCardStatus = S.cardsTaken.Contains(1007) ? 1 : 0, monthCardStatus = S.cardsTaken.Contains(1006) ? 1 : 0
		});
		R<TakeCardRewardsReq, TakeCardRewardsResp>("/player/card/takeCardRewards.do", r =>
		{
			if (!CardRewards.ContainsKey(r.cardType) || Count(r.cardType) <= 0 || Expired(r.cardType)) throw new Fail("未拥有会员卡");
			if (S.cardsTaken.Contains(r.cardType)) throw new Fail("今日已领取");
			S.cardsTaken.Add(r.cardType);
			TakeCardRewardsResp resp = new TakeCardRewardsResp();
			resp.propCounts.AddRange(Grant(CardRewards[r.cardType]));
			return resp;
		});

		// ---- ranks and the opening competition
		R<GetRankListReq, GetRankListResp>("/rank/getRankList.do", r =>
		{
			GetRankListResp resp = new GetRankListResp();
			resp.rankItems.AddRange(RankList(r.rankType));
			return resp;
		});
		R<GetUserBestRankReq, GetUserBestRankResp>("/rank/getUserBestRank.do", r =>
		{
			long today = RankValue(r.rankType), yesterday = S.yesterdayValues.TryGetValue(r.rankType ?? "", out long y) ? y : 0;
			return new GetUserBestRankResp
			{
				todayRank = new FullRankItem { locationType = "COUNTRY", location = "", ranking = Ranking(r.rankType, today), rankValue = today },
				yesterdayRank = new FullRankItem { locationType = "COUNTRY", location = "", ranking = Ranking(r.rankType, yesterday), rankValue = yesterday },
				isTakeRewards = S.rankTaken.Contains(r.rankType)
			};
		});
		R<TakeRankRewardsReq, TakeRankRewardsResp>("/rank/takeRewards.do", r =>
		{
			int rank = Ranking(r.rankType, S.yesterdayValues.TryGetValue(r.rankType ?? "", out long y) ? y : 0);
			Row row = Tables.Get("RankRewards").Find(x => x.S("rank_type") == r.rankType && x.S("location_type") == "COUNTRY" && x.I("start_index") <= rank && rank <= x.I("end_index"));
			if (rank <= 0 || row == null) throw new Fail("没有可领取的排名奖励");
			if (S.rankTaken.Contains(r.rankType)) throw new Fail("奖励已领取");
			S.rankTaken.Add(r.rankType);
			TakeRankRewardsResp resp = new TakeRankRewardsResp();
			resp.propCounts.AddRange(Grant(row.Props("rewards")));
			return resp;
		});
		R<GetMyActivityStartGameRankReq, GetMyActivityStartGameRankResp>("/player/activity/startgame/getMyRank.do", r => new GetMyActivityStartGameRankResp
		{
			// Negative when the player is not on the list, which the client shows as "20+".
			ranking = RankValue(r.rankType) > 0 ? Ranking(r.rankType, RankValue(r.rankType)) : -1, isTakeRewards = S.activityRankTaken.Contains(r.rankType),
			isCanTakeBaseRewards = ActivityBaseReached(r.rankType), isTakeBaseRewards = S.activityBaseTaken.Contains(r.rankType)
		});
		R<GetActivityStartGameRankReq, GetActivityStartGameRankResp>("/player/activity/startgame/getRankList.do", r =>
		{
			GetActivityStartGameRankResp resp = new GetActivityStartGameRankResp();
			resp.rankItems.AddRange(RankList(r.rankType));
			return resp;
		});
		R<TakeActivityStartGameRankRewardsReq, TakeActivityStartGameRankRewardsResp>("/player/activity/startgame/takeRankRewards.do", r =>
		{
			int rank = Ranking(r.rankType, RankValue(r.rankType));
			Row row = Tables.Get("ActivityStartGameReward").Find(x => x.S("rank_type") == r.rankType && x.I("start_index") <= rank && rank <= x.I("end_index"));
			if (rank <= 0 || row == null) throw new Fail("没有可领取的排名奖励");
			if (S.activityRankTaken.Contains(r.rankType)) throw new Fail("奖励已领取");
			S.activityRankTaken.Add(r.rankType);
			TakeActivityStartGameRankRewardsResp resp = new TakeActivityStartGameRankRewardsResp();
			resp.propCounts.AddRange(Grant(row.Props("rewards")));
			return resp;
		});
		R<TakeActivityStartGameBaseRewardsReq, TakeActivityStartGameBaseRewardsResp>("/player/activity/startgame/takeBaseRewards.do", r =>
		{
			if (!ActivityBaseReached(r.rankType)) throw new Fail("尚未达到领取条件");
			if (S.activityBaseTaken.Contains(r.rankType)) throw new Fail("奖励已领取");
			S.activityBaseTaken.Add(r.rankType);
			Row cfg = Tables.Get("SystemConfig").Find(x => x.S("key") == "rank.same.day.regist." + ActivityKey(r.rankType) + ".base.rewards");
			TakeActivityStartGameBaseRewardsResp resp = new TakeActivityStartGameBaseRewardsResp();
			if (cfg != null) resp.propCounts.AddRange(Grant(cfg.Props("value")));
			return resp;
		});

		// ---- returning-player activities: none runs unless a test starts one (/stub/activity); a claimed one ends
		R<GetUserActivityInfoExistReq, GetUserActivityInfoExistResp>("/player/activity/getPlayerActivityInfosExist.do", r => new GetUserActivityInfoExistResp { isExist = S.activities.Count > 0 });
		R<GetUserActivityInfoReq, GetUserActivityInfoResp>("/player/activity/getPlayerActivityInfos.do", r =>
		{
			GetUserActivityInfoResp resp = new GetUserActivityInfoResp();
			resp.activityInfos.AddRange(S.activities.Select(Activity));
			return resp;
		});
		R<TakeUserActivityRewardsReq, TakeUserActivityRewardsResp>("/player/activity/getPlayerActivityReward.do", r =>
		{
			ActivityRecord a = S.activities.Find(x => x.id == r.activityId) ?? throw new Fail("活动不存在");
			if (!Reached(a)) throw new Fail("尚未达到领取条件");
			S.activities.Remove(a);
			TakeUserActivityRewardsResp resp = new TakeUserActivityRewardsResp();
			resp.rewards.AddRange(Grant(a.type == 12 ? P(1001, BankBack) : ActivityRewards));
			return resp;
		});
		R<SaveActivityDiamondBankReq, SaveActivityDiamondBankResp>("/player/activity/savePlayerActivityDiamondBankReward.do", r =>
		{
			ActivityRecord a = S.activities.Find(x => x.id == r.activityId && x.type == 12) ?? throw new Fail("活动不存在");
			if (a.rewardsTime > 0) throw new Fail("已经预存过了");
			Pay(P(1001, BankSave));
			a.rewardsTime = Now + 86400000L;
			return new SaveActivityDiamondBankResp();
		});
	}

	// The returning-player activities: one goal (item 1) each, rewarded with diamonds; the diamond bank takes 100 and gives
	// 120 back a day later.
	static readonly List<PropCount> ActivityRewards = P(1001, 50);
	const int BankSave = 100, BankBack = 120;
	// Their goals: a top-up (fee in cents), levels to pass, gold draws, a hero to buy, a hero to level to its top level.
	const int ChargeFee = 3000, PassStart = 1, PassEnd = 5, DrawNum = 10, SignHero = 201, UpgradeHero = 200;

	internal static int TopLevel(int hero) => Tables.Get("HeroLevel").Where(x => x.I("hero_id") == hero).Select(x => x.I("level")).DefaultIfEmpty(1).Max();

	// Progress since the activity's start: the fee of the orders paid since then, and the gold draws made since then.
	static int UserFee(ActivityRecord a) => S.orders.Where(o => o.paid && o.paidTime >= a.startTime).Sum(o => Tables.Find("Shop", "id", o.itemId)?.Props("cost").FirstOrDefault()?.count ?? 0);
	static int UserDraws(ActivityRecord a) => S.goldDraws - a.drawsAtStart;

	static bool Reached(ActivityRecord a) => a.type switch
	{
		12 => a.rewardsTime > 0 && Now >= a.rewardsTime,
		9 => UserFee(a) >= ChargeFee,
		7 => Enumerable.Range(PassStart, PassEnd - PassStart + 1).All(id => S.stars.TryGetValue(id, out int st) && st > 0),
		11 => UserDraws(a) >= DrawNum,
		10 => Count(SignHero) > 0,
		6 => Hero(UpgradeHero).level >= TopLevel(UpgradeHero),
		_ => false,
	};

	static ActivityInfo Activity(ActivityRecord a)
	{
		long end = a.startTime + 7 * 86400000L;
		bool reach = Reached(a);
		ActivityInfo info = new ActivityInfo { activityId = a.id, activityTitle = "回归有礼", activityDesc = "回归有礼", activityType = a.type, startTime = a.startTime, endTime = end, priority = a.id };
		switch (a.type)
		{
			case 9:
				ActivityRechargeDetail charge = new ActivityRechargeDetail { activityId = a.id, itemId = 1, fee = ChargeFee, send_fee = ChargeFee, isReach = reach, userFee = UserFee(a) };
				charge.rewards.AddRange(ActivityRewards);
				info.activityRechargeDetail.Add(charge);
				break;
			case 7:
				ActivityPassDetail pass = new ActivityPassDetail { activityId = a.id, itemId = 1, passStart = PassStart, passEnd = PassEnd, expiredTime = end, isReach = reach };
				pass.rewards.AddRange(ActivityRewards);
				info.activityPassDetail.Add(pass);
				break;
			case 11:
				ActivityDrawDetail draw = new ActivityDrawDetail { activityId = a.id, itemId = 1, drawType = 1001, triggerNum = DrawNum, drawNum = DrawNum, isReach = reach, userDrawNum = UserDraws(a) };
				draw.rewards.AddRange(ActivityRewards);
				info.activityDrawDetail.Add(draw);
				break;
			case 10:
				ActivityBuyHeroDetail sign = new ActivityBuyHeroDetail { activityId = a.id, itemId = 1, heroId = SignHero, isReach = reach };
				sign.rewards.AddRange(ActivityRewards);
				info.activityBuyHeroDetail.Add(sign);
				break;
			case 6:
				ActivityHeroDetail upgrade = new ActivityHeroDetail { activityId = a.id, itemId = 1, heroId = UpgradeHero, levelStart = 1, levelEnd = TopLevel(UpgradeHero), expiredTime = end, isReach = reach };
				upgrade.rewards.AddRange(ActivityRewards);
				info.activityHeroDetail.Add(upgrade);
				break;
			case 12:
				info.activityDiamondBankDetail.Add(new ActivityDiamondBankDetail
				{
					activityId = a.id, itemId = 1, propType = 1001, rewardsTime = a.rewardsTime, triggerNum = BankSave, saveMoney = BankSave, getMoney = BankBack, isReach = reach, storeDates = 1
				});
				break;
		}
		return info;
	}

	static int buyCount(string paypoint) => S.buyCounts.TryGetValue(paypoint, out int n) ? n : 0;

	static HeroRecord Hero(int id)
	{
		if (!S.heroes.TryGetValue(id, out HeroRecord h)) S.heroes[id] = h = new HeroRecord();
		return h;
	}
}
