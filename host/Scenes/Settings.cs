using System;
using System.Reflection;
using UnityEngine;
using static Scene;

/// <summary>The settings screens: user name, options, change of device, debug menu, help and static pages, event details.</summary>
public static partial class Scenes
{
	static void RegisterSettings()
	{
		StandIn.Scenes["UserInfo"] = () => {
			var root = Screen("UserInfo");
			var view = Obj<ChangeNameView>("ChangeName", root);
			view.InputValObject = Input(root, "Input", view.gameObject, "SetInputVal");
			view.InputLabelObject = view.InputValObject.GetComponent<Typing>().label.gameObject;
		};
		StandIn.Scenes["OptionSystem"] = () => Options("OptionSystem", "BGM", "SE", "PUSH");
		StandIn.Scenes["OptionQuest"] = () => Options("OptionQuest", "ELEM", "SKILL", "ALLATK");
		StandIn.Scenes["ChangeDevicePublish"] = () => {
			var root = Screen("ChangeDevicePublish");
			Obj<CsvReader>("CsvReader", root);
			var view = Obj<ChangeDevicePublishView>("ChangeDevicePublish", root);
			Set(view, "ObjChangeDevice", Obj<SlideAnimation>("ChangeDevice", root).gameObject);
			Set(view, "ObjShowDeviceCode", Obj<SlideAnimation>("ShowDeviceCode", root).gameObject);
		};
		StandIn.Scenes["ChangeDeviceGuide"] = () => {
			var root = Screen("ChangeDeviceGuide");
			Obj<CsvReader>("CsvReader", root);
			Obj<ChangeDeviceGuideView>("ChangeDeviceGuide", root);
		};
		StandIn.Scenes["Debug"] = () => {
			var root = Screen("Debug");
			Obj<DebugRoot>("DebugRoot", root).newID = Input(root, "NewID", null, null).GetComponent<Typing>().label;
			var user = Obj<DebugUserView>("DebugUser", root);
			Set(user, "_input_auth_code", Input(root, "AuthCode", null, null).GetComponent<Typing>().label);
			Set(user, "_input_auth_key", Input(root, "AuthKey", null, null).GetComponent<Typing>().label);
		};
	}

	/// The take-over on the title: the TakeOver component with its dialogs and the two inputs (screen id, password).
	static void TitleTakeOver()
	{
		var take = Obj<TakeOver>("TakeOver");
		take.ObjDialogInput = Obj<SlideAnimation>("DialogInput", take.gameObject).gameObject;
		take.ObjDialogTakeOverExe = Obj<SlideAnimation>("DialogTakeOverExe", take.gameObject).gameObject;
		take.ObjDialogError = Obj<SlideAnimation>("DialogError", take.gameObject).gameObject;
		take.ObjDialogNg = Obj<SlideAnimation>("DialogNg", take.gameObject).gameObject;
		take.ObjDialogFinish = Obj<SlideAnimation>("DialogFinish", take.gameObject).gameObject;
		take.InputScreenIdValObject = Input(take.ObjDialogInput, "ScreenId", take.gameObject, "SetInputScreenId");
		take.InputScreenIdLabelObject = take.InputScreenIdValObject.GetComponent<Typing>().label.gameObject;
		take.InputChangeValObject = Input(take.ObjDialogInput, "Password", take.gameObject, "SetInputChangeVal");
		take.InputChangeLabelObject = take.InputChangeValObject.GetComponent<Typing>().label.gameObject;
	}

	/// An NGUI input with its label, typed into by `path Type text`; the receiver's onChange handler runs on each change.
	static GameObject Input(GameObject parent, string name, GameObject receiver, string onChange)
	{
		var typing = Obj<UIInput>(name, parent).gameObject.AddComponent<Typing>();
		typing.label = Obj<UILabel>("Label", typing.gameObject);
		typing.receiver = receiver;
		typing.onChange = onChange;
		return typing.gameObject;
	}

	/// One OptionConf toggle a setting, each with its slider and ON/OFF label.
	static void Options(string screen, params string[] types)
	{
		var root = Screen(screen);
		Type confType = typeof(OptionConf).GetNestedType("ConfType", BindingFlags.NonPublic);
		foreach (string type in types)
		{
			var conf = Obj<OptionConf>(type, root);
			var slide = Obj<OptionSlide>("Slide", conf.gameObject);
			Set(slide, "ObjOnOffText", Obj<UILabel>("OnOff", slide.gameObject).gameObject);
			Set(conf, "ObjSlide", slide.gameObject);
			Set(conf, "confType", Enum.Parse(confType, type));
		}
	}
}

/// <summary>Plays the keyboard on an NGUI input: `path Type text` sets the value, shows it in the input's label and runs the change handler, as typing into a UIInput does.</summary>
public class Typing : MonoBehaviour
{
	public UILabel label;
	public GameObject receiver;
	public string onChange;

	void Type(string text)
	{
		GetComponent<UIInput>().value = text;
		if (!string.IsNullOrEmpty(onChange)) receiver.SendMessage(onChange);
		label.text = GetComponent<UIInput>().value;
	}
}
