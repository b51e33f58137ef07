/*
 * Runs the account takeover screen. A button opens an input dialog for a screen ID and a password,
 * and its OK opens a confirmation dialog whose Yes starts the TakeOverExe coroutine. Error, Ng or
 * Finish dialogs then report the outcome. Every dialog opens and closes through ObjDic, which
 * Start fills, and _exclusiveFlg stops the button handlers from acting while work is under way.
 * SetInputScreenId and SetInputChangeVal read their input fields and rewrite them in place.
 * TakeOverExe encrypts those values, posts them, and on success stores the returned credentials in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// 引継シーン 仮シーン
/// </summary>
public class TakeOver : MonoBehaviour 
{
	#region 画面遷移ボタン

	// タッチガード
	public GameObject  ObjTouchGuard;
	// 引継ボタン
	public GameObject  ObjTakeOverButton;
	
	#region ダイアログ
	/// <summary>
	/// 入力ダイアログ
	/// </summary>
	public GameObject  ObjDialogInput;

	/// <summary>
	/// 引継実行ダイアログ
	/// </summary>
	public GameObject  ObjDialogTakeOverExe;

	/// <summary>
	/// エラーダイアログ
	/// </summary>
	public GameObject  ObjDialogError;
	public UILabel	LblError;

	/// <summary>
	/// NGダイアログ
	/// </summary>
	public GameObject  ObjDialogNg;
	public UILabel LblNg;
	
	/// <summary>
	/// 完了ダイアログ
	/// </summary>
	public GameObject  ObjDialogFinish;

	/// <summary>
	/// ローディングダイアログ
	/// </summary>
	public GameObject  ObjLoading;
	
	/// <summary>
	/// ScreenId InputVal Object
	/// </summary>
	public GameObject  InputScreenIdValObject;
	
	/// <summary>
	/// ScreenId InputLabel Object
	/// </summary>
	public GameObject  InputScreenIdLabelObject;
	
	/// <summary>
	/// Change InputVal Object
	/// </summary>
	public GameObject  InputChangeValObject;
	
	/// <summary>
	/// Change InputLabel Object
	/// </summary>
	public GameObject  InputChangeLabelObject;
	
	/// <summary>
	/// AccessKey.
	/// </summary>
	private string accessCheckKey;
	#endregion ダイアログ

    #region エフェクト
    public GameObject DropLight;
    #endregion エフェクト

    #endregion 画面遷移ボタン


	#region 本体
    public enum DialogType
    {
        Input,
		TakeOverExe,
		Error,
		Ng,
		Finish
    }

	/// <summary>
	/// Set while a handler or the TakeOverExe coroutine is busy. Every Push handler except
	/// PushTakeOver returns at once while it is set, and each yield break and the end of
	/// TakeOverExe clear it again.
	/// </summary>
	private bool _exclusiveFlg;
    /// <summary>
    /// Filled in Start with one entry per DialogType; ShowDialog and HideDialog look dialogs up
    /// here.
    /// </summary>
    public Dictionary<DialogType, GameObject> ObjDic;
	private string _ScreenId = string.Empty;
	private string _InputVal = string.Empty;
	/// <summary>
	/// 11 characters fit three groups of three digits with two dots, as in 123.456.789.
	/// </summary>
	private int _stringScreenLimit = 11;
	/// <summary>
	/// The password field is cut to its first 12 characters when it grows longer.
	/// </summary>
	private int _stringChangeLimit = 12;
	
	#region 初期化

	// Use this for initialization
	void Start () 
	{
		// The touch guard starts hidden; PushTakeOver shows it to block touches behind the
		// dialogs, and the close handlers hide it again.
		ObjTouchGuard.SetActive (false);

		ObjDic = new Dictionary<DialogType, GameObject>();
        ObjDic[DialogType.Input] = ObjDialogInput;
		ObjDic[DialogType.TakeOverExe] = ObjDialogTakeOverExe;
		ObjDic[DialogType.Error] = ObjDialogError;
		ObjDic[DialogType.Ng] = ObjDialogNg;
		ObjDic[DialogType.Finish] = ObjDialogFinish;
	}

    void SetEffectActive(bool active)
    {
        DropLight.SetActive(active);
    }

	/// <summary>
	/// 入力ダイアログを押下.
	/// </summary>
	public void PushTakeOver() 
	{
        // The effect and the takeover button are hidden while any dialog is open; the Close, No,
        // Error and Ng handlers show them again.
        SetEffectActive(false);
        
		ObjTakeOverButton.SetActive (false);
		ObjTouchGuard.SetActive (true);
        ShowDialog(DialogType.Input);
	}
	#endregion 初期化

	#region 入力ダイアログ
	
	/// <summary>
	/// 入力ダイアログを閉じる.
	/// </summary>
	public void PushInputOk()
	{
		if (_exclusiveFlg)
		{
			return;
		}
		// This handler only checks the flag and never sets it, because swapping the two dialogs
		// involves no server call.
		HideDialog(DialogType.Input);
		ShowDialog(DialogType.TakeOverExe);
	}
	
	/// <summary>
	/// 入力ダイアログを閉じる.
	/// </summary>
	public void PushInputClose()
	{
		if (_exclusiveFlg)
		{
			return;
		}

        SetEffectActive(true);
		ObjTakeOverButton.SetActive (true);
		ObjTouchGuard.SetActive (false);
		HideDialog(DialogType.Input);
	}
	#endregion 入力ダイアログ


	#region 引継実行ダイアログ

	/// <summary>
	/// 引継実行ダイアログを閉じる.
	/// </summary>
	public void PushTakeOverExeYes()
	{
		if (_exclusiveFlg)
		{
			return;
		}
		// The flag is raised before the coroutine starts so that a second tap cannot launch
		// another request. The coroutine is started by its string name, so the method must keep
		// the name TakeOverExe.
		_exclusiveFlg = true;
		StartCoroutine("TakeOverExe");
	}

	/// <summary>
	/// 引継実行ダイアログを閉じる.
	/// </summary>
	public void PushTakeOverExeNo()
	{
		if (_exclusiveFlg)
		{
			return;
		}
		_exclusiveFlg = true;
		ObjTouchGuard.SetActive (false);
		ObjTakeOverButton.SetActive (true);
		HideDialog(DialogType.TakeOverExe);

		_exclusiveFlg = false;
        
        SetEffectActive(true);
	}
	#endregion 引継実行ダイアログ


	#region エラーダイアログ

	/// <summary>
	/// エラーダイアログを閉じる.
	/// </summary>
	public void PushErrorOk()
	{
		if (_exclusiveFlg)
		{
			return;
		}
		_exclusiveFlg = true;
		ObjTakeOverButton.SetActive (true);
		ObjTouchGuard.SetActive (false);
		HideDialog(DialogType.Error);

		_exclusiveFlg = false;
        SetEffectActive(true);
	}
	#endregion エラーダイアログ


	#region NGダイアログ

	/// <summary>
	/// NGダイアログを閉じる.
	/// </summary>
	public void PushNgOk()
	{
		if (_exclusiveFlg)
		{
			return;
		}
		_exclusiveFlg = true;
		ObjTakeOverButton.SetActive (true);
		ObjTouchGuard.SetActive (false);
		HideDialog(DialogType.Ng);

		_exclusiveFlg = false;
        SetEffectActive(true);
	}
	#endregion NGダイアログ


	#region 完了ダイアログ

	/// <summary>
	/// 完了ダイアログを閉じる.
	/// </summary>
	public void PushFinishOk()
	{
		if (_exclusiveFlg)
		{
			return;
		}
		_exclusiveFlg = true;
		// Unlike the Error and Ng handlers, this leaves the takeover button hidden after a
		// completed takeover.
		ObjTakeOverButton.SetActive (false);
		ObjTouchGuard.SetActive (false);
		HideDialog(DialogType.Finish);

		_exclusiveFlg = false;
        SetEffectActive(true);
	}
	#endregion 完了ダイアログ

	
	#region Input処理
	/// <summary>
	/// 変更後PasswdInput入力 簡易チェック。
	/// </summary>
	/// <returns>なし</returns>
	public void SetInputChangeVal()
	{
		string input = InputChangeValObject.GetComponent<UIInput>().value;
		
		// An empty field returns early and leaves _InputVal holding its previous value.
		if(0 >= input.Length)
		{
			// 空の場合は制限なし
			return;
		}
		
		// 現在値取得
		_InputVal = InputChangeValObject.GetComponent<UIInput>().value;
		
		// 桁数制限
		if(_InputVal.Length > _stringChangeLimit)
		{
			// For example, a 14-character entry keeps its first 12 characters, which are also
			// written back to the field.
			_InputVal = _InputVal.Substring(0, _stringChangeLimit);
			InputChangeValObject.GetComponent<UIInput>().value = _InputVal;
		}
	}
	
	
	/// <summary>
	/// 移行先ユーザID入力クロスチェック。
	/// </summary>
	/// <returns>なし</returns>
	public void SetInputScreenId()
	{
		// 入力制限文字数
		int delimiterCount = 4;
		
		// 入力可能文字リスト
		List<string> checkStrList = new List<string>
		{
			"0","1","2","3","4","5","6","7","8","9"
		};
		
		// チェック
		string input = InputScreenIdValObject.GetComponent<UIInput>().value;
		
		// An empty field returns early and leaves _ScreenId unchanged, so the next call compares
		// against that older length.
		if(0 >= input.Length)
		{
			// 空の場合は制限なし
			return;
		}
		
		// 最後の1文字のみ対象
		string inputLast = input.Substring(input.Length-1);
		
		// A trailing dot skips the digit test and is handled by the length rules below. Any other
		// non-digit last character is removed from the field before the length rules run.
		if("." != inputLast)
		{
			bool isLegal = false;
			foreach(string text in checkStrList)
			{
				if(text == inputLast)
				{
					// 許可文字
					isLegal = true;
				}
			}
			
			if(false == isLegal)
			{
				// 不許可の場合は消去
				string resetVal = input.Substring(0, input.Length-1);
				InputScreenIdValObject.GetComponent<UIInput>().value = resetVal;
			}
		}
		
		// 現在値取得
		int oldLength = _ScreenId.Length;
		// oldLength comes from the previous call, so comparing it with the new length tells
		// whether a character was added or deleted.
		_ScreenId =  InputScreenIdValObject.GetComponent<UIInput>().value;
		
		// 桁数制限
		if(_ScreenId.Length > _stringScreenLimit)
		{
			// Anything typed past 11 characters is cut off, and the trimmed value is written back
			// to the field.
			_ScreenId = _ScreenId.Substring(0, _stringScreenLimit);
			InputScreenIdValObject.GetComponent<UIInput>().value = _ScreenId;
		}
		// がっつり打った対応
		else if(("." == inputLast) && (1 == _ScreenId.Length))
		{
			// 先頭だけは判定できない文字として特殊処理
			_ScreenId = input.Substring(0, input.Length-1);
			// A dot typed as the only character is removed, leaving the field empty.
			InputScreenIdValObject.GetComponent<UIInput>().value = _ScreenId;
		}
		// 記号入力による無駄入力消去
		else if(oldLength > _ScreenId.Length)
		{
			// Deleting the digit just after the first dot also deletes the dot: "123.4" becomes
			// "123." here, and then "123".
			if(((delimiterCount + 1) == oldLength) && (delimiterCount == _ScreenId.Length))
			{
				// 途中で入力を切り上げる場合
				// 1つ消すだけではなく記号の前に入れた文字も削除
				_ScreenId = input.Substring(0, input.Length-1);
				InputScreenIdValObject.GetComponent<UIInput>().value = _ScreenId;
			}
			else if((delimiterCount * 2 - 1) == oldLength && ((delimiterCount * 2) == _ScreenId.Length))
			{
				// 途中で入力を切り上げる場合
				// 1つ消すだけではなく記号の前に入れた文字も削除
				_ScreenId = input.Substring(0, input.Length-1);
				InputScreenIdValObject.GetComponent<UIInput>().value = _ScreenId;
			}
		}
		// 記号の自動入力
		else if (oldLength < _ScreenId.Length )
		{
			// A typed dot stays only when it lands at length 4 or 8, right after a group of three
			// digits, as in "123."; anywhere else it is stripped.
			if("." == inputLast)
			{
				// 記号入力時に記号の配置が正常でない場合は消去
				if (_ScreenId.Length != delimiterCount && _ScreenId.Length != delimiterCount * 2)
				{
					_ScreenId = _ScreenId.Substring(0, input.Length-1);
					InputScreenIdValObject.GetComponent<UIInput>().value = _ScreenId;
				}
			}
			// 区切り文字を挿入する
			else if(_ScreenId.Length == (delimiterCount - 1) || _ScreenId.Length == (delimiterCount * 2 - 1))
			{
				// Reaching length 3 or 7 appends the separator automatically, so typing "3" after
				// "12" gives "123.".
				_ScreenId = _ScreenId + ".";
				InputScreenIdValObject.GetComponent<UIInput>().value = _ScreenId;
			}
			else if(((delimiterCount - 1) == oldLength) && (delimiterCount == _ScreenId.Length))
			{
				// 途中で入力を切り上げる場合
				// 1つ消すだけではなく記号も削除して打ったものの前に記号を挿入
				_ScreenId = input.Substring(0, input.Length-1);
				// Puts the dot back before the new digit: with "123" on screen (oldLength 3),
				// typing 4 gives "1234", which becomes "123" + "." + "4" = "123.4".
				_ScreenId = _ScreenId + "." + inputLast;
				InputScreenIdValObject.GetComponent<UIInput>().value = _ScreenId;
			}
			else if((delimiterCount * 2 - 1) == oldLength && ((delimiterCount * 2) == _ScreenId.Length))
			{
				// 途中で入力を切り上げる場合
				// 1つ消すだけではなく記号も削除して打ったものの前に記号を挿入
				_ScreenId = input.Substring(0, input.Length-1);
				// The same for the second group: "123.456" followed by 7 becomes "123.456.7".
				_ScreenId = _ScreenId + "." + inputLast;
				InputScreenIdValObject.GetComponent<UIInput>().value = _ScreenId;
			}
		}
	}
	#endregion


    #region 通信
	
	/// <summary>
	/// 引継実行.
	/// </summary>
	private IEnumerator TakeOverExe()
	{
		// This emptiness check reads the UILabel objects, while the values sent below come from
		// the UIInput components.
		if(0 >= InputChangeLabelObject.GetComponent<UILabel>().text.Length ||
		   0 >= InputScreenIdLabelObject.GetComponent<UILabel>().text.Length)
		{
			// 変更前PW、移行先UserIDのいずれかが空の場合
			HideDialog(DialogType.TakeOverExe);
			ShowDialog(DialogType.Ng);
			ObjLoading.SetActive(false);
			_exclusiveFlg = false;
			yield break;
		}
		ObjLoading.SetActive(true);
		
		// The first request only fetches the encrypted access key; the takeover POST is sent after
		// it succeeds.
		WWW www = new WWW(Defs.API_ACCESS_CHECK);
		
		// Wait until the download is done
		yield return www;
		
		if(!string.IsNullOrEmpty(www.error)) {
			LblError.text = "通信エラーが発生しました";
			HideDialog(DialogType.TakeOverExe);
			ShowDialog(DialogType.Error);
			_exclusiveFlg = false;
			ObjLoading.SetActive(false);
			Debug.LogError(string.Format("Fail Whale!\n{0}", www.error));
			yield break;
		}
		
		// サーバアクセスキー生成
		// サーバから暗号化キーのみを受け取る
		string json = www.text;
		// The response is parsed as a JSON array of objects, and the loop keeps the "ack" value of
		// the last element.
		IList AccessCheck = (IList)Json.Deserialize(json);
		string accessCheckKeyTemp = string.Empty;
		foreach(IDictionary acheck in AccessCheck)
		{
			accessCheckKeyTemp = (string)acheck["ack"];
		}
		// 暗号化キー複合化
		string accessCheckKeyTemp2 = string.Empty;
		accessCheckKeyTemp2 = CryptAES.getDecryptString(accessCheckKeyTemp);
		
		// 取得日部分を切り取る
		string accessCheckKeyTemp3 = string.Empty;
		// The decrypted key is cut to its first 14 characters, then to the four characters at
		// index 4 to 7. Those four characters are prefixed to both the screen ID and the password
		// before each is encrypted.
		accessCheckKeyTemp3 = accessCheckKeyTemp2.Substring(0, 14);
		
		// 日付の取得部分だけを取得する
		accessCheckKeyTemp3 = accessCheckKeyTemp3.Substring(4, 4);

		// 画面No.と移行先のUserIDの頭に日付を結合
		string screenIdTmp = accessCheckKeyTemp3 + InputScreenIdValObject.GetComponent<UIInput>().value;
		string changeIdTmp = accessCheckKeyTemp3 + InputChangeValObject.GetComponent<UIInput>().value;

		// 暗号化
		string encScreenId = CryptAES.getEncryptString(screenIdTmp);
		string encChangeId = CryptAES.getEncryptString(changeIdTmp);
		
		WWWForm form = new WWWForm();
		// The server receives the two encrypted, prefixed values in the form fields "id" and "pw".
		form.AddField("id", encScreenId);
		form.AddField("pw", encChangeId);
		
		//POST送信
		www = new WWW(Api.Url.SERVER + Api.Url.ASSUME_USER, form);
		
		// Wait until the download is done
		yield return www;
		
		if(!string.IsNullOrEmpty(www.error)) {
			LblError.text = "通信エラーが発生しました";
			HideDialog(DialogType.TakeOverExe);
			ShowDialog(DialogType.Error);
			_exclusiveFlg = false;
			ObjLoading.SetActive(false);
			Debug.LogError(string.Format("Fail Whale!\n{0}", www.error));
			yield break;
		}
		
		json = www.text;
		
		Dictionary<string, object> user_data = Json.Deserialize (json) as Dictionary<string, object>;
		string api_status = (string)user_data["api_status"];
		// TakeOverExe and Finish are both closed before the status is read, so each branch below
		// opens exactly the dialog it needs.
		HideDialog(DialogType.TakeOverExe);
		HideDialog(DialogType.Finish);
		// TAKED_OVER, and any status other than OK, NG or MAINTENANCE, shows the Error dialog with
		// the server's api_message. NG shows the Ng dialog without a message.
		if( api_status == APIResult.STATUS.TAKED_OVER.ToString () ) {
			LblError.text = (string) user_data["api_message"];
			ObjLoading.SetActive(false);
			ShowDialog (DialogType.Error);
			_exclusiveFlg = false;
			yield break;
		}
		else if ( api_status == APIResult.STATUS.MAINTENANCE.ToString () ) {
			ObjLoading.SetActive(false);
			// Maintenance leaves this screen entirely by loading the "Maintenance" scene.
			Application.LoadLevel ("Maintenance");
			_exclusiveFlg = false;
			yield break;
		}
		else if( api_status == APIResult.STATUS.NG.ToString () ) {
			ObjLoading.SetActive(false);
			ShowDialog (DialogType.Ng);
			_exclusiveFlg = false;
			yield break;
		}
		else if( api_status != APIResult.STATUS.OK.ToString () ) {
			LblError.text = (string) user_data["api_message"];
			ObjLoading.SetActive(false);
			ShowDialog (DialogType.Error);
			_exclusiveFlg = false;
			yield break;
		}
		
		// "data" holds the encrypted user id and "data2" the encrypted user key; both are
		// decrypted below.
		string user_data_temp = (string) user_data["data"];
		string user_key_temp = (string)user_data["data2"];
		
		// 複合化 (=String.Empty)ならエラーだった
		string accessDay_user_id = CryptAES.getDecryptString (user_data_temp);
		
		// An empty decryption result counts as failure: the Ng dialog opens and nothing is written
		// to PlayerPrefs.
		if (accessDay_user_id == string.Empty)
		{
			ShowDialog (DialogType.Ng);
			ObjLoading.SetActive(false);
			_exclusiveFlg = false;
			yield break;
		}
		else
		{
			// 日付を差し引いた文字列に再び暗号化をかける
			string temp_user_id = accessDay_user_id.Substring (4);
			
			string user_id_enc = string.Empty;
			// The first four characters, the same length as the prefix added before sending, are
			// dropped. The rest is re-encrypted and saved under AUTH_CODE.
			user_id_enc = CryptAES.getEncryptString(temp_user_id);
			
			PlayerPrefs.SetString ("AUTH_CODE", user_id_enc);
			PlayerPrefs.Save ();
			User.ResetUserKey();
		}
		
		// 複合化 (=String.Empty)ならエラーだった
		string accessDay_user_key = CryptAES.getDecryptString (user_key_temp);
		
		// Reached only when the user id succeeded, so only one of the NG and Finish dialogs opens.
		if (accessDay_user_key == string.Empty)
		{
			ShowDialog (DialogType.Ng);
		}
		else
		{
			// 日付を差し引いた文字列に再び暗号化をかける
			string temp_user_key = accessDay_user_key.Substring (4);
			
			string user_key_enc = string.Empty;
			// The user key is handled the same way: its first four characters are dropped, and the
			// re-encrypted rest is saved under AUTH_KEY.
			user_key_enc = CryptAES.getEncryptString(temp_user_key);

			// ユーザキー保存 次回はキーが保存されているので通信しない
			PlayerPrefs.SetString ("AUTH_KEY", user_key_enc);
			PlayerPrefs.Save ();
			
			User.ResetUserId();
			
			ShowDialog (DialogType.Finish);
		}
		
		ObjLoading.SetActive(false);
		
		_exclusiveFlg = false;
	}
	#endregion 通信
    #endregion 本体


	#region ダイアログ共通
    public void ShowDialog(DialogType type)
    {
        // ObjDic is created in Start, and each dialog object needs a SlideAnimation component, so
        // these calls must not run before Start.
        ObjDic[type].GetComponent<SlideAnimation>().openAnimation();
    }
    public void HideDialog(DialogType type)
    {
        ObjDic[type].GetComponent<SlideAnimation>().closeAnimation();
    }
	#endregion ダイアログ共通

}
