using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The title screen's notices, the hot and forced update, the keep-alive with the server's
/// clock and pushed messages, and the home screen's carousel, red points and locks (the login is StartTests').</summary>
public class HomeTests
{
	const string Confirm = "tap ViewRoot/ViewNotice/content/btn_confirm";
	const string Right = "tap ViewRoot/ViewHome/right/btn_arrow_right";
	const string Left = "tap ViewRoot/ViewHome/left/btn_arrow_left";
	const string StarPoint = "ViewHome/right/btn_star/redPoint (red point)";

	/// <summary>A first run (which registers), then the player's progress: levels 1 to n of the first city cleared.</summary>
	static void Cleared(GameRun game, int n, params string[] stubs)
	{
		game.Play(GameRun.ToHome);
		for (int i = 1; i <= n; i++)
			game.Stub("/stub/pass?id=" + i + "&stars=3");
		foreach (string s in stubs)
			game.Stub(s);
	}

	/// <summary>Replaces one table of the json bundle that the last run downloaded (the local list keeps its md5).</summary>
	static void SetLocalTable(GameRun game, string table, string json)
	{
		using ZipArchive zip = ZipFile.Open(Path.Combine(game.DataDir, "json", "json"), ZipArchiveMode.Update);
		zip.GetEntry(table + ".json").Delete();
		using StreamWriter w = new StreamWriter(zip.CreateEntry(table + ".json").Open());
		w.Write(json);
	}

	[Fact]
	public void TitleScreenShowsTheNoticesOneAConfirm()
	{
		using GameRun game = new GameRun();
		string[] shows = game.Play("wait 5", "show", Confirm, "wait 1", "show", Confirm, "wait 1", "show").Split("tapped ");
		// Top first: the notice over the title screen, with its date.
		Assert.Matches(@"\nViewNotice\n  ViewNotice/content/txt_content: 欢迎来到游戏！\n  ViewNotice/content/txt_data: \d+年\d+月\d+日\nViewIndex\n", shows[0]);
		// The next one in the queue; it has no start time, so no date line.
		Assert.Contains("ViewNotice/content/txt_content: 每日登录可领取签到奖励。", shows[1]);
		Assert.DoesNotContain("txt_data", shows[1]);
		Assert.DoesNotContain("ViewNotice", shows[2].Substring(shows[2].IndexOf('\n')));
		Assert.Contains("\nViewIndex\n", shows[2]);
	}

	[Fact]
	public void HotUpdateFetchesWhatIsMissingAndDeletesWhatTheServerDropped()
	{
		using GameRun game = new GameRun();
		string first = game.Play("wait 5");
		Assert.Equal(7, Regex.Matches(first, "(?m)^下载：").Count);

		string list = Path.Combine(game.DataDir, "assetlist.txt");
		File.Delete(Path.Combine(game.DataDir, "ui", "icon"));
		File.AppendAllText(list, "\n/old/bundle|0123456789abcdef");
		Directory.CreateDirectory(Path.Combine(game.DataDir, "old"));
		File.WriteAllText(Path.Combine(game.DataDir, "old", "bundle"), "x");

		string second = game.Play("wait 5", "show");
		Assert.Equal(new[] { "ui/icon" }, Regex.Matches(second, @"(?m)^下载：\S+/(\w+/\w+)").Select(m => m.Groups[1].Value));
		Assert.Equal(6, Regex.Matches(second, "md5相同").Count);
		Assert.False(File.Exists(Path.Combine(game.DataDir, "old", "bundle")));
		Assert.DoesNotContain("/old/bundle", File.ReadAllText(list));
		Assert.Contains("Update: finished", second);
		Assert.Contains("ViewNotice/content/txt_content", second);
	}

	[Fact]
	public void ForcedUpdateAsksOnlyWhenTheChannelMatchesAndTheVersionIsAtMostTheMinimum()
	{
		using GameRun game = new GameRun();
		game.Play("wait 5");
		// The game is channel "empty", version 1.0.0: only the first row applies (1.0.0 <= 1.0.0).
		SetLocalTable(game, "ForceUpdate", "[{\"channel\":\"empty\",\"versionMin\":\"1.0.0\",\"url\":\"gameservice.example:8000/download\"},"
			+ "{\"channel\":\"empty\",\"versionMin\":\"0.9.9\",\"url\":\"older\"},{\"channel\":\"huawei\",\"versionMin\":\"9.9.9\",\"url\":\"other\"}]");
		string output = game.Play("wait 5", Confirm, Confirm, "wait 1", "key Escape", "wait 1", "show",
			"tap ViewRoot/ViewMsg/content/btn_yes_no/btn_yes", "wait 2");
		// The notices go over the dialog, and it is back when they are confirmed; Escape does not close it.
		Assert.Contains("ViewMsg\n  ViewMsg/content/btn_yes_no/btn_yes/Text: 更新\n  ViewMsg/content/btn_yes_no/btn_no/Text: 退出\n"
			+ "  ViewMsg/content/msg: 有新版本需要更新\n", output);
		Assert.Equal(new[] { "http://gameservice.example:8000/download" },
			Regex.Matches(output, @"Application\.OpenURL (\S+)").Select(m => m.Groups[1].Value));
		Assert.Contains("Application.Quit", output);
	}

