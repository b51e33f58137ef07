/*
 * Drives the tutorial character-select screen. A list button calls PushSelect, which slides the
 * list out and a detail dialog in. No goes back to the list, and each Yes records "1", "2" or "3"
 * and starts a server request to set the first card deck. exclusiveFlg is the shared lock:
 * PushSelect holds it until the detail dialog's open animation ends, and SetCardDeck sets it with
 * no path in the routine clearing it. On success the leader ID is saved, unit data is refreshed,
 * and resumeScene and nextScene are handed to TutoMenuMain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutoCharaSelectView : MonoBehaviour {

	public GameObject ObjSelectList;
	public GameObject ObjCharaDetail1;
	public GameObject ObjCharaDetail2;
	public GameObject ObjCharaDetail3;
	
	public Dictionary<DialogType, GameObject> ObjDic;
	
	//表示ダイアログタイプ
	public enum DialogType {
		CharaSelect = 0,
		CharaDetail1 = 1,
		CharaDetail2 = 2,
		CharaDetail3 = 3
	};
	
	private bool exclusiveFlg = false;
	
	private DialogType _selectedDetail = DialogType.CharaDetail1;

	public TutoMenuMain.Scenes resumeScene = TutoMenuMain.Scenes.None;	//遷移先情報設定
	public TutoMenuMain.Scenes nextScene = TutoMenuMain.Scenes.None;

	private string selectElement = string.Empty;
	
	// Use this for initialization
	void Start () 
	{
		// Built in Start, so ShowDialog and HideDialog need Start to have run before they can look
		// up a dialog.
		ObjDic = new Dictionary<DialogType, GameObject>();
		ObjDic[DialogType.CharaSelect] = ObjSelectList;
		ObjDic[DialogType.CharaDetail1] = ObjCharaDetail1;
		ObjDic[DialogType.CharaDetail2] = ObjCharaDetail2;
		ObjDic[DialogType.CharaDetail3] = ObjCharaDetail3;

		PlayerPrefs.SetString(Defs.TUTO_PLAYER_PREFS_KEY.TUTORIAL_MAINGAME_ID.ToString(), Defs.TUTORIAL_MAINGAME_BASIC.ToString());

		HideSide.Instance.SetActive(true);
	}
	
	/// <summary>
	/// DialogCharaDetail1 の Yes クリック
	/// </summary>
	public void PushYes1()
	{
		// Taps are ignored while a dialog slides or a deck request runs.
		if(exclusiveFlg) return;

		selectElement = "1";

		SetCardDeck ();
	
	}
	
	/// <summary>
	/// Dialogs the chara detail2 yes.
	/// </summary>
	public void PushYes2()
	{
		if(exclusiveFlg) return;

		selectElement = "2";

		SetCardDeck ();

	}
	
	/// <summary>
	/// Dialogs the chara detail3 yes.
	/// </summary>
	public void PushYes3()
	{
		
		if(exclusiveFlg) return;

		selectElement = "3";

		SetCardDeck ();
		
	}

	private void SetCardDeck()
	{
		// Locked before the coroutine starts, so a second Yes tap cannot start a second request.
		exclusiveFlg = true;

		StartCoroutine("SetCardDeckRoutine");
	}
	
	private IEnumerator SetCardDeckRoutine()
	{
		
		
		TutoMenuMain.Instance.ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);
		
		APIResult userRet = null;
		//データ構築中走る
		yield return StartCoroutine(APIManager.Instance.TutorialSetInitCardDeck(selectElement, result =>
		                                                                   {
			userRet = result;
		}));

		//リトライで取得し直す
		if (userRet.apiStatus == APIResult.STATUS.RETRY)
		{
			// Retry calls SetCardDeck again with the same selectElement, which restarts the whole
			// request; the second action does nothing.
			APIManager.Instance.OpenRetryDialog(() =>
			                                    {
				SetCardDeck();
				}, () =>
				{
				});
			TutoMenuMain.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);
			yield break;
		}
		
		if (userRet.apiStatus == APIResult.STATUS.OK)
		{
			//カードデッキ初期ID保存
			PlayerPrefs.SetInt(Defs.TUTO_PLAYER_PREFS_KEY.TUTO_LEADER_ID.ToString(), System.Convert.ToInt32(selectElement));

			//ユニットの最新情報取得
			UnitDataManager.Instance.refreshUserUnit ();
			//キャラデータがキャッシュに設定されるまで待つ.
			yield return StartCoroutine(UnitDataManager.Instance.WaitForReady(() =>{}));
			
			TutoMenuMain.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);

			ToNextScene();
			
		} else if (userRet.apiStatus == APIResult.STATUS.NG) {
			
			//カードデッキの取得に失敗
			APIManager.Instance.OpenFatalErrorDialog();
			
			yield break;
		}

	}

	private void ToNextScene()
	{
		//切断対応　遷移先の設定
		TutoMenuMain.Instance.ResumeScene(this.resumeScene);
		// The resume scene is written before the push starts, and ResumeScene skips it when it is
		// None.
		TutoMenuMain.Instance.pushScene(this.nextScene);	
	}

	
	/// <summary>
	/// DialogCharaDetail No Push
	/// </summary>
	public void PushNo()
	{
		if(exclusiveFlg) return;
		
		// 詳細画像画面を閉じて
		HideDialog(_selectedDetail);

		// 一覧表記画面の表示
		ShowDialog(DialogType.CharaSelect);
	}
	
	/// <summary>
	/// CharaSelectList Buttonの処理
	/// </summary>
	public void PushSelect(int ListPos)
	{
		// The lock is taken here and released only by the open-animation callback below.
		if(exclusiveFlg) return;
		exclusiveFlg = true;
		
		HideDialog(DialogType.CharaSelect);
		
		//押下した数字を判別
		if (ListPos == 1){
			_selectedDetail = DialogType.CharaDetail1;
		} else if (ListPos == 2){
			_selectedDetail = DialogType.CharaDetail2;
		} else if (ListPos == 3){
			_selectedDetail = DialogType.CharaDetail3;
		}
		
		// 処理終了時点で各画面のクリックを受け付ける
		ShowDialog(_selectedDetail, () => 
		           {
			exclusiveFlg = false;
			}
		);
	}
	
	/// <summary>
	/// Dialogを表示させます.
	/// </summary>
	/// <param name="type">Type.</param>
	public void ShowDialog(DialogType type, EventDelegate.Callback callback = null)
	{
		// Every DialogType has an entry from Start, and each dialog object needs a SlideAnimation
		// component.
		if (callback != null)
			ObjDic[type].GetComponent<SlideAnimation>().openAnimationWithCallback(callback);
		else
			ObjDic[type].GetComponent<SlideAnimation>().openAnimation();
	}
	
	/// <summary>
	/// Dialogを隠します
	/// </summary>
	/// <param name="type">Type.</param>
	public void HideDialog(DialogType type, EventDelegate.Callback callback = null)
	{
		if (callback != null)
			ObjDic[type].GetComponent<SlideAnimation>().closeAnimationWithCallback(callback);
		else
			ObjDic[type].GetComponent<SlideAnimation>().closeAnimation();
	}
}
