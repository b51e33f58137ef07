/*
 * Registers the builders for the quest and stage lists, supporter choice, team confirmation,
 * supporter apply, battle boot, the battle itself and the three result screens, each under its
 * scene name in StandIn.Scenes, plus a ParticleSystem prefab for every battle effect name. Each
 * builder creates named GameObjects, adds the components their views expect, and uses Set to put
 * children and prefabs into fields by name, as scene data would. MainGame builds prefab templates
 * first, then the scene objects, and only then cross-links the managers, because many of them
 * point at each other. AreaClipEvents and ClipEvent count Update frames and then send the message
 * an animation clip event would send, while BoardPrint writes the board, HP and defeat state to
 * the console.
 */
using UnityEngine;
using Maingame;
using static Scene;

/// <summary>
/// Quests and battle: the menu screens Quest, QuestSpecial, Stage, StageSpecial, Supporter, TeamConfirm, SupporterApply,
/// MainGameBoot (also a whole scene: Boot resumes a saved battle there), the battle MainGame, and MainGameResult with
/// its screens MainGameResultUnit and MainGameResultScore.
/// </summary>
public static partial class Scenes
{
	static readonly string[] battleEffects = { "BeforeEffectRed", "BeforeEffectBlue", "BeforeEffectGreen", "BeforeEffectYellow", "BeforeEffectPurple",
		"SimpleFlame", "SimpleWater", "SimpleTree", "SimpleHoly", "SimpleDark", "WholeFlame", "WholeWater", "WholeTree", "WholeHoly", "WholeDark",
		"CharaAuraRed", "CharaAuraBlue", "CharaAuraGreen", "CharaAuraYellow", "CharaAuraPurple",
		"PanelChainFlashRed", "PanelChainFlashBlue", "PanelChainFlashGreen", "PanelChainFlashYellow", "PanelChainFlashPurple",
		"PanelVanishRed", "PanelVanishBlue", "PanelVanishGreen", "PanelVanishYellow", "PanelVanishPurple",
		"ChargeLevel1", "ChargeLevel2", "ChargeLevel3", "ChargeCircle", "StarTrail", "PanelLockEnd", "GaugeHeal", "GaugeDamage", "DropMoney",
		"SkillReady", "SkillExecutable", "SkillInvoke", "SkillDelayTurn", "Poison", "PanelChange", "PanelReset",
		"SkillSimpleFlameMiddle", "SkillSimpleFlameLarge", "SkillWholeFlameSmall" };

