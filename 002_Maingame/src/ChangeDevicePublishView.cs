using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 108

/// <summary>
/// 機種変更の引き継ぎコードを発行するためのクラス
/// </summary>
public class ChangeDevicePublishView : MonoBehaviour
{
	/// <summary>ページの状態</summary>
	enum PageState
	{
		START,
		SHOWCODE
	}

	//表示するデータ
	string _ScreenId = string.Empty;
	string _Code = string.Empty;

	//Inspectorから設定するデータ
	[SerializeField]
	protected GameObject ObjChangeDevice;	// 引き継ぎコード発行前のエリア
	[SerializeField]
	protected GameObject ObjShowDeviceCode;	// 引き継ぎコードを表示するエリア
	[SerializeField]
	protected UILabel Devicetitle;
	[SerializeField]
	protected UILabel DeviceCode;
	[SerializeField]
	protected UILabel ScreenId;
	[SerializeField]
	private UIScrollView scrollView;	//注意点

	public TextAsset Csv;	// 注意点読み込み
	public UILabel Devicetext;	//システムメッセージラベル

	/// <summary>
	/// 連打排他制御用フラグ（true:実行中）
	/// </summary>
	bool _exclusiveFlg = false;

	/// <summary>
	/// 表示状態
	/// </summary>
	PageState _State = PageState.START;

	// Use this for initialization
	void Start()
	{
		/* 予告表示 */
		// Each line the CSV reader returns becomes one line of the caution text, with a newline
		// after each, including the last.
		List<string> str = SingletonMonoBehaviour<CsvReader>.Instance.ReadColumn(Csv);

		//注意事項をcsvから表示する場合
		Devicetext.text = string.Empty;
		foreach (string tmpstr in str)
			Devicetext.text += tmpstr + System.Environment.NewLine;

		scrollView.ResetPosition();	// テキストのリセット

		ChangeState(PageState.START);

	}

	/// <summary>
	/// 引き継ぎコードを発行するボタンを押してときの処理
	/// </summary>
	public void PushPublish()
	{
		//連打防止
		if (_exclusiveFlg)
			return;
			
		//引き継ぎコード発行API実行
		//ボタンの表示を待つために、コルーチンで実行する
		StartCoroutine("Publish");
	}
	
	/// <summary>
	/// 引き継ぎコードを発行するAPIを実行する
	/// ボタンの表示を待つために、コルーチンで実行する
	/// </summary>
	void Publish()
	{
		//連打防止
		_exclusiveFlg = true;
		
		//引き継ぎコード発行API
		StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.PublishDeviceCode(publishCallback));
	}
	
	/// <summary>
	/// 引き継ぎコードを発行するAPIのコールバック
	/// </summary>
	/// <param name="ret">API実行結果</param>
	void publishCallback(APIResult ret)
	{
		//連打防止解除
		_exclusiveFlg = false;
		
		// On RETRY the dialog's retry action goes back through PushPublish, so the repeat-press
		// guard still applies. The cancel action does nothing and the page stays in START.
		if( ret.apiStatus == APIResult.STATUS.RETRY ){
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog(
				()=>{ PushPublish();},
				()=>{});
			return;
		}else if( ret.apiStatus == APIResult.STATUS.OK ){
			//引き継ぎコード発行成功
			Dictionary<string,object> apiResult = (Dictionary<string,object>)ret.data["result"];
			// The code is kept in a field because the SHOWCODE state writes it to the label only
			// after the user-info call also succeeds.
			_Code = apiResult["issue_code"].ToString();
			
			//取得API実行
			StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetMyUserInfo(getUserCallback));
		}
	}
	
	/// <summary>
	/// ユーザー情報取得APIのコールバック
	/// </summary>
	/// <param name="ret">API実行結果</param>
	void getUserCallback(APIResult ret)
	{
		// Any status other than OK leaves the page in START, even though the code was already
		// issued and stored in _Code.
		if( ret.apiStatus == APIResult.STATUS.OK ){

			Dictionary<string,object> userInfo = (Dictionary<string,object>)ret.data["user_info"];
			_ScreenId = userInfo["screen_id"].ToString();

			//表示状態を変更
			ChangeState(PageState.SHOWCODE);

		}
	}

	/// <summary>
	/// 表示を変更する
	/// </summary>
	/// <param name="changeState">変更後表示</param>
	void ChangeState(PageState changeState)
	{
		this._State = changeState;

		StateControll();
	}

	/// <summary>
	/// 表示位置などを操作する
	/// </summary>
	void StateControll()
	{
		switch (this._State)
		{
			case PageState.START:	// 引き継ぎコードを発行するボタンを押す前
				{
					// Both states are driven only by slide animations. Start opens the pre-issue
					// area, and SHOWCODE closes it before opening the code area.
					ObjChangeDevice.GetComponent<SlideAnimation>().openAnimation();
					break;
				}
			case PageState.SHOWCODE:	// 引き継ぎコードを表示するときの処理
				{
					ScreenId.text = _ScreenId;
					DeviceCode.text = _Code;
					ObjChangeDevice.GetComponent<SlideAnimation>().closeAnimation();
					ObjShowDeviceCode.GetComponent<SlideAnimation>().openAnimation();
					break;
				}
		}
	}

	/// <summary>
	/// 引き継ぎコードをコピーする
	/// </summary>
	public void PushCopy()
	{
		// The copied value is _Code, which stays empty until a publish call returns OK.
		Clipboard.text = _Code;
	}
}
