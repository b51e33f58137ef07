using System;
using System.Collections.Generic;
using Maingame;
using UnityEngine;
using Xunit;

/// Quests and battle: from a boot against the game server stand-in through the quest, stage, supporter and
/// team screens into the battle, traces drawn with the mouse from the board's own state, the result screens; then the rules
/// of the battle: chains and combos, damage, enemy turns, skills, the per-turn save, defeat and the result string.
public class BattleTests : GameTest
{
	/// From Home through the first quest, its first stage and the first supporter into the battle, up to the first trace.
	static void ToBattle()
	{
		MenuMain.Instance.pushScene(MenuMain.Scenes.Quest);
		Settle();
		Tap("Quest/QuestList/ListItemQuest(Clone)", "OnClick");
		Tap("Stage/StageList", "changeScene", 0);
		Tap("Supporter/SupporterList/ListItemSupporter(Clone)", "OnClick");
		UnityEngine.Random.seed = 7;
		Tap("TeamConfirm", "changeScene");
		Assert.True(StandIn.RunUntil(WaitingForTrace, 3000));
	}

	static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	static bool WaitingForTrace()
	{
		var puzzle = Find<PuzzleManager>();
		return puzzle != null && Scene.Get(puzzle, "status").ToString() == "WAIT" && Scene.Get(Find<QuestManager>(), "quest_status").ToString() == "PLAYER_DATA_CHECK";
	}

	static Panel[,] Board { get { return (Panel[,])Scene.Get(Find<PuzzleManager>(), "panels"); } }

	static List<Enemy> Enemies { get { return (List<Enemy>)Scene.Get(Find<BattleManager>(), "enemies"); } }

	/// The longest path of same-coloured neighbours that a finger could draw, from the board as the PuzzleManager holds it.
	static List<Panel> LongestTrace()
	{
		Panel[,] b = Board;
		var best = new List<Panel>();
		foreach (Panel start in b)
		{
			var path = new List<Panel> { start };
			for (Panel cur = start, next = null; path.Count < 9; cur = next, next = null)
			{
				foreach (Panel p in b)
					if (next == null && !path.Contains(p) && p.GetPanelColorNum() == start.GetPanelColorNum() && p.GetPanelColorNum() != GameCommonConf.ELEMENT_HINDER
						&& Vector3.Distance(p.transform.position, cur.transform.position) < 1.1f) next = p;
				if (next == null) break;
				path.Add(next);
			}
			if (path.Count > best.Count) best = path;
		}
		return best;
	}

	/// Presses on the first panel, moves over the others and releases, a frame a step.
	static void Trace(params Panel[] path)
	{
		StandIn.SetMouse(0, true, path[0].transform.position);
		StandIn.Frame();
		for (int i = 1; i < path.Length; i++) { StandIn.SetMouse(0, true, path[i].transform.position); StandIn.Frame(); }
		StandIn.SetMouse(0, false, path[path.Length - 1].transform.position);
		StandIn.Frame();
	}

	/// Lets the turn's timer run out and the battle play, up to the next trace, the continue popup or another scene.
	static void EndTurn()
	{
		StandIn.RunUntil(() => !WaitingForTrace(), 30);
		StandIn.RunUntil(() => WaitingForTrace() || Application.loadedLevelName != "MainGame" || Find<ContinuePopUp>().OpenFlag
			|| PlayerPrefs.HasKey(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_RESULT_KEY.ToString()), 3000);
	}

