/*
 * Button row with a label. Set parses the scene name into MenuMain.Scenes, and Enum.Parse throws
 * on a name that is not a member.
 */
using UnityEngine;

public class EventDetailButton : MonoBehaviour {
	[SerializeField]
	protected UILabel text;
	[SerializeField]
	protected OnClickSceneChange sceneChangeEvent;

	public void Set(string label, string scene) {
		text.text = label;
		sceneChangeEvent.SetScene((MenuMain.Scenes)System.Enum.Parse(typeof(MenuMain.Scenes), scene));
	}
}
