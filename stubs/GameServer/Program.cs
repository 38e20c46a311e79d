// Stand-in for the game's servers (game, common, pay and asset hosts): a Kestrel program on 127.0.0.1 that the game
// reaches through http_proxy. Usage: GameServer <port> <assetsDir> [stateFile]; prints "listening <port>" when ready.
// Requests are routed on their path, whatever host they name. Payment: an order is never paid, except by a test's own
// call to /stub/pay.
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using com.melretra.jxtz.protobuf;
using ProtoBuf;
using static Game;

public static class Server
{
	static readonly Dictionary<string, Func<HttpContext, Task>> routes = new Dictionary<string, Func<HttpContext, Task>>();
	static readonly Dictionary<string, byte[]> bundles = new Dictionary<string, byte[]>();
	static string assetList = "";
	static volatile bool offline;
	const string AssetPrefix = "/game-web-resource/goFightingRelease/";
	static readonly JsonSerializerOptions jsonText = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public static async Task Main(string[] args)
	{
		int port = int.Parse(args[0]);
		Tables.Load(args[1]);
		Game.Load(args.Length > 2 ? args[2] : null);
		LoadBundles(args[1]);
		Handlers.Map();
		MapJson();
		MapStub();

		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
		builder.Logging.ClearProviders();
		builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
		WebApplication app = builder.Build();
		app.Run(Dispatch);
		await app.StartAsync();
		Console.WriteLine("listening " + port);
		await app.WaitForShutdownAsync();
	}

	static async Task Dispatch(HttpContext ctx)
	{
		string path = ctx.Request.Path.Value ?? "";
		if (offline && !path.StartsWith("/stub/"))
		{
			ctx.Abort();
			return;
		}
		if (routes.TryGetValue(path, out Func<HttpContext, Task> route))
		{
			await route(ctx);
			return;
		}
		if (path.StartsWith(AssetPrefix))
		{
			// <prefix><appVersion>/assetlist.txt or <prefix><appVersion>/<type>/<name>
			int slash = path.IndexOf('/', AssetPrefix.Length);
			string rest = slash < 0 ? "" : path.Substring(slash);
			if (rest == "/assetlist.txt")
			{
				await ctx.Response.WriteAsync(assetList);
				return;
			}
			if (bundles.TryGetValue(rest, out byte[] zip))
			{
				await ctx.Response.Body.WriteAsync(zip);
				return;
			}
		}
		ctx.Response.StatusCode = 404;
	}

	/// <summary>A protobuf call: the request read with the game's message class, the reply in the body, resultCode.</summary>
	public static void Proto<TReq, TResp>(string path, Func<TReq, TResp> handle, bool login)
	{
		routes["/game-jxtz" + path] = async ctx =>
		{
			MemoryStream body = new MemoryStream();
			await ctx.Request.Body.CopyToAsync(body);
			body.Position = 0;
			TReq req = Serializer.Deserialize<TReq>(body);
			string code = "200", msg = null;
			byte[] reply = null;
			lock (Gate)
			{
				try
				{
					if (!login) CheckAuth(ctx.Request.Headers);
					Roll();
					MemoryStream o = new MemoryStream();
					Serializer.Serialize(o, handle(req));
					reply = o.ToArray();
				}
				catch (Fail f)
				{
					code = f.Code;
					msg = f.Message;
				}
				Save();
			}
			ctx.Response.Headers["resultCode"] = code;
			if (msg != null) ctx.Response.Headers["resultMsg"] = Uri.EscapeDataString(msg);
			ctx.Response.ContentType = "application/octet-stream";
			if (reply != null) await ctx.Response.Body.WriteAsync(reply);
		};
	}

	/// <summary>A JSON call: the form field "msg" holds the request; the reply is JSON text.</summary>
	static void Json(string path, Func<JsonNode, object> handle)
	{
		routes[path] = async ctx =>
		{
			string msg = ctx.Request.HasFormContentType ? (await ctx.Request.ReadFormAsync())["msg"].ToString() : "";
			JsonNode req = null;
			try { req = JsonNode.Parse(msg); } catch (JsonException) { }
			string text;
			lock (Gate)
			{
				text = JsonSerializer.Serialize(handle(req), jsonText);
				Save();
			}
			ctx.Response.Headers["resultCode"] = "200";
			ctx.Response.ContentType = "application/json; charset=utf-8";
			await ctx.Response.WriteAsync(text);
		};
	}

