/*
 * Builds the Home screen's parts onto a given root and registers the builders for the login bonus,
 * friend, present and reload menu screens in StandIn.Scenes. Each builder creates named child
 * objects with the components the view reads and puts them into the view's fields by name with
 * Set. DialogObj, Label and Labels are shared helpers that create a child and either return it or
 * store it in the field of the same name.
 */
using UnityEngine;
using static Scene;

/// <summary>The Home screen's parts (badges, banners, team unit) and the menu screens of login bonus, friends, presents and supporter detail.</summary>
public static partial class Scenes
{
	/// The Home screen root's parts: HomeView's badges, the banner scroller and the team unit that cycles.
	static void HomeScreen(GameObject home)
	{
		var view = home.AddComponent<HomeView>();
		var banner = Obj<BannerRoot>("BannerRoot", home);
		banner.gameObject.AddComponent<SlideAnimation>();
		// The same grid object also carries the scroll view and center-on-child, and it is what
		// the banner's scrollView field receives.
		var scroll = Obj<UIGrid>("ScrollView", banner.gameObject).gameObject;
		scroll.AddComponent<UIScrollView>();
		scroll.AddComponent<UICenterOnChild>();
		Set(banner, "scrollView", scroll);
		Set(banner, "bannerPrefab", Prefab("Banner", go => { go.AddComponent<UITexture>(); go.AddComponent<Banner>(); }));
		view.ObjBannerRoot = banner.gameObject;

		var unit = Obj<HomeUnitView>("HomeUnitView", home);
		unit.gameObject.AddComponent<MeshRenderer>();
		unit.gameObject.AddComponent<Animator>();
		// Five trail objects, each with a position tween and a scale tween, fill
		// magicCircleTrails.
		var trails = new GameObject[5];
		for (int i = 0; i < trails.Length; i++)
		{
			trails[i] = Obj("Trail" + i, unit.gameObject);
			trails[i].AddComponent<TweenPosition>();
			trails[i].AddComponent<TweenScale>();
		}
		Set(unit, "magicCircleTrails", trails);
		// particleColor starts as five default Colors, and the array length matches the five
		// trails.
		Set(unit, "particleColor", new Color[5]);
		Set(unit, "lightEffects", Particles(unit.gameObject, 3));
		var info = Obj<UnitInfoFrame>("UnitInfoFrame", unit.gameObject);
		info.gameObject.AddComponent<TweenAlpha>();
		Set(unit, "unitInfoFrame", info);
	}