	static string SentResult()
	{
		string enc = (string)Cache.getInstance().get(Defs.CACHE_KEY.MAINGAME_DATA_RESULT_KEY) ?? EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_RESULT_KEY.ToString());
		return CryptAES.getDecryptString(enc);
	}

	[Fact]
	public void QuestListKeepsOpenQuestsStageRecoversStaminaAndTeamConfirmStartsTheBattle()
	{
		Boot(new Dictionary<string, string> { { "unit-set_before_game_data.team=1", "{\"api_status\":\"NG\"}" } });	// the team shown is team 0
		MenuMain.Instance.pushScene(MenuMain.Scenes.Quest);
		Settle();
		Assert.Equal(2, GameObject.Find("Quest/QuestList").transform.childCount);	// the quest that ended in 2021 is left out
		Tap("Quest/QuestList/ListItemQuest(Clone)", "OnClick");
		var stages = GameObject.Find("Stage/StageList").GetComponent<StageListView>();
		Tap("Stage/StageList", "changeScene", 1);	// 10 stamina of 8
		Assert.True(stages.ObjDialog.activeSelf);
		Assert.Equal(MenuMain.Scenes.Stage, MenuMain.Instance.GetCurrentScene());
		stages.PushStaminaRecoverYes();
		Settle();
		Assert.Equal("スタミナを全回復しました", stages.StaminaText.text);
		Assert.Equal(UserInfoManager.Instance.StaminaMax, UserInfoManager.Instance.StaminaCurrent);
		Tap("Stage/StageList", "changeScene", 0);
		Assert.Equal(MenuMain.Scenes.Supporter, MenuMain.Instance.GetCurrentScene());
		Assert.True(GameObject.Find("Supporter/SupporterList").transform.childCount > 1);
		Tap("Supporter/SupporterList/ListItemSupporter(Clone)", "OnClick");
		Tap("TeamConfirm", "changeScene");
		StandIn.RunUntil(() => Application.loadedLevelName == "MainGame", 600);
		Assert.Equal("MainGame", Application.loadedLevelName);
		Assert.NotNull(Cache.getInstance().get(Defs.CACHE_KEY.MAINGAME_DATA));
		Assert.EndsWith("/bg/forest_front.png?v=1", EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_BKIMG_URL_FRONT.ToString()));
	}

	/// A supporter who is not yet a friend is asked for, the request is sent, and a full friend list is told;
	/// a refused request is not told as sent.
	[Fact]
	public void SupporterApplyAsksANewSupporterSendsTheRequestAndGoesBackToQuest()
	{
		Boot(new Dictionary<string, string> {
			{ "user-apply_user_friend.mid=300001", "{\"api_status\":\"FRIEND_FULL\"}" },
			{ "user-apply_user_friend.mid=300002", "{\"api_status\":\"NG\"}" } });
		MenuMain.Instance.pushScene(MenuMain.Scenes.Quest);
		Settle();
		Action<string> apply = name => {
			Tap("Quest/QuestList/ListItemQuest(Clone)", "OnClick");
			Tap("Stage/StageList", "changeScene", 0);
			foreach (ListItemSupporter item in GameObject.Find("Supporter/SupporterList").GetComponentsInChildren<ListItemSupporter>())
				if (item.lblSupporterName.text == name) { item.gameObject.SendMessage("OnClick"); Settle(); }
			Tap("TeamConfirm/SupporterApplyButton", "OnClick");
		};
		apply("旅人ケン");
		Tap("SupporterApply", "pushApplyYes");
		var refused = Find<SupporterApplyView>();
		Assert.Equal("フレンド申請を行いますか？", ((TextBoxSupporterApply)Scene.Get(refused, "text_box_comp")).lblText.text);
		Assert.True(refused.ApplyYesButtonObject.activeSelf);
		Tap("SupporterApply", "pushApplyNo");
		apply("旅人アオイ");
		var view = Find<SupporterApplyView>();
		var text = (TextBoxSupporterApply)Scene.Get(view, "text_box_comp");
		Assert.Equal("フレンドpt 5ゲット！", text.lblNowPointText.text);
		Assert.Equal("フレンド申請を行いますか？", text.lblText.text);
		Assert.False(view.OkButtonObject.activeSelf);
		Tap("SupporterApply", "pushApplyYes");
		Assert.StartsWith("あなたのフレンド枠がいっぱいのため", text.lblText.text);
		Assert.True(view.OkButtonObject.activeSelf && !view.ApplyYesButtonObject.activeSelf);
		Tap("SupporterApply", "pushOk");
		Assert.Equal(MenuMain.Scenes.Quest, MenuMain.Instance.GetCurrentScene());
	}

	[Fact]
	public void ABattleDrawnFromTheBoardClearsTheQuestAndTheResultScreensShowGoldExpScoreAndStars()
	{
		Boot();
		ToBattle();
		for (int turn = 0; turn < 60 && WaitingForTrace(); turn++)
		{
			Trace(LongestTrace().ToArray());
			EndTurn();
		}
		Assert.StartsWith("id:uq100001001,status:2,area:3,", SentResult());	// kept until the result screen has sent it
		StandIn.RunUntil(() => GameObject.Find("MainGameResult") != null, 600);
		Settle();
		Assert.False(PlayerPrefs.HasKey(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_RESULT_KEY.ToString()));

		// The result: gold, exp, level up, then the units and the score.
		var result = Find<MainGameResultView>();
		for (int i = 0; i < 8 && GameObject.Find("MainGameResult") != null; i++) { Tap("MainGameResult", "SkipButton"); StandIn.Frames(90); }
		Assert.Equal("430", result.Label_getMoney.text);
		Assert.Equal("170", result.Label_getExp.text);
		Assert.Equal("スタミナが全回復しました", result.Label_RecoveryMessage.text);
		StandIn.RunUntil(() => MenuMain.Instance.GetCurrentScene() == MenuMain.Scenes.SupporterDetail, 600);	// a unit got for the first time opens
		Tap("SupporterDetail/BackButton", "OnClick");
		StandIn.Frames(120);
		Tap("MainGameResultUnit", "OnClick");
		var score = Find<MainGameResultScoreView>();
		Tap("MainGameResultScore", "OnOk");	// skips the count-up
		Assert.Equal("16,500", ((UILabel)Scene.Get(Scene.Get(score, "_scoreFrame"), "score")).text);
		Assert.Equal(2, Array.FindAll((UISprite[])Scene.Get(Scene.Get(score, "_starFrame"), "starList"), s => s.gameObject.activeSelf).Length);
		Tap("MainGameResultScore", "OnOk");
		Assert.Contains("★2を達成しました", ((UILabel)Scene.Get(score, "achieveMessage")).text);
		Tap("MainGameResultScore", "OnOk");
		Tap("MainGameResultScore", "OnOk");	// the supporter: a friend request
		var supporter = Find<SupporterView>();
		Assert.True(supporter._isActive);
		Tap("MainGameResultScore/SupporterDialog", "pushYes");
		Assert.StartsWith("フレンド登録申請を送りました", ((UILabel)Scene.Get(supporter, "_applyMessage")).text);
		Tap("MainGameResultScore", "OnOk");
		Assert.Equal(MenuMain.Scenes.EventDetail, MenuMain.Instance.GetCurrentScene());	// Home, which shows the information first
	}

	[Fact]
	public void ATraceChainsSameColoursAndPanelsOfThreeOrMoreVanishAsCombos()
	{
		Boot();
		ToBattle();
		Panel[,] b = Board;
		for (int x = 0; x < 5; x++)
			for (int y = 0; y < 5; y++) { b[x, y].SetPanelColorNum(2 + (x + y) % 4); b[x, y].SetPanelPoint(1); }
		int[] row = { 1, 1, 1, 6, 6 };	// three reds and two hearts at the bottom
		for (int x = 0; x < 5; x++) b[x, 0].SetPanelColorNum(row[x]);
		b[0, 1].SetPanelColorNum(1);
		for (int x = 0; x < 5; x++) b[x, 4].SetPanelColorNum(5);	// a pair left to merge: no new deal
		var puzzle = Find<PuzzleManager>();
		Trace(b[0, 1], b[0, 0], b[1, 0], b[2, 0], b[3, 0]);	// stops at the heart
		Assert.Equal(4, b[2, 0].GetPanelPoint());
		Trace(b[4, 0], b[3, 0]);
		Assert.Equal(2, b[3, 0].GetPanelPoint());
		Assert.Equal(4, puzzle._totalChain);
		Assert.Equal(3, puzzle._maxChain);
		EndTurn();
		Assert.Equal(1, puzzle._totalCombo);	// the red four vanished, the heart two stayed
		Assert.Equal(4, puzzle._maxPanel);
		Assert.Equal(2, Board[3, 0].GetPanelPoint());
		Assert.Equal(6, Board[3, 0].GetPanelColorNum());
	}

	[Fact]
	public void DamageFollowsElementAndComboRatesAndEnemiesActWhenTheirCountdownEnds()
	{
		Assert.Equal(2f, BattleManager.GetElementRate((int)ElementType.Fire, (int)ElementType.Tree));
		Assert.Equal(2f, BattleManager.GetElementRate((int)ElementType.Water, (int)ElementType.Fire));
		Assert.Equal(2f, BattleManager.GetElementRate((int)ElementType.Dark, (int)ElementType.Thunder));
		Assert.Equal(0.5f, BattleManager.GetElementRate((int)ElementType.Fire, (int)ElementType.Water));
		Assert.Equal(1f, BattleManager.GetElementRate((int)ElementType.Fire, (int)ElementType.Dark));

		Boot();
		ToBattle();
		var battle = Find<BattleManager>();
		Func<int, int, float> combo = (n, element) => {
			var data = new Dictionary<int, Dictionary<string, int>>();
			for (int i = 1; i <= n; i++) data[i] = new Dictionary<string, int> { { "element", element }, { "point", 3 }, { "star", 0 } };
			return battle.GetScaleUpRate(data, element);
		};
		Assert.True(combo(5, 3) > combo(1, 3));
		Assert.Equal((GameCommonConf.COMBO_RATE_LIST[10] + 2 * GameCommonConf.COMBO_OVER_ADD_RATE) / GameCommonConf.COMBO_RATE_LIST[1], combo(12, 3) / combo(1, 3), 3);

		// The first slime acts at once, the second a turn later; both start again from their attack_turn.
		Assert.Equal(new[] { 1, 2 }, Enemies.ConvertAll(e => e.NowTurn).ToArray());
		int hp = battle.PlayerHp;
		Panel[,] b = Board;
		for (int x = 0; x < 5; x++)
			for (int y = 0; y < 5; y++) { b[x, y].SetPanelColorNum(1 + (x + 2 * y) % 5); b[x, y].SetPanelPoint(1); }
		for (int x = 0; x < 5; x++) b[x, 4].SetPanelColorNum(5);
		b[0, 0].SetPanelColorNum(3);
		b[1, 0].SetPanelColorNum(3);
		b[1, 0].SetPanelPoint(2);
		Enemies[0].Hp = 100000;
		int before = Enemies[0].Hp;
		Trace(b[0, 0], b[1, 0]);	// a green three on the water slimes: double damage
		EndTurn();
		Assert.Equal(hp - 60, battle.PlayerHp);
		Assert.Equal(new[] { 2, 1 }, Enemies.ConvertAll(e => e.NowTurn).ToArray());
		int attack = (int)((int)Math.Ceiling(195 * GameCommonConf.DROP_RATE_LIST[3]) * combo(1, 3));	// the green unit's attack 195
		Assert.Equal((int)(attack * 2f) - 5, before - Enemies[0].Hp);
	}

	[Fact]
	public void SkillActionsRunWhenTheirCheckPassesAndTheEnemyTurnDelays()
	{
		Boot();
		ToBattle();
		var battle = Find<BattleManager>();
		Assert.False(battle.SkillCheckProbability(new Dictionary<string, object> { { "probability", 0 } }));
		Assert.True(battle.SkillCheckProbability(new Dictionary<string, object> { { "probability", 100 } }));
		Assert.True(battle.SkillTurnDelayCheck());
		battle.StartCoroutine(battle.SkillTurnDelay(new Dictionary<string, object> { { "value", 2 } }));
		StandIn.Frames(60);
		Assert.Equal(new[] { 3, 4 }, Enemies.ConvertAll(e => e.NowTurn).ToArray());
		int hp = Enemies[0].Hp;
		battle.StartCoroutine(battle.SkillSimpleDamage(null, new Dictionary<string, object> { { "value", 10 }, { "element", 1 } }));
		StandIn.Frames(5);
		Assert.NotNull(GameObject.Find("SimpleFlame(Clone)"));	// its effect plays after its sound
		StandIn.Frames(120);
		Assert.True(Enemies[0].Hp < hp);
	}

	[Fact]
	public void EachTurnIsSavedAndAStartAfterAStopResumesTheSavedTurn()
	{
		Boot();
		ToBattle();
		Trace(LongestTrace().ToArray());
		EndTurn();
		var hp = Find<BattleManager>().PlayerHp;
		var enemies = Enemies.ConvertAll(e => e.Hp + "/" + e.NowTurn);
		var colours = new List<int>();
		foreach (Panel p in Board) colours.Add(p.GetPanelColorNum());
		Assert.True(PlayerPrefs.HasKey(Defs.PLAYER_PREFS_KEY.MAINGAME_CONF.ToString()));

		PlayerPrefs.Save();
		Application.LoadLevel("Title");	// the application stops and starts again
		StandIn.Frames(2);
		Tap("Title", "pushStart");
		StandIn.RunUntil(() => Application.loadedLevelName == "MainGameBoot", 3000);
		Settle();
		Tap("CommonDialog/ButtonFrame", "OnClick", 0);	// resume: yes
		Assert.True(StandIn.RunUntil(WaitingForTrace, 3000));
		Assert.Equal(hp, Find<BattleManager>().PlayerHp);
		Assert.Equal(enemies, Enemies.ConvertAll(e => e.Hp + "/" + e.NowTurn));
		var resumed = new List<int>();
		foreach (Panel p in Board) resumed.Add(p.GetPanelColorNum());
		Assert.Equal(colours, resumed);
	}

	[Fact]
	public void DefeatOffersAPaidContinueAndGameOverOrGivingUpSendsTheDefeat()
	{
		Boot(new Dictionary<string, string> { { "quest-get_game_data", TestServer.Data("variants/lose/quest-get_game_data.json") } });
		ToBattle();
		var battle = Find<BattleManager>();
		int maxHp = battle.PlayerHp;
		var popUp = Find<ContinuePopUp>();
		for (int turn = 0; turn < 5 && !popUp.OpenFlag; turn++) { Trace(LongestTrace().ToArray()); EndTurn(); }
		Assert.True(popUp.OpenFlag);
		Assert.Equal(0, battle.PlayerHp);
		Assert.Equal("60", popUp.transform.FindChild("WalletText").GetComponent<UILabel>().text);
		popUp.ContinueGame();
		StandIn.RunUntil(() => battle.PlayerHp > 0, 600);
		Assert.Equal(maxHp, battle.PlayerHp);
		Assert.Equal(59, Find<GameDataAPI>().userInfoWallet);
		EndTurn();
		for (int turn = 0; turn < 5 && !popUp.OpenFlag; turn++) { Trace(LongestTrace().ToArray()); EndTurn(); }
		popUp.GameOver();
		StandIn.RunUntil(() => Application.loadedLevelName == "Home", 900);
		Assert.StartsWith("id:uq100001001,status:3,area:0,", SentResult());
		Assert.False(PlayerPrefs.HasKey(Defs.PLAYER_PREFS_KEY.MAINGAME_CONF.ToString()));

		StandIn.Reset();
		Boot();
		ToBattle();
		var option = Find<OptionMenu>();
		option.OpenPopUp();
		option.DispGiveUpPop();
		option.GiveUpGame();
		StandIn.RunUntil(() => Application.loadedLevelName == "Home", 900);
		Assert.StartsWith("id:uq100001001,status:4,area:0,", SentResult());
	}
}
