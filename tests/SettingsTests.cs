/*
 * Drives the settings, event and CSV screens through their own handlers and checks the screen
 * state, saved prefs and user that result. Each test assigns a new TestServer before opening a
 * scene, because its constructor points the game at that server's URL and the setter queues it for
 * GameTest.Dispose to stop. Requests finish asynchronously, so each server-backed result is polled
 * with StandIn.RunUntil for a bounded number of frames rather than read straight after the call.
 * Dictionary overrides make chosen actions answer NG, so one test can cover both an accepted and a
 * refused request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GachaTests;

/// Settings and pages: change name, options, change device and take-over, event details,
/// serial and invite, the help and CSV pages.
public class SettingsTests : GameTest
{
	/// A game server for this test, stopped when it ends.
	TestServer server { set { servers.Add(value); } }

	/// <summary>
	/// Returns the T component of the object at an absolute scene path; if no object is there, the
	/// call throws, so a bad path fails the test on that line.
	/// </summary>
	static T Find<T>(string path) where T : Component
	{
		return GameObject.Find(path).GetComponent<T>();
	}

	[Fact]
	public void ChangeNameSendsOnlyANewNameOfOneToFifteenCharacters()
	{
		server = new TestServer();
		Open("UserInfo");
		var view = Find<ChangeNameView>("/UserInfo/ChangeName");
		var input = GameObject.Find("/UserInfo/Input");
		string before = SingletonMonoBehaviour<UserInfoManager>.Instance.UserName;
		input.SendMessage("Type", before);
		view.PushOk();
		// The view's _exclusiveFlg stays false when no request has gone out, so false here means
		// the unchanged name was not sent.
		Assert.False((bool)Scene.Get(view, "_exclusiveFlg"));	// the same name sends nothing
		input.SendMessage("Type", "Newname");
		input.SendMessage("Type", "");
		view.PushOk();
		Assert.False((bool)Scene.Get(view, "_exclusiveFlg"));	// nor a name typed and cleared

		// Seventeen letters are typed and the input keeps the first fifteen, so
		// "ABCDEFGHIJKLMNOPQ" becomes "ABCDEFGHIJKLMNO".
		input.SendMessage("Type", "ABCDEFGHIJKLMNOPQ");
		Assert.Equal("ABCDEFGHIJKLMNO", input.GetComponent<UIInput>().value);
		view.PushOk();
		// The user name changes only once the server's answer arrives, so this polls for up to 300
		// frames.
		Assert.True(StandIn.RunUntil(() => SingletonMonoBehaviour<UserInfoManager>.Instance.UserName == "ABCDEFGHIJKLMNO", 300));
	}

	[Fact]
	public void OptionsFlipTheirFlagsLocallyAndPushGoesThroughTheServer()
	{
		// Only the switch-off request (flg=0) is overridden to answer NG; the switch-on request
		// gets the server's ordinary data.
		server = new TestServer(new Dictionary<string, string> { { "user-set_push_status.flg=0", "{\"api_status\":\"NG\"}" } });
		Open("OptionSystem");
		int bgm = PlayerPrefs.GetInt(Defs.PLAYER_PREFS_KEY.CONF_SYS_BGM.ToString());
		GameObject.Find("/OptionSystem/BGM").SendMessage("OnClick");
		// BGM is a 0/1 flag flipped without the server, so a stored 0 becomes 1 and a stored 1
		// becomes 0.
		Assert.Equal(1 - bgm, PlayerPrefs.GetInt(Defs.PLAYER_PREFS_KEY.CONF_SYS_BGM.ToString()));

		// Push is switched only when the server takes the request: on, then a refused switch-off keeps it on.
		string push = Defs.PLAYER_PREFS_KEY.CONF_SYS_PUSH.ToString();
		GameObject.Find("/OptionSystem/PUSH").SendMessage("OnClick");
		Assert.True(StandIn.RunUntil(() => PlayerPrefs.GetInt(push) == 1, 300));
		GameObject.Find("/OptionSystem/PUSH").SendMessage("OnClick");
		// Sixty frames let the refused reply come back before the test checks that push is still
		// 1.
		StandIn.Frames(60);
		Assert.Equal(1, PlayerPrefs.GetInt(push));
	}

	[Fact]
	public void ChangeDeviceShowsTheIssuedCodeAndTakeOverStoresTheNewUser()
	{
		server = new TestServer();
		Open("ChangeDevicePublish");
		Find<ChangeDevicePublishView>("/ChangeDevicePublish/ChangeDevicePublish").PushPublish();
		Assert.True(StandIn.RunUntil(() => ((UILabel)Scene.Get(Find<ChangeDevicePublishView>("/ChangeDevicePublish/ChangeDevicePublish"), "DeviceCode")).text == "K3F9Q2WX", 300));

		// Take-over lives on the Title scene, which needs two frames to build before its objects
		// can be found.
		Application.LoadLevel("Title");
		StandIn.Frames(2);
		var take = Find<TakeOver>("/TakeOver");
		take.PushTakeOver();
		GameObject.Find("/TakeOver/DialogInput/ScreenId").SendMessage("Type", "123456789");
		GameObject.Find("/TakeOver/DialogInput/Password").SendMessage("Type", "pass1234");
		take.PushInputOk();
		string before = PlayerPrefs.GetString("AUTH_KEY");
		take.PushTakeOverExeYes();
		// A new AUTH_KEY shows that the take-over answer was stored; AUTH_CODE is saved encrypted,
		// so it is decrypted before comparing.
		Assert.True(StandIn.RunUntil(() => PlayerPrefs.GetString("AUTH_KEY") != before, 300));
		Assert.Equal("100002", CryptAES.getDecryptString(PlayerPrefs.GetString("AUTH_CODE")));
		Assert.Equal("100002", User.GetUserId());
	}

	[Fact]
	public void DebugImportsAUserByItsCodesAndChangesTheUserId()
	{
		server = new TestServer();
		Open("Debug");
		// The codes are imported less their first four characters, and the game goes on as that user.
		GameObject.Find("/Debug/AuthCode").SendMessage("Type", CryptAES.getEncryptString("0101100002"));
		GameObject.Find("/Debug/AuthKey").SendMessage("Type", CryptAES.getEncryptString("0135L6i0m8P2r6M8o7D7"));
		Find<DebugUserView>("/Debug/DebugUser").ClickOKButton();
		// For example, "0101100002" loses "0101" and leaves the id 100002; the key loses the same
		// prefix.
		Assert.Equal("100002", User.GetUserId());
		Assert.Equal("T8w3n6B1q4Y7c2V5", User.GetUserKey());

		GameObject.Find("/Debug/NewID").SendMessage("Type", "100003");
		// changeUserID reads NewID and updates both the user id and the currentID label.
		Find<DebugRoot>("/Debug/DebugRoot").changeUserID();
		Assert.Equal("100003", User.GetUserId());
		Assert.Equal("100003", Find<DebugRoot>("/Debug/DebugRoot").currentID.text);
	}

	[Fact]
	public void EventMarkupBuildsItsItemsAndAKeyIsFetchedAsText()
	{
		server = new TestServer();
		Open("Home");
		// Markup parts are split on <br>, each written as kind:value; a button part carries its
		// label and the scene it opens.
		MenuMain.Instance.pushScene(MenuMain.Scenes.EventDetail, "event_name:夏<br>headline:期間<br>text:8月まで<br>button:ガチャへ:Gacha");
		Assert.True(StandIn.RunUntil(() => GameObject.Find("/EventDetail/EventDetailScrollView/EventButton(Clone)") != null, 300));
		Assert.Equal("夏", Find<UILabel>("/EventDetail/EventDetailScrollView/pageTitle").text);
		Assert.Equal("8月まで", Find<UILabel>("/EventDetail/EventDetailScrollView/EventText(Clone)").text);
		Find<OnClickSceneChange>("/EventDetail/EventDetailScrollView/EventButton(Clone)/sceneChangeEvent").gameObject.SendMessage("OnClick");
		Assert.True(StandIn.RunUntil(() => GameObject.Find("/Gacha") != null, 300));

		// A key without ':' names a text of common-get_string: its serial and invite frames come too.
		MenuMain.Instance.pushScene(MenuMain.Scenes.EventDetail, "event01");
		// This wait is longer (600 frames) because the page text has to be fetched from the server
		// before the frames are built.
		Assert.True(StandIn.RunUntil(() => GameObject.Find("/EventDetail/EventDetailScrollView/EventInvite(Clone)") != null, 600));
		Assert.Equal("春のキャンペーン", Find<UILabel>("/EventDetail/EventDetailScrollView/pageTitle").text);
		Assert.NotNull(GameObject.Find("/EventDetail/EventDetailScrollView/EventSerial(Clone)"));
	}

	[Fact]
	public void SerialAndInviteShowTheServersAnswers()
	{
		// Only serial BAD is overridden to answer NG, so GOOD gets the ordinary success answer.
		server = new TestServer(new Dictionary<string, string> { { "campaign-send_serial_present.mid=100001.key=.serid=BAD", "{\"api_status\":\"NG\"}" } });
		Open("Serial");
		var serial = Find<EventDetailSerialFrame>("/Serial/SerialFrame");
		GameObject.Find("/Serial/SerialFrame/Input").SendMessage("Type", "BAD");
		serial.pushOk();
		Assert.True(StandIn.RunUntil(() => serial.WarnTextObject.GetComponent<UILabel>().text == "このシリアルコードは使用できませんでした", 300));
		GameObject.Find("/Serial/SerialFrame/Input").SendMessage("Type", "GOOD");
		serial.pushOk();
		Assert.True(StandIn.RunUntil(() => serial.InfoTextObject.GetComponent<UILabel>().text == "シリアルコード入力完了", 300));
		// After a success, the serial input is hidden so that no second code can be entered.
		Assert.False(serial.InputSerialObject.activeSelf);

		// An invite part with an empty value builds the invite frame alone.
		MenuMain.Instance.pushScene(MenuMain.Scenes.EventDetail, "invite:");
		Assert.True(StandIn.RunUntil(() => GameObject.Find("/EventDetail/EventDetailScrollView/EventInvite(Clone)/OthersUserID") != null, 300));
		var input = GameObject.Find("/EventDetail/EventDetailScrollView/EventInvite(Clone)/OthersUserID");
		var invite = input.transform.parent.GetComponent<EventDetailInviteFrame>();
		// The letter is dropped and the nine digits are grouped in threes, so "12a3456789" shows
		// as "123.456.789".
		input.SendMessage("Type", "12a3456789");
		Assert.Equal("123.456.789", input.GetComponent<UIInput>().value);
		Assert.True(((UIButton)Scene.Get(invite, "sendButton")).isEnabled);
		invite.OnClickSendInviteID();
		Assert.True(StandIn.RunUntil(() => DialogText() != null && DialogText().Contains("招待報酬をプレゼントボックスに送りました"), 300));
	}

	[Fact]
	public void CsvPagesGroupByTheFirstFieldAndListTheirLines()
	{
		server = new TestServer();
		Open("CopyRight");
		GameObject.Find("/CopyRight/CopyRightList").SendMessage("OnClick");
		Assert.True(StandIn.RunUntil(() => GameObject.Find("/CSV3/CsvMenuList/CsvMenuItem(Clone)") != null, 300));
		var groups = GameObject.Find("/CSV3/CsvMenuList").GetComponentsInChildren<CsvMenuItem>();
		// The CSV rows are grouped by their first field into two groups, and the second group's
		// label is read.
		Assert.Equal(2, groups.Length);
		Assert.Equal("画像", groups[1].GetComponentInChildren<UILabel>().text);

		groups[0].gameObject.SendMessage("OnClick");
		// Opening the first group lists its lines on the CSV2 page, one HelpMenuItem for each
		// line.
		Assert.True(StandIn.RunUntil(() => GameObject.Find("/CSV2/CsvMenuList/CsvHelpItem(Clone)") != null, 300));
		var lines = GameObject.Find("/CSV2/CsvMenuList").GetComponentsInChildren<HelpMenuItem>();
		Assert.Equal(2, lines.Length);
		lines[1].gameObject.SendMessage("OnClick");
		// DialogText reads the open common dialog, and tapping a line shows that line's text in
		// it.
		Assert.Equal("作曲者B", DialogText());

		Push("Help");
		GameObject.Find("/Help/HelpMenuList/HelpMenuItem(Clone)").SendMessage("OnClick");
		Assert.Equal("パネルをフリックして攻撃します", DialogText());

		// A button that opens a CSV in the dialog shows the CSV's text.
		var csvDialog = new GameObject("CsvDialogButton").AddComponent<OnClickOpenCSVDialog>();
		// The asset holds a single CSV line, and the dialog shows it as raw text, comma included.
		csvDialog.csvAsset = StandIn.MakeTextAsset("help", "操作,パネルをなぞります");
		csvDialog.gameObject.SendMessage("OnClick");
		Assert.Equal("操作,パネルをなぞります", DialogText());
	}
}
