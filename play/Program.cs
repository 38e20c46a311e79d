// The start: does the host's part of the game (what Unity and the game's scenes would do) and no more.
// It makes the objects of the "Game" scene that the code looks up, starts with the Logo scene, points the game's
// hosts at the server stand-in (http_proxy), runs the engine stand-in's frame loop and takes commands on stdin:
//   wait S | tap PATH | key K | swipe L|R|U|D | click X Y | focus on|off | type PATH TEXT | stub PATH | show | quit
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class GameHost
{
	public static Process Server;
	static string serverUrl;

	/// <summary>The repository's root folder (where src/Game.csproj is).</summary>
	public static string Root
	{
		get
		{
			string dir = AppContext.BaseDirectory;
			while (dir != null && !File.Exists(Path.Combine(dir, "src", "Game.csproj")))
				dir = Path.GetDirectoryName(dir);
			return dir;
		}
	}

	/// <summary>Starts the server stand-in as a program of its own on a free port; returns its address.</summary>
	public static string StartServer(string stateFile, out Process server)
	{
		string dll = Directory.GetFiles(Path.Combine(Root, "stubs", "GameServer", "bin"), "GameServer.dll", SearchOption.AllDirectories)
			.OrderByDescending(File.GetLastWriteTimeUtc).First();
		string line = null;
		server = null;
		int port = 0;
		// Another program may take the free port first: then the server ends, and it starts again on another.
		while (line == null)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
			foreach (string a in new[] { dll, port.ToString(), Path.Combine(Root, "assets"), stateFile })
				if (a != null) info.ArgumentList.Add(a);
			server = Process.Start(info);
			server.StandardError.BaseStream.CopyToAsync(Stream.Null);
			while ((line = server.StandardOutput.ReadLine()) != null && !line.StartsWith("listening")) { }
		}
		server.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
		Process started = server;
		AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { started.Kill(); } catch (Exception) { } };
		return "http://127.0.0.1:" + port;
	}

	/// <summary>Sets the engine's folders and the proxy, registers the Game scene and loads the Logo scene.</summary>
	public static void Start(string dataDir, string server)
	{
		serverUrl = server;
		Environment.SetEnvironmentVariable("http_proxy", server);
		Environment.SetEnvironmentVariable("no_proxy", "");
		Directory.CreateDirectory(dataDir);
		EngineHost.ResourcesPath = Path.Combine(Root, "Resources");
		EngineHost.PersistentDataPath = Path.GetFullPath(dataDir);
		EngineHost.DataPath = Path.Combine(EngineHost.PersistentDataPath, "app");
		EngineHost.StreamingAssetsPath = Path.Combine(EngineHost.DataPath, "StreamingAssets");
		EngineHost.RegisterScene("Game", BuildGameScene);
		new GameObject("Logo").AddComponent<Logo>();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}

	/// <summary>The objects of the Game scene that the code looks up by name, tag and component.</summary>
	static void BuildGameScene()
	{
		GameObject gameScene = new GameObject("GameScene") { tag = "GameScene" };
		Child(gameScene, "Scene");
		GameObject audio = new GameObject("Audio") { tag = "Audio" };
		Child(audio, "BGM").AddComponent<AudioSource>();
		Child(audio, "Sound").AddComponent<AudioSource>();
		GameObject mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
		mainCamera.AddComponent<Camera>();

		// AndroidInterface wakes before Main (the scene's execution order).
		new GameObject("AndroidInterface").AddComponent<AndroidInterface>();
		new GameObject("Main").AddComponent<Main>();

		GameObject viewRoot = new GameObject("ViewRoot");
		Child(viewRoot, "EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
		Child(viewRoot, "GUI Camera").AddComponent<Camera>();
		viewRoot.AddComponent<ViewManage>();

		new GameObject("NetHelper").AddComponent<NetHelper>();
		new GameObject("Entrance").AddComponent<Entrance>();
		new GameObject("BlackPackageManage").AddComponent<BlackPackageManage>();

		GameObject scene = new GameObject("Scene");
		GameObject sky = Child(scene, "Sky");
		Child(sky, "skyBG").AddComponent<SpriteRenderer>();
		GameObject company = Child(scene, "Company");
		Child(company, "bg2");
		foreach (string part in new[] { "company", "pool", "balloon" })
			Child(company, part).AddComponent<SpriteRenderer>();
		Scene sceneComp = scene.AddComponent<Scene>();
		sceneComp.skyBGTex = Sprites(5);
		sceneComp.sp_company = Sprites(3);
		sceneComp.sp_pool = Sprites(3);
		sceneComp.sp_balloon = Sprites(3);

		GameObject gameCamera = new GameObject("GameCamera");
		GameObject pivot = Child(gameCamera, "Pivot");
		Child(pivot, "Camera").AddComponent<Camera>();
		Child(pivot, "Game_chongci");
		gameCamera.AddComponent<GameCamera>();
	}

	static Sprite[] Sprites(int n)
	{
		return Enumerable.Range(0, n).Select(i => new Sprite { name = "sprite_" + i }).ToArray();
	}

	/// <summary>The views on screen, top first, with each active Text's path and text and each active red point.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		Transform root = GameObject.Find("ViewRoot").transform;
		// Top first: the higher canvas order; then the views off ViewManage's stack (overlays such as ViewGuide); then the
		// stack from its top (a pooled view keeps its first sibling place, so a popup loaded early can be shown over a later one);
		// then the later sibling.
		View[] stack = ((System.Collections.Generic.Stack<View>)typeof(ViewManage).GetField("panelStack",
			System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).ToArray();
		foreach (Transform view in Enumerable.Range(0, root.childCount).Select(i => root.GetChild(i)).Reverse()
			.OrderByDescending(v => v.GetComponent<Canvas>() == null ? 0 : v.GetComponent<Canvas>().sortingOrder)
			.ThenBy(v => Array.IndexOf(stack, v.GetComponent<View>())))
		{
			if (!view.gameObject.activeInHierarchy || view.GetComponent<View>() == null)
				continue;
			sb.AppendLine(view.name);
			AppendTexts(sb, view, view.name);
		}
		return sb.ToString();
	}

	static void AppendTexts(StringBuilder sb, Transform t, string path)
	{
		foreach (Transform child in t)
		{
			if (!child.gameObject.activeSelf)
				continue;
			string childPath = path + "/" + child.name;
			Text text = child.GetComponent<Text>();
			if (text != null && !string.IsNullOrEmpty(text.text))
				sb.AppendLine("  " + childPath + ": " + text.text);
			else if (child.name == "redPoint")
				sb.AppendLine("  " + childPath + " (red point)");
			// A toggle's and a slider's state (what the settings show).
			if (child.gameObject.GetComponent(typeof(Toggle)) is Toggle toggle)
				sb.AppendLine("  " + childPath + ": " + (toggle.isOn ? "on" : "off"));
			if (child.gameObject.GetComponent(typeof(Slider)) is Slider slider)
				sb.AppendLine("  " + childPath + ": " + slider.value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			AppendTexts(sb, child, childPath);
		}
	}

	/// <summary>Runs one command line; returns false on quit.</summary>
	public static bool Command(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		switch (words[0])
		{
			case "wait":
				EngineHost.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "tap":
				string path = line.Trim().Substring(4).Trim();
				output.WriteLine(EngineHost.Tap(path) ? "tapped " + path : "no button at " + path);
				EngineHost.Step();
				break;
			case "key":
				EngineHost.PressKey(Enum.Parse<KeyCode>(words[1]));
				EngineHost.Step();
				break;
			case "swipe":
				// A touch drag of 80 pixels: L, R, U or D.
				Vector3 from = new Vector3(400, 400, 0);
				Vector3 to = from + 80 * new Vector3(words[1] == "L" ? -1 : words[1] == "R" ? 1 : 0, words[1] == "D" ? -1 : words[1] == "U" ? 1 : 0, 0);
				EngineHost.SetMouse(from, true);
				EngineHost.Step();
				EngineHost.SetMouse(to, true);
				EngineHost.Step();
				EngineHost.SetMouse(to, false);
				EngineHost.Step();
				break;
			case "click":
				// A touch at pixel X, Y of the screen counted from the top-left, as GUI rects are (OnGUI buttons).
				Vector3 at = new Vector3(float.Parse(words[1]), Screen.height - float.Parse(words[2]), 0);
				EngineHost.SetMouse(at, true);
				EngineHost.Step();
				EngineHost.SetMouse(at, false);
				EngineHost.Step();
				break;
			case "focus":
				// The app loses or regains the focus (the player switches to another app and back): OnApplicationFocus.
				EngineHost.Focus(words[1] != "off");
				EngineHost.Step();
				break;
			case "type":
				output.WriteLine(EngineHost.Type(words[1], words.Length > 2 ? words[2] : "") ? "typed" : "no input field at " + words[1]);
				break;
			case "stub":
				// A call of the server stand-in's own (/stub/...) between two commands, e.g. a pushed message or the clock moved on.
				// A refusal (e.g. /stub/pay with no unpaid order) prints its status and answer, and the commands go on.
				using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { UseProxy = false }))
				using (System.Net.Http.HttpResponseMessage resp = http.GetAsync(serverUrl + words[1]).Result)
					output.WriteLine("stub: " + (resp.IsSuccessStatusCode ? "" : (int)resp.StatusCode + " ") + resp.Content.ReadAsStringAsync().Result);
				break;
			case "show":
				output.Write(Show());
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("commands: wait S | tap PATH | key K | swipe L|R|U|D | click X Y | focus on|off | type PATH TEXT | stub PATH | show | quit");
				break;
		}
		return true;
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		string dataDir = Path.Combine(GameHost.Root, "play", "save");
		string server = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data") dataDir = args[i + 1];
			if (args[i] == "--server") server = args[i + 1];
		}
		Directory.CreateDirectory(dataDir);
		if (server == null)
			server = GameHost.StartServer(Path.Combine(Path.GetFullPath(dataDir), "server-state.json"), out GameHost.Server);
		try
		{
			return Run(dataDir, server);
		}
		finally
		{
			GameHost.Server?.Kill();
		}
	}

	static int Run(string dataDir, string server)
	{
		GameHost.Start(dataDir, server);

		if (Console.IsInputRedirected)
		{
			// A script on stdin runs line by line, with no frames between its commands but those it asks for.
			string l;
			while ((l = Console.In.ReadLine()) != null)
			{
				if (!GameHost.Command(l, Console.Out))
					return 0;
				Console.Out.Flush();
			}
		}
		BlockingCollection<string> lines = new BlockingCollection<string>();
		if (!Console.IsInputRedirected)
			new Thread(() => {
				string l;
				while ((l = Console.In.ReadLine()) != null)
					lines.Add(l);
			}) { IsBackground = true }.Start();
		Stopwatch clock = Stopwatch.StartNew();
		while (true)
		{
			if (lines.TryTake(out string line))
			{
				if (!GameHost.Command(line, Console.Out))
					break;
				Console.Out.Flush();
				continue;
			}
			// With no command waiting the game runs in real time until it is ended.
			EngineHost.Step();
			int sleep = (int)(1000 / 45f - clock.ElapsedMilliseconds);
			if (sleep > 0)
				Thread.Sleep(sleep);
			clock.Restart();
		}
		return 0;
	}
}
