using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;

/// <summary>
/// Starts the game the way play/ does: a server stand-in of its own, then play/ in its own process with a script of
/// commands on standard input (the game's statics live once per process, as in the app).
/// </summary>
public sealed class GameRun : IDisposable
{
	public readonly string Server;
	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	readonly Process serverProcess;
	static readonly HttpClient http = new HttpClient();

	public GameRun()
	{
		Server = GameHost.StartServer(null, out serverProcess);
	}

	/// <summary>Runs play/ with these commands and returns what it printed. A line "stub /stub/..." makes the test's own
	/// call to the server stand-in at that point of the run, e.g. to move the server's clock or pay an order mid-run.</summary>
	public string Play(params string[] commands)
	{
		string dll = Path.Combine(AppContext.BaseDirectory, "play.dll");
		ProcessStartInfo info = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
		};
		foreach (string a in new[] { dll, "--data", DataDir, "--server", Server })
			info.ArgumentList.Add(a);
		using Process p = Process.Start(info);
		var err = p.StandardError.ReadToEndAsync();
		p.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		if (!p.WaitForExit(300000))
			p.Kill();
		Errors = err.Result;
		return output;
	}

	/// <summary>What the last run wrote to stderr (the engine's LogError lines and exceptions).</summary>
	public string Errors;

	/// <summary>A test's own call to the server stand-in (/stub/...).</summary>
	public string Stub(string pathAndQuery)
	{
		return http.GetStringAsync(Server + pathAndQuery).Result;
	}

	/// <summary>The commands that go from the title screen to the home screen.</summary>
	public static readonly string[] ToHome = { "wait 5", "tap ViewRoot/ViewIndex/content/tips/tip", "wait 8" };

	/// <summary>A registered player whose first city has these levels cleared with these stars (the server's record, which
	/// the game takes at login), with these props (id, count pairs).</summary>
	public static GameRun Player(int cleared, int stars, params int[] idCount)
	{
		GameRun game = new GameRun();
		game.Play(ToHome);
		for (int id = 1; id <= cleared; id++)
			game.Stub("/stub/pass?id=" + id + "&stars=" + stars);
		for (int i = 0; i < idCount.Length; i += 2)
			game.Stub("/stub/prop?id=" + idCount[i] + "&count=" + idCount[i + 1]);
		return game;
	}

	/// <summary>The commands to the home screen, then these.</summary>
	public static string[] Home(params string[] then) => With(ToHome, then);

	/// <summary>What a run printed from the last time it printed the marker on.</summary>
	public static string After(string output, string marker) => output.Substring(output.LastIndexOf(marker));

	/// <summary>Commands after commands.</summary>
	public static string[] With(string[] first, params string[] then)
	{
		string[] all = new string[first.Length + then.Length];
		first.CopyTo(all, 0);
		then.CopyTo(all, first.Length);
		return all;
	}

	/// <summary>Sets a saved value of the player (PlayerPrefs, an int or a string) before the next run, as a device keeps it.</summary>
	public void Prefs(string key, object value)
	{
		string file = Path.Combine(DataDir, "PlayerPrefs.json");
		System.Text.Json.Nodes.JsonNode store = File.Exists(file) ? System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(file))
			: new System.Text.Json.Nodes.JsonObject { ["ints"] = new System.Text.Json.Nodes.JsonObject(), ["floats"] = new System.Text.Json.Nodes.JsonObject(), ["strings"] = new System.Text.Json.Nodes.JsonObject() };
		foreach (string kind in new[] { "ints", "floats", "strings" })
			store[kind].AsObject().Remove(key);
		store[value is string ? "strings" : "ints"][key] = value is string s ? System.Text.Json.Nodes.JsonValue.Create(s) : System.Text.Json.Nodes.JsonValue.Create((int)value);
		Directory.CreateDirectory(DataDir);
		File.WriteAllText(file, store.ToJsonString());
	}

	/// <summary>
	/// A run whose data folder lies four folders below a "park" file, where the game looks for it: the game then uses its
	/// test hosts and loads the debug view, ViewDebug.
	/// </summary>
	public static GameRun WithParkFile() => new GameRun(Path.Combine("a", "b", "c", "d"));

	GameRun(string dataSubFolder) : this()
	{
		string top = DataDir;
		DataDir = Path.Combine(top, dataSubFolder);
		Directory.CreateDirectory(DataDir);
		File.WriteAllText(Path.Combine(top, "park"), "");
	}

	public void Dispose()
	{
		try { serverProcess.Kill(); } catch (Exception) { }
	}
}
