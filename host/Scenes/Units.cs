using System;
using System.Collections.Generic;
using UnityEngine;
using static Scene;

/// <summary>The unit menu screens: the unit lists (book, box, sell, power-up base and materials, evolve base, team build),
/// power up with its animation and result, evolve with its animation, and the unit detail (SupporterDetail).</summary>
public static partial class Scenes
{
	static readonly string[] ElementFrames = { "frame_flame", "frame_water", "frame_tree", "frame_light", "frame_dark" };

	static void RegisterUnits()
	{
		StandIn.Scenes["Unit"] = () => {
			var root = Screen("Unit");
			Obj<PosessionFrame>("PosessionFrame", root);
			foreach (var scene in new[] { MenuMain.Scenes.TeamBuild, MenuMain.Scenes.UnitPowerupBase, MenuMain.Scenes.UnitEvolvBase, MenuMain.Scenes.UnitSell, MenuMain.Scenes.UnitBox, MenuMain.Scenes.Book })
				SceneButton(root, scene + "Button", scene, Defs.CACHE_KEY.UNIT_SELECTED_LIST, Defs.CACHE_KEY.UNIT_POWERUP_BASE);
		};
		StandIn.Scenes["Book"] = () => UnitList(Screen("Book"), UnitListView.TYPE.BOOK);
		StandIn.Scenes["UnitBox"] = () => {
			var root = Screen("UnitBox");
			UnitList(root, UnitListView.TYPE.UNIT_BOX);
			Obj<PosessionFrame>("PosessionFrame", root);
		};
		StandIn.Scenes["UnitEvolvBase"] = () => UnitList(Screen("UnitEvolvBase"), UnitListView.TYPE.EVOLV_BASE);
		StandIn.Scenes["UnitPowerupBase"] = () => UnitList(Screen("UnitPowerupBase"), UnitListView.TYPE.POWERUP_BASE);
		StandIn.Scenes["UnitPowerupMaterial"] = () => {
			var root = Screen("UnitPowerupMaterial");
			UnitList(root, UnitListView.TYPE.POWERUP_MATERIAL).informationFrame = Obj<InfrormationFrame>("InformationFrame", root);
			SceneButton(root, "OkButton", MenuMain.Scenes.UnitPowerup);
		};
		StandIn.Scenes["UnitSell"] = () => {
			var root = Screen("UnitSell");
			var view = UnitList(root, UnitListView.TYPE.SELL);
			view.informationFrame = Obj<InfrormationFrame>("InformationFrame", root);
			var dialog = Obj<UnitSellCautionDialog>("UnitSellCautionDialog", root);
			Set(dialog, "unitListView", view);
			var sell = Obj<UnitSellCautionDialogFrame>("SellCautionDialog", dialog.gameObject);
			Set(sell, "thumbnails", Thumbnails(sell.gameObject, 10));
			Set(sell, "label", Label("Label", sell.gameObject, "合計{0}ゴールドで売却します"));
			var rarity = Obj<UnitSellRarityCautionDialogFrame>("RarityCautionDialog", dialog.gameObject);
			Set(rarity, "thumbnails", Thumbnails(rarity.gameObject, 10));
			Set(dialog, "sellCautionDialog", sell);
			Set(dialog, "rarityCautionDialog", rarity);
		};
		StandIn.Scenes["UnitPowerup"] = () => {
			var root = Screen("UnitPowerup");
			SceneButton(root, "MaterialButton", MenuMain.Scenes.UnitPowerupMaterial);
			Powerup(root);
		};
		StandIn.Scenes["UnitPowerupAnim"] = () => PowerupAnim(Screen("UnitPowerupAnim"));
		StandIn.Scenes["UnitPowerupResult"] = () => {
			var root = Screen("UnitPowerupResult");
			PowerupResult(root, SceneButton(root, "OkButton", MenuMain.Scenes.UnitPowerup, Defs.CACHE_KEY.UNIT_SELECTED_LIST));
		};
		StandIn.Scenes["UnitEvolv"] = () => {
			var root = Screen("UnitEvolv");
			Obj<UnitEvolvView>("UnitEvolvView", root);
			foreach (bool isBase in new[] { true, false })
			{
				var side = Obj<EvolvUnitFrame>(isBase ? "BaseUnitFrame" : "EvolvedUnitFrame", root);
				Set(side, "isBase", isBase);
				Set(side, "thumbnail", UnitThumbnail<EvolvMaterial>("Thumbnail", side.gameObject));
			}
			var frame = Obj<EvolvMaterialFrame>("EvolvMaterialFrame", root);
			var slots = new EvolvMaterial[5];
			for (int i = 0; i < slots.Length; i++) slots[i] = UnitThumbnail<EvolvMaterial>("Material" + i, frame.gameObject);
			Set(frame, "materialList", slots);
		};
		StandIn.Scenes["UnitEvolvAnim"] = () => {
			var anim = RevealRoot<UnitEvolvAnim>(Screen("UnitEvolvAnim"), 4);
			anim.layeredThumbnail = LayeredThumbnails(anim.gameObject, 5);
			anim.materialParticle = Particles(anim.gameObject, 5);
			anim.unitInfoFrame = Obj<UnitInfoFrame>("UnitInfoFrame", anim.gameObject);
			anim.unitInfoFrame.gameObject.AddComponent<TweenAlpha>();
		};
		StandIn.Scenes["TeamBuild"] = () => {
			var root = Screen("TeamBuild");
			var list = UnitList(root, UnitListView.TYPE.TEAM_BUILD);
			list.hasRemoveButton = true;
			var teams = Obj<TeamBuildScrollView>("TeamBuildScrollView", Obj<SlideAnimation>("TeamFrame", root).gameObject);
			teams.gameObject.AddComponent<UIPanel>();
			teams.gameObject.AddComponent<UIScrollView>();
			teams.gameObject.AddComponent<FlickPages>();
			list.teamBuildScrollView = teams;
			Set(teams, "unitListView", list);
			Set(teams, "ObjTopLevelWidget", Obj<SlideAnimation>("TopLevelWidget", root).gameObject);
			var selected = UnitThumbnail<SelectedUnit>(Obj("SelectedUnit", root, false));	// shown when a unit is picked
			selected.gameObject.AddComponent<TweenPosition>();
			selected.gameObject.AddComponent<TweenScale>();
			selected.gameObject.AddComponent<TweenScale>();
			Set(selected, "unitListView", list);
			Set(teams, "selectedUnit", selected);
			teams.prefabFrame = Prefab("TeamBuildFrame", go => {
				go.AddComponent<UISprite>();
				var frame = go.AddComponent<TeamBuildFrame>();
				Leave(frame, "selectedUnit");
				TeamPage(frame);
			});
			var pool = Obj<TeamBuildFramePool>("TeamBuildFramePool", root);
			Set(pool, "prefab", teams.prefabFrame);
			Set(pool, "poolSize", 6);
		};
		// The unit detail that a list or a long press opens: no component of the code reads its message; a back button.
		StandIn.Scenes["SupporterDetail"] = () => Obj<OnClickBack>("BackButton", Screen("SupporterDetail"));
	}