	static void RegisterHome()
	{
		StandIn.Scenes["LoginBonus"] = () => {
			var root = Screen("LoginBonus");
			var view = root.AddComponent<LoginBonusView>();
			// The day label starts out as text with a {0} placeholder in it.
			Set(view, "day", Label("Day", root, "{0}日目"));
			// icons[i] and labels[i] share an index, and each label is created as a child of its
			// hidden icon.
			var icons = new GameObject[5];
			var labels = new UILabel[5];
			for (int i = 0; i < 5; i++)
			{
				icons[i] = Obj("BonusIcon" + i, root, false);
				labels[i] = Obj<UILabel>("BonusLabel" + i, icons[i]);
			}
			Set(view, "bonusIcon", icons);
			Set(view, "bonusLabels", labels);
			// There are six items but only five arrows: arrows are created for i from 0 to 4, so
			// Arrow5 does not exist.
			var items = new LoginBonusItem[6];
			var arrows = new UISprite[5];
			for (int i = 0; i < 6; i++)
			{
				items[i] = Obj<LoginBonusItem>("LoginBonusItem" + i, root);
				// Each item receives its own array of the same five sprite names.
				Set(items[i], "spriteName", new[] { "bonus_crystal", "bonus_coin", "bonus_friend_pt", "bonus_4", "bonus_5" });
				if (i < 5) arrows[i] = Obj<UISprite>("Arrow" + i, root);
			}
			Set(view, "loginBonusItem", items);
			Set(view, "arrows", arrows);
			// The arrows have two sprite names to choose from, one for on and one for off.
			Set(view, "arrowsSpriteName", new[] { "arrow_on", "arrow_off" });
			Obj<OnClickSceneChange>("HomeButton", root).SetScene(global::MenuMain.Scenes.Home);
		};
		StandIn.Scenes["Friend"] = () => {
			var view = Screen("Friend").AddComponent<FriendMenueListView>();
			view.gameObject.AddComponent<SlideAnimation>();
			Labels(view, "ObjBadgeSText", "ObjBadgeLText");
		};
		StandIn.Scenes["FriendList"] = () => {
			var panel = Obj<SlideAnimation>("Panel", Screen("FriendList")).gameObject;
			var view = Obj<FriendListView>("FriendListView", panel);
			view.gameObject.AddComponent<UIScrollView>();
			view.pageTitle = Obj<SlideAnimation>("PageTitle", panel).gameObject;
			view.PlaceHolder = Obj<UILabel>("PlaceHolder", view.gameObject).gameObject;
			view.progressbar = Obj<UIScrollBar>("ProgressBar", panel).gameObject;
			view.ObjDialog = DialogObj("ObjDialog", panel);
			var detail = Obj<FriendDetailView>("ObjDetail", panel);
			// Eleven label fields of the detail view each get their own label child under the same
			// name.
			Labels(detail, "ObjFavoliteButtonText", "ObjDialogHeadText", "ObjDialogText", "ObjAtkText", "ObjHpText", "ObjLvText", "ObjCharaNameText", "ObjRecoverText", "ObjSkillLvText", "ObjFriendIdText", "ObjFriendNameText");
			detail.ObjUnitIcon = Obj<ThumbnailButton>("ObjUnitIcon", detail.gameObject).gameObject;
			view.ObjDetail = detail.gameObject;
			view.ObjSortButton = SortButton(panel, view.gameObject).gameObject;
			view.ListItemPrefab = Prefab("ListItemFriend", go => {
				go.AddComponent<ListItemFriend>().texThumbnail = Obj<ThumbnailButton>("UnitThumbnail", go);
				Obj("FavIcon", go);
			});
		};
		StandIn.Scenes["FriendConfirm"] = () => {
			var panel = Obj<SlideAnimation>("Panel", Screen("FriendConfirm")).gameObject;
			var view = Obj<FriendConfirmView>("FriendConfirmView", panel);
			view.gameObject.AddComponent<UIScrollView>();
			// The confirm list reuses ListItemFriend but gives it no thumbnail, so texThumbnail is
			// left unset there.
			view.ListItemPrefab = Prefab("ListItemFriendConfirm", go => go.AddComponent<ListItemFriend>());
		};
		StandIn.Scenes["FriendApply"] = () => {
			var view = Screen("FriendApply").AddComponent<FriendApplyView>();
			view.gameObject.AddComponent<SlideAnimation>();
			view.gameObject.AddComponent<UISprite>();
			Labels(view, "HeadTextObject", "TextObject", "EndTextObject", "FriendIdObject", "StatusObject", "NameTextObj", "RankTextObj", "PlayTimeTextObj");
			view.CharaIconObj = Obj<ThumbnailButton>("CharaIconObj", view.gameObject).gameObject;
		};
		StandIn.Scenes["FriendDelete"] = () => {
			Labels(Screen("FriendDelete").AddComponent<FriendDeleteView>(), "HeadTextObject", "TextObject");
		};
		// The reload screens are built with a component only and no child objects.
		StandIn.Scenes["FriendReload"] = () => Screen("FriendReload").AddComponent<FriendReload>();
		StandIn.Scenes["Present"] = () => {
			var root = Screen("Present");
			var frame = Obj<SlideAnimation>("ObjFrame", root).gameObject;
			var view = Obj<PresentListView>("PresentListView", frame);
			view.gameObject.AddComponent<UIScrollView>();
			view.ObjFrame = frame;
			view.ObjDialog = DialogObj("ObjDialog", root);
			view.PlaceHolder = Obj<UILabel>("PlaceHolder", view.gameObject).gameObject;
			view.progressbar = Obj<UIScrollBar>("ProgressBar", frame).gameObject;
			view.ListItemPrefab = Prefab("ListItemPresent", go => {
				var item = go.AddComponent<ListItemPresent>();
				Set(item, "ObjCharaImg", Obj<ThumbnailButton>("ObjCharaImg", go).gameObject);
				Set(item, "ObjItemImg", Obj<UISprite>("ObjItemImg", go).gameObject);
				Set(item, "ObjReceiveButton", Obj<PresentReceiveButton>("ObjReceiveButton", go).gameObject);
			});
		};
		StandIn.Scenes["PresentReload"] = () => Screen("PresentReload").AddComponent<PresentReload>();
	}

	/// A Dialog with its title and text labels, sliding in.
	static GameObject DialogObj(string name, GameObject parent)
	{
		// The GameObject is returned rather than the Dialog because the fields it fills, ObjDialog
		// among them, hold GameObjects.
		var dialog = Obj<Dialog>(name, parent);
		dialog.gameObject.AddComponent<SlideAnimation>();
		Set(dialog, "ObjTitle", Obj<UILabel>("ObjTitle", dialog.gameObject).gameObject);
		Set(dialog, "ObjText", Obj<UILabel>("ObjText", dialog.gameObject).gameObject);
		return dialog.gameObject;
	}

	/// A new UILabel showing text.
	static UILabel Label(string name, GameObject parent, string text)
	{
		var label = Obj<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	/// Sets each named GameObject field of mb to a new child holding a UILabel (fields the code reads with GetComponent&lt;UILabel&gt;()).
	static void Labels(MonoBehaviour mb, params string[] fields)
	{
		// Each child is named after its field, so Labels(view, "HeadTextObject", "TextObject")
		// creates two children with those names and fills the two fields.
		foreach (string f in fields) Set(mb, f, Obj<UILabel>(f, mb.gameObject).gameObject);
	}
}
