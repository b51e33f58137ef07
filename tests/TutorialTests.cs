using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// The tutorial (job 18): the resume point and the starter pick; the tutorial battle's scripted board.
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

	[Fact]
	public void TheTutorialBattleDealsItsScriptedBoard()
	{
		Application.LoadLevel("Boot");
		Reach("TutoRule");
		GameObject.Find("TutoRule/Next").SendMessage("OnClick");
		StandIn.RunUntil(() => Application.loadedLevelName == "TutoMainGame", 3000);
		Assert.Equal("0", PlayerPrefs.GetString(Defs.TUTO_PLAYER_PREFS_KEY.TUTORIAL_MAINGAME_ID.ToString()));
		var puzzle = GameObject.Find("_PuzzleManager").GetComponent<TutorialMaingame.PuzzleManager>();
		Assert.True(StandIn.RunUntil(() => puzzle.GetIsPuzzleStop(), 3000));

		var board = (Maingame.Panel[,])Scene.Get(puzzle, "panels");
		foreach (Dictionary<string, object> cell in new TutorialMaingame.GameDataAPI().getTutoPanel(1))
		{
			Maingame.Panel panel = board[Convert.ToInt32(cell["x"]), Convert.ToInt32(cell["y"])];
			Assert.Equal(Convert.ToInt32(cell["color"]), panel.GetPanelColorNum());
			Assert.Equal(Convert.ToInt32(cell["point"]), panel.GetPanelPoint());
		}
	}
}
