/*
 * Runs whole scenes from Title or Boot against TestServers added through Server, whose answers the
 * game then gets, waiting with ReachScene for Unity's loaded level. A later Server call replaces
 * the answers mid-test, and Program.Configure aims calls at a CannedServer or a port with no
 * server to produce bad bodies or refused connections. PlayerPrefs hold the encrypted user between
 * loads, so a second start keeps it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using Xunit;

/// The start: boot and login against the game server stand-in, the next-scene choice,
/// APIManager's answers to errors, ExtWWW's signing and retry ids, Title and Maintenance.
public class StartTests : GameTest
{
	string Server(Dictionary<string, string> overrides = null)
	{
		var server = new TestServer(overrides);
		servers.Add(server);
		return server.Url;
	}

	static void Load(string scene)
	{
		Application.LoadLevel(scene);
		// Two frames let LoadLevel complete and the new scene start before anything is looked up.
		StandIn.Frames(2);
	}

	static void ReachScene(string scene)
	{
		// Up to 3000 frames; the assert names the scene reached if the wait ran out.
		StandIn.RunUntil(() => Application.loadedLevelName == scene, 3000);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void FirstStartRegistersAndReachesHomeAndASecondStartKeepsTheUser()
	{
		Server();
		Load("Title");
		GameObject.Find("Title").SendMessage("pushStart");
		ReachScene("Home");
		Assert.Equal("100001", User.GetUserId());
		Assert.Equal("k7B7c7P2x0M1y3Q8", User.GetUserKey());
		string authCode = PlayerPrefs.GetString("AUTH_CODE");
		// Registration stores the user id encrypted under AUTH_CODE.
		Assert.Equal("100001", CryptAES.getDecryptString(authCode));

		Load("Boot");
		ReachScene("Home");
		// The second boot leaves AUTH_CODE as it was, so no new user is registered.
		Assert.Equal(authCode, PlayerPrefs.GetString("AUTH_CODE"));
	}

	[Fact]
	public void BootGoesToASuspendedBattleAndToTheTutorialWhileItIsUncleared()
	{
		Server();
		Load("Boot");
		ReachScene("Home");
		// A stored main-game conf counts as a suspended battle, sending Boot to MainGameBoot.
		EncryptPlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_CONF.ToString(), "{\"quest_id\":1}");
		Load("Boot");
		ReachScene("MainGameBoot");

		Server(new Dictionary<string, string> {
			{ "user-get_user_info", TestServer.Data("variants/tutorial/user-get_user_info.json") },
		});
		Load("Boot");
		ReachScene("TutoRule");
	}

	[Fact]
	public void BootOpensTheFatalDialogWhenRegistrationFails()
	{
		// FreePort gives a port no server listens on, so registration fails and the user id stays
		// empty.
		Program.Configure("http://127.0.0.1:" + TestServer.FreePort());
		Load("Boot");
		StandIn.RunUntil(() => DialogText() != null, 600);
		Assert.Equal("", User.GetUserId());
		Assert.Equal("Boot", Application.loadedLevelName);
		Assert.Contains("タイトル画面に戻ります", DialogText());
	}

	[Fact]
	public void ABundleThatFailsToDownloadOpensTheFatalDialogInLoadAssetBundleAndInBoot()
	{
		string closed = "http://127.0.0.1:" + TestServer.FreePort();
		Server(new Dictionary<string, string> {
			{ "common-get_boot_info", TestServer.Data("common-get_boot_info.json").Replace("{server}/res", closed + "/res") },
		});
		Load("Boot");
		ReachScene("LoadAssetBundle");
		StandIn.RunUntil(() => DialogText() != null, 600);
		Assert.Contains("タイトル画面に戻ります", DialogText());
		DialogOk();
		ReachScene("Title");

		Load("Boot");	// the list is stored now, so Boot loads the bundles itself
		StandIn.RunUntil(() => DialogText() != null, 600);
		Assert.Equal("Boot", Application.loadedLevelName);
		Assert.Contains("タイトル画面に戻ります", DialogText());
	}

	[Fact]
	public void ApiManagerAnswersMaintenanceRetryAndFatal()
	{
		// MAINTENANCE: the Maintenance scene shows the server's message.
		Server(new Dictionary<string, string> {
			{ "common-get_boot_info", "{\"api_status\":\"MAINTENANCE\",\"api_message\":\"until 15:00\"}" },
			{ "common-get_maintenance_status", "{\"api_status\":\"MAINTENANCE\",\"api_message\":\"until 15:00\"}" },
		});
		Load("Boot");
		ReachScene("Maintenance");
		StandIn.Frames(60);
		Assert.Equal("until 15:00", GameObject.Find("Maintenance").GetComponent<Maintenance>().LblTime.text);

		// A body that is not JSON is FATAL: the fatal dialog.
		using (var answer = new CannedServer("<html>busy</html>"))
		{
			Program.Configure(answer.Url);
			Load("Title");
			APIResult got = null;
			var api = APIManager.Instance;
			api.StartCoroutine(api.GetMaintenanceStatus(r => got = r));
			StandIn.RunUntil(() => got != null, 600);
			// A body that is not JSON both comes back FATAL and is latched as the interruption;
			// two frames later the fatal dialog shows.
			Assert.Equal(APIResult.STATUS.FATAL, got.apiStatus);
			Assert.Equal(APIResult.STATUS.FATAL, api.GetInterruptionStatus());
			StandIn.Frames(2);
			Assert.Contains("タイトル画面に戻ります", DialogText());
		}

		// No server: RETRY, and requestWithRetry opens the retry dialog.
		Program.Configure("http://127.0.0.1:" + TestServer.FreePort());
		Load("Title");
		APIResult retried = null;
		APIManager.Instance.StartCoroutine(APIManager.Instance.GetBootInfo(r => retried = r));
		StandIn.RunUntil(() => DialogText() != null, 600);
		// The callback has not run: requestWithRetry waits on its dialog instead of returning.
		Assert.Null(retried);
		Assert.Contains("電波の良い所で再度お試しください", DialogText());
	}

	[Fact]
	public void ExtWwwSignsEachRequestAndResendsARetryWithItsTransactionId()
	{
		PlayerPrefs.SetString("AUTH_CODE", CryptAES.getEncryptString("100001"));
		PlayerPrefs.SetString("AUTH_KEY", CryptAES.getEncryptString("k7B7c7P2x0M1y3Q8"));
		using (var answer = new CannedServer("{}"))
		{
			var host = new GameObject("host").AddComponent<EndEffect>();
			var ext = new ExtWWW();
			// A retry id stored under this URL beforehand is appended as tran_id and removed from
			// the cache once the call succeeds.
			var retry = new Dictionary<string, string> { { answer.Url + "/?jb=x", "20200101000000" } };
			Cache.getInstance().set(Defs.CACHE_KEY.RETRY_API, retry);
			host.StartCoroutine(ext.AddAuthcodeWWW(answer.Url + "/?jb=x", new Dictionary<string, string> { { "id", "7" } }, true));
			StandIn.RunUntil(() => answer.Requests.Count > 0, 600);
			StandIn.Frames(3);

			HttpListenerRequest sent = answer.Requests[0];
			Assert.EndsWith("tran_id=20200101000000", sent.RawUrl);
			Assert.Null(Cache.getInstance().get(Defs.CACHE_KEY.RETRY_API));
			string code = CryptAES.getDecryptString(sent.Headers["X_AUTH_CODE"]);
			// The decrypted code is four digits followed by the user id, and the token decrypts
			// with the user key to the same code.
			Assert.Matches("^[0-9]{4}100001$", code);
			Assert.Equal(code, CryptAES.getDecryptStringKey(sent.Headers["X_AUTH_TOKEN"], "k7B7c7P2x0M1y3Q8"));
			Assert.Equal("a1.0.4", sent.Headers["X_VERSION_CODE"]);
			Assert.Equal("id=7", answer.Bodies[0]);
			Assert.Equal(HttpStatusCode.OK, ext.status);

			// A first call that allows retry stores a fresh id under its URL while it is in flight.
			host.StartCoroutine(ext.AddAuthcodeWWW(answer.Url + "/?jb=y", null, true));
			// Read right after the coroutine starts, while the call is still in flight.
			var stored = (Dictionary<string, string>)Cache.getInstance().get(Defs.CACHE_KEY.RETRY_API);
			Assert.Matches("^[0-9]{14}$", stored[answer.Url + "/?jb=y"]);
		}
	}

	[Fact]
	public void TitleHidesContactWithoutAUserAndMaintenanceReturnsToTitleWhenOver()
	{
		Server();
		Load("Title");
		Title title = GameObject.Find("Title").GetComponent<Title>();
		// No stored user hides the contact button; after AUTH_CODE and AUTH_KEY are stored,
		// Maintenance returns to Title and it shows.
		Assert.False(title.ObjContactButton.activeSelf);
		Assert.Equal("Ver1.0.4", title.LblVersion.text);

		PlayerPrefs.SetString("AUTH_CODE", CryptAES.getEncryptString("100001"));
		PlayerPrefs.SetString("AUTH_KEY", CryptAES.getEncryptString("k7B7c7P2x0M1y3Q8"));
		Load("Maintenance");
		ReachScene("Title");
		Assert.True(GameObject.Find("Title").GetComponent<Title>().ObjContactButton.activeSelf);

		// The date change returns to a new Title (clearObject), whose flick still starts.
		Server(new Dictionary<string, string> { { "common-chk_date_change", "{\"api_status\":\"DATE_CHANGE\"}" } });
		GameObject.Find("Title").SendMessage("pushStart");
		StandIn.RunUntil(() => DialogText() != null, 3000);
		Assert.Contains("日付が変わりました", DialogText());
		DialogOk();
		ReachScene("Title");
		// A drag of 20 to the right on TitleFlick starts the game, leading to Boot.
		GameObject.Find("TitleFlick").SendMessage("OnDrag", new Vector2(20f, 0f));	// a flick to the right starts
		ReachScene("Boot");
	}
}
