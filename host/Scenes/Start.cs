using UnityEngine;
using static Scene;

/// <summary>The scenes of the start: Title, Boot, LoadAssetBundle, Maintenance, and Home with MenuMain.</summary>
public static partial class Scenes
{
	static void RegisterStart()
	{
		StandIn.Scenes["Title"] = () => {
			Common();
			Audio();
			Obj<TitleFlick>("TitleFlick").ObjTitle = Obj<Title>("Title").gameObject;
			TitleTakeOver();
		};
		StandIn.Scenes["Boot"] = () => {
			Common();
			var boot = Obj<Boot>("Boot");
			boot.gameObject.AddComponent<UserCreate>();
			boot.ObjUnitDataManager = Obj<UnitDataManager>("UnitDataManager", null, false).gameObject;
			boot.ObjUnitDataManager.AddComponent<UnitModelManager>();
			boot.ObjUserInfoManager = Obj<UserInfoManager>("UserInfoManager", null, false).gameObject;
		};
		StandIn.Scenes["LoadAssetBundle"] = () => {
			Common();
			Obj<LoadAssetBundle>("LoadAssetBundle");
		};
		StandIn.Scenes["Maintenance"] = () => {
			Common();
			Obj<Maintenance>("Maintenance");
		};
		StandIn.Scenes["Home"] = () => {
			Common();
			Audio();	// a second one (the title's lives on) removes itself; after a battle it is the one
			MenuRoot();
			HomeScreen(Screen("Home"));
		};
	}

	/// The menu root that loads the menu screens additively, with its frame and particles.
	static void MenuRoot()
	{
		var menu = Obj<MenuMain>("MenuMain");
		menu.framePrefab = MenuFrame();
		menu.particlePrefab = Particle();
	}

	/// The menu frame (background, header, footer, telop, loading indicators) that MenuMain and TutoMenuMain instantiate.
	static GameObject MenuFrame()
	{
		return Prefab("MenuFrame", go => {
			var frame = go.AddComponent<MenuFrame>();
			frame.header = Obj<Header>("Header", go).gameObject;
			frame.header.AddComponent<SlideAnimation>();
			frame.footer = Obj<SlideAnimation>("Footer", go).gameObject;
			frame.telop = Obj<Telop>("Telop", go);
			frame.telop.marqueeText = Obj<Marquee>("Marquee", frame.telop.gameObject);
			EventDelegate.Set(frame.telop.marqueeText.gameObject.AddComponent<TweenPosition>().onFinished, frame.telop.marqueeText.nextAnimation);
			// One indicator per Defs.LOADING_INDICATOR_TYPE: STANDARD, JERRY, BALLS, JERRY_WITH_TIPS.
			frame.loadingIndicator = new System.Collections.Generic.List<GameObject> {
				Obj("Loading0", go, false), Obj("Loading1", go, false), Obj("Loading2", go, false), TipsFrame(go).gameObject,
			};
		});
	}

	static GameObject Particle()
	{
		return Prefab("Particle", go => { });
	}
}
