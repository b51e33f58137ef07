using UnityEngine;

public class TextBoxSupporterApply : MonoBehaviour {

	/// <summary>
	/// This label is filled by setNowPoint with the points gained.
	/// </summary>
	public UILabel		lblNowPointText;										// 獲得フレンドポイント
	public UILabel		lblPointGetText;										// 現在所持しているフレンドポイント
	public UILabel		lblText;												// テキスト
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
	/// Sets the now point.
	/// </summary>
	/// <param name="text">Text.</param>
	public void setNowPoint(string text) {
		lblNowPointText.text = text;
	}
	/// <summary>
	/// フレンドポイント取得をセット
	/// </summary>
	/// <param name="text">Text.</param>
	public void setPointGet(string text) {
		lblPointGetText.text = text;
	}
	/// <summary>
	/// テキストをセットする
	/// </summary>
	/// <param name="text">Text.</param>
	public void setText(string text) {
		lblText.text = text;
	}
}
