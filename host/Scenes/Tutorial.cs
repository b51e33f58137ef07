using UnityEngine;
using static Scene;

/// <summary>
/// The tutorial: each TutoMenuMain.Scenes screen under a root named after it with TORRENIA.TutoScene; loaded whole (Boot resumes
/// at the saved screen, the battle returns to TutoCharaSelect or TutoMainGameResult) it brings the common objects and TutoMenuMain.
/// The tutorial battle TutoMainGame is the battle scene with the tutorial's MainGameManager, GameDataAPI and scripted PuzzleManager.
/// Screens with no view of their own carry a "Next" button (TutoOnClickSceneChange) to the following one.
/// </summary>
public static partial class Scenes
{
	static void RegisterTutorial()
	{
		Next("TutoRule", TutoMenuMain.Scenes.TutoMainGameBoot, TutoMenuMain.Scenes.None);
		StandIn.Scenes["TutoMainGameBoot"] = () => {
			var root = Tuto("TutoMainGameBoot");
			EventDelegate.Set(root.GetComponent<TORRENIA.TutoScene>().onStart, root.AddComponent<TutoMainGameApi>().Boot);
		};
		StandIn.Scenes["TutoMainGame"] = TutoMainGame;
		StandIn.Scenes["TutoCharaSelect"] = () => {
			var view = Tuto("TutoCharaSelect").AddComponent<TutoCharaSelectView>();
			view.resumeScene = view.nextScene = TutoMenuMain.Scenes.TutoStage1;
			view.ObjSelectList = Obj<SlideAnimation>("SelectList", view.gameObject).gameObject;
			for (int i = 1; i <= 3; i++)
			{
				Set(view, "ObjCharaDetail" + i, Obj<SlideAnimation>("CharaDetail" + i, view.gameObject).gameObject);
				var chara = Obj<TutoCharaSelectList>("Chara" + i, view.ObjSelectList);
				chara.ListPos = i;
				chara.ObjCharaSelectView = view.gameObject;
			}
			Obj<HideSide>("HideSide");
		};
		Next("TutoStage1", TutoMenuMain.Scenes.TutoSupporter1, TutoMenuMain.Scenes.None);
		Next("TutoSupporter1", TutoMenuMain.Scenes.TutoTeamConfirm1, TutoMenuMain.Scenes.None);
		Next("TutoTeamConfirm1", TutoMenuMain.Scenes.TutoMainGameBoot, TutoMenuMain.Scenes.None);
		StandIn.Scenes["TutoMainGameResult"] = () => {
			var root = Tuto("TutoMainGameResult");
			TutoButton(root, "Next", TutoMenuMain.Scenes.TutoUnitPowerupBase, TutoMenuMain.Scenes.TutoUnitPowerupBase);
			EventDelegate.Set(root.GetComponent<TORRENIA.TutoScene>().onStart, root.AddComponent<TutoMainGameApi>().SendResult);
		};
		StandIn.Scenes["TutoUnitPowerupBase"] = () => UnitList(Tuto("TutoUnitPowerupBase"), UnitListView.TYPE.POWERUP_BASE).tutorialRoot = true;
		StandIn.Scenes["TutoUnitPowerup1"] = () => TutoPowerup("TutoUnitPowerup1");
		StandIn.Scenes["TutoUnitPowerupMaterial"] = () => {
			var root = Tuto("TutoUnitPowerupMaterial");
			UnitList(root, UnitListView.TYPE.POWERUP_MATERIAL).informationFrame = Obj<InfrormationFrame>("InformationFrame", root);
			TutoButton(root, "OkButton", TutoMenuMain.Scenes.TutoUnitPowerup2, TutoMenuMain.Scenes.None);
			Obj<TutoUnitPowerupMaterialView>("TutoUnitPowerupMaterialView", root);
			Obj<TutoCharaPushSend>("Chara", root);
		};
		StandIn.Scenes["TutoUnitPowerup2"] = () => TutoPowerup("TutoUnitPowerup2");
		StandIn.Scenes["TutoUnitPowerupAnim"] = () => PowerupAnim(Tuto("TutoUnitPowerupAnim")).isTutorial = true;
		StandIn.Scenes["TutoUnitPowerupResult"] = () => {
			var root = Tuto("TutoUnitPowerupResult");
			PowerupResult(root, TutoButton(root, "OkButton", TutoMenuMain.Scenes.TutoStage2, TutoMenuMain.Scenes.None)).TutorialRoute = true;
		};
		Next("TutoStage2", TutoMenuMain.Scenes.TutoGachaTop, TutoMenuMain.Scenes.TutoGachaTop);
		Next("TutoGachaTop", TutoMenuMain.Scenes.TutoGacha, TutoMenuMain.Scenes.None);
		StandIn.Scenes["TutoGacha"] = () => {
			Set(GachaList(Tuto("TutoGacha"), GachaPage("TutoRareGacha", true, true)), "tutorialRoot", true);
			Set(Obj<TutoFakeWallet>("TutoFakeWallet"), "fakeWallet", 50);
		};
		Next("TutoSupporterDetail", TutoMenuMain.Scenes.TutoFinish, TutoMenuMain.Scenes.None);
		Next("TutoFinish", TutoMenuMain.Scenes.Home, TutoMenuMain.Scenes.None);
	}

