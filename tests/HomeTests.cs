/*
 * Drives the home menus end to end: each test boots the game against a TestServer, some of whose
 * data files a case may replace, pushes a scene of MenuMain's scene table, calls Tap with an
 * object path, a message name and arguments, and reads labels, badges and the user managers back.
 * Boot clears StandIn and both caches before the base boot, so a test can boot again with other
 * data. Push settles frames after each scene change, so the assertions after it see the new
 * screen. Data changes files by exact text replacement and asserts first that the text is there.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// Home and units, friends, presents and the login bonus: each from a boot against the
/// game server stand-in, through the menu screens of the scene table, tapped as the start taps them.
public class HomeTests : GameTest
{
	/// Boots from a fresh game (a test may boot more than once) against a new server with these data files changed.
	new void Boot(Dictionary<string, string> overrides = null)
	{
		// Cleared before base.Boot so a second boot in the same test cannot keep values cached by
		// the first, which would mask its overridden files.
		StandIn.Reset();
		Cache.getInstance().clear();
		CacheExp.getInstance().clear();
		base.Boot(overrides);
	}

	static void Push(MenuMain.Scenes scene)
	{
		MenuMain.Instance.pushScene(scene);
		Settle();
	}

	static string Text(string path)
	{
		// GameObject.Find only sees active objects, so a label on a hidden panel throws here
		// instead of yielding stale text.
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	static string Data(string file, string from, string to)
	{
		string text = TestServer.Data(file);
		// Asserting first makes a data file that no longer holds the text fail loudly instead of
		// booting unchanged; Replace then changes every occurrence, not just the first.
		Assert.Contains(from, text);
		return text.Replace(from, to);
	}

	static UserInfoManager Info { get { return UserInfoManager.Instance; } }

	[Fact]
	public void LoginBonusShowsTheBonusesAndTodayThenHomeFillsBadgesAndTheBannersInTheirWindow()
	{
		Boot();
		Assert.Equal("3日目", Text("LoginBonus/Day"));
		Assert.Equal("星水晶x1", Text("LoginBonus/BonusIcon0/BonusLabel0"));
		Assert.Equal("200フレンドpt", Text("LoginBonus/BonusIcon2/BonusLabel2"));
		// The fourth entry of the view's bonusIcon array, read with Scene.Get, stays inactive for
		// this data.
		Assert.False(((GameObject[])Scene.Get(GameObject.Find("LoginBonus").GetComponent<LoginBonusView>(), "bonusIcon"))[3].activeSelf);

		Tap("LoginBonus/HomeButton", "OnClick");	// Home again, which shows the information (EventDetail) first
		Assert.Equal(MenuMain.Scenes.EventDetail, MenuMain.Instance.GetCurrentScene());
		// The test pushes Home itself; a dialog naming the supporter then shows, and the badges
		// are read from HomeView's fields.
		Push(MenuMain.Scenes.Home);
		Assert.Contains("リナさん", DialogText());	// the supporter notice
		var home = GameObject.Find("Home").GetComponent<HomeView>();
		Assert.True(home.ObjPresentBadgeS.activeSelf);
		Assert.Equal("4", home.ObjPresentBadgeSText.text);
		Assert.True(home.ObjFriendBadgeS.activeSelf);
		Assert.Equal("1", home.ObjFriendBadgeSText.text);
		// The banner that ended in 2021 is left out.
		Assert.Equal(2, GameObject.Find("Home/BannerRoot/ScrollView").transform.childCount);
	}

	[Fact]
	public void UnitListsSortByTheToggleAndTheBookOpensTheDetailOfAKnownUnitOnly()
	{
		Boot();
		Push(MenuMain.Scenes.Book);
		var book = GameObject.Find("Book/Frame/UnitListView").GetComponent<UnitListView>();
		// One tap moves the toggle to Price and master unit 10 leads UnitList; Convert.ToInt32
		// takes the id whether the JSON gave a number or a string.
		Tap("Book/Frame/SortButton", "OnClick");
		Assert.Equal(Defs.SortType.Price, book.SortType);
		Assert.Equal(10, Convert.ToInt32(((Dictionary<string, object>)book.UnitList[0])["m_unit_id"]));
		Tap("Book/Frame/UnitListView", "Pick", "2");	// seen, not owned
		Assert.Equal(MenuMain.Scenes.Book, MenuMain.Instance.GetCurrentScene());
		// Unit 5 is known to the book, so unlike id 2 it leaves Book for SupporterDetail.
		Tap("Book/Frame/UnitListView", "Pick", "5");
		Assert.Equal(MenuMain.Scenes.SupporterDetail, MenuMain.Instance.GetCurrentScene());
	}

	[Fact]
	public void PowerUpShowsCostExpAndLevelSendsTheCompositionAndShowsTheResult()
	{
		Boot();
		Push(MenuMain.Scenes.UnitPowerupBase);
		Tap("UnitPowerupBase/Frame/UnitListView", "Pick", "1002");
		Assert.False(GameObject.Find("UnitPowerup/UnitPowerupView/applyButton").GetComponent<UIButton>().isEnabled);
		Tap("UnitPowerup/MaterialButton", "OnClick");
		Tap("UnitPowerupMaterial/Frame/UnitListView", "Pick", "1005");	// fire egg: other element, 500 exp
		Tap("UnitPowerupMaterial/Frame/UnitListView", "Pick", "1006");	// water egg: same element, x1.5
		// Worked figures: the two eggs cost 3000; exp is 500 for the fire egg plus 500 × 1.5 = 750
		// for the same-element water egg, 1250 in all, lifting the base from level 15 to 16;
		// yellow marks a cost the money covers.
		Assert.Equal("[FFFF00]3000", Text("UnitPowerupMaterial/InformationFrame/text1"));
		Assert.Equal("[FFFF00]1250", Text("UnitPowerupMaterial/InformationFrame/text2"));
		Assert.Equal("15▶[FFFF00]16", Text("UnitPowerupMaterial/InformationFrame/text3"));
		Tap("UnitPowerupMaterial/OkButton", "OnClick");
		Assert.True(GameObject.Find("UnitPowerup/UnitPowerupView/applyButton").GetComponent<UIButton>().isEnabled);
		Assert.Equal("1250", Text("UnitPowerup/MaterialFrame/gainExp"));

		// The added server answers the composition with NG; Program.Configure with the saved URL
		// then sends the second attempt to the first server, which accepts it.
		string url = ((TestServer)servers[0]).Url;	// a refused composition can be sent again
		servers.Add(new TestServer(new Dictionary<string, string> { { "unit-exe_comp", "{\"api_status\":\"NG\",\"api_message\":\"合成できません\"}" } }));
		Tap("UnitPowerup/UnitPowerupView", "CheckComposition");
		Assert.Equal("合成できません", DialogText());
		DialogOk();
		Program.Configure(url);
		Tap("UnitPowerup/UnitPowerupView", "CheckComposition");
		Assert.Equal(MenuMain.Scenes.UnitPowerupAnim, MenuMain.Instance.GetCurrentScene());
		// 50000 less the 3000 cost, taken as soon as the animation scene is pushed.
		Assert.Equal(47000, Info.UserMoney);
		// Up to 600 frames for the result scene, then 450 more so the result screen is complete
		// before its labels are read.
		StandIn.RunUntil(() => MenuMain.Instance.GetCurrentScene() == MenuMain.Scenes.UnitPowerupResult, 600);
		StandIn.Frames(450);
		// 12250 is the base's exp after gaining 1250, so it held 11000 before.
		Assert.Equal("12250", Text("UnitPowerupResult/ResultUnitFrame/currentExp"));
		Assert.StartsWith("[FFFF00]16", Text("UnitPowerupResult/ResultUnitFrame/prediction"));
	}

	[Fact]
	public void PowerUpWarnsOfAMaxLevelBaseAndBlocksWhatTheMoneyDoesNotCover()
	{
		Boot();
		Push(MenuMain.Scenes.UnitPowerupBase);
		Tap("UnitPowerupBase/Frame/UnitListView", "Pick", "1001");	// level 30 of 30
		Tap("UnitPowerup/MaterialButton", "OnClick");
		Tap("UnitPowerupMaterial/Frame/UnitListView", "Pick", "1005");
		Tap("UnitPowerupMaterial/OkButton", "OnClick");
		// A base at its maximum level raises PowerupCautionDialog instead of composing: the scene
		// stays UnitPowerup and no money is spent.
		Tap("UnitPowerup/UnitPowerupView", "CheckComposition");
		Assert.True(GameObject.Find("UnitPowerup/PowerupCautionDialog").activeSelf);
		Assert.Equal(MenuMain.Scenes.UnitPowerup, MenuMain.Instance.GetCurrentScene());
		Assert.Equal(50000, Info.UserMoney);

		// Money cut to 2000, below the 3000 the same eggs cost, so the cost turns red and apply
		// stays disabled.
		Boot(new Dictionary<string, string> { { "user-get_user_info", Data("user-get_user_info.json", "\"money\":50000", "\"money\":2000") } });
		Push(MenuMain.Scenes.UnitPowerupBase);
		Tap("UnitPowerupBase/Frame/UnitListView", "Pick", "1002");
		Tap("UnitPowerup/MaterialButton", "OnClick");
		Tap("UnitPowerupMaterial/Frame/UnitListView", "Pick", "1005");
		Tap("UnitPowerupMaterial/Frame/UnitListView", "Pick", "1006");
		Assert.Equal("[FF0000]3000", Text("UnitPowerupMaterial/InformationFrame/text1"));
		Tap("UnitPowerupMaterial/OkButton", "OnClick");
		Assert.False(GameObject.Find("UnitPowerup/UnitPowerupView/applyButton").GetComponent<UIButton>().isEnabled);
	}

	/// <summary>
	/// Opens evolution for unit 1001 and checks the caution line and the apply button; callers boot
	/// just before, so each check sees that boot's data.
	/// </summary>
	void Evolve(string expectCaution, bool enabled)
	{
		Push(MenuMain.Scenes.UnitEvolvBase);
		Tap("UnitEvolvBase/Frame/UnitListView", "Pick", "1001");
		Assert.Equal(expectCaution, Text("UnitEvolv/EvolvMaterialFrame/cautionLabel"));
		Assert.Equal(enabled, GameObject.Find("UnitEvolv/EvolvMaterialFrame/applyButton").GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void EvolveChecksTeamCostMoneyAndMaterialsThenEvolvesIntoTheDetail()
	{
		Boot();
		Evolve("※コストオーバーです", false);	// 1001 is in team 2, already over cost
		// The gold caution shows although 1001 is still in over-cost team 2; evolving costs 5000
		// (50000 becomes 45000 below), which 4000 does not cover.
		Boot(new Dictionary<string, string> { { "user-get_user_info", Data("user-get_user_info.json", "\"money\":50000", "\"money\":4000") } });
		Evolve("※ゴールドが不足しています", false);
		// Putting 0 in place of 1001 takes it out of team 2 for the boots that use this list.
		string outOfTeam = Data("unit-get_team_list.json", "\"1003\",\"1001\"]", "\"1003\",\"0\"]");
		// The second override locks every unit record holding that exact text.
		Boot(new Dictionary<string, string> { { "unit-get_team_list", outOfTeam }, { "unit-get_unit_list", Data("unit-get_unit_list.json", "\"2024-04-07 10:00:00\",\"is_new\":0,\"is_team\":0,\"is_lock\":0", "\"2024-04-07 10:00:00\",\"is_new\":0,\"is_team\":0,\"is_lock\":1") } });
		Evolve("※必要素材が不足しています", false);	// the only fire stone is locked

		Boot(new Dictionary<string, string> { { "unit-get_team_list", outOfTeam } });
		Evolve("※進化させるとLvは1に戻ります", true);
		Tap("UnitEvolv/EvolvMaterialFrame", "Evolve");
		Assert.Equal(45000, Info.UserMoney);
		Assert.Equal(MenuMain.Scenes.UnitEvolvAnim, MenuMain.Instance.GetCurrentScene());
		StandIn.RunUntil(() => MenuMain.Instance.GetCurrentScene() == MenuMain.Scenes.SupporterDetail, 900);
		Assert.Equal(MenuMain.Scenes.SupporterDetail, MenuMain.Instance.GetCurrentScene());
		Assert.Equal(MenuMain.Scenes.Unit, MenuMain.Instance.GetPreviousScene());
	}

	[Fact]
	public void SellTotalsThePicksAddsTheMoneyAndShowsTheServersRefusalOfATeamUnit()
	{
		Boot();
		Push(MenuMain.Scenes.UnitSell);
		const string list = "UnitSell/Frame/UnitListView";
		Tap(list, "onInformationFrameOk");	// nothing picked: no dialog
		Assert.Equal("合計{0}ゴールドで売却します", Text("UnitSell/UnitSellCautionDialog/SellCautionDialog/Label"));
		Tap(list, "Pick", "1005");
		Tap(list, "Pick", "1007");
		Tap(list, "Pick", "1006");
		Tap(list, "Pick", "1005");	// picked again: dropped, the others renumbered
		// Worked totals: with 1005 dropped, 1007 and 1006 are worth 300 together and use 2 of the
		// 10 allowed picks.
		Assert.Equal("300", Text("UnitSell/InformationFrame/text1"));
		Assert.Equal("2/10", Text("UnitSell/InformationFrame/text2"));
		Tap(list, "onInformationFrameOk");
		Assert.Equal("合計300ゴールドで売却します", Text("UnitSell/UnitSellCautionDialog/SellCautionDialog/Label"));
		Tap("UnitSell/UnitSellCautionDialog", "OnOkSellCautionDialog");
		// 50000 plus 300, and two units gone from 8 leaves 6.
		Assert.Equal(50300, Info.UserMoney);
		Assert.Equal(6, UnitDataManager.Instance.UserUnitCount);

		Tap(list, "Pick", "1002");	// rarity 3, in a team: the rarity caution, then the server refuses
		Tap(list, "onInformationFrameOk");
		Tap("UnitSell/UnitSellCautionDialog", "OnOkSellCautionDialog");
		// Null because the first OK opened only the rarity caution, not a message dialog; the
		// server is reached after the caution's own OK.
		Assert.Null(DialogText());
		Tap("UnitSell/UnitSellCautionDialog", "OnOkRarityCautionDialog");
		Assert.Equal("編成中のユニットは売却できません", DialogText());
		Assert.Equal(50300, Info.UserMoney);
		Assert.Equal(6, UnitDataManager.Instance.UserUnitCount);	// the refused unit stays, the indicator is hidden
		Assert.False(((MenuFrame)Scene.Get(MenuMain.Instance, "frameRoot")).loadingIndicator[0].activeSelf);
	}

	[Fact]
	public void TeamBuildTotalsEachTeamEmptiesASlotAndSendsTheTeamsOnLeaving()
	{
		// The server answers team 2 as expected after the change with MAINTENANCE, which shows that it was sent.
		Boot(new Dictionary<string, string> {
			{ "unit-set_team.team2=1008,1004,1002,1003,0",
			  "{\"api_status\":\"MAINTENANCE\",\"api_message\":\"teams\"}" },
		});
		Push(MenuMain.Scenes.TeamBuild);
		const string teams = "TeamBuild/TeamFrame/TeamBuildScrollView";
		// Team 1 totals 14 of 30 cost and team 2 is already over at 39 before any change.
		Assert.Equal("14/30", Text(teams + "/TeamBuildFrame1/sumCost"));
		Assert.Equal("2353", Text(teams + "/TeamBuildFrame1/sumHP"));
		Assert.Equal("炎の加護", Text(teams + "/TeamBuildFrame1/leaderSkillName"));
		Assert.Equal("39/30", Text(teams + "/TeamBuildFrame2/sumCost"));

		// Filling slot 3 of team 1 with 1006 raises its cost from 14 to 15.
		Tap(teams + "/TeamBuildFrame1", "Select", 3);
		Tap("TeamBuild/Frame/UnitListView", "Pick", "1006");
		StandIn.Frames(90);	// the picked unit flies into the slot
		Assert.Equal("15/30", Text(teams + "/TeamBuildFrame1/sumCost"));
		Assert.True(ListedUnit("1006").transform.FindChild("teamMark").gameObject.activeSelf);	// marked at once
		Assert.Equal(Color.white, ListedUnit("1008").GetComponent<UISprite>().color);	// costs no more than is left
		Tap(teams, "Flick", 1);
		Tap(teams + "/TeamBuildFrame2", "Select", 0);
		Tap("TeamBuild/Frame/UnitListView", "Pick", "-1");	// the leader slot is never emptied
		Tap(teams + "/TeamBuildFrame2", "Select", 4);
		Tap("TeamBuild/Frame/UnitListView", "Pick", "-1");
		// Emptying slot 4 takes team 2 from 39 to 34, so 1001 cost 5; still over 30, the team
		// greys out 1005 in the list.
		Assert.Equal("34/30", Text(teams + "/TeamBuildFrame2/sumCost"));
		Assert.False(ListedUnit("1001").transform.FindChild("teamMark").gameObject.activeSelf);	// taken out
		Assert.Equal(Color.gray, ListedUnit("1005").GetComponent<UISprite>().color);	// the team is over its cost

		// Leaving for Unit sends the teams; only team 2 as 1008,1004,1002,1003,0 meets the
		// MAINTENANCE answer, so reaching that scene shows the emptied slot went out as 0.
		MenuMain.Instance.pushScene(MenuMain.Scenes.Unit);
		StandIn.RunUntil(() => Application.loadedLevelName == "Maintenance", 300);
		Assert.Equal("Maintenance", Application.loadedLevelName);
	}

	/// The item of the team-build list showing the unit with this u_unit_id.
	static ListItemUnit ListedUnit(string id)
	{
		// u_unit_id is compared as a string since the JSON may hold a number or a string; items
		// without UnitData are skipped, and no match gives null.
		return Array.Find(GameObject.Find("TeamBuild/Frame/UnitListView").GetComponentsInChildren<ListItemUnit>(), i => i.UnitData != null && Convert.ToString(i.UnitData["u_unit_id"]) == id);
	}

	/// The friend list's filled rows top down: name, favourite mark, sort label and last play.
	static List<string> Friends()
	{
		var rows = new List<ListItemFriend>(GameObject.Find("FriendList/Panel/FriendListView").GetComponentsInChildren<ListItemFriend>());
		// Rows without a name are dropped; sorting by descending local y lists the top row first,
		// since y grows upward.
		rows.RemoveAll(r => string.IsNullOrEmpty(r.lblFriendName.text));
		rows.Sort((a, b) => b.transform.localPosition.y.CompareTo(a.transform.localPosition.y));
		return rows.ConvertAll(r => r.lblFriendName.text + (r.transform.FindChild("FavIcon").gameObject.activeSelf ? "★" : "") + "|" + r.lblStatus.text + "|" + r.lblPlayTime.text);
	}

	/// The friend list with the friend mid last played this long ago (server time, UTC+9).
	static string LastPlayed(string list, string mid, TimeSpan ago)
	{
		// Now moves to UTC+9 before subtracting so the timestamp reads in the server's clock.
		string time = (DateTime.UtcNow.AddHours(9) - ago).ToString("yyyy-MM-dd HH:mm:ss");
		// The capture runs from this mid up to the opening quote of its last_update value without
		// crossing a '{', so only this friend's timestamp is replaced.
		return Regex.Replace(list, "(\"mid\":\"" + mid + "\",[^{]*\"last_update\":\")[^\"]*", "${1}" + time);
	}

	[Fact]
	public void FriendListSortsByTheToggleShowsTheLastPlayAndTheDetailSendsFavouriteAndDelete()
	{
		string list = TestServer.Data("user-get_friend_list.json");
		// Labels floor to the largest unit: 3 days 1 hour shows 3日前, 5 h 30 min 5時間前, 10 min 30 s
		// 10分前; the spare part keeps each inside its unit during the run.
		list = LastPlayed(list, "200001", new TimeSpan(3, 1, 0, 0));
		list = LastPlayed(list, "200002", new TimeSpan(5, 30, 0));
		list = LastPlayed(list, "200003", new TimeSpan(0, 10, 30));
		// Only the expected favourite and delete requests are answered OK: any other favourite request
		// brings the Maintenance scene, any other delete an NG dialog.
		Boot(new Dictionary<string, string> {
			{ "user-get_friend_list", list },
			{ "user-fav_user_friend", "{\"api_status\":\"MAINTENANCE\"}" },
			{ "user-fav_user_friend.mid=200003.fav=0", "{}" },
			{ "user-del_user_friend", "{\"api_status\":\"NG\",\"api_message\":\"wrong friend\"}" },
			{ "user-del_user_friend.mid=200002", "{}" },
		});
		Push(MenuMain.Scenes.FriendList);	// in the server's order, labelled with the rarity
		Assert.Equal(new[] { "リナ|5|最終プレイ：3日前", "カイト|4|最終プレイ：5時間前", "ソラ★|3|最終プレイ：10分前" }, Friends());
		Tap("FriendList/Panel/SortButton", "OnClick");	// element
		Tap("FriendList/Panel/SortButton", "OnClick");	// type
		Assert.Equal(new[] { "カイト|精霊|最終プレイ：5時間前", "ソラ★|魔導物|最終プレイ：10分前", "リナ|竜|最終プレイ：3日前" }, Friends());

		const string detail = "FriendList/Panel/ObjDetail/";
		Tap("FriendList/Panel/FriendListView", "PushDetail", 1);	// a row of the sorted list
		Assert.Equal("ソラ", Text(detail + "ObjFriendNameText"));
		Assert.Equal("ID：200.003.567", Text(detail + "ObjFriendIdText"));
		Assert.Equal("お気に入り解除", Text(detail + "ObjFavoliteButtonText"));
		// Row 1 is the favourite, mid 200003, so the request carries fav=0 and meets the OK
		// answer.
		Tap("FriendList/Panel/FriendListView", "PushFavorite");
		Assert.Equal("お気に入り解除完了", Text(detail + "ObjDialogHeadText"));

		// Row 0 of the type-sorted list is mid 200002, the only friend whose delete the server
		// accepts.
		Tap("FriendList/Panel/FriendListView", "PushDetail", 0);
		Assert.Equal("お気に入り登録", Text(detail + "ObjFavoliteButtonText"));
		Tap("FriendList/Panel/FriendListView", "PushDelete");
		Assert.Equal("フレンド削除確認", Text(detail + "ObjDialogHeadText"));
		Tap(detail.TrimEnd('/'), "PushDeleteYes");
		Assert.Equal("フレンドを削除しました", Text(detail + "ObjDialogText"));
	}

	[Fact]
	public void AnEmptyFriendListExplainsHowToFindFriendsAndHidesTheSort()
	{
		Boot(new Dictionary<string, string> { { "user-get_friend_list", "{\"friends\":[],\"apply_users\":[]}" } });
		Push(MenuMain.Scenes.FriendList);
		Assert.Equal("フレンド", Text("FriendList/Panel/ObjDialog/ObjTitle"));
		Assert.StartsWith("フレンドがいません", Text("FriendList/Panel/ObjDialog/ObjText"));
		Assert.False(GameObject.Find("FriendList/Panel/FriendListView").GetComponent<FriendListView>().ObjSortButton.activeSelf);
		Assert.Empty(Friends());
	}

	[Fact]
	public void FriendApplyShowsTheAnswerForASentAndAnAlreadyFriendRequest()
	{
		Boot();
		Push(MenuMain.Scenes.FriendApply);
		Tap("FriendApply", "pushYes");
		Assert.Equal("フレンド登録申請を送りました", Text("FriendApply/HeadTextObject"));

		Boot(new Dictionary<string, string> { { "user-apply_user_friend", "{\"api_status\":\"FRIEND_ALREADY\"}" } });
		Push(MenuMain.Scenes.FriendApply);
		Tap("FriendApply", "pushYes");
		Assert.Equal("フレンド登録済み", Text("FriendApply/HeadTextObject"));
	}

	[Fact]
	public void PresentsAddEachTypeOnReceiptAndAllAtOnceReloadsTheUser()
	{
		Boot();
		Push(MenuMain.Scenes.Present);
		const string view = "Present/ObjFrame/PresentListView";
		int wallet = Info.UserWallet, free = Info.UserWalletFree, points = Info.FriendPoint;
		// Crystals raise both UserWallet and UserWalletFree by 5; each receipt is confirmed with
		// PushReceiveOk before the next.
		Tap(view, "PushReceive", 1);	// 5 crystals
		Assert.Equal(wallet + 5, Info.UserWallet);
		Assert.Equal(free + 5, Info.UserWalletFree);
		Tap(view, "PushReceiveOk");
		Tap(view, "PushReceive", 2);	// 500 friend points
		Assert.Equal(points + 500, Info.FriendPoint);
		Tap(view, "PushReceiveOk");
		Tap(view, "PushReceive", 3);	// 3000 gold
		Assert.Equal(53000, Info.UserMoney);
		Tap(view, "PushReceiveOk");

		// Receiving all reloads the user, whose file still says 50000, so the 3000 gained one by
		// one gives way to the server's figure.
		Tap(view, "PushAllReceive");
		Assert.Equal(50000, Info.UserMoney);	// the user as the server has it
	}
}