	static void RegisterBattle()
	{
		foreach (string effect in battleEffects)
			StandIn.Prefabs["Scene/MainGame/Effect/" + effect] = go => go.AddComponent<ParticleSystem>();
		// Quest and QuestSpecial share one builder and differ only in screen name and quest type;
		// Stage and StageSpecial below do the same.
		StandIn.Scenes["Quest"] = () => QuestScreen("Quest", Defs.QUEST_TYPE.NORMAL);
		StandIn.Scenes["QuestSpecial"] = () => QuestScreen("QuestSpecial", Defs.QUEST_TYPE.SP);
		StandIn.Scenes["Stage"] = () => StageScreen("Stage", Defs.QUEST_TYPE.NORMAL);
		StandIn.Scenes["StageSpecial"] = () => StageScreen("StageSpecial", Defs.QUEST_TYPE.SP);
		StandIn.Scenes["Supporter"] = () => {
			var root = Screen("Supporter");
			root.AddComponent<SlideAnimation>();
			var list = Obj<SupporterListView>("SupporterList", root);
			list.gameObject.AddComponent<UIScrollView>();
			list.ListItemPrefab = Prefab("ListItemSupporter", go => go.AddComponent<ListItemSupporter>());
		};
		// Each team frame prefab gets a focus child made with the false flag, a supporter
		// thumbnail, and the parts TeamPage adds.
		StandIn.Scenes["TeamConfirm"] = () => {
			var view = Screen("TeamConfirm").AddComponent<TeamConfirmView>();
			view.QuestNameObject = Obj<UILabel>("QuestName", view.gameObject).gameObject;
			view.StageNameObject = Obj<UILabel>("StageName", view.gameObject).gameObject;
			Obj<OnClickSceneChange>("SupporterApplyButton", view.gameObject).SetScene(global::MenuMain.Scenes.SupporterApply);
			view.gameObject.AddComponent<SlideAnimation>();
			var pages = Obj<SlideAnimation>("ScrollViewRoot", view.gameObject).gameObject;
			var teams = Obj<TeamConfirmScrollView>("TeamConfirmScrollView", pages);
			teams.gameObject.AddComponent<UIPanel>();
			view.scrollView = teams.gameObject.AddComponent<UIScrollView>();
			teams.gameObject.AddComponent<FlickPages>();
			teams.ObjConfirmView = view.gameObject;
			teams.ObjScrollViewRoot = pages;
			// The chained assignment makes the scroll view and the confirm view hold the same
			// TopLevelWidget object, so both act on one widget.
			teams.ObjTopLevelWidget = view.ObjTopLevelWidget = Obj<SlideAnimation>("TopLevelWidget", view.gameObject).gameObject;
			teams.ObjScrollPointer = Pointer(view.gameObject);
			teams.prefabFrame = Prefab("TeamConfirmFrame", go => {
				go.AddComponent<UISprite>();
				var frame = go.AddComponent<TeamConfirmFrame>();
				// The false flag is also used for LevelupAnimation, whose ClipEvent waits for it
				// to show, so focus likewise starts out hidden.
				frame.focus = Obj("focus", go, false);
				Obj<UISprite>("Supporter", go).gameObject.AddComponent<ThumbnailButton>();
				TeamPage(frame);
			});
		};
		StandIn.Scenes["SupporterApply"] = () => {
			var view = Screen("SupporterApply").AddComponent<SupporterApplyView>();
			view.SupporterBoxObject = Obj<SupporterBoxSupporterApply>("SupporterBox", view.gameObject).gameObject;
			view.TextBoxObject = Obj<TextBoxSupporterApply>("TextBox", view.gameObject).gameObject;
		};
		// Common and MenuRoot are built before the screen, which lets MainGameBoot also serve as a
		// whole scene and not only as a menu screen.
		StandIn.Scenes["MainGameBoot"] = () => {
			Common();
			MenuRoot();
			Screen("MainGameBoot").AddComponent<MainGameBoot>();
		};
		// The puzzle type is a parameter so that a PuzzleManager subclass can be put on the board
		// object in its place.
		StandIn.Scenes["MainGame"] = () => MainGame(typeof(PuzzleManager));
		StandIn.Scenes["MainGameResult"] = () => {
			Common();
			Audio();
			MenuRoot();
			var view = Screen("MainGameResult").AddComponent<MainGameResultView>();
			// Each of the five message objects is created under the same name as the view field it
			// fills, and each gets a TweenPosition.
			foreach (string message in new[] { "RecoveryMessage", "ActionPtMessage", "FriendCntMessage", "CostMessage", "FirstClearMessage" })
				Set(view, message, Obj<TweenPosition>(message, view.gameObject).gameObject);
			view.LevelupAnimation = Obj("LevelupAnimation", view.gameObject, false);
			// The AnimTrigger lives on LevelupAnimation itself, and its ClipEvent sends
			// OnTextFinish to that object on the 20th frame after it is enabled.
			view._animTrigger = view.LevelupAnimation.AddComponent<AnimTrigger>();
			view.LevelupAnimation.AddComponent<ClipEvent>().method = "OnTextFinish";
		};
		StandIn.Scenes["MainGameResultUnit"] = () => {
			var view = Screen("MainGameResultUnit").AddComponent<MainGameResultUnitView>();
			// Five result items are built here, each given the three book atlas names.
			Set(view, "gachaResultItemList", ResultItems(view.gameObject, 5, "book1", "book2", "book3"));
		};
		StandIn.Scenes["MainGameResultScore"] = () => {
			var view = Screen("MainGameResultScore").AddComponent<MainGameResultScoreView>();
			view.gameObject.AddComponent<SlideAnimation>();
			var list = Obj<ScoreItemList>("ScoreItemList", view.gameObject);
			Set(list, "prefabItem", Prefab("ScoreItem", go => { go.AddComponent<ScoreItemFrame>(); go.AddComponent<SlideAnimation>(); }));
			Set(view, "_scoreItemList", list);
			var stars = Obj<StarFrame>("StarFrame", view.gameObject);
			// Star0 to Star2 are built inside the loop, each with a scale tween and a Light child
			// that carries an alpha tween, and the finished array goes into starList.
			var starList = new UISprite[3];
			for (int i = 0; i < 3; i++)
			{
				starList[i] = Obj<UISprite>("Star" + i, stars.gameObject, false);
				starList[i].gameObject.AddComponent<TweenScale>();
				Obj<TweenAlpha>("Light", starList[i].gameObject);
			}
			Set(stars, "starList", starList);
			Set(view, "_starFrame", stars);
			var gauge = Obj<ScoreGaugeFrame>("ScoreGaugeFrame", view.gameObject);
			// Each gauge star object has the same name as the field it fills, so one loop both
			// creates and assigns them.
			foreach (string star in new[] { "_singleStar", "_doubleStar", "_thirdStar" })
			{
				var sprite = Obj<UISprite>(star, gauge.gameObject);
				sprite.gameObject.AddComponent<TweenAlpha>();
				Set(gauge, star, sprite.gameObject);
			}
			var bar = Obj<UISprite>("_gauge", gauge.gameObject);
			bar.gameObject.AddComponent<TweenScale>();
			Set(gauge, "_gauge", bar);
			Set(view, "_scoreGaugeFrame", gauge);
			var supporter = Obj<SupporterView>("SupporterDialog", view.gameObject);
			Set(supporter, "Dialog", Obj<TweenPosition>("Dialog", supporter.gameObject).gameObject);
			Set(supporter, "_thumbnail", Obj<ThumbnailButton>("Thumbnail", supporter.gameObject).gameObject);
			Set(view, "_supporterDialg", supporter);
		};
	}

