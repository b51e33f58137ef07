using UnityEngine;

public class CharaBoxSupporterApply : MonoBehaviour {
	public UILabel		lblCharaStatus;						// キャラステータス
	/// <summary>
	/// Sets the chara state.
	/// </summary>
	/// <param name="text">Text.</param>
	public void setCharaStatus(string text) {
		// The given text is shown as is.
		lblCharaStatus.text = text;
	}
}
