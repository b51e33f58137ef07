using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: plays the part of Unity. Points the game at the game server (GAME_SERVER_URL, default
/// http://127.0.0.1:8620), hands the engine stand-in the scene table, loads Title and runs frames, and
/// reads one tap a line from standard input:
///   &lt;GameObject path&gt; &lt;method&gt; [argument]   sends that message, as an NGUI button wired to it does
///   &lt;GameObject path&gt; Print               prints the text of each active label under that object
///   touch began|moved|ended &lt;x&gt; &lt;y&gt;       a touch at world position x, y
///   mouse down|move|up &lt;x&gt; &lt;y&gt;            mouse button 0 at world position x, y
///   wait &lt;seconds&gt;                        runs that much game time
///   quit                                   (or end of input) stops after the frames in flight
/// After each line it runs frames until the game is quiet (no request or scene load in flight for a second).
/// Prints each scene load, each dialog that CommonDialog opens and the game's log lines.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Configure(Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8620");
		StandIn.PlayerPrefsFile = Environment.GetEnvironmentVariable("PLAYER_PREFS_FILE") ?? "PlayerPrefs.txt";
		StandIn.SceneLoaded += (name, additive) => Console.WriteLine("[scene] " + name + (additive ? " (additive)" : ""));
		Scenes.Register();

		var lines = new BlockingCollection<string>();
		var reader = new Thread(() => {
			string line;
			while ((line = Console.In.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		Application.LoadLevel("Title");
		Settle();
		foreach (string raw in lines.GetConsumingEnumerable())
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (line == "quit") break;
			try {
				Tap(line);
			} catch (Exception e) {
				Console.WriteLine("[host] " + e.Message);
			}
			Settle();
			if (StandIn.QuitRequested) break;
		}
		PlayerPrefs.Save();	// as Unity does when the application quits
		return 0;
	}

	/// Points Defs.API_DOMAIN and the URLs derived from it at the game server.
	public static void Configure(string domain)
	{
		Defs.API_DOMAIN = domain;
		Defs.API_ACCESS_CHECK = domain + "?jb=api-create_access_check";
		Defs.API_USER_CREATE = domain + "?jb=api-create_user";
		Defs.API_GET_USER_INFO = domain + "?jb=user-userinfo";
		Defs.API_VERSION_CODE = domain + "?jb=api-get_app_ver_code";
		Defs.API_MAINTENACE_INFO = domain + "?jb=api-get_maintenance_info";
		Defs.API_U_DUNGEONS = domain + "?jb=api-get_u_dungeons";
		Api.Url.SERVER = domain + "/index.php?jb=";
		// The resource server (images, asset bundles) is the game server too.
		StandIn.Redirects[Defs.RESOURCE_DOMAIN] = domain;
	}

	/// Runs frames until nothing has been in flight for a second of game time (at most a minute).
	public static void Settle()
	{
		int quiet = 0;
		for (int i = 0; i < 1800 && quiet < 30 && !StandIn.QuitRequested; i++)
		{
			StandIn.Frame();
			Dialogs.Watch();
			quiet = StandIn.Busy ? 0 : quiet + 1;
		}
	}

	public static void Tap(string line)
	{
		string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words[0] == "wait")
		{
			int frames = (int)(float.Parse(words[1], CultureInfo.InvariantCulture) / StandIn.FrameTime);
			for (int i = 0; i < frames; i++) { StandIn.Frame(); Dialogs.Watch(); }
			return;
		}
		if (words[0] == "touch" || words[0] == "mouse")
		{
			string[] xy = words[2].Split(' ');
			var at = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
			if (words[0] == "mouse") StandIn.SetMouse(0, words[1] != "up", at);
			else StandIn.Touch((TouchPhase)Enum.Parse(typeof(TouchPhase), words[1], true), at);
			return;
		}
		GameObject target = GameObject.Find(words[0]);
		if (target == null) throw new Exception("no active object " + words[0]);
		if (words.Length < 2) throw new Exception("usage: <GameObject path> <method> [argument]");
		if (words.Length == 2 && words[1] == "Print") { Print(target); return; }
		if (words.Length == 2) { target.SendMessage(words[1]); return; }
		target.SendMessage(words[1], Argument(target, words[1], words[2]));
	}

	/// Prints the text of each active label under target with its path from there, as a reader of the screen sees it
	/// (a unit list's items aside: its Show lists them).
	static void Print(GameObject target)
	{
		foreach (UILabel label in target.GetComponentsInChildren<UILabel>())
		{
			if (string.IsNullOrEmpty(label.text) || label.transform.parent.GetComponent<ListItemUnit>() != null) continue;
			string path = label.name;
			for (Transform t = label.transform.parent; t != null && t != target.transform; t = t.parent) path = t.name + "/" + path;
			Console.WriteLine("[text] " + path + ": " + label.text.Replace("\n", " | "));
		}
	}

	/// Converts the tap's argument to the type of the receiving method's parameter (int, string, enum, Vector2 as x,y...).
	static object Argument(GameObject target, string method, string text)
	{
		foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
			for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != method || ps.Length != 1) continue;
					Type pt = ps[0].ParameterType;
					if (pt.IsEnum) return Enum.Parse(pt, text);
					if (pt == typeof(Vector2)) { string[] xy = text.Split(','); return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)); }
					return Convert.ChangeType(text, pt, CultureInfo.InvariantCulture);
				}
		return text;
	}
}