	/// <summary>
	/// Unlike the stage list, the quest list's root screen slides, and that same root is also
	/// passed to the view as questListRoot.
	/// </summary>
	static void QuestScreen(string name, Defs.QUEST_TYPE type)
	{
		var root = Screen(name);
		root.AddComponent<SlideAnimation>();
		var view = Obj<QuestListView>("QuestList", root);
		view.gameObject.AddComponent<UIScrollView>();
		view.type = type;
		view.questListRoot = root;
		view.ListItemPrefab = Prefab("ListItemQuest", go => {
			go.AddComponent<UISprite>();
			Set(go.AddComponent<ListItemQuest>(), "FrameTx2", Obj<UISprite>("FrameTx2", go).gameObject);
		});
	}

	static void StageScreen(string name, Defs.QUEST_TYPE type)
	{
		var root = Screen(name);
		// The root here gets no SlideAnimation; only the Dialog child slides.
		var view = Obj<StageListView>("StageList", root);
		view.gameObject.AddComponent<UIScrollView>();
		view.type = type;
		view.ObjDialog = Obj<SlideAnimation>("Dialog", root).gameObject;
		view.ListItemStage = Prefab("ListItemStage", go => go.AddComponent<ListItemStage>());
	}

	/// The battle: the managers the Maingame classes hold, wired as the scene data would, the prefabs they instantiate, the tags they find;
	/// its puzzle is of puzzleType.
	static void MainGame(System.Type puzzleType)
	{
		Common();
		Audio();
		// One CompStr template fills both the _compStrObj and _comboStrObj fields of every panel.
		var tCompStr = Prefab("CompStr", go => { go.AddComponent<UILabel>(); go.AddComponent<CompStr>(); });
		var tPanel = Prefab("Panel", go => {
			go.AddComponent<SpriteRenderer>();
			var panel = go.AddComponent<Panel>();
			Set(panel, "_compStrObj", tCompStr);
			Set(panel, "_comboStrObj", tCompStr);
		});
		// The Player, Enemy, EffectAttackText, MainCamera and UILayout tags are what the battle
		// code finds these objects by, so renaming them breaks those lookups.
		var tPlayer = Prefab("Player", go => { go.tag = "Player"; go.AddComponent<MeshRenderer>(); go.AddComponent<BoxCollider>(); go.AddComponent<Player>(); });
		var tEnemy = Prefab("Enemy", go => {
			go.tag = "Enemy";
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			Obj("HpGauge", go);
			Obj<UILabel>("TurnText", go);
			go.AddComponent<Enemy>();
		});
		var tNumber = Prefab("NumberText", go => { go.AddComponent<UILabel>(); go.AddComponent<NumberText>(); });
		var tAttackText = Prefab("EffectAttackText", go => {
			go.tag = "EffectAttackText";
			Obj<UILabel>("text", go).gameObject.AddComponent<Animation>();
			Obj<ParticleSystem>("ElectricCharge", go);
			go.AddComponent<EffectAttackText>();
		});
		var tSkillIcon = Prefab("SkillIcon", go => go.AddComponent<TweenPosition>());

		Obj<Camera>("Main Camera").tag = "MainCamera";
		Obj("UILayout").tag = "UILayout";
		// GameDataAPI, MainGameManager, QuestManager and TouchManager share one object, so
		// GetComponent calls between them resolve on it.
		var main = Obj("_MainGameManager");
		var api = main.AddComponent<GameDataAPI>();
		var mgm = main.AddComponent<MainGameManager>();
		var quest = main.AddComponent<QuestManager>();
		main.AddComponent<TouchManager>();
		var puzzleObj = Obj("_PuzzleManager");
		puzzleObj.transform.position = new Vector3(-1.93f, -4.2f, 0f);
		puzzleObj.AddComponent<PanelBase>();
		// AddComponent returns a Component, and the cast throws InvalidCastException unless
		// puzzleType is PuzzleManager or derives from it.
		var puzzle = (PuzzleManager)puzzleObj.AddComponent(puzzleType);
		// BoardPrint reads the puzzle through GetComponent<PuzzleManager>(), so it has to sit on
		// this same object.
		puzzleObj.AddComponent<BoardPrint>();
		var next = Obj("NextPanel");
		next.transform.position = new Vector3(-1f, 0.3f, 7f);
		// The stop effect is deactivated right after it is built, so it stays hidden until the
		// puzzle shows it.
		var stop = Obj<MeshRenderer>("PuzzleStopEffect").gameObject;
		stop.AddComponent<PuzzleStopEffectFront>();
		stop.SetActive(false);
		var timer = Obj<MeshRenderer>("Timer").gameObject;
		Obj<MeshRenderer>("Back", timer);
		timer.AddComponent<Maingame.Timer>();
		var battle = Obj<BattleManager>("_BattleManager");
		var effects = Obj<EffectManager>("_EffectManager");
		var skills = Obj<SkillManager>("_SkillManager");
		var hp = Obj<PlayerHpGauge>("PlayerHpGauge");
		var skillPop = Obj("SkillPopUp");
		Obj<UILabel>("SkillName", skillPop);
		Obj<UILabel>("SkillText", skillPop);
		var exe = Obj<UIButton>("ExeButton", skillPop).gameObject;
		exe.AddComponent<UISprite>();
		var skillPopUp = skillPop.AddComponent<SkillPopUp>();
		Set(skillPopUp, "exeButton", exe);
		var statusPop = Obj("StatusPopUp");
		Obj<UILabel>("Text", statusPop);
		var statusPopUp = statusPop.AddComponent<StatusPopUp>();
		var enemySkillPop = Obj("EnemySkillPopUp");
		Obj<UILabel>("SkillName", enemySkillPop);
		enemySkillPop.AddComponent<EnemySkillPopUp>();
		var continuePop = Obj("ContinuePopUp");
		Obj<UILabel>("WalletText", continuePop);
		var continuePopUp = continuePop.AddComponent<ContinuePopUp>();
		Set(continuePopUp, "gameDataApi", api);

		// The base and move areas each get an AreaSprite. The boss, clear and game-over areas
		// start inactive; the boss and clear sprites send EndAnimationBossStart and EndAnimation
		// once they show.
		var areas = Obj<AreaManager>("AreaManager");
		areas._areaBase = Obj("AreaBase");
		areas.AreaCsBase = AreaSprite(areas._areaBase);
		areas._areaMove = Obj("AreaMove");
		areas.AreaCsMove = AreaSprite(areas._areaMove);
		areas._areaBoss = Obj("AreaBoss");
		var boss = Obj<AreaMoveCheck>("AreaBossSprite", areas._areaBoss);
		boss.gameObject.AddComponent<Animation>();
		boss.gameObject.AddComponent<AreaClipEvents>().clipEvent = "EndAnimationBossStart";
		areas._areaBoss.SetActive(false);
		areas._areaClear = Obj("AreaClear");
		Obj<AreaMoveCheck>("AreaClearSprite", areas._areaClear).gameObject.AddComponent<AreaClipEvents>().clipEvent = "EndAnimation";
		areas._areaClear.SetActive(false);
		areas._areaGameOver = Obj("AreaGameOver");
		Obj<Animation>("GameOver", areas._areaGameOver);
		areas._areaGameOver.SetActive(false);
		areas._areaBattleAreaStrObj = Obj<BattleArea>("BattleAreaStr").gameObject;
		Set(areas, "questManagerCs", quest);
		Set(areas, "gameDataApi", api);

		var option = Obj<OptionMenu>("OptionMenu");
		foreach (string label in new[] { "objMainAreaName", "objSubAreaName", "objProgressLabel" })
			Set(option, label, Obj<UILabel>(label, option.gameObject).gameObject);
		Set(option, "questManager", quest);
		Set(option, "gameDataApi", api);
		Set(option, "areaManager", areas);

		// The wiring comes last because references run both ways, for example quest to mgm and mgm
		// to quest, and api to quest and quest to api, so every object has to exist before any of
		// them is set.
		Set(mgm, "questManagerCs", quest);
		Set(mgm, "puzzleManager", puzzle);
		Set(quest, "mainManager", mgm);
		Set(quest, "puzzleManager", puzzle);
		Set(quest, "battleManager", battle);
		Set(quest, "areaManager", areas);
		Set(quest, "skillManager", skills);
		Set(quest, "statusPopUp", statusPopUp);
		Set(quest, "skillPopUp", skillPopUp);
		Set(quest, "gameDataApi", api);
		Set(quest, "continuePopUp", continuePopUp);
		Set(api, "_puzzleManager", puzzle);
		Set(api, "questManagerCs", quest);
		Set(api, "battleManager", battle);
		Set(api, "skillManager", skills);
		Set(puzzle, "objPanel", tPanel);
		Set(puzzle, "objNextPanelRoot", next);
		Set(puzzle, "objPuzzleStopEffect", stop);
		Set(puzzle, "objEffectManager", effects.gameObject);
		Set(puzzle, "objTimer", timer);
		Set(battle, "objPlayer", tPlayer);
		Set(battle, "objEnemy", tEnemy);
		Set(battle, "objNumberText", tNumber);
		Set(battle, "objEffectManager", effects.gameObject);
		Set(battle, "objSkillManager", skills.gameObject);
		Set(battle, "objPlayerHpGauge", hp.gameObject);
		// The effect manager and the battle manager hold each other's GameObjects.
		Set(effects, "objBattleManager", battle.gameObject);
		Set(effects, "objEffectAttackText", tAttackText);
		Set(skills, "objBattleManager", battle.gameObject);
		Set(skills, "objPuzzleManager", puzzleObj);
		Set(skills, "objEffectManager", effects.gameObject);
		Set(skills, "objSkillPopUp", skillPop);
		Set(skills, "objEnemySkillPopUp", enemySkillPop);
		Set(skills, "objSkillIcon", tSkillIcon);
		Set(hp, "objEffect", effects.gameObject);
		Set(hp, "objNumberText", tNumber);
	}

