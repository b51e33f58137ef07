/*
 * Debug screen that shows the stored auth values and user id. It can replace the code and key with
 * pasted ones, wipe all PlayerPrefs after a yes/no dialog, or load the Boot scene. SetLabel
 * re-runs after a replace or a wipe, so the labels show what is stored now.
 */
using UnityEngine;

/// <summary>
/// デバッグメニューにてユーザーIDとユーザーKeyを保管するクラス
/// </summary>
public class DebugUserView : MonoBehaviour
{
	//デバッグメニューに表示するラベル
	[SerializeField]
	protected UILabel _defsDomain;
	[SerializeField]
	protected UILabel _appVerCode;
	[SerializeField]
	protected UILabel _authCode;
	[SerializeField]
	protected UILabel _authKey;
	[SerializeField]
	protected UILabel _userID;

	[SerializeField]
	protected UILabel _input_auth_code;

	[SerializeField]
	protected UILabel _input_auth_key;

	string accessDay_user_id;
	string temp_user_id;
	string user_id_enc;

	string accessDay_user_key;
	string temp_user_key;
	string user_key_enc;
	
	// Use this for initialization
	void Start ()
	{
		//デバッグメニュー用ラベルをセット
		SetLabel();
	}
	
	// デバッグメニュー用ラベルをセット
	private void SetLabel(){
		//デバッグメニューのラベル表示
		_defsDomain.text = "https://res.game-site.example";
		_appVerCode.text = "a1.0.4";
		// GetString returns an empty string for a missing key, so after DeleteAllData these labels
		// show blank.
		_authCode.text=PlayerPrefs.GetString("AUTH_CODE");
		_authKey.text=PlayerPrefs.GetString("AUTH_KEY");
		_userID.text=User.GetUserId();
	}
	//認証コードと認証キーを取得してユーザIDを保管するボタンを押すと呼ばれる
	public void ClickOKButton(){
		//入力された認証コードを復号化してユーザIDを得て暗号化する
		accessDay_user_id = CryptAES.getDecryptString(_input_auth_code.text);
		// The decrypted text loses its first four characters before it is re-encrypted and stored.
		// Input that decrypts to fewer than four characters makes Substring throw before anything
		// is written.
		temp_user_id = accessDay_user_id.Substring(4);
		user_id_enc = CryptAES.getEncryptString(temp_user_id);
		PlayerPrefs.SetString("AUTH_CODE", user_id_enc);

		//入力された認証キーを復号化して得て暗号化する
		accessDay_user_key = CryptAES.getDecryptString(_input_auth_key.text);
		// Same four-character trim as the code, applied to the key.
		temp_user_key = accessDay_user_key.Substring(4);
		user_key_enc = CryptAES.getEncryptString(temp_user_key);
		PlayerPrefs.SetString("AUTH_KEY", user_key_enc);

		//保存する
		PlayerPrefs.Save();
		User.ResetUserId();
		User.ResetUserKey();

		//デバッグメニュー用ラベルをセット
		SetLabel();
	}

	//全データ削除ボタンを押すと呼ばれる
	public void ClickDeleteButton()
	{
		//ダイアログを開く
		SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(550, 250);
		SingletonMonoBehaviour<CommonDialog>.Instance.Title = "全てのデータを消します";
		SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = "\n※一度消すとチュートリアルからになります。";
		//ダイアログのはいボタンは完全に削除する
		SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton(0, "はい", DeleteAllData);
		//ダイアログのいいえボタンは完全に無視する
		SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton(1, "いいえ", noExec);
		// Button 0 runs DeleteAllData and button 1 runs the empty noExec. The dialog opens only
		// after both buttons are set.
		SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();
	}

	//全データ削除を実行する
	public void DeleteAllData ()
	{
		// PlayerPrefsに保存されているデータを全て削除する
		PlayerPrefs.DeleteAll();

		//デバッグメニュー用ラベルをセット
		SetLabel();
	}

	//いいえのときの処理
	public void noExec()
	{
	}

	//ゲーム起動ボタンを押すと呼ばれる
	public void ClickBootButton()
	{
		//ローディング画面へ移動
		Application.LoadLevel("Boot");
	}

}
