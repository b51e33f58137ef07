/*
 * Drives the tutorial end to end against a game server whose user info and unit composition
 * answers come from the tutorial variant files. Each test sets or leaves the saved resume scene in
 * player prefs, loads Boot, then waits for scene roots with Reach, taps by sending messages, or
 * drags over board cells with Trace, checking prefs, money and the board along the way. The battle
 * test compares the live panels with the tutorial's own board data, so the two must agree cell by
 * cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// The tutorial: the resume point and the starter pick; the first tutorial battle's scripted boards, won by tracing them;
/// the power-up and the free gacha on their tutorial routes up to the finish.
public class TutorialTests : GameTest
{
	/// <summary>
	/// Runs after the GameTest constructor has reset the game. Starting the TestServer also points
	/// the game at its Url, and adding it to servers lets Dispose stop it.
	/// </summary>
	public TutorialTests()
	{
		servers.Add(new TestServer(new Dictionary<string, string> { { "user-get_user_info", TestServer.Data("variants/tutorial/user-get_user_info.json") },
			{ "unit-exe_comp", TestServer.Data("variants/tutorial/unit-exe_comp.json") } }));
	}

	static void Reach(string root)
	{
		// Waits for the root to exist with nothing in flight, then asserts that it exists.
		StandIn.RunUntil(() => GameObject.Find(root) != null && !StandIn.Busy, 3000);
		Assert.NotNull(GameObject.Find(root));
	}

	[Fact]
	public void ANewUserResumesAtTheSavedScreenAndPicksAStarter()
	{
		// Boot sends the user to the saved resume scene, so the starter pick comes up without the
		// earlier screens.
		PlayerPrefs.SetString(Defs.TUTO_PLAYER_PREFS_KEY.RESUME_SCENE.ToString(), "TutoCharaSelect");
		Application.LoadLevel("Boot");
		Reach("TutoCharaSelect");
		Assert.Equal("TutoCharaSelect", Application.loadedLevelName);

		var view = GameObject.Find("TutoCharaSelect").GetComponent<TutoCharaSelectView>();
		// Tapping the second entry opens its detail, and the view keeps which detail is up in
		// _selectedDetail.
		Tap("TutoCharaSelect/SelectList/Chara2", "OnClick");
		Assert.Equal(TutoCharaSelectView.DialogType.CharaDetail2, Scene.Get(view, "_selectedDetail"));
		StandIn.Frames(30);
		view.PushYes2();
		Reach("TutoStage1");
		// PushYes2 saves starter 2 as the tutorial leader and moves the resume point on to the
		// first stage.
		Assert.Equal(2, PlayerPrefs.GetInt(Defs.TUTO_PLAYER_PREFS_KEY.TUTO_LEADER_ID.ToString()));
		Assert.Equal("TutoStage1", PlayerPrefs.GetString(Defs.TUTO_PLAYER_PREFS_KEY.RESUME_SCENE.ToString()));
		Assert.Null(GameObject.Find("TutoCharaSelect"));
	}

	/// Drags the held panel through the cells (x, y) of the board at (-1.93, -4.2), 0.965 by 0.96 apart.
	static void Trace(params int[] cells)
	{
		// cells holds x, y pairs, and each pair moves the held left button to that cell's
		// position. For example, cell (0, 3) is at (-1.93, -4.2 + 0.96 × 3) = (-1.93, -1.32). Two
		// frames per cell let the game register each move.
		for (int i = 0; i < cells.Length; i += 2)
		{
			StandIn.SetMouse(0, true, new Vector3(-1.93f + 0.965f * cells[i], -4.2f + 0.96f * cells[i + 1], 0f));
			StandIn.Frames(2);
		}
		// Releasing the button ends the trace.
		StandIn.SetMouse(0, false, new Vector3(0f, 0f, 0f));
		StandIn.Frames(2);
	}

	[Fact]
	public void TheFirstTutorialBattleDealsItsScriptedBoardsAndIsWonByTracingThem()
	{
		// With no saved resume scene, Boot starts at the rules screen.
		Application.LoadLevel("Boot");
		Reach("TutoRule");
		GameObject.Find("TutoRule/Next").SendMessage("OnClick");
		StandIn.RunUntil(() => Application.loadedLevelName == "TutoMainGame", 3000);
		var puzzle = GameObject.Find("_PuzzleManager").GetComponent<TutorialMaingame.PuzzleManager>();
		var board = (Maingame.Panel[,])Scene.Get(puzzle, "panels");
		// The tutorial's own board source, read to know what turn 1 should hold.
		var boards = new TutorialMaingame.GameDataAPI();
		// turn 1: board 1 alone, blanks elsewhere; blue and red merge through the blanks (2 points: nothing vanishes)
		Assert.True(StandIn.RunUntil(() => puzzle.GetIsPuzzleStop(), 3000));
		// Every cell that board 1 lists must hold a panel of its colour and point. The count check
		// then shows that no other panel is on the board, since the blanks are null entries.
		int laid = 0;
		foreach (Dictionary<string, object> cell in boards.getTutoPanel(1))
		{
			Maingame.Panel panel = board[Convert.ToInt32(cell["x"]), Convert.ToInt32(cell["y"])];
			Assert.Equal(Convert.ToInt32(cell["color"]), panel.GetPanelColorNum());
			Assert.Equal(Convert.ToInt32(cell["point"]), panel.GetPanelPoint());
			laid++;
		}
		int panels = 0;
		foreach (Maingame.Panel panel in board) if (panel != null) panels++;
		Assert.Equal(laid, panels);
		// Traces column 0 from row 1 to row 3. The end cell then holds point 2 and the start cell
		// is empty.
		Trace(0, 1, 0, 2, 0, 3);
		Assert.Equal(2, board[0, 3].GetPanelPoint());
		Assert.Null(board[0, 1]);
		// turn 2: the green top row slays the first enemy; turn 3: three pairs slay the boss
		Assert.True(StandIn.RunUntil(() => puzzle.GetIsPuzzleStop() && board[2, 4] != null && board[2, 4].GetPanelColorNum() == 3, 3000));
		// The whole top row, left to right.
		Trace(0, 4, 1, 4, 2, 4, 3, 4, 4, 4);
		// Point 2 at (2, 3) marks turn 3's board.
		Assert.True(StandIn.RunUntil(() => puzzle.GetIsPuzzleStop() && board[2, 3] != null && board[2, 3].GetPanelPoint() == 2, 3000));
		// Three separate two-cell drags, in rows 3, 2 and 1.
		Trace(1, 3, 2, 3);
		Trace(1, 2, 2, 2);
		Trace(1, 1, 2, 1);
		Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "TutoCharaSelect", 3000));
	}

	[Fact]
	public void TheTutorialPowersUpItsUnitAndDrawsItsFreeGachaUpToTheFinish()
	{
		// Resuming at the power-up base skips the battle and the starter pick.
		PlayerPrefs.SetString(Defs.TUTO_PLAYER_PREFS_KEY.RESUME_SCENE.ToString(), "TutoUnitPowerupBase");
		Application.LoadLevel("Boot");
		Reach("TutoUnitPowerupBase");
		Settle();
		// The unit ids go as the message argument: 1008 as the base, and 1005 and 1006 as
		// materials.
		Tap("TutoUnitPowerupBase/Frame/UnitListView", "Pick", "1008");
		Tap("TutoUnitPowerup1/MaterialButton", "OnClick");
		Tap("TutoUnitPowerupMaterial/Frame/UnitListView", "Pick", "1005");
		Tap("TutoUnitPowerupMaterial/Frame/UnitListView", "Pick", "1006");
		Tap("TutoUnitPowerupMaterial/OkButton", "OnClick");
		// After the composition, money is 800 and the resume point has moved on to TutoStage2.
		Tap("TutoUnitPowerup2/UnitPowerupView", "CheckComposition");
		Assert.Equal(800, UserInfoManager.Instance.UserMoney);
		Assert.Equal("TutoStage2", PlayerPrefs.GetString(Defs.TUTO_PLAYER_PREFS_KEY.RESUME_SCENE.ToString()));
		Reach("TutoUnitPowerupResult");
		Tap("TutoUnitPowerupResult/ResultUnitFrame", "PushSkip");
		Tap("TutoUnitPowerupResult/OkButton", "OnClick");
		Tap("TutoStage2/Next", "OnClick");
		Tap("TutoGachaTop/Next", "OnClick");

		Assert.Equal(50, UserInfoManager.Instance.UserWallet);	// the fake wallet
		Tap("TutoGacha/Frame/GachaList/TutoRareGacha(Clone)", "OnClickSingleGacha");
		// The single draw loads GachaAnim and has already moved the resume point to TutoFinish.
		Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "GachaAnim", 900));
		Assert.Equal("TutoFinish", PlayerPrefs.GetString(Defs.TUTO_PLAYER_PREFS_KEY.RESUME_SCENE.ToString()));
		StandIn.SetMouse(0, true, new Vector3(0f, 0f, 0f));	// the flick up
		StandIn.Frames(3);
		StandIn.SetMouse(0, false, new Vector3(0f, 400f, 0f));
		// 800 frames let the animation play out. A press and release at the centre then moves on.
		StandIn.Frames(800);
		StandIn.SetMouse(0, true, Vector3.zero);
		StandIn.SetMouse(0, false, Vector3.zero);
		Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "GachaAnim2", 900));
		// Waits for the drawn unit's name label, found by absolute path, to show the expected
		// name.
		Assert.True(StandIn.RunUntil(() => GameObject.Find("/GachaAnim2/UnitInfoFrame/unitName").GetComponent<UILabel>().text == "ライトドラゴン", 300));
		// A further press leaves the result for the supporter detail.
		StandIn.SetMouse(0, true, Vector3.zero);
		Reach("TutoSupporterDetail");
		Tap("TutoSupporterDetail/Next", "OnClick");
		Tap("TutoFinish/Next", "OnClick");
		Assert.True(StandIn.RunUntil(() => GameObject.Find("LoginBonus") != null, 900));	// Home, which opens the login bonus
	}
}