	/// An area background: the sprite with its Area, the move clip and the clip's event.
	static Area AreaSprite(GameObject parent)
	{
		// AreaClipEvents on this sprite finds the Area with GetComponent, so Area has to be on the
		// same object; the caller stores the returned Area in AreaCsBase or AreaCsMove.
		var sprite = Obj<MeshRenderer>("AreaSprite", parent).gameObject;
		sprite.AddComponent<Animation>();
		sprite.AddComponent<AreaClipEvents>().clipEvent = "BackColorDefault";
		return sprite.AddComponent<Area>();
	}
}

/// <summary>
/// Stand-in for the events that the area animation clips call at their end (scene data the engine stand-in cannot know):
/// on an area sprite, BackColorDefault about 20 frames after its move clip starts;
/// on the boss and clear sprites, EndAnimation (EndAnimationBossStart for the boss) about 20 frames after they show.
/// </summary>
public class AreaClipEvents : MonoBehaviour
{
	/// <summary>
	/// The method name sent to this object's components once the clip counts as finished.
	/// </summary>
	public string clipEvent;
	/// <summary>
	/// Counts consecutive Update calls during which the area animation is playing.
	/// </summary>
	int frames;

	void Update()
	{
		Area area = GetComponent<Area>();
		// An Area takes precedence; an object without one has to carry an AreaMoveCheck, or
		// GetComponent returns null and reading _isAreaAnimation throws.
		bool playing = area != null ? area._isAreaAnimation : GetComponent<AreaMoveCheck>()._isAreaAnimation;
		// Resetting whenever the animation is not playing makes each playback count from zero.
		if (!playing) { frames = 0; return; }
		// With the prefix increment, calls 1 to 19 return early and the 20th sends; frames then
		// drops to 0, so a clip still playing sends again every 20 frames.
		if (++frames < 20) return;
		frames = 0;
		// SendMessage reaches every MonoBehaviour on this GameObject; with Unity's default
		// options, a message that no component handles logs an error.
		gameObject.SendMessage(clipEvent);
	}
}