	[Fact]
	public void KeepAliveEveryFiveSecondsBringsThePushedExpiryOfACard()
	{
		using GameRun game = new GameRun();
		Cleared(game, 4);
		string output = game.Play(GameRun.With(GameRun.ToHome, "stub /stub/clock?hours=0", "wait 25",
			"stub /stub/expire?id=1007&count=1&days=3", "wait 6",
			"tap ViewRoot/ViewHome/left/btn_windmil", "wait 1", "tap ViewRoot/ViewHome/left/container2/btn_monthCard", "wait 2", "show"));
		string[] parts = output.Split("stub: ");
		Assert.InRange(Regex.Matches(parts[1], "keepAlive.do").Count, 4, 5);
		Assert.Contains("getUserBdcList.do", parts[2]);
		Assert.Contains("ViewMonthCard/content/weekCard/txt_leftTime: 剩余3天", parts[2]);
		Assert.Contains("ViewMonthCard/content/weekCard/btn_reward/Text: 领取", parts[2]);
	}

	[Fact]
	public void TheServerClockComesWithTheKeepAlive()
	{
		using GameRun game = new GameRun();
		// The online reward's count-down (5 minutes from login) and the card's days left both read the clock.
		Cleared(game, 4, "/stub/expire?id=1007&count=1&days=3");
		string output = game.Play(GameRun.With(GameRun.ToHome, "tap ViewRoot/ViewHome/left/btn_windmil", "wait 1", "show",
			"stub /stub/clock?hours=0.05", "wait 6", "show",
			"stub /stub/clock?hours=48", "wait 6", "tap ViewRoot/ViewHome/left/container2/btn_monthCard", "wait 2", "show"));
		string[] parts = output.Split("stub: ");
		Assert.Matches(@"btn_reward/time: 04:\d\d", parts[0]);
		// Three minutes on at the server: the next keep-alive sets the game's clock to it.
		Assert.Matches(@"btn_reward/time: 0[12]:\d\d", parts[1]);
		Assert.Contains("ViewMonthCard/content/weekCard/txt_leftTime: 剩余1天", parts[2]);
	}

	[Fact]
	public void HomeCarouselChangesTheHeroAndKeepsItForTheNextStart()
	{
		using GameRun game = new GameRun();
		// Hero 200 is the player's and the gold pays its next level, so its star button has a red point; 201 is not owned.
		Cleared(game, 1, "/stub/prop?id=1000&count=5000");
		// (the first part is the title screen, up to the tap that logs in)
		string[] first = game.Play(GameRun.With(GameRun.ToHome, "show", Right, "wait 1", "show")).Split("tapped ");
		Assert.Contains(StarPoint, first[1]);
		Assert.DoesNotContain(StarPoint, first[2]);

		string[] next = game.Play(GameRun.With(GameRun.ToHome, "show", Left, "wait 1", Left, "wait 1", "show", Right, "wait 1", "show"))
			.Split("tapped ");
		Assert.DoesNotContain(StarPoint, next[1]);
		// 201 → 200 → 208 (the ends wrap) → 200.
		Assert.DoesNotContain(StarPoint, next[3]);
		Assert.Contains(StarPoint, next[4]);
	}

	[Fact]
	public void LockedButtonsTellTheLevelThatUnlocksThem()
	{
		using GameRun game = new GameRun();
		string fresh = game.Play(GameRun.With(GameRun.ToHome, Right, "wait 1", "show"));
		Assert.Contains("ViewMsg/content/msg: 完成上海陆家嘴普通1关卡解锁", fresh);
		Assert.DoesNotContain("i:201", fresh);

		// Four levels cleared: what needs 4 opens, what needs 7 stays locked.
		for (int i = 1; i <= 4; i++)
			game.Stub("/stub/pass?id=" + i + "&stars=3");
		string[] parts = game.Play(GameRun.With(GameRun.ToHome, "tap ViewRoot/ViewHome/bottom/btn_company", "wait 1", "show",
			"tap ViewRoot/ViewHome/left/btn_rank", "wait 2", "show")).Split("tapped ");
		Assert.Contains("ViewMsg/content/msg: 完成上海陆家嘴普通7关卡解锁", parts[2]);
		Assert.Contains("\nViewRank\n", parts[3]);
		Assert.DoesNotContain("关卡解锁", parts[3]);
	}
}
