using UnityEngine;

public class TitleSupporterApply : MonoBehaviour {
	public UILabel		lblTitle;						// タイトルラベル
	void Awake() {
	}
	/// <summary>
	/// 初期化
	/// </summary>
	void Start() {
		// The title is fixed when the screen starts.
		lblTitle.text = "チーム確認";
	}
}