/// <summary>
/// The host's picture of the board (there is no drawing): when the board waits for a trace, prints each panel's colour and
/// point with its world position, a row a line from the top: "[board] colour:point@x,y ...", and the party's and enemies' HP;
/// when the continue popup opens, "[battle] defeated: continue? wallet N".
/// </summary>
public class BoardPrint : MonoBehaviour
{
	/// <summary>
	/// Both flags hold the previous frame's state, so output appears only on the frame a condition
	/// turns true.
	/// </summary>
	bool shown, defeated;

	void Update()
	{
		var quest = (QuestManager)FindObjectOfType(typeof(QuestManager));
		// The private status fields are read through Scene.Get and compared by their ToString
		// names, so the board counts as waiting only when the puzzle is in WAIT and the quest is
		// in PLAYER_DATA_CHECK.
		bool waiting = Scene.Get(GetComponent<PuzzleManager>(), "status").ToString() == "WAIT" && Scene.Get(quest, "quest_status").ToString() == "PLAYER_DATA_CHECK";
		if (waiting && !shown)
		{
			var panels = (Panel[,])Scene.Get(GetComponent<PuzzleManager>(), "panels");
			var battle = (BattleManager)FindObjectOfType(typeof(BattleManager));
			string enemies = "";
			// Each enemy is written as " hp/max(turn)", for example " 120/300(2)".
			foreach (Enemy e in (System.Collections.Generic.List<Enemy>)Scene.Get(battle, "enemies")) enemies += " " + e.Hp + "/" + e.MaxHp + "(" + e.NowTurn + ")";
			System.Console.WriteLine("[battle] area " + quest.nowAreaId + " hp " + battle.PlayerHp + " enemies" + enemies);
			// Rows run from the highest y index down to 0 and x runs upward, so on a board 6 wide
			// and 5 high the first line printed is y = 4 with six entries.
			for (int y = panels.GetLength(1) - 1; y >= 0; y--)
			{
				string row = "[board]";
				for (int x = 0; x < panels.GetLength(0); x++)
				{
					Panel p = panels[x, y];
					// An empty cell prints " -". The invariant culture keeps "." as the decimal
					// point, and "0.##" drops trailing zeros, so a position of -1.5, 2.0 prints as
					// "@-1.5,2".
					row += p == null ? " -" : string.Format(System.Globalization.CultureInfo.InvariantCulture, " {0}:{1}@{2:0.##},{3:0.##}", p.panelColorNum, p.panelPoint, p.transform.position.x, p.transform.position.y);
				}
				System.Console.WriteLine(row);
			}
		}
		// Setting shown after the block lets the board print again the next time waiting turns
		// true.
		shown = waiting;
		var popUp = (ContinuePopUp)FindObjectOfType(typeof(ContinuePopUp));
		// The wallet text is printed once, on the frame the popup opens.
		if (popUp.OpenFlag && !defeated) System.Console.WriteLine("[battle] defeated: continue? wallet " + popUp.transform.FindChild("WalletText").GetComponent<UILabel>().text);
		defeated = popUp.OpenFlag;
	}
}

/// <summary>Stand-in for a clip's event: calls the method on its object about 20 frames after the object shows (its clip plays on show).</summary>
public class ClipEvent : MonoBehaviour
{
	public string method;
	int frames;

	/// <summary>
	/// Resetting on every enable makes each showing count from zero again.
	/// </summary>
	void OnEnable() { frames = 0; }

	/// <summary>
	/// Because the test is == 20 rather than &gt;= 20, the method is sent once per enable, on the
	/// 20th Update after it.
	/// </summary>
	void Update() { if (++frames == 20) gameObject.SendMessage(method); }
}
