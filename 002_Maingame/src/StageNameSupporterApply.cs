using UnityEngine;

public class StageNameSupporterApply : MonoBehaviour {
	public UILabel		lblStageName;			//ステージ名
	/// <summary>
	/// Sets the name of the stage.
	/// </summary>
	/// <param name="text">Text.</param>
	public void setStageName(string text) {
		// The given text is shown as is.
		lblStageName.text = text;
	}
}
