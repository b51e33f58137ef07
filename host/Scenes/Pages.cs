using UnityEngine;
using static Scene;

/// <summary>The pages: event details (markup, serial code, invite), help, Q&amp;A, the CSV pages, the static text pages, contact and the menus that lead there.</summary>
public static partial class Scenes
{
	static void RegisterPages()
	{
		StandIn.Scenes["EventDetail"] = () => {
			var root = Screen("EventDetail");
			var view = Obj<EventDetailScrollView>("EventDetailScrollView", root);
			view.gameObject.AddComponent<UIScrollView>();
			Set(view, "prefabs", new GameObject[] {
				Prefab("EventImage", go => { go.AddComponent<UITexture>(); go.AddComponent<EventDetailItem>(); }),
				Prefab("EventText", go => { go.AddComponent<UILabel>(); go.AddComponent<EventDetailItem>(); }),
				Prefab("EventHeadLine", go => {
					var headline = go.AddComponent<EventDetailHeadLine>();
					Set(headline, "itemTop", Item(go));
				}),
				Prefab("EventButton", go => { go.AddComponent<UIWidget>(); go.AddComponent<EventDetailItem>(); go.AddComponent<EventDetailButton>(); }),
				Prefab("EventInvite", go => {
					var invite = go.AddComponent<EventDetailInviteFrame>();
					Set(invite, "itemTop", Item(go));
					Set(invite, "othersUserID", Input(go, "OthersUserID", go, "OnChangeOthersInviteID").GetComponent<UIInput>());
				}),
				Prefab("EventSerial", go => SerialFrame(go)),
			});
		};
		StandIn.Scenes["Serial"] = () => SerialFrame(Obj("SerialFrame", Screen("Serial")));

		StandIn.Scenes["Help"] = () => {
			var root = Screen("Help");
			var list = Obj<HelpMenuListView>("HelpMenuList", root);
			Set(list, "csvdata", StandIn.MakeTextAsset("help", "遊び方,パネルをフリックして攻撃します\r"));
			Set(list, "prefab", Prefab("HelpMenuItem", go => go.AddComponent<HelpMenuItem>()));
			Obj<HelpDialog>("HelpDialog", root).gameObject.AddComponent<SlideAnimation>();
		};
		StandIn.Scenes["Question"] = () => {
			var root = Screen("Question");
			var list = Obj<QuestionMenuListView>("QuestionMenuList", root);
			Set(list, "csvdata", StandIn.MakeTextAsset("faq", "Q.引き継ぎは？,A.機種変更画面で,コードを発行します\r"));
			Set(list, "prefab", Prefab("QuestionMenuItem", go => go.AddComponent<QuestionMenuItem>()));
			Obj<QuestionDialog>("QuestionDialog", root).gameObject.AddComponent<SlideAnimation>();
		};
		StandIn.Scenes["CSV2"] = () => CsvPage("CSV2");
		StandIn.Scenes["CSV3"] = () => CsvPage("CSV3");
		StandIn.Scenes["Credit"] = () => TextPage<CreditView>("Credit");
		StandIn.Scenes["PrivacyPolicy"] = () => TextPage<PrivacyPolicy>("PrivacyPolicy");
		StandIn.Scenes["UseRule"] = () => TextPage<UseRuleView>("UseRule");
		StandIn.Scenes["Settlement"] = () => TextPage<SettlementView>("Settlement");
		StandIn.Scenes["CommercialTransaction"] = () => TextPage<SettlementView>("CommercialTransaction");
		StandIn.Scenes["Contact"] = () => {
			var view = TextPage<ContactView>("Contact");
			view.gameObject.AddComponent<SlideAnimation>();
			Obj<SlideAnimation>("PageTitle", view.transform.parent.gameObject);
		};
		StandIn.Scenes["ContactPre"] = () => Buttons("ContactPre", global::MenuMain.Scenes.Contact);
		StandIn.Scenes["Support"] = () => Buttons("Support", global::MenuMain.Scenes.Help, global::MenuMain.Scenes.Question, global::MenuMain.Scenes.ContactPre);
		StandIn.Scenes["Rule"] = () => Buttons("Rule", global::MenuMain.Scenes.UseRule, global::MenuMain.Scenes.Settlement, global::MenuMain.Scenes.CommercialTransaction,
			global::MenuMain.Scenes.PrivacyPolicy, global::MenuMain.Scenes.CopyRight, global::MenuMain.Scenes.Credit);
		StandIn.Scenes["CopyRight"] = () => {
			var open = Obj<OnClickOpenCSVScene>("CopyRightList", Screen("CopyRight"));
			open.pageTitle = "権利表記";
			open.csvCacheKey = Defs.CSV_KEY.CSV_COPYRIGHT;
			open.isCSV3 = true;
			open.csvAsset = StandIn.MakeTextAsset("copyright", "音楽,曲名A,作曲者A\n音楽,曲名B,作曲者B\n画像,背景,絵師C\n");
		};
		StandIn.Scenes["OtherMenu"] = () => Buttons("OtherMenu", global::MenuMain.Scenes.OptionSystem, global::MenuMain.Scenes.OptionQuest, global::MenuMain.Scenes.ChangeDevicePublish,
			global::MenuMain.Scenes.UserInfo, global::MenuMain.Scenes.Rule, global::MenuMain.Scenes.Support, global::MenuMain.Scenes.Serial);
	}

	/// The tips frame of the menu's loading indicator (index JERRY_WITH_TIPS): one tip a line, title and text.
	public static LoadingFrameWithTips TipsFrame(GameObject parent)
	{
		var tips = Obj<LoadingFrameWithTips>("LoadingFrameWithTips", parent, false);
		Set(tips, "csvText", StandIn.MakeTextAsset("tips", "ヒント,同じ色のパネルをつなげると強い攻撃になります\n"));
		return tips;
	}

	/// An EventDetailItem on its own widget, the anchor of a frame's top.
	static EventDetailItem Item(GameObject parent)
	{
		var top = Obj<UIWidget>("ItemTop", parent);
		return top.gameObject.AddComponent<EventDetailItem>();
	}

	/// The serial code frame: its input (typed into with `Input Type code`), buttons and texts.
	static void SerialFrame(GameObject go)
	{
		go.AddComponent<UIWidget>();
		var frame = go.AddComponent<EventDetailSerialFrame>();
		frame.InputSerialObject = Input(go, "Input", go, "SetInputId");
		Labels(frame, "InfoTextObject", "InfoText2Object", "WarnTextObject");
	}

	/// A CSV page: the list of CsvMenuListView (two fields a line: HelpMenuItem; three or more: grouped by the first, CsvMenuItem).
	static void CsvPage(string name)
	{
		var list = Obj<CsvMenuListView>("CsvMenuList", Screen(name));
		list.gameObject.AddComponent<UIScrollView>();
		Set(list, "prefab", Prefab("CsvHelpItem", go => go.AddComponent<HelpMenuItem>()));
		Set(list, "prefabCsv", Prefab("CsvMenuItem", go => go.AddComponent<CsvMenuItem>()));
	}

	/// A static text page: the view showing its TextAsset (a blank placeholder) in its label.
	static T TextPage<T>(string name) where T : MonoBehaviour
	{
		return Obj<T>(name + "View", Screen(name));
	}

	/// A menu of buttons, each changing to its screen, named after it.
	static GameObject Buttons(string name, params global::MenuMain.Scenes[] scenes)
	{
		var root = Screen(name);
		foreach (var scene in scenes) Obj<OnClickSceneChange>(scene.ToString(), root).SetScene(scene);
		return root;
	}
}