	/// A team page's five member slots and its attack label for each element (TeamBuildFrame, TeamConfirmFrame).
	static void TeamPage(MonoBehaviour frame)
	{
		var slots = new List<ThumbnailButton>();
		for (int i = 0; i < 5; i++)
		{
			var slot = Obj<UISprite>("Member" + i, frame.gameObject).gameObject.AddComponent<ThumbnailButton>();
			slot.gameObject.AddComponent<TweenScale>();
			slots.Add(slot);
		}
		Set(frame, "team", slots);
		var attack = new UILabel[5];
		for (int i = 0; i < attack.Length; i++) attack[i] = Obj<UILabel>("Attack" + (i + 1), frame.gameObject);
		Set(frame, "attackLabel", attack);
	}

	/// The power-up screen's parts under root: base and material frames, the view and its caution dialog.
	static UnitPowerupView Powerup(GameObject root)
	{
		Obj<BaseUnitFrame>("BaseUnitFrame", root);
		var materials = Obj<MaterialFrame>("MaterialFrame", root);
		var slots = new List<MaterialButton>();
		for (int i = 0; i < 5; i++) slots.Add(UnitThumbnail<MaterialButton>("Material" + i, materials.gameObject));
		Set(materials, "materialList", slots);
		var view = Obj<UnitPowerupView>("UnitPowerupView", root);
		var caution = Obj<PowerupCautionDialog>("PowerupCautionDialog", root);
		Set(caution, "thumbnails", Thumbnails(caution.gameObject, 5));
		Set(caution, "unitPowerupView", view);
		Set(view, "powerupCautionDialog", caution);
		return view;
	}

