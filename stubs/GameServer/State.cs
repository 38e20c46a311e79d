// Stand-in for the game server's player store: what the protocol needs to stay consistent for one player, in memory
// (and in a state file when one is named, so that a later run finds the account it registered).
using System.Text.Json;
using com.melretra.jxtz.protobuf;

/// <summary>A failed call: the resultCode and the message the client shows.</summary>
public class Fail : Exception
{
	public readonly string Code;
	public Fail(string message, string code = "20001") : base(message) { Code = code; }
}

public class CompanyMission
{
	public int id, type, timeCost;
	public bool started;
	public long startTime, awardTime;
	public List<int> heroIds = new List<int>();
	// The sent artists' sum of the stat that the mission asks for, at their levels when it started.
	public int heroStat;
}

public class Order
{
	public string notifyId;
	public int itemId;
	public bool paid;
	public long paidTime;
	// The artist the order is for (the client's SHOP_HERO_ID), 0 if none.
	public int heroId;
}

/// <summary>A returning-player activity that a test started (/stub/activity): its type, the gold draws made before it
/// started, and for the diamond bank (type 12) when the saved diamonds come back.</summary>
public class ActivityRecord
{
	public int id, type, drawsAtStart;
	public long startTime, rewardsTime;
}

public class HeroRecord
{
	public int level = 1;
	public Dictionary<int, int> skills = new Dictionary<int, int>();
}

public class State
{
	public int lastUserId = 10000;
	public long clockOffset;
	// The account (null until a registration).
	public int userId;
	public string pwd, authToken, province = "", city = "";
	public long registTime;
	public DateTime day;
	public Dictionary<int, long> props = new Dictionary<int, long>();
	// Passes: best stars by pass id; endless scores.
	public Dictionary<int, int> stars = new Dictionary<int, int>();
	public int infinityBest, infinityToday, infinityYesterday;
	public bool yesterdayRewardTaken;
	public List<int> infinityMilestones = new List<int>();
	public List<int> starBoxes = new List<int>();
	// Sign-in: days taken and day-count chests taken.
	public List<int> signDaily = new List<int>(), signDayCount = new List<int>();
	// Missions: taken ids, today's counters (pass, infinity, buy) and today's activity points.
	public List<int> missionsTaken = new List<int>();
	public Dictionary<string, int> todayCounts = new Dictionary<string, int>();
	public int activity;
	// Company and its missions.
	public int companyLevel = 1;
	public string ceoName = "", companyName = "";
	public bool companyNamed;
	public long lastIncomeTime;
	public List<CompanyMission> companyMissions = new List<CompanyMission>();
	public int nextMissionId = 1;
	// Shop, orders and pushed messages (bdcType, bytes).
	public Dictionary<string, int> buyCounts = new Dictionary<string, int>();
	public List<Order> orders = new List<Order>();
	public List<KeyValuePair<int, byte[]>> pushes = new List<KeyValuePair<int, byte[]>>();
	// Daily and one-off claims.
	public List<int> vipTaken = new List<int>(), onlineTaken = new List<int>(), cardsTaken = new List<int>();
	public int goldFreeDraws, cardFreeDraws;
	// Every gold draw made (the draw activity counts those since its start).
	public int goldDraws;
	public List<string> rankTaken = new List<string>(), activityRankTaken = new List<string>(), activityBaseTaken = new List<string>();
	public Dictionary<string, long> yesterdayValues = new Dictionary<string, long>();
	public List<string> giftCodes = new List<string>();
	public Dictionary<int, HeroRecord> heroes = new Dictionary<int, HeroRecord>();
	public List<ActivityRecord> activities = new List<ActivityRecord>();
	// VIP exp (set by a test through /stub/vip) and the expiry of the timed props (the cards), ms.
	public int vipScore;
	public Dictionary<int, long> expires = new Dictionary<int, long>();
}

public static class Game
{
	public static readonly object Gate = new object();
	public static State S = new State();
	public static readonly Random Rng = new Random(1);
	static string stateFile;
	static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

	public static void Load(string file)
	{
		stateFile = file;
		if (file != null && File.Exists(file)) S = JsonSerializer.Deserialize<State>(File.ReadAllText(file), json);
	}

