/*
 * Labels itself with text[0]; a click pushes the CSV2 scene with the full array.
 */
using UnityEngine;

public class CsvMenuItem : MonoBehaviour {

	[SerializeField] protected UILabel _title;
	
	string[] _text;
	public string[] text {
		set {
			_title.text = value[0];
			_text = value;
		}
	}
	
	void OnClick() {
		MenuMain.Instance.pushScene(MenuMain.Scenes.CSV2, _text);
	}
}
