/*
 * Shows the supporter who joined the finished quest and lets the player send them a friend
 * request. Start reads the cached quest result and fills name, rank, last-play time and leader
 * thumbnail from the first supporter. It then picks Yes/No or OK buttons from the server's
 * is_apply value. The dialog slides horizontally through a TweenPosition. pushYes calls the
 * friend-apply API, and changeState rewrites the message and leaves only OK visible.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SupporterView : MonoBehaviour
{
	public enum SceneState
	{
		START,
		APPLY_YES,
		END,
		ALREADY,
		ALREADY_APPLY
	}

	private Dictionary<string, object> _friendData;

	[SerializeField] protected UILabel _friendMessage;
	[SerializeField] protected UILabel _applyMessage;
	[SerializeField] protected GameObject _yesButton;
	[SerializeField] protected GameObject _noButton;
	[SerializeField] protected GameObject _okButton;
	
	/// <summary>
	/// The value 1 means the server allows a request. Awake resets it before Start reads the cache.
	/// </summary>
	int _isApply = 0;    
	[SerializeField] protected UILabel NameTextObj;
	[SerializeField] protected UILabel RankTextObj;
	[SerializeField] protected UILabel PlayTimeTextObj;
	[SerializeField] protected GameObject _thumbnail;
	
	[SerializeField] protected GameObject Dialog = null;
	private bool _exclusive_flg = false;
	
	void Awake() {
		_isApply = 0;
	}

	void Start () {		
		
		// The tweener is fetched here, so the Show and Hide methods must not run before Start.
		this._tweener = this.Dialog.GetComponent<TweenPosition> ();
		
		Cache cache = Cache.getInstance();
		APIResult result = (APIResult)cache.get(Defs.CACHE_KEY.MAINGAME_DATA_RESULT);
		//フレンド登録申請チェック
		if (result != null){ 
			Dictionary<string, object> questData = (Dictionary<string, object>) result.data["quest_game_result"];
			_friendMessage.text = (string)questData["friend_message"];
			_applyMessage.text = (string)questData["apply_message"];
			_isApply = Convert.ToInt32(questData["is_apply"]);
			List<object> supporters = (List<object>) questData["supporter"];
			// Only the first supporter is shown; with an empty list the labels stay unchanged.
			if (supporters.Count >= 1){
				_friendData = (Dictionary<string, object>) supporters[0];
				NameTextObj.text = (string)_friendData["name"];
				// The level is cast directly to string, so the result must hold it as text.
				RankTextObj.text = "ランク："+(string)_friendData["level"];
				string strLastUpdate = String.Empty;
				DateTime nowDateTime = APIManager.Instance.UtcNowDateTimeOnServer;
				DateTime? lastUpdateDateTimeVal = APIManager.Instance.GetUtcDateTimeOnServer (Convert.ToString(_friendData["last_update"]));
				if (lastUpdateDateTimeVal != null){
					// Shows the largest nonzero whole unit: 26 hours gives 1 day, 3 h 20 min gives
					// 3 hours, and 40 s gives 1 minute. A timestamp that cannot be parsed leaves
					// the label empty.
					TimeSpan timeSpan = nowDateTime - (DateTime)lastUpdateDateTimeVal;
					strLastUpdate = "最終プレイ：";
					if (timeSpan.Days > 0) {
						strLastUpdate = strLastUpdate+timeSpan.Days+"日前";
					} else if (timeSpan.Hours > 0) {
						strLastUpdate = strLastUpdate+timeSpan.Hours+"時間前";
					} else if (timeSpan.Minutes > 0) {
						strLastUpdate = strLastUpdate+timeSpan.Minutes+"分前";
					} else {
						strLastUpdate += "1分前";
					}
				}
				PlayTimeTextObj.text = strLastUpdate;
				Dictionary<string, object> leader = (Dictionary<string, object>) _friendData ["leader_unit"];
				_thumbnail.GetComponent<ThumbnailButton> ().UnitData = leader;
			}

		}
		
		//フレンド登録申請状態チェック
		if (_isApply == 1){
			_noButton.SetActive(true);
			_yesButton.SetActive(true);
		}else{
			_okButton.SetActive(true);
			_noButton.SetActive(false);
			_yesButton.SetActive(false);
		}
		
	}
	public void ShowSupporterDialog(){
		this.transform.position = new Vector3 (0, 0, 0);
		// Slides in from x 700 to 0. tweenEndFlg is false, so TweenDialogEnd leaves the final
		// position alone.
		this._tweener.from = new Vector3 (700, 0, 0); 
		this._tweener.to = new Vector3 (0, 0, 0);
		this._tweener.enabled = true;
		this.tweenEndFlg = false;
		_isActive = true;
	}
	
	public void HideSupporterDialog(){
		this._tweener.from = new Vector3(0, 0, 0); 
		this._tweener.to = new Vector3(700, 0, 0);
		// ResetToBeginning restarts the tween from 0 for the hide. tweenEndFlg makes the end
		// notification pin world x at 700.
		this._tweener.ResetToBeginning ();
		this._tweener.enabled = true;
		this.tweenEndFlg = true;
		_isActive = false;
	}

	private TweenPosition _tweener;
	private bool tweenEndFlg = false;
	public bool _isActive = false;
	/**
	 * tween完了時に通知送られてくる
	 */ 
	public void  TweenDialogEnd() {
		if (tweenEndFlg){
			this.transform.position = new Vector3 (700, 0, 0);
		}
	}
	
    public void pushYes ()
    {
        // Ignores taps while a request is in flight.
        if (_exclusive_flg) {
            return;
        }
		StartCoroutine (applyFriend ());
    }
	
	/**
	 * サポーターに申請メッセージを送信する
	 */
	private IEnumerator applyFriend() {
		_exclusive_flg = true;
		APIResult ret = null;
		yield return StartCoroutine (APIManager.Instance.ApplyUserFriend (Convert.ToInt32 (_friendData ["mid"]), (APIResult result) => {
			ret = result;
		}));
		// Cleared before the result is handled; any status other than the three below leaves the
		// dialog unchanged.
		_exclusive_flg = false;
		if (ret.apiStatus == APIResult.STATUS.FRIEND_ALREADY) {
			changeState (SceneState.ALREADY);
		} else if (ret.apiStatus == APIResult.STATUS.FRIEND_APPLYED) {
			changeState (SceneState.ALREADY_APPLY);
		} else if (ret.apiStatus == APIResult.STATUS.OK) {
			changeState (SceneState.APPLY_YES);
		}

	}
	
	/**
	 * 申請結果に応じて
	 * ステータス状態を変更
	 */
	void changeState(SceneState i_state) {
		string message = String.Empty;
		// Every handled state ends with only OK visible; the two "already" cases differ only in
		// their message.
		switch (i_state) {
		case SceneState.APPLY_YES:
			message = "フレンド登録申請を送りました";
			message += System.Environment.NewLine;
			message += "申請が7日間承認されない場合は";
			message += System.Environment.NewLine;
			message += "自動的に申請を取り下げます";
			_applyMessage.text = message;
			_noButton.SetActive(false);
			_yesButton.SetActive(false);
			_okButton.SetActive(true);
			break;
		case SceneState.ALREADY:
		case SceneState.ALREADY_APPLY:
			if (i_state == SceneState.ALREADY) {
				message += "フレンド登録済み";
				message += System.Environment.NewLine;
				message += "このユーザーは既にフレンドです";				
			} else if (i_state == SceneState.ALREADY_APPLY) {
				message += "フレンド申請済み";
				message += System.Environment.NewLine;
				message += "このユーザーは既に";
				message += System.Environment.NewLine;
				message += "フレンド申請済みです";
			}
			_applyMessage.text = message;
			_noButton.SetActive(false);
			_yesButton.SetActive(false);
			_okButton.SetActive(true);
			break;
		}
	}
}
