/*
 * Exercises classes of the game without a full boot: APIManager against a CannedServer that gives
 * its bodies in turn, the dialog's unit-box check over hand-filled managers, UnitModelManager on
 * parsed records, the CSV parser and UnitCollection's sort. Units plants unit and user data into
 * the managers' fields through Scene.Set, and Call runs one API coroutine under StandIn until its
 * callback fires. In the request test the order of calls matters, since each takes the next canned
 * body and the interruption one call sets carries into the later ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// The joins of the first commit's code: APIManager's status checks, the unit-box check, UnitModel
/// through UnitModelManager, the CSV grid and the unit list's sort.
public class JoinTests : GameTest
{
	static Dictionary<string, object> Json(string text)
	{
		return (Dictionary<string, object>)MiniJSON.Json.Deserialize(text);
	}

	/// The unit and user managers holding owned units (plus the list's placeholder card) and the box size.
	static void Units(int owned, int unitMax)
	{
		// One -1 entry comes first, then the ids "1" to owned as strings.
		var units = new List<object> { Json("{\"u_unit_id\":-1}") };
		for (int i = 1; i <= owned; i++) units.Add(Json("{\"u_unit_id\":\"" + i + "\"}"));
		var unitData = (UnitDataManager)UnityEngine.Object.FindObjectOfType(typeof(UnitDataManager));
		var userInfo = (UserInfoManager)UnityEngine.Object.FindObjectOfType(typeof(UserInfoManager));
		// Managers from an earlier call are reused, so a second Units call in one test replaces
		// their data rather than adding managers; both are created only when no UnitDataManager
		// exists.
		if (unitData == null)
		{
			// Disabled, so they fetch nothing from the server in Start.
			unitData = new GameObject("UnitDataManager").AddComponent<UnitDataManager>();
			unitData.enabled = false;
			userInfo = new GameObject("UserInfoManager").AddComponent<UserInfoManager>();
			userInfo.enabled = false;
		}
		Scene.Set(unitData, "unitList", units);
		Scene.Set(userInfo, "userInfo", Json("{\"unit_max\":" + unitMax + "}"));
	}

	static APIResult Call(APIManager api, Func<Action<APIResult>, IEnumerator> call)
	{
		APIResult got = null;
		// The callback stores the result; RunUntil allows 300 frames and the assert fails the test
		// if it never arrived.
		api.StartCoroutine(call(r => got = r));
		Assert.True(StandIn.RunUntil(() => got != null, 300));
		return got;
	}

	[Fact]
	public void RequestTakesAnOkAnswerAndLatchesTheFirstInterruptionForLaterCalls()
	{
		var api = new GameObject("APIManager").AddComponent<APIManager>();
		var dialog = UiTests.Dialog();
		var text = UiTests.Get<UILabel>(dialog, "textOnlyContent");
		Units(3, 3);
		PlayerPrefs.SetString("AUTH_CODE", CryptAES.getEncryptString("100001"));
		PlayerPrefs.SetString("AUTH_KEY", CryptAES.getEncryptString("k7B7c7P2x0M1y3Q8"));
		using (var server = new CannedServer(
			"{\"api_status\":\"OK\",\"api_message\":\"\",\"accsess_time\":\"2024-01-01 09:00:00\",\"unit_list\":[]}",
			"{\"api_status\":\"BAN\",\"api_message\":\"banned\",\"accsess_time\":\"\"}",
			"{\"api_status\":\"TAKED_OVER\",\"api_message\":\"taken\",\"accsess_time\":\"\"}",
			"{\"api_status\":\"OK\",\"api_message\":\"\",\"accsess_time\":\"\"}"))
		{
			Program.Configure(server.Url);
			APIResult got = Call(api, api.GetUserUnitList);
			Assert.Equal(APIResult.STATUS.OK, got.apiStatus);
			Assert.Empty((List<object>)got.data["unit_list"]);
			// accsess_time is read in UTC+9: 09:00 of the canned day becomes 00:00 of that day.
			Assert.Equal(new DateTime(2024, 1, 1, 0, 0, 0), got.serverTime);
			// An OK answer latches nothing, so the status stays OK.
			Assert.Equal(APIResult.STATUS.OK, api.GetInterruptionStatus());

			got = Call(api, api.GetUserUnitList);
			Assert.Equal(APIResult.STATUS.BAN, got.apiStatus);
			// The first interruption is latched and its message shown in the dialog's
			// textOnlyContent label.
			Assert.Equal(APIResult.STATUS.BAN, api.GetInterruptionStatus());
			Assert.Equal("banned", text.text);

			// A later interruption is passed on but neither latched nor shown.
			got = Call(api, api.GetUserUnitList);
			Assert.Equal(APIResult.STATUS.TAKED_OVER, got.apiStatus);
			Assert.Equal(APIResult.STATUS.BAN, api.GetInterruptionStatus());
			Assert.Equal("banned", text.text);

			// The retrying calls answer the latched status, whatever the server said.
			got = Call(api, api.GetBootInfo);
			Assert.Equal(APIResult.STATUS.BAN, got.apiStatus);
			Assert.Equal("banned", got.apiMessage);

			// The unit-box check makes no check while interrupted.
			Assert.False(dialog.CheckUnitBoxExceed(false));
		}
	}

	[Fact]
	public void CheckUnitBoxExceedOpensTheDialogOnceOwnedUnitsReachUnitMax()
	{
		// An APIManager is created first; the check only runs while no interruption is latched, as
		// the test above shows.
		new GameObject("APIManager").AddComponent<APIManager>();
		var dialog = UiTests.Dialog();
		var title = UiTests.Get<UILabel>(dialog, "title");
		Units(3, 3);

		// With the coming unit counted in (isIncludeUnitMax), a full box still lets it in.
		Assert.False(dialog.CheckUnitBoxExceed(true));
		Assert.Equal("", title.text);

		Assert.True(dialog.CheckUnitBoxExceed(false));
		Assert.Equal("ユニット上限オーバー", title.text);
		// When opened the dialog is 600 wide with all its buttons active.
		Assert.Equal(600, dialog.GetComponent<UISprite>().width);
		Assert.True(UiTests.Get<List<UIButton>>(dialog.button, "button").TrueForAll(b => b.gameObject.activeSelf));

		// Same managers, now two owned: below unit_max, so no dialog.
		Units(2, 3);
		Assert.False(dialog.CheckUnitBoxExceed(false));
	}

	[Fact]
	public void GetModelByDataReadsTheRecordAndItsStatsFollowTheLevelCurve()
	{
		var manager = new GameObject("UnitModelManager").AddComponent<UnitModelManager>();
		var record = Json("{\"m_unit_id\":12,\"book_status\":9,\"level_up_type\":2,\"level_max\":99,"
			+ "\"base_hp\":100,\"hp_max\":1100,\"hp_trend\":1,\"base_attack\":\"100\",\"attack_max\":\"600\",\"at_trend\":2.0,"
			+ "\"element_id\":1,\"sub_element_id\":0,\"unit_type\":{\"type_id\":1,\"name\":\"英雄\"},\"unit_sub_type\":null,"
			+ "\"leader_skill\":{},\"unit_skill\":{\"skill_id\":3,\"skill_turn\":5,\"skill_level_max\":0}}");
		UnitModel model = manager.GetModelByData(record);
		// book_status 9 gives UNKNOWN, element 1 the flame icon, and a skill_level_max of 0 the
		// "-" label.
		Assert.Equal(Defs.BookStatus.UNKNOWN, model.BookStatus);
		Assert.Equal("icon_flame", model.ElementIconName);
		Assert.Equal("-", model.DisplayMaxSkillLevel);

		Func<int, int> hp = level => UnitModel.calcUnitParamByLevel(level, model.MaxLevel, model.MinHp, model.MaxHp, model.TrendHp);
		Func<int, int> attack = level => UnitModel.calcUnitParamByLevel(level, model.MaxLevel, model.MinAttack, model.MaxAttack, model.TrendAttack);
		// A trend of 1 is linear: level 50 is 49/98 of the way, so 100 + 1000 × 0.5 = 600.
		Assert.Equal(new[] { 100, 600, 1100 }, new[] { hp(1), hp(50), hp(99) });
		// A trend of 2 holds the low levels back: 100 + 500 * (49/98)^2.
		Assert.Equal(new[] { 100, 225, 600 }, new[] { attack(1), attack(50), attack(99) });

		// A unit met in battle becomes known in the book, written into its record.
		manager.UnitDataList = new List<object> { record, Json("{\"m_unit_id\":13,\"book_status\":9,\"element_id\":1,\"sub_element_id\":0}") };
		// Ids go in as long, the type MiniJSON gives numbers; the record is changed in place,
		// book_status becoming the string "0", while unit 13 keeps 9.
		manager.UpdateUnitDataListInEncounteredUnitIds(new List<object> { 12L });
		Assert.Equal(Defs.BookStatus.KNOWN_BUT_NOT_OWNED, manager.GetModelByData(record).BookStatus);
		Assert.Equal("0", record["book_status"]);
		Assert.Equal(9L, ((Dictionary<string, object>)manager.UnitDataList[1])["book_status"]);
	}

	[Fact]
	public void LoadingTipsReadQuotedCsvFieldsIndexedByFieldThenRecord()
	{
		string csv = "\"Tip, one\",\"Say \"\"hi\"\"\nthen go\"\r\n";
		var go = new GameObject("Tips");
		// Unity defers Awake and OnEnable of a component on an inactive object until activation,
		// so the fields are set before the tips are read.
		go.SetActive(false);
		var tips = go.AddComponent<LoadingFrameWithTips>();
		Scene.Set(tips, "csvText", StandIn.MakeTextAsset("tips", csv));
		var title = Scene.Obj<UILabel>("title", go);
		var description = Scene.Obj<UILabel>("description", go);
		Scene.Set(tips, "tipsTitle", title);
		Scene.Set(tips, "tipsDescription", description);
		go.SetActive(true);
		Assert.Equal("Tip, one", title.text);
		Assert.Equal("Say \"hi\"\nthen go", description.text);

		// Records of unequal width: the bounds are the widest record's field count and the record count.
		string[,] grid = CsvParser.SplitCsvGrid("a,b,c\nd\r\n\"e\"\"\",f");
		Assert.Equal(3, grid.GetUpperBound(0));
		Assert.Equal(3, grid.GetUpperBound(1));
		Assert.Equal(new[] { "c", "", "" }, new[] { grid[2, 0], grid[2, 1], grid[2, 2] });
		Assert.Equal(new[] { "d", "e\"", "f" }, new[] { grid[0, 1], grid[0, 2], grid[1, 2] });
	}

	[Fact]
	public void UnitListSortsByItsSortTypesWithTheBasicKeysBreakingTies()
	{
		// A factory, since the sort works in place and each case needs the starting order.
		Func<List<object>> units = () => new List<object> {
			Json("{\"u_unit_id\":\"3\",\"m_unit_id\":9,\"level\":10,\"level_max\":10,\"rarity\":3,\"element_id\":1}"),
			Json("{\"u_unit_id\":\"1\",\"m_unit_id\":8,\"level\":30,\"level_max\":50,\"rarity\":5,\"element_id\":2}"),
			Json("{\"u_unit_id\":\"2\",\"m_unit_id\":7,\"level\":30,\"level_max\":50,\"rarity\":3,\"element_id\":1}"),
		};
		Func<List<object>, Defs.SortType, string> order = (list, type) => {
			UnitCollection.sortUnitListBySortType(list, type);
			return string.Join(",", list.ConvertAll(u => (string)((Dictionary<string, object>)u)["u_unit_id"]).ToArray());
		};
		Assert.Equal("1,2,3", order(units(), Defs.SortType.Latest));
		// Units 1 and 2 tie at level 30, and 3 and 2 tie at rarity 3; the basic keys put 2 ahead
		// of 1 and 3 ahead of 2.
		Assert.Equal("2,1,3", order(units(), Defs.SortType.Level));
		Assert.Equal("1,3,2", order(units(), Defs.SortType.Rarity));

		// Friends sort by their leader unit.
		var friends = units().ConvertAll(u => (object)new Dictionary<string, object> { { "leader_unit", u } });
		// The key path reaches each friend's leader_unit before sorting on it.
		UnitCollection.sortUnitListBySortType(friends, Defs.SortType.Level, new List<string> { "leader_unit" });
		var last = (Dictionary<string, object>)((Dictionary<string, object>)friends[2])["leader_unit"];
		Assert.Equal("3", last["u_unit_id"]);
		// A unit at its level_max shows the yellow max label; one below it shows its level.
		Assert.Equal("[FFFF00]最大", UnitCollection.UnitStringForSortType(last, Defs.SortType.Level));
		Assert.Equal("30", UnitCollection.UnitStringForSortType((Dictionary<string, object>)((Dictionary<string, object>)friends[0])["leader_unit"], Defs.SortType.Level));
	}
}