	static void MapJson()
	{
		Json("/game-common-mis/json/announcement/getAllAnnouncement.do", req => new
		{
			result = "0",
			announcementList = new[]
			{
				new { content = "欢迎来到游戏！", startTime = DateTime.Now.ToString("yyyy-MM-dd 00:00:00"), endTime = DateTime.Now.AddDays(30).ToString("yyyy-MM-dd 00:00:00"), serverId = "", extInfo = "" },
				// A second notice, with no dates: the notices queue, one a confirm.
				new { content = "每日登录可领取签到奖励。", startTime = "", endTime = "", serverId = "", extInfo = "" }
			}
		});
		// The remote switches: the master switch of the extra gift pop-ups off, the draw entry shown, payment through the
		// general (third-party) way (pay_switch 2), since off a phone the game finds no SMS or channel pay platform.
		Json("/game-common-mis/json/gamedefined/getBatchParamValue.do", req => new
		{
			result = "0",
			paramKVs = new Dictionary<string, string> { { "black_0_switch", "0" }, { "swich_draw", "1" }, { "swich_cu", "0" }, { "pay_switch", "2" } }
		});
		// One gift code, once per account.
		Json("/game-common-mis/json/giftcode/exchange.do", req =>
		{
			string code = req?["giftCode"]?.ToString() ?? "";
			if (S.userId == 0 || code != "GIFT1000") return new { result = "1", msg = "兑换码无效" };
			if (S.giftCodes.Contains(code)) return new { result = "2", msg = "兑换码已使用" };
			S.giftCodes.Add(code);
			Grant(new List<PropCount> { new PropCount { propId = 1000, count = 1000 } });
			return (object)new { result = "0", giftProps = new[] { new { propId = 1000, count = 1000 } } };
		});
		// The order delivery: unpaid (success false) unless a test paid the order through /stub/pay.
		Json("/game-pay-mis/json/order/orderDelivery.do", req =>
		{
			string id = req?["notifyId"]?.ToString() ?? "";
			Order order = S.orders.Find(o => o.notifyId == id);
			bool paid = order != null && order.paid;
			return new { result = paid ? 0 : 1, notifyId = id, success = paid };
		});
	}

