using UnityEngine;

public class SupporterBoxSupporterApply : MonoBehaviour {

	public UILabel		lblNameText;											// 助っ人名
	public UILabel		lblLevelText;											// ランク
	public UILabel		lblPlayTimeText;										// 最終プレイ
	/// <summary>
	/// Awake, Start and Update are empty.
	/// </summary>
	void Awake() {

	}
	void Start() {

	}
	void Update() {
	}
	/// <summary>
	/// NAmeのセット処理
	/// </summary>
	/// <param name="text">Text.</param>
	public void setName(string text) {
		// The given text is shown as is.
		lblNameText.text = text;
	}

	/// <summary>
	/// Levelを埋める
	/// </summary>
	/// <param name="text">Text.</param>
	public void setLevel(string text) {
		lblLevelText.text = text;
	}

	/// <summary>
	/// プレイ時間をセットする
	/// </summary>
	/// <param name="text">Text.</param>
	public void setPlayTime(string text) {
		// Callers pass in the whole label text.
		lblPlayTimeText.text = text;
	}
}