	public static void Save()
	{
		if (stateFile != null) File.WriteAllText(stateFile, JsonSerializer.Serialize(S, json));
	}

	// ---- clock (ms since 1970, as the client's Util reads it; days in local time, as DateDiffOfDay counts them)
	public static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + S.clockOffset;
	public static DateTime Day(long ms) => DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime.Date;
	public static int CurDays => (Day(Now) - Day(S.registTime)).Days + 1;
	public static long NextMidnight => new DateTimeOffset(Day(Now).AddDays(1)).ToUnixTimeMilliseconds();

	/// <summary>A new account: everything else of the player starts afresh.</summary>
	public static void Register(RegistReq req)
	{
		State old = S;
		S = new State { lastUserId = old.lastUserId + 1, clockOffset = old.clockOffset };
		S.userId = S.lastUserId;
		S.pwd = Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(6));
		S.province = req.province ?? "";
		S.city = req.city ?? "";
		S.registTime = S.lastIncomeTime = Now;
		S.day = Day(Now);
		// The first artist (200) is the player's from the start: no shop item signs it, and the home screen has no buy button for it.
		S.props[200] = 1;
		NewToken();
	}

	public static void NewToken() { S.authToken = Guid.NewGuid().ToString("N"); }

	public static void CheckAuth(IHeaderDictionary head)
	{
		if (S.userId == 0 || head["userId"] != S.userId.ToString() || head["authToken"] != S.authToken)
			throw new Fail("登录已失效，请重新登录");
	}

	/// <summary>At the first call of a new day: yesterday's values are kept, the daily claims start again.</summary>
	public static void Roll()
	{
		if (S.userId == 0 || Day(Now) == S.day) return;
		bool oneDay = Day(Now) == S.day.AddDays(1);
		foreach (string type in new[] { "COMPANY_VALUE", "TOTAL_STAR", "INFINITY_SCORE" })
			S.yesterdayValues[type] = oneDay ? RankValue(type) : 0;
		S.infinityYesterday = oneDay ? S.infinityToday : 0;
		S.infinityToday = 0;
		S.yesterdayRewardTaken = false;
		S.todayCounts.Clear();
		S.activity = 0;
		S.missionsTaken.RemoveAll(id => Handlers.Missions.Exists(m => m.id == id && m.effectType == 1));
		S.onlineTaken.Clear();
		S.cardsTaken.Clear();
		S.goldFreeDraws = S.cardFreeDraws = 0;
		S.rankTaken.Clear();
		S.companyMissions.RemoveAll(m => !m.started);
		S.day = Day(Now);
	}

	// ---- props
	public static long Count(int id) => S.props.TryGetValue(id, out long c) ? c : 0;

	public static List<PropCount> Grant(List<PropCount> list, int times = 1)
	{
		List<PropCount> given = new List<PropCount>();
		foreach (PropCount p in list)
		{
			S.props[p.propId] = Count(p.propId) + (long)p.count * times;
			if (p.propId == 1006 || p.propId == 1007) Extend(p.propId, p.count * times);
			given.Add(new PropCount { propId = p.propId, count = p.count * times });
		}
		return given;
	}

	/// <summary>The cards are timed: a week card (1007) adds 7 days to now or to its unexpired end; the lifelong card (1006)
	/// runs to the end of 2099.</summary>
	static void Extend(int id, long count)
	{
		long end = S.expires.TryGetValue(id, out long e) ? Math.Max(e, Now) : Now;
		S.expires[id] = id == 1007 ? end + count * 7 * 86400000L : new DateTimeOffset(new DateTime(2099, 12, 31)).ToUnixTimeMilliseconds();
	}

	public static bool Expired(int id) => S.expires.TryGetValue(id, out long e) && e < Now;

	/// <summary>Takes a cost, or fails with 10001 (gold), 10002 (diamonds) or a message, taking nothing.</summary>
	public static void Pay(List<PropCount> cost)
	{
		foreach (PropCount p in cost)
			if (Count(p.propId) < p.count)
				throw p.propId == 1000 ? new Fail("金币不足", "10001")
					: p.propId == 1001 ? new Fail("钻石不足", "10002")
					: new Fail(Tables.PropName(p.propId) + "不足");
		foreach (PropCount p in cost) S.props[p.propId] = Count(p.propId) - p.count;
	}

	/// <summary>Props a run already used on the client: taken as far as they go.</summary>
	public static void Spend(List<PropCount> used)
	{
		foreach (PropCount p in used) S.props[p.propId] = Math.Max(0, Count(p.propId) - p.count);
	}

	public static List<PropCount> Held()
	{
		List<PropCount> list = new List<PropCount>();
		foreach (KeyValuePair<int, long> p in S.props.OrderBy(p => p.Key))
			if (p.Value > 0) list.Add(new PropCount { propId = p.Key, count = (int)Math.Min(p.Value, int.MaxValue), expireDate = S.expires.TryGetValue(p.Key, out long e) ? e : 0 });
		return list;
	}

	// ---- derived values
	public static int TotalStars(int city = -1, int hard = -1)
	{
		int sum = 0;
		foreach (KeyValuePair<int, int> s in S.stars)
		{
			Row pass = Tables.Find("Pass", "id", s.Key);
			if (city >= 0 && (pass == null || pass.I("city_id") != city || pass.I("is_hard") != hard)) continue;
			sum += s.Value;
		}
		return sum;
	}

	/// <summary>VIP exp comes from payments; the stand-in counts none of its own, so a test sets it (/stub/vip).</summary>
	public static int VipScore => S.vipScore;

	public static int VipLevel()
	{
		int level = 0;
		foreach (Row r in Tables.Get("Vip"))
			if (r.I("exp") <= VipScore && r.I("vip_level") > level) level = r.I("vip_level");
		return level;
	}

	/// <summary>The company's popularity is the player's popularity props (1010); its market value is the same.</summary>
	public static long Popularity => Count(1010);

	/// <summary>The furthest normal level passed (its id), for the opening competition.</summary>
	public static long FurthestPass()
	{
		int best = 0;
		foreach (Row r in Tables.Get("Pass"))
			if (r.I("is_hard") == 0 && S.stars.TryGetValue(r.I("id"), out int st) && st > 0 && r.I("id") > best) best = r.I("id");
		return best;
	}

	public static long RankValue(string type) => type switch
	{
		"COMPANY_VALUE" => Popularity,
		"TOTAL_STAR" => TotalStars(),
		"INFINITY_SCORE" => S.infinityBest,
		"FINISH_PASS" => FurthestPass(),
		_ => 0,
	};

	// ---- ranks: the player among names of the stand-in's own
	public static readonly string[] BotNames = { "星光传媒", "梦想娱乐", "银河经纪", "彩虹文化", "极光影视", "晨曦娱乐", "远航传媒", "火焰经纪", "蓝海文化" };

	public static long BotValue(string type, int i)
	{
		int k = BotNames.Length - i; // 9 for the first, 1 for the last
		switch (type)
		{
			case "TOTAL_STAR": return 3 * k;
			case "INFINITY_SCORE": return 1000 * k;
			case "FINISH_PASS":
				List<int> ids = Tables.Get("Pass").Where(r => r.I("is_hard") == 0).Select(r => r.I("id")).OrderBy(x => x).ToList();
				return ids.Count == 0 ? 0 : ids[Math.Min(ids.Count - 1, (k - 1) * ids.Count / BotNames.Length)];
			default: return 100 * k;
		}
	}

	/// <summary>1 + the names ahead of the player; 0 when the player has nothing to rank with.</summary>
	public static int Ranking(string type, long value)
	{
		if (value <= 0) return 0;
		int ahead = 0;
		for (int i = 0; i < BotNames.Length; i++) if (BotValue(type, i) > value) ahead++;
		return ahead + 1;
	}

	public static List<RankItem> RankList(string type)
	{
		List<RankItem> list = new List<RankItem>();
		for (int i = 0; i < BotNames.Length; i++)
			list.Add(new RankItem { userId = i + 1, companyName = BotNames[i], rankValue = BotValue(type, i) });
		long mine = RankValue(type);
		if (mine > 0) list.Add(new RankItem { userId = S.userId, companyName = S.companyName, rankValue = mine });
		int max = int.Parse(Tables.Config("rank.max.on.rank.player", "100"));
		return list.OrderByDescending(r => r.rankValue).ThenBy(r => r.userId == S.userId ? 0 : 1).Take(max).ToList();
	}
}
