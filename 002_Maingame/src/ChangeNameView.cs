/*
 * Lets the player change their nickname. The current name comes from UserInfoManager, typed input
 * is clipped to _stringLimit characters, and OK sends the URL-escaped name through
 * APIManager.SetUserName. The callback then either commits the new name to the label,
 * UserInfoManager and its listeners, or restores the old name and shows the server message in a
 * separate error dialog. _exclusiveFlg is set while a request is in flight, so both OK buttons are
 * ignored until the callback clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class ChangeNameView : MonoBehaviour {
	
	public GameObject InputValObject;
	public GameObject InputLabelObject;
	
	public GameObject ErrorDialogObject;
	public UILabel ErrorDialogText;

	
	UIInput		_uiInput;
	bool _exclusiveFlg = false;
	
	private Dictionary<string, object>		_myUserInfo;
	private string _nicname;
	private string _InputVal = string.Empty;
    /// <summary>
    /// Maximum nickname length in string Length units (UTF-16 code units). SetInputVal truncates to
    /// this and PushOk rejects anything longer.
    /// </summary>
    private int _stringLimit = 15;
	
	public void SetInputVal () {	//--- 入力フォームのテキスト変更検知
		
		_InputVal = InputValObject.GetComponent<UIInput>().value;

        // Example: a 17-character entry is cut to its first 15 characters and written back, so the
        // field shows the clipped text.
        if (_InputVal.Length > _stringLimit) {
            _InputVal = _InputVal.Substring(0, _stringLimit);
            InputValObject.GetComponent<UIInput>().value = _InputVal;
        }
	}
    
	IEnumerator Start () {	//--- 起動
		
		//----DBからユーザー情報を取得
		
		_nicname = SingletonMonoBehaviour<UserInfoManager>.Instance.UserName;
		
		//----APIからニックネーム情報の取得
		yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetMyUserInfo((result) => {}));
		
		// The label shows the name read before the API call, because the call's result is
		// discarded by the empty callback.
		InputLabelObject.GetComponent<UILabel> ().text = _nicname;
		
		HideDialog();
	}
	
	public void PushOk(){	//--- OKボタン
		if(_exclusiveFlg){return;}
		
		_InputVal = InputValObject.GetComponent<UIInput>().value;
		// Nothing is sent for empty input, input over the limit, or a name equal to the current
		// one.
		if(_InputVal.Length > _stringLimit || _InputVal.Length < 1 || _InputVal == _nicname){
			
			return;
		}
		StartCoroutine(ChangeName());
	}
	
	public void PushErrorOk () {
		
		if(_exclusiveFlg){return;}
		
		HideErrorDialog();
	}
	
	IEnumerator ChangeName () {
		
		_exclusiveFlg = true;
		
		// The name sent is the validated input value.
		string name = _InputVal;
		// The name is URL-escaped as UTF-8 before it is handed to SetUserName.
		string strUrl = WWW.EscapeURL(name, Encoding.GetEncoding("UTF-8"));
		
		MenuMain.Instance.ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);
		
		yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.SetUserName(strUrl, changeCallback));
	}
	
	
	void changeCallback (APIResult ret_userData) {
		
		
		if(ret_userData.apiStatus == APIResult.STATUS.OK){
			
			// On success the new name is read again from the input field, not from _InputVal.
			InputLabelObject.GetComponent<UILabel> ().text = InputValObject.GetComponent<UIInput>().value;
			SingletonMonoBehaviour<UserInfoManager>.Instance.UserName = InputValObject.GetComponent<UIInput>().value;
			
			_nicname = SingletonMonoBehaviour<UserInfoManager>.Instance.UserName;
			
			SingletonMonoBehaviour<UserInfoManager>.Instance.NotifyAllListener();
			
		} else if(ret_userData.apiStatus == APIResult.STATUS.NG) {	//--- NGが帰ってきたとき
			

			InputLabelObject.GetComponent<UILabel> ().text = _nicname;
			InputValObject.GetComponent<UIInput>().value = _nicname;
			ErrorDialogText.text = ret_userData.apiMessage;
			
			ShowErrorDialog();
			
		}
		
		// These steps run for every status. Statuses other than OK and NG change no name and show
		// no error, but they still hide the dialog, remove the indicator and release the lock.
		HideDialog();
		MenuMain.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);
		
		_exclusiveFlg = false;
	}
	
	public void ShowDialog () {
		
		Vector3 ObjDialogPos = this.transform.localPosition;
		ObjDialogPos.x = 0;
		ObjDialogPos.y = 0;
		this.transform.localPosition = ObjDialogPos;
	}
	
	public void HideDialog () {
		
		Vector3 ObjDialogPos = this.transform.localPosition;
		ObjDialogPos.x = 0;
		ObjDialogPos.y = 2000;
		this.transform.localPosition = ObjDialogPos;
	}
	
	
	
	public void ShowErrorDialog () {
		
		Vector3 vPos = ErrorDialogObject.transform.localPosition;
		vPos.x = 0;
		vPos.y = 0;
		ErrorDialogObject.transform.localPosition = vPos;
	}
	
	public void HideErrorDialog () {
		
		Vector3 vPos = ErrorDialogObject.transform.localPosition;
		vPos.x = 0;
		vPos.y = 2000;
		ErrorDialogObject.transform.localPosition = vPos;
	}
}
