using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// The tutorial (job 18): the resume point and the starter pick; the first tutorial battle's scripted boards, won by tracing them.
public class TutorialTests : IDisposable
{
	readonly TestServer server;

	public TutorialTests()
	{
		StandIn.PlayerPrefsFile = null;
		StandIn.Reset();
		User.ResetUserId();
		User.ResetUserKey();
		Cache.getInstance().clear();
		CacheExp.getInstance().clear();
		if (StandIn.Scenes.Count == 0) Scenes.Register();
		server = new TestServer(new Dictionary<string, string> { { "user-get_user_info", TestServer.Data("variants/tutorial/user-get_user_info.json") } });
	}

	public void Dispose()
	{
		server.Dispose();
		StandIn.Reset();
	}

	static void Reach(string root)
	{
		StandIn.RunUntil(() => GameObject.Find(root) != null && !StandIn.Busy, 3000);
		Assert.NotNull(GameObject.Find(root));
	}

	[Fact]
	public void ANewUserResumesAtTheSavedScreenAndPicksAStarter()
	{
		PlayerPrefs.SetString(Defs.TUTO_PLAYER_PREFS_KEY.RESUME_SCENE.ToString(), "TutoCharaSelect");
		Application.LoadLevel("Boot");
		Reach("TutoCharaSelect");
		Assert.Equal("TutoCharaSelect", Application.loadedLevelName);

		var view = GameObject.Find("TutoCharaSelect").GetComponent<TutoCharaSelectView>();
		view.PushSelect(2);
		StandIn.Frames(30);
		view.PushYes2();
		Reach("TutoStage1");
		Assert.Equal(2, PlayerPrefs.GetInt(Defs.TUTO_PLAYER_PREFS_KEY.TUTO_LEADER_ID.ToString()));
		Assert.Equal("TutoStage1", PlayerPrefs.GetString(Defs.TUTO_PLAYER_PREFS_KEY.RESUME_SCENE.ToString()));
		Assert.Null(GameObject.Find("TutoCharaSelect"));
	}

	/// Drags the held panel through the cells (x, y) of the board at (-1.93, -4.2), 0.965 by 0.96 apart.
	static void Trace(params int[] cells)
	{
		for (int i = 0; i < cells.Length; i += 2)
		{
			StandIn.SetMouse(0, true, new Vector3(-1.93f + 0.965f * cells[i], -4.2f + 0.96f * cells[i + 1], 0f));
			StandIn.Frames(2);
		}
		StandIn.SetMouse(0, false, new Vector3(0f, 0f, 0f));
		StandIn.Frames(2);
	}

	[Fact]
	public void TheFirstTutorialBattleDealsItsScriptedBoardsAndIsWonByTracingThem()
	{
		Application.LoadLevel("Boot");
		Reach("TutoRule");
		GameObject.Find("TutoRule/Next").SendMessage("OnClick");
		StandIn.RunUntil(() => Application.loadedLevelName == "TutoMainGame", 3000);
		var puzzle = GameObject.Find("_PuzzleManager").GetComponent<TutorialMaingame.PuzzleManager>();
		var board = (Maingame.Panel[,])Scene.Get(puzzle, "panels");
		var boards = new TutorialMaingame.GameDataAPI();
		// turn 1: board 1 alone, blanks elsewhere; blue and red merge through the blanks (2 points: nothing vanishes)
		Assert.True(StandIn.RunUntil(() => puzzle.GetIsPuzzleStop(), 3000));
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
		Trace(0, 1, 0, 2, 0, 3);
		Assert.Equal(2, board[0, 3].GetPanelPoint());
		Assert.Null(board[0, 1]);
		// turn 2: the green top row slays the first enemy; turn 3: three pairs slay the boss
		Assert.True(StandIn.RunUntil(() => puzzle.GetIsPuzzleStop() && board[2, 4] != null && board[2, 4].GetPanelColorNum() == 3, 3000));
		Trace(0, 4, 1, 4, 2, 4, 3, 4, 4, 4);
		Assert.True(StandIn.RunUntil(() => puzzle.GetIsPuzzleStop() && board[2, 3] != null && board[2, 3].GetPanelPoint() == 2, 3000));
		Trace(1, 3, 2, 3);
		Trace(1, 2, 2, 2);
		Trace(1, 1, 2, 1);
		Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "TutoCharaSelect", 3000));
	}
}
