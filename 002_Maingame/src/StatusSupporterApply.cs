using UnityEngine;

public class StatusSupporterApply : MonoBehaviour {
	public UILabel		lblLederSkl;				// リーダースキル
	public UILabel		lblLederSklExpla;			// リーダースキル説明
	public UILabel		lblFriendSkl;				// フレンドスキル
	public UILabel		lblFriendSklExpla;			// フレンドスキル説明
	public UILabel		lblLederText;				// リーダーラベル
	public UILabel		lblTeamText;				// チームラベル
	public UILabel		lblSubText;					// サブラベル
	public UILabel		lblCharaStatus;				// キャラクターステータス
	void Awake() {

	}
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() {
		// The team label is not set here. It is set later by setTeamText or changeTeamNum.
		lblLederText.text = "リーダー";
		lblSubText.text = "サブ";
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() {
	}
	/// <summary>
	/// Sets up lederskill.
	/// </summary>
	/// <param name="text">Text.</param>
	public void setLederSkl(string text) {
		lblLederSkl.text = "リーダースキル：" + text;
	}
	/// <summary>
	/// Sets up lederskillexpla.
	/// </summary>
	/// <param name="text">Text.</param>
	public void setLederSklExpla(string text) {
		lblLederSklExpla.text = text;
	}
	/// <summary>
	/// Sets up frindskill.
	/// </summary>
	/// <param name="text">Text.</param>
	public void setFriendSkl(string text) {
		lblFriendSkl.text = "フレンドリースキル：" + text;
	}
	/// <summary>
	/// Sets up frindskillexpla.
	/// </summary>
	/// <param name="text">Text.</param>
	public void setFriendSklExpla(string text) {
		lblFriendSklExpla.text = text;
	}
	/// <summary>
	/// Sets the background.
	/// </summary>
	/// <param name="paramSpriteName">Param sprite name.</param>
	public void setBackground(string paramSpriteName) {
		// Needs a UISprite on the same object.
		gameObject.GetComponent<UISprite>().spriteName = paramSpriteName;
	}
	/// <summary>
	/// Changes the teamText.
	/// </summary>
	/// <param name="text">Text.</param>
	public void setTeamText(string text) {
		lblTeamText.text = "チーム　" + text;
	}
	/// <summary>
	/// Changes the teamNum.
	/// </summary>
	/// <param name="team_num">Team_num.</param>
	public void changeTeamNum(long team_num) {
		// Shows the count against a fixed 6, for example "4/6".
		lblTeamText.text = team_num + "/" + Defs.DECK_MAX;
	}
}
