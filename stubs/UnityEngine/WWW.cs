// A stand-in for the Unity engine: WWW (real HTTP on a background thread, file:// read from disk), WWWForm, asset bundles (blank placeholders) and Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	/// isDone, error, text... change only at the start of a frame (StandIn.Frame), as between frames in Unity.
	public class WWW : IDisposable
	{
		static readonly object gate = new object();
		static readonly List<WWW> inFlight = new List<WWW>();

		readonly string url;
		volatile bool finished;
		bool done;
		byte[] body;
		string err;
		Dictionary<string, string> headers = new Dictionary<string, string>();
		HttpWebRequest request;
		AssetBundle bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			foreach (KeyValuePair<string, string> r in StandIn.Redirects)
				if (url.StartsWith(r.Key)) { url = r.Value + url.Substring(r.Key.Length); break; }
			this.url = url;
			lock (gate) inFlight.Add(this);
			ThreadPool.QueueUserWorkItem(_ => Fetch(postData, headers));
		}

		/// <summary>
		/// The version is ignored and nothing is cached here: every call starts a fresh download,
		/// whereas Unity keeps the bundle in its cache and reuses it for the same version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		void Fetch(byte[] postData, Dictionary<string, string> sendHeaders)
		{
			try {
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
					string path = new Uri(url).LocalPath;
					if (File.Exists(path)) body = File.ReadAllBytes(path);
					else err = "Couldn't open file " + path;
					return;
				}
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
				request = req;
				if (req.RequestUri.IsLoopback) req.Proxy = null;
				req.ServicePoint.Expect100Continue = false;
				req.ServicePoint.ConnectionLimit = 16;
				req.Method = postData != null ? "POST" : "GET";
				if (sendHeaders != null)
					foreach (KeyValuePair<string, string> h in sendHeaders) req.Headers[h.Key] = h.Value;
				if (postData != null) {
					req.ContentType = "application/x-www-form-urlencoded";
					req.ContentLength = postData.Length;
					using (Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				HttpWebResponse resp;
				try {
					resp = (HttpWebResponse)req.GetResponse();
				} catch (WebException e) when (e.Response is HttpWebResponse) {
					resp = (HttpWebResponse)e.Response;
				}
				using (resp) {
					Dictionary<string, string> got = new Dictionary<string, string>();
					foreach (string key in resp.Headers.AllKeys) got[key.ToUpperInvariant()] = resp.Headers[key];
					got["STATUS"] = string.Format("HTTP/{0}.{1} {2} {3}", resp.ProtocolVersion.Major, resp.ProtocolVersion.Minor, (int)resp.StatusCode, resp.StatusDescription);
					using (MemoryStream ms = new MemoryStream()) {
						resp.GetResponseStream().CopyTo(ms);
						body = ms.ToArray();
					}
					headers = got;
					if ((int)resp.StatusCode >= 400) err = (int)resp.StatusCode + " " + resp.StatusDescription;
				}
			} catch (Exception e) {
				err = e.Message;
			} finally {
				finished = true;
				lock (gate) Monitor.PulseAll(gate);
			}
		}

		/// At a frame start: requests that finished become done.
		internal static void Promote()
		{
			lock (gate) {
				foreach (WWW w in inFlight.ToArray()) if (w.finished) { w.done = true; inFlight.Remove(w); }
			}
		}

		internal static bool AnyInFlight { get { lock (gate) return inFlight.Count > 0; } }

		/// At a frame end: waits (real time, up to ms) until every request in flight has its answer, so that
		/// game time does not run past network answers.
		internal static void WaitForAll(int ms)
		{
			DateTime until = DateTime.UtcNow.AddMilliseconds(ms);
			lock (gate) {
				while (inFlight.Exists(w => !w.finished)) {
					int left = (int)(until - DateTime.UtcNow).TotalMilliseconds;
					if (left <= 0) return;
					Monitor.Wait(gate, left);
				}
			}
		}

		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress jumps from 0 to 1 in this stub; Unity reports fractional values while the
		/// download runs.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done && body != null ? body : new byte[0]; } }
		public string text {
			get {
				if (!done || body == null) return "";
				string s = Encoding.UTF8.GetString(body);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
		public Dictionary<string, string> responseHeaders { get { return done ? headers : new Dictionary<string, string>(); } }
		/// <summary>
		/// Always a new blank texture, whatever was downloaded, while Unity decodes the received
		/// image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(); } }
		public AssetBundle assetBundle {
			get {
				if (!done || err != null) return null;
				if (bundle == null) bundle = new AssetBundle();
				return bundle;
			}
		}

		public void Dispose()
		{
			if (!finished && request != null) request.Abort();
			lock (gate) inFlight.Remove(this);
		}

		/// URL-encodes UTF-8 bytes as Unity does: space as '+', reserved and non-ASCII bytes as %XX.
		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			const string forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
			StringBuilder sb = new StringBuilder();
			foreach (byte b in e.GetBytes(s)) {
				if (b == (byte)' ') sb.Append('+');
				else if (b < 0x20 || b > 0x7e || forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("X2"));
				else sb.Append((char)b);
			}
			return sb.ToString();
		}
	}

	public class WWWForm
	{
		readonly StringBuilder fields = new StringBuilder();
		public void AddField(string fieldName, string value)
		{
			if (fields.Length > 0) fields.Append('&');
			fields.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value));
		}
		public byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }
	}

	public class AssetBundle : Object
	{
		internal AssetBundle() { }
		/// Answers at once with a blank object of the type asked for.
		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest();
			r.asset = Resources.Blank(name, type);
			r.isDone = true;
			return r;
		}
		/// <summary>
		/// Does nothing here; Unity unloads the bundle and, when asked, the objects loaded from it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}
}
