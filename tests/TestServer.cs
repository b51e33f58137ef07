using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// The game server stand-in run for a test on a free loopback port, with the data files of overrides
/// (action -> JSON) searched first; the game is pointed at it as the start does.
public sealed class TestServer : IDisposable
{
	readonly Process process;
	public readonly string Url;

	public TestServer(Dictionary<string, string> overrides = null)
	{
		int port = FreePort();
		string dir = Path.Combine(Path.GetTempPath(), "game-server-test-" + port);
		if (Directory.Exists(dir)) Directory.Delete(dir, true);	// a port used before left its files there
		Directory.CreateDirectory(dir);
		if (overrides != null)
			foreach (var o in overrides) File.WriteAllText(Path.Combine(dir, o.Key + ".json"), o.Value);
		var info = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer.exe") + " " + port) {
			UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true,
		};
		info.EnvironmentVariables["GAME_SERVER_DATA"] = dir;
		process = Process.Start(info);
		string line;
		while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("listening")) { }
		Url = "http://127.0.0.1:" + port;
		Program.Configure(Url);
	}

	/// A data file of the server's own data folder.
	public static string Data(string relativePath)
	{
		return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../stubs/GameServer/data", relativePath));
	}

	public static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public void Dispose()
	{
		try { process.Kill(); } catch (InvalidOperationException) { }
		process.Dispose();
	}
}

/// A loopback HTTP server that answers each request with the next of its bodies (the last one over again) and keeps what it was sent.
public sealed class CannedServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public readonly string Url;
	public readonly List<HttpListenerRequest> Requests = new List<HttpListenerRequest>();
	public readonly List<string> Bodies = new List<string>();

	public CannedServer(params string[] answers)
	{
		var queue = new Queue<string>(answers);
		Url = "http://127.0.0.1:" + TestServer.FreePort();
		listener.Prefixes.Add(Url + "/");
		listener.Start();
		new System.Threading.Thread(() => {
			try {
				while (true)
				{
					HttpListenerContext c = listener.GetContext();
					using (var r = new StreamReader(c.Request.InputStream)) Bodies.Add(r.ReadToEnd());
					Requests.Add(c.Request);
					byte[] b = System.Text.Encoding.UTF8.GetBytes(queue.Count > 1 ? queue.Dequeue() : queue.Peek());
					c.Response.OutputStream.Write(b, 0, b.Length);
					c.Response.Close();
				}
			} catch (Exception) { }
		}) { IsBackground = true }.Start();
	}

	public void Dispose() { listener.Close(); }
}

/// Each test starts from a fresh game: no objects, prefs, user or caches; the start's scene table; and stops
/// the game servers it started.
public abstract class GameTest : IDisposable
{
	protected readonly List<IDisposable> servers = new List<IDisposable>();

	protected GameTest()
	{
		UnityEngine.StandIn.PlayerPrefsFile = null;
		UnityEngine.StandIn.Reset();
		User.ResetUserId();
		User.ResetUserKey();
		Cache.getInstance().clear();
		CacheExp.getInstance().clear();
		if (UnityEngine.StandIn.Scenes.Count == 0) Scenes.Register();
	}

	public void Dispose()
	{
		foreach (IDisposable s in servers) s.Dispose();
		UnityEngine.StandIn.Reset();
	}

	/// Boots against a new game server with these data files changed, up to the login bonus on Home.
	protected void Boot(Dictionary<string, string> overrides = null)
	{
		servers.Add(new TestServer(overrides));
		UnityEngine.Application.LoadLevel("Title");	// whose sound manager lives on
		UnityEngine.StandIn.Frames(2);
		UnityEngine.Application.LoadLevel("Boot");
		UnityEngine.StandIn.RunUntil(() => UnityEngine.GameObject.Find("LoginBonus") != null, 3000);
		Settle();
	}

	/// Sends the message to the active object at path, as an NGUI button wired to it would, and settles.
	protected static void Tap(string path, string method, object arg = null)
	{
		UnityEngine.GameObject go = UnityEngine.GameObject.Find(path);
		Xunit.Assert.True(go != null, "no " + path);
		if (arg == null) go.SendMessage(method); else go.SendMessage(method, arg);
		Settle();
	}

	/// The text of the common dialog while it is open, else null.
	protected static string DialogText()
	{
		var dialog = (CommonDialog)UnityEngine.Object.FindObjectOfType(typeof(CommonDialog));
		string text = dialog == null || !dialog.gameObject.activeInHierarchy ? null : ((UILabel)Scene.Get(dialog, "textOnlyContent")).text;
		return string.IsNullOrEmpty(text) ? null : text;
	}

	/// Presses the common dialog's first button.
	protected static void DialogOk()
	{
		((CommonDialogButtonFrame)UnityEngine.Object.FindObjectOfType(typeof(CommonDialogButtonFrame))).OnClick(0);
	}

	/// Runs frames until nothing has been in flight for 40 of them.
	protected static void Settle()
	{
		for (int quiet = 0, i = 0; quiet < 40 && i < 3000; i++)
		{
			UnityEngine.StandIn.Frame();
			quiet = UnityEngine.StandIn.Busy ? 0 : quiet + 1;
		}
	}
}