	static UnitPowerupAnim PowerupAnim(GameObject root)
	{
		var anim = RevealRoot<UnitPowerupAnim>(root, 2);
		anim.layeredThumbnail = LayeredThumbnails(anim.gameObject, 5);
		anim.materialParticle = Particles(anim.gameObject, 5);
		return anim;
	}

	/// The power-up result under root: the unit frame with its exp gauge, and the OK button that it shows at the end.
	static ResultUnitFrame PowerupResult(GameObject root, GameObject okButton)
	{
		var frame = Obj<ResultUnitFrame>("ResultUnitFrame", root);
		Set(frame, "isResultScene", true);
		var gauge = Obj<GaugeControll>("Gauge", frame.gameObject);
		gauge.gameObject.AddComponent<UISprite>();
		Set(gauge, "_ObjSendTarget", frame.gameObject);
		Set(gauge, "_StartMethod", "updateExpVal");
		Set(gauge, "_MaxMethod", "LevelUp");
		Set(gauge, "_CompMethod", "GaugeAnimFinishRoutine");
		Set(frame, "ObjGauge", gauge.gameObject);
		Set(frame, "ObjOkButton", okButton);
		return frame;
	}

	/// An NGUI button that pushes a menu screen, clearing the given cache entries first.
	static GameObject SceneButton(GameObject parent, string name, MenuMain.Scenes scene, params Defs.CACHE_KEY[] clear)
	{
		var button = Obj<OnClickSceneChange>(name, parent);
		button.SetScene(scene);
		Set(button, "onClickClearCache", new List<Defs.CACHE_KEY>(clear));
		return button.gameObject;
	}

	/// The scrolled unit list of the given type in a sliding frame, with its item pool, scroll bar, sort button and
	/// unit picker (host: `<screen>/Frame/UnitListView Pick|Show`).
	static UnitListView UnitList(GameObject root, UnitListView.TYPE type)
	{
		var frame = Obj<SlideAnimation>("Frame", root).gameObject;
		var view = Obj<UnitListView>("UnitListView", frame);
		view.listType = type;
		view.gameObject.AddComponent<UIPanel>();
		view.gameObject.AddComponent<UIScrollView>();
		view.gameObject.AddComponent<PickUnit>();
		view.PlaceHolder = Obj<UILabel>("PlaceHolder", view.gameObject).gameObject;
		view.progressbar = Obj<UIScrollBar>("ProgressBar", frame).gameObject;
		Leave(view, "informationFrame", "teamBuildScrollView");
		SortButton(frame, view.gameObject).current = (int)Defs.SortType.Latest;
		var pool = Obj<UnitListItemPool>("UnitListItemPool", root);
		Set(pool, "prefab", Prefab("ListItemUnit", go => UnitThumbnail<ListItemUnit>(go)));
		return view;
	}


	/// The sort button that cycles through every Defs.SortType and tells listener (OnToggleUpdate).
	static ToggleFriendSortType SortButton(GameObject parent, GameObject listener)
	{
		var sort = Obj<ToggleFriendSortType>("SortButton", parent);
		sort.updateListener = listener;
		foreach (Defs.SortType t in Enum.GetValues(typeof(Defs.SortType)))
		{
			sort.sortList.Add(t);
			sort.labelList.Add(t.ToString());
		}
		return sort;
	}

	/// A unit thumbnail (MaterialButton and its kin) on a new child: its sprite and the element frame names.
	static T UnitThumbnail<T>(string name, GameObject parent) where T : ThumbnailButton
	{
		return UnitThumbnail<T>(Obj(name, parent));
	}

