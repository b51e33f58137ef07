// A stand-in for the game server that the client reaches through APIManager/ExtWWW, UserCreate and TakeOver.
//
// Run:  mono GameServer.exe <port>; prints
//       "listening on http://127.0.0.1:<port>/" once ready and runs until killed.
// Data: the folders in GAME_SERVER_DATA (separated by ':') are searched first, then stubs/GameServer/data,
//       found by walking up from the current directory, else from the program's folder.
// Every request on http://127.0.0.1:<port>/ gets status 200:
//  - "<any path>?jb=<action>[&k=v...]": a JSON object, the data file <action>.<k1>=<v1>.<k2>=<v2>....json (all
//    parameters but tran_id, in request order), else <action>.<k>=<v>.json for one parameter, else <action>.json,
//    else {} (and "no data for <action>" on the console); then "api_status" ("OK"), "api_message" ("") and
//    "accsess_time" (now at UTC+9, "yyyy-MM-dd HH:mm:ss", as APIManager.GetUtcDateTimeOnServer reads it) are added
//    unless the file sets them. In a data file "{now}" becomes that time and "{server}" "http://127.0.0.1:<port>".
//  - api-create_access_check: a JSON list holding that object with "ack" added, the UTC+9 time "yyyyMMddHHmmss"
//    AES-encrypted; api-create_user and api-assume_user: the file's "data" and "data2" (user id and user key) sent
//    AES-encrypted behind the 4-character date "MMdd" (as TakeOver reads them). AES key: the value of Defs.API_KEY.
//  - anything else: an empty body (the placeholder for images and asset bundles).
// It checks nothing. State kept: the name of user-set_user_name and full stamina after shop-recovery_action_pt,
// shown by the following user-get_user_info answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web.Script.Serialization;

public static class Program
{
	static string apiKey = "YOUR_API_KEY_16B";
	static List<string> dataDirs = new List<string>();
	static string server;
	static JavaScriptSerializer json = new JavaScriptSerializer();
	static string userName;
	static bool staminaRecovered;

	public static void Main(string[] args)
	{
		string port = args[0];
		string dirs = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
		if (!string.IsNullOrEmpty(dirs)) {
			dataDirs.AddRange(dirs.Split(Path.PathSeparator));
		}
		string found = FindDataDir(Directory.GetCurrentDirectory()) ?? FindDataDir(AppDomain.CurrentDomain.BaseDirectory);
		if (found != null) {
			dataDirs.Add(found);
		}
		Console.WriteLine("data folders: " + string.Join(" ", dataDirs));
		server = "http://127.0.0.1:" + port;
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(server + "/");
		listener.Start();
		Console.WriteLine("listening on " + server + "/");
		while (true) {
			HttpListenerContext context = listener.GetContext();
			try {
				Answer(context);
			} catch (Exception e) {
				Console.WriteLine("[server] " + context.Request.RawUrl + " -> 500 " + e.Message);
				context.Response.StatusCode = 500;
			}
			context.Response.Close();
		}
	}

	static string FindDataDir(string start)
	{
		for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent) {
			string path = Path.Combine(dir.FullName, "stubs", "GameServer", "data");
			if (Directory.Exists(path)) {
				return path;
			}
		}
		return null;
	}

	static void Answer(HttpListenerContext context)
	{
		string action = null;
		List<KeyValuePair<string, string>> query = new List<KeyValuePair<string, string>>();
		foreach (string pair in context.Request.Url.Query.TrimStart('?').Split('&')) {
			int eq = pair.IndexOf('=');
			if (eq < 0) {
				continue;
			}
			string key = pair.Substring(0, eq);
			string value = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
			if (key == "jb") {
				action = value;
			} else if (key != "tran_id") {
				query.Add(new KeyValuePair<string, string>(key, value));
			}
		}
		byte[] body = new byte[0];
		if (action == null) {
			Console.WriteLine("[server] " + context.Request.Url.AbsolutePath + " -> blank");
		} else {
			string now = Now("yyyy-MM-dd HH:mm:ss");
			string text = ReadData(action, query);
			Dictionary<string, object> payload = text == null ? new Dictionary<string, object>()
				: (Dictionary<string, object>)json.DeserializeObject(text.Replace("{now}", now).Replace("{server}", server));
			if (!payload.ContainsKey("api_status")) {
				payload["api_status"] = "OK";
			}
			if (!payload.ContainsKey("api_message")) {
				payload["api_message"] = "";
			}
			if (!payload.ContainsKey("accsess_time")) {
				payload["accsess_time"] = now;
			}
			object answer = payload;
			string day = Now("MMdd");
			switch (action) {
			case "user-set_user_name":
				userName = query.Find(p => p.Key == "name").Value;
				break;
			case "shop-recovery_action_pt":
				staminaRecovered = true;
				break;
			case "user-get_user_info":
				object found;
				Dictionary<string, object> info = payload.TryGetValue("user_info", out found) ? (Dictionary<string, object>)found : null;
				if (userName != null && info != null) {
					info["nickname"] = userName;
				}
				if (staminaRecovered && info != null) {
					info["action_pt"] = info["action_max"];
				}
				break;
			case "api-create_access_check":
				payload["ack"] = Encrypt(Now("yyyyMMddHHmmss"));
				answer = new object[] { payload };
				break;
			case "api-create_user":
			case "api-assume_user":
				payload["data"] = Encrypt(day + payload["data"]);
				payload["data2"] = Encrypt(day + payload["data2"]);
				break;
			}
			body = Encoding.UTF8.GetBytes(json.Serialize(answer));
			context.Response.ContentType = "application/json; charset=utf-8";
			Console.WriteLine("[server] " + action + " -> " + payload["api_status"]);
		}
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
	}

	static string Now(string format)
	{
		return DateTime.UtcNow.AddHours(9).ToString(format, CultureInfo.InvariantCulture);
	}

	static string ReadData(string action, List<KeyValuePair<string, string>> query)
	{
		List<string> names = new List<string>();
		string all = action;
		foreach (KeyValuePair<string, string> p in query) {
			all += "." + p.Key + "=" + p.Value;
			names.Add(action + "." + p.Key + "=" + p.Value);
		}
		names.Insert(0, all);
		names.Add(action);
		foreach (string dir in dataDirs) {
			foreach (string name in names) {
				string path = Path.Combine(dir, name + ".json");
				if (File.Exists(path)) {
					return File.ReadAllText(path);
				}
			}
		}
		Console.WriteLine("no data for " + action);
		return null;
	}

	/// <summary>
	/// As CryptAES.getEncryptString: AES-128 ECB with PKCS7 padding, written as lower-case hex.
	/// </summary>
	static string Encrypt(string text)
	{
		using (RijndaelManaged aes = new RijndaelManaged()) {
			aes.Mode = CipherMode.ECB;
			aes.Padding = PaddingMode.PKCS7;
			byte[] plain = Encoding.UTF8.GetBytes(text);
			byte[] encrypted = aes.CreateEncryptor(Encoding.ASCII.GetBytes(apiKey), null).TransformFinalBlock(plain, 0, plain.Length);
			StringBuilder hex = new StringBuilder();
			foreach (byte b in encrypted) {
				hex.Append(b.ToString("x2"));
			}
			return hex.ToString();
		}
	}
}