	/// A screen whose "Next" button goes on to next (and saves resume as the resume point).
	static void Next(string name, TutoMenuMain.Scenes next, TutoMenuMain.Scenes resume)
	{
		StandIn.Scenes[name] = () => TutoButton(Tuto(name), "Next", next, resume);
	}

	/// A button that pushes the tutorial screen next and saves resume as the resume point.
	static GameObject TutoButton(GameObject parent, string name, TutoMenuMain.Scenes next, TutoMenuMain.Scenes resume)
	{
		var button = Obj<TutoOnClickSceneChange>(name, parent);
		Set(button, "scene", next);
		Set(button, "resumeScene", resume);
		return button.gameObject;
	}

	/// A tutorial power-up screen: the power-up view on its tutorial route, its material button opening the material list.
	static void TutoPowerup(string name)
	{
		var root = Tuto(name);
		TutoButton(root, "MaterialButton", TutoMenuMain.Scenes.TutoUnitPowerupMaterial, TutoMenuMain.Scenes.None);
		Set(Powerup(root), "tutorialRoute", true);
	}

	/// A tutorial screen's root; loaded as a whole scene it also brings the common objects and TutoMenuMain with its frame.
	static GameObject Tuto(string name)
	{
		if (GameObject.Find("APIManager") == null)
		{
			Common();
			Audio();
			var menu = Obj<TutoMenuMain>("TutoMenuMain");
			menu.framePrefab = MenuFrame();
			menu.particlePrefab = Particle();
		}
		var root = Obj(name);
		root.AddComponent<TORRENIA.TutoScene>();
		return root;
	}

	/// The tutorial battle: the battle scene, whose quest is run by the tutorial's MainGameManager (the battle's own one only
	/// loads the game data) with the tutorial's GameDataAPI, and whose puzzle is the tutorial's scripted one.
	static void TutoMainGame()
	{
		MainGame(typeof(TutorialMaingame.PuzzleManager));
		var main = GameObject.Find("_MainGameManager");
		main.GetComponent<Maingame.MainGameManager>().enabled = false;
		var quest = main.GetComponent<Maingame.QuestManager>();
		var tutoApi = main.AddComponent<TutorialMaingame.GameDataAPI>();
		var tuto = main.AddComponent<TutorialMaingame.MainGameManager>();
		Leave(tutoApi, "battleManager");
		Set(tutoApi, "questManagerCs", quest);
		Set(tuto, "questManagerCs", quest);
		var puzzle = GameObject.Find("_PuzzleManager").GetComponent<TutorialMaingame.PuzzleManager>();
		Set(puzzle, "tutoDataApi", tutoApi);
		Set(puzzle, "gameDataApi", main.GetComponent<Maingame.GameDataAPI>());
		Set(puzzle, "questManager", quest);
		Set(tuto, "puzzleManager", puzzle);
	}
}