	static T UnitThumbnail<T>(GameObject go) where T : ThumbnailButton
	{
		go.AddComponent<UISprite>();
		T button = go.AddComponent<T>();
		if (button is MaterialButton || button is SelectedUnit)
		{
			Set(button, "frameName", ElementFrames);
			Set(button, "lameName", ElementFrames);
		}
		return button;
	}

	static ThumbnailButton[] Thumbnails(GameObject parent, int count)
	{
		var list = new ThumbnailButton[count];
		for (int i = 0; i < count; i++) list[i] = UnitThumbnail<ThumbnailButton>("Thumbnail" + i, parent);
		return list;
	}

	/// A reveal animation root (power up, evolve): its Animator, off until the unit picture is ready, the unit
	/// picture (DetailUnitView) as a direct child, and the result texts.
	static T RevealRoot<T>(GameObject root, int texts) where T : MonoBehaviour
	{
		root.AddComponent<Animator>().enabled = false;
		Obj<DetailUnitView>("DetailUnitView", root).gameObject.AddComponent<MeshRenderer>();
		T anim = root.AddComponent<T>();
		var list = new GameObject[texts];
		for (int i = 0; i < texts; i++) list[i] = Obj("Text" + i, root, false);
		Set(anim, "textList", list);
		Set(anim, "elementColor", new Color[5]);
		return anim;
	}

	static LayeredThumbnail[] LayeredThumbnails(GameObject parent, int count)
	{
		var list = new LayeredThumbnail[count];
		for (int i = 0; i < count; i++)
		{
			list[i] = Obj<LayeredThumbnail>("Material" + i, parent);
			Set(list[i], "frameName", ElementFrames);
		}
		return list;
	}

	static ParticleSystem[] Particles(GameObject parent, int count)
	{
		var list = new ParticleSystem[count];
		for (int i = 0; i < count; i++) list[i] = Obj<ParticleSystem>("Particle" + i, parent);
		return list;
	}
}

/// <summary>Host tap helpers of a unit list, as a finger and an eye would use it: `Pick <id>` taps the item showing the
/// unit with that u_unit_id (the book: m_unit_id); `Show` prints the items in list order (id, name, sort value, pick number, team mark, greyed).</summary>
public class PickUnit : MonoBehaviour
{
	List<ListItemUnit> Items()
	{
		var items = new List<ListItemUnit>();
		foreach (ListItemUnit item in GetComponentsInChildren<ListItemUnit>())
			if (item.UnitData != null) items.Add(item);
		items.Sort((a, b) => b.transform.localPosition.y != a.transform.localPosition.y ? b.transform.localPosition.y.CompareTo(a.transform.localPosition.y) : a.transform.localPosition.x.CompareTo(b.transform.localPosition.x));
		return items;
	}

	string Id(ListItemUnit item)
	{
		return Convert.ToString(item.UnitData[GetComponent<UnitListView>().listType == UnitListView.TYPE.BOOK ? "m_unit_id" : "u_unit_id"]);
	}

	void Pick(string id)
	{
		ListItemUnit item = Items().Find(i => Id(i) == id);
		if (item == null) throw new Exception("no unit " + id + " in the list");
		item.gameObject.SendMessage("OnClick");
	}

	void Show()
	{
		foreach (ListItemUnit item in Items())
		{
			string text = "[unit] " + Id(item) + " " + item.UnitData["name"];
			foreach (UILabel label in item.GetComponentsInChildren<UILabel>())
				if (!string.IsNullOrEmpty(label.text)) text += " " + label.name + "=" + label.text;
			Console.WriteLine(text + (item.transform.FindChild("teamMark").gameObject.activeSelf ? " team" : "") + (item.GetComponent<UISprite>().color.r < 1f ? " grey" : ""));
		}
	}
}

/// <summary>Host tap helper: a horizontal drag of the team pages by n pages that ends on a page, as a finger would.</summary>
public class FlickPages : MonoBehaviour
{
	void Flick(int pages)
	{
		GetComponent<UIScrollView>().MoveRelative(new Vector3(-700f * pages, 0f, 0f));
		gameObject.SendMessage("onScroll");
	}
}
