// A stand-in for the Unity engine: PlayerPrefs in memory, written to StandIn.PlayerPrefsFile on Save and read from it on first access.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// File format: one entry a line, "<kind>\t<key>\t<value>" with kind i or s; \, tab, CR and LF escaped as \\ \t \r \n.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static bool loaded;

		static Dictionary<string, object> Values {
			get {
				if (!loaded) {
					loaded = true;
					if (StandIn.PlayerPrefsFile != null && File.Exists(StandIn.PlayerPrefsFile)) Read(StandIn.PlayerPrefsFile);
				}
				return values;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		/// <summary>
		/// Only this method writes the file here; Unity also saves PlayerPrefs when the application
		/// quits.
		/// </summary>
		public static void Save()
		{
			if (StandIn.PlayerPrefsFile == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values) {
				string kind = kv.Value is int ? "i" : "s";
				string text = kv.Value.ToString();
				sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(StandIn.PlayerPrefsFile));
			Directory.CreateDirectory(dir);
			File.WriteAllText(StandIn.PlayerPrefsFile, sb.ToString(), new UTF8Encoding(false));
		}

		static void Read(string path)
		{
			foreach (string line in File.ReadAllText(path, Encoding.UTF8).Split('\n')) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), text = Unescape(parts[2]);
				if (parts[0] == "i") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
				else values[key] = text;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'r' ? '\r' : n == 'n' ? '\n' : n);
				} else sb.Append(c);
			}
			return sb.ToString();
		}

		internal static void Clear() { values.Clear(); loaded = false; }
	}
}