	/// <summary>Calls for the tests' own use; the game never calls these paths.</summary>
	static void MapStub()
	{
		void Stub(string path, Func<IQueryCollection, string> handle) => routes[path] = async ctx =>
		{
			string text;
			lock (Gate)
			{
				try { text = handle(ctx.Request.Query); }
				catch (Fail f) { ctx.Response.StatusCode = 400; text = f.Message; }
				Save();
			}
			await ctx.Response.WriteAsync(text);
		};
		// /stub/prop?id=1000&count=500 sets the count of a prop.
		Stub("/stub/prop", q =>
		{
			S.props[int.Parse(q["id"])] = long.Parse(q["count"]);
			return "ok";
		});
		// /stub/pass?id=2&stars=3 sets the best stars of a pass (the player's progress, which unlocks features).
		Stub("/stub/pass", q =>
		{
			S.stars[int.Parse(q["id"])] = int.Parse(q["stars"]);
			return "ok";
		});
		// /stub/expire?id=1007&count=1&days=3 sets a timed prop's count and expiry and pushes them (UserPropExpiredBDC).
		Stub("/stub/expire", q =>
		{
			int id = int.Parse(q["id"]);
			S.props[id] = long.Parse(q["count"]);
			PropCount p = new PropCount { propId = id, count = int.Parse(q["count"]), expireDate = Now + (long)(double.Parse(q["days"], System.Globalization.CultureInfo.InvariantCulture) * 86400000) };
			S.expires[id] = p.expireDate;
			UserPropExpiredBDC push = new UserPropExpiredBDC();
			push.propCounts.Add(p);
			MemoryStream o = new MemoryStream();
			Serializer.Serialize(o, push);
			S.pushes.Add(new KeyValuePair<int, byte[]>(1, o.ToArray()));
			return "ok";
		});
		// /stub/activity?type=7 starts a returning-player activity of that type (9, 7, 11, 10, 6 or 12); answers its id.
		Stub("/stub/activity", q =>
		{
			int id = S.activities.Count == 0 ? 1 : S.activities.Max(a => a.id) + 1;
			S.activities.Add(new ActivityRecord { id = id, type = int.Parse(q["type"]), drawsAtStart = S.goldDraws, startTime = Now });
			return id.ToString();
		});
		// /stub/vip?score=600 sets the player's VIP exp.
		Stub("/stub/vip", q =>
		{
			S.vipScore = int.Parse(q["score"]);
			return "ok";
		});
		// /stub/pay[?notifyId=X] pays an order (the last unpaid one by default): its goods are given and pushed.
		Stub("/stub/pay", q =>
		{
			string id = q["notifyId"];
			Order order = S.orders.LastOrDefault(o => !o.paid && (string.IsNullOrEmpty(id) || o.notifyId == id)) ?? throw new Fail("no unpaid order");
			Row item = Tables.Find("Shop", "id", order.itemId);
			order.paid = true;
			order.paidTime = Now;
			OrderResultBdc push = new OrderResultBdc { notifyId = order.notifyId, success = true };
			if (item != null)
			{
				push.goods.AddRange(Grant(item.Props("goods")));
				string pp = item.S("sky_pay_point");
				S.buyCounts[pp] = (S.buyCounts.TryGetValue(pp, out int n) ? n : 0) + 1;
			}
			// The one-key full level (item 600) raises the order's artist to its top level in the HeroLevel table.
			if (order.itemId == 600 && order.heroId > 0)
			{
				if (!S.heroes.ContainsKey(order.heroId)) S.heroes[order.heroId] = new HeroRecord();
				S.heroes[order.heroId].level = Handlers.TopLevel(order.heroId);
			}
			MemoryStream o = new MemoryStream();
			Serializer.Serialize(o, push);
			S.pushes.Add(new KeyValuePair<int, byte[]>(2, o.ToArray()));
			return order.notifyId;
		});
		// /stub/offline?on=1 drops every call but the /stub ones, as a server out of reach would (on=0 answers again).
		Stub("/stub/offline", q =>
		{
			offline = q["on"] != "0";
			return "ok";
		});
		// /stub/clock?hours=24 moves the server's clock on.
		Stub("/stub/clock", q =>
		{
			S.clockOffset += (long)(double.Parse(q["hours"], System.Globalization.CultureInfo.InvariantCulture) * 3600000);
			return Now.ToString();
		});
	}

	/// <summary>Each folder assets/&lt;type&gt;/&lt;name&gt; is a bundle, served zipped; the list carries each zip's md5.</summary>
	static void LoadBundles(string assetsDir)
	{
		List<string> lines = new List<string>();
		if (!Directory.Exists(assetsDir)) return;
		foreach (string typeDir in Directory.GetDirectories(assetsDir).OrderBy(d => d, StringComparer.Ordinal))
			foreach (string nameDir in Directory.GetDirectories(typeDir).OrderBy(d => d, StringComparer.Ordinal))
			{
				string rel = "/" + Path.GetFileName(typeDir) + "/" + Path.GetFileName(nameDir);
				byte[] zip = Zip(nameDir);
				bundles[rel] = zip;
				lines.Add(rel + "|" + Convert.ToHexString(MD5.HashData(zip)).ToLowerInvariant());
			}
		assetList = string.Join("\n", lines);
	}

	/// <summary>A zip of the folder's files, named as the files, in name order with a fixed time (same bytes each run).</summary>
	static byte[] Zip(string dir)
	{
		MemoryStream ms = new MemoryStream();
		using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
			foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
				.Select(f => Path.GetRelativePath(dir, f).Replace('\\', '/')).OrderBy(f => f, StringComparer.Ordinal))
			{
				ZipArchiveEntry entry = zip.CreateEntry(file, CompressionLevel.Optimal);
				entry.LastWriteTime = new DateTimeOffset(1980, 1, 1, 0, 0, 0, TimeSpan.Zero);
				using Stream s = entry.Open();
				s.Write(File.ReadAllBytes(Path.Combine(dir, file)));
			}
		return ms.ToArray();
	}
}
