/*
 * Shows the chosen quest and stage names and starts the game with the team picked in the
 * confirmation list. TeamConfirmScrollView reports the active team through SetActiveTeam, and
 * changeScene sends that team with the cached supporter's "mid" to APIManager.SetBeforeGameData,
 * with responce as its callback. exclusiveFlg and the disabled scroll view stay in place until an
 * NG dialog is closed, or until a retry calls changeScene again.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class TeamConfirmView : MonoBehaviour 
{
	public GameObject QuestNameObject;
	public GameObject StageNameObject;
	
	// スワイプ時にくっついていたバグ対策
	public GameObject ObjTopLevelWidget;
	public UIScrollView scrollView;
	
	/// <summary>
	/// ゲーム開始ボタンの連打防止用.
	/// </summary>
	private bool exclusiveFlg = false;
	
	/// <summary>
	/// Holds the value passed by TeamConfirmScrollView, which is the zero-based team index; 1 is
	/// used only if SetActiveTeam is never called.
	/// </summary>
	private int now_deck = 1;
	
	// クエスト data
	Dictionary<string, object> _QuestData;
	
	// ステージ data
	Dictionary<string, object> _StageData;
	
	// Use this for initialization
	void Start () 
	{
		{
			object obj = Cache.getInstance ().get (Defs.CACHE_KEY.SELECT_QUEST_DATA.ToString ());
			if(obj != null)
			{
				_QuestData = (Dictionary<string, object>)obj;
				// Each name is set only when its Cache entry exists; otherwise the label keeps its
				// scene text.
				QuestNameObject.GetComponent<UILabel> ().text = (string)_QuestData["name"];
			}
		}
		{
			object obj = Cache.getInstance ().get (Defs.CACHE_KEY.SELECT_STAGE_DATA.ToString ());
			if(obj != null)
			{
				_StageData = (Dictionary<string, object>)obj;
				StageNameObject.GetComponent<UILabel> ().text = (string)_StageData["name"];
			}
		}
	}
	
	public void SetActiveTeam(int activeTeam)
	{
		now_deck = activeTeam;
	}
	
	/// <summary>
	/// ゲーム開始ボタンを押した際の処理.
	/// </summary>
	public void changeScene()
	{
		// 連打防止
		if(exclusiveFlg)
		{
			return;
		}
		// Set before any work so repeated taps send only one request.
		exclusiveFlg = true;

		// スワイプ無効
		if(scrollView != null)
		{
			scrollView.enabled = false;
		}

		if(ObjTopLevelWidget != null)
		{
			// 星・友情ボーナス表示非表示
			ObjTopLevelWidget.SetActive(false);
		}

		// 決定音再生
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("start");
		
		// サポーターデータを取る
		object get_data = Cache.getInstance().get(Defs.CACHE_KEY.SELECT_SUPPORTER_DATA.ToString());
		// The supporter data is read from Cache again at tap time, and its "mid" is sent as a
		// string.
		Dictionary<string, object> supporter_data = (Dictionary<string, object>)get_data;

		// ゲーム開始時の通信リクエストをAPIManagerに投げる
		StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.SetBeforeGameData(responce, now_deck.ToString(), supporter_data["mid"].ToString()));
	}
	
	public void responce(APIResult result)
	{
		// For a status other than RETRY, OK or NG, nothing runs, and the screen stays locked.
		if(result.apiStatus == APIResult.STATUS.RETRY)
		{
			//この中が通信リトライのインターフェースになる
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog(
				onClickRetry: () =>
				{
					//ダイアログを別の場所に持ってくるのが原因かこの行を外すとボタンの連打防止がかからない
					exclusiveFlg = false;
					// The flag is cleared first, or the changeScene guard would block the retry.
					changeScene();
				},
				onClickCancel: () =>
				{
					
				}
			);
		}
		else if(result.apiStatus == APIResult.STATUS.OK)
		{
			// 次の画面に渡すためにキャッシュをクリア
			SingletonMonoBehaviour<APIManager>.Instance.ClearUserSupporterListCache();
			
			// ゲーム開始でBGM停止
			if (SingletonMonoBehaviour<AudioManager>.Instance != null)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
			}
			
			// ゲーム中に遷移
			SingletonMonoBehaviour<MenuMain>.Instance.pushScene (MenuMain.Scenes.MainGameBoot);
		}
		else if(result.apiStatus == APIResult.STATUS.NG)
		{
			SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog(
				text: result.apiMessage, 
				onClickOK:	() => 
				{
					// Closing the NG dialog undoes what changeScene turned off, so the player can
					// try again.
					exclusiveFlg = false;
					if(scrollView != null)
					{
						scrollView.enabled = true;
					}
					if(ObjTopLevelWidget != null)
					{
						ObjTopLevelWidget.SetActive(true);
					}
				}
			);
		}
	}
}
