/*
 * Shows gold, experience and level-up results after a quest, driven by the server's result for it.
 * Start launches a chain of coroutines. LoadData sends the encrypted result string saved in
 * PlayerPrefs, GetQuestListApi refreshes the quest list, and LoadDataView reloads unit and user
 * data, fills the fields and sets the INIT status. Until then, main_game_result_status keeps its
 * default STOP and Update does nothing. Update then advances one step per frame: gold count-up,
 * experience count-up, bar fills for each level-up, level-up messages, and the first-clear banner.
 * iTween callbacks and SkipButton move the experience states forward while they are waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MainGameResultView : MonoBehaviour {
	/// <summary>
	/// Outer phases stepped once per frame by Update. STOP is the default value, so nothing
	/// animates until LoadDataView sets INIT.
	/// </summary>
	public enum MainGameResultStatus {
		STOP,
		INIT,
		GET_GOLD,
		GET_EXP,
		LEVEL_UP,
		FIRST_CLEAR,
		END
	}

	/// <summary>
	/// Sub-steps of the GET_EXP phase. EXP_UP_BAR_CHECK and the three *_WAIT states do nothing in
	/// Update. They are left only through an iTween callback or through SkipButton.
	/// </summary>
	public enum GetExpStatus {
		STOP,
		INIT,
		CHECK,
		EXP_UP,
		EXP_UP_BAR,
		EXP_UP_BAR_CHECK,
		LEVELUP_CHECK,
		EXP_UP_SHORT,
		LEVELUP_DESC_START,
		LEVELUP_DESC_ACTION_PT,
		LEVELUP_DESC_ACTION_PT_WAIT,
		LEVELUP_DESC_FRIEND,
		LEVELUP_DESC_FRIEND_WAIT,
		LEVELUP_DESC_COST,
		LEVELUP_DESC_COST_WAIT ,
		END
	}
	
	/// <summary>
	/// START shows the banner. END hands over to the outer END phase on the following frame.
	/// </summary>
	public enum FirstClearStatus {
		START,
		CHECK_BUTTON,
		END
	}


	[SerializeField] public GameObject Anchor;

	/// <summary>
	/// A value of None means PlaySE stays silent for that event.
	/// </summary>
	[SerializeField] protected DefsSound.SE _Levelup = DefsSound.SE.None;
	[SerializeField] protected DefsSound.SE _FirstClear = DefsSound.SE.None;
	[SerializeField] protected DefsSound.SE _Button = DefsSound.SE.None;

	private MainGameResultStatus main_game_result_status;
	private GetExpStatus get_exp_status;
	private FirstClearStatus first_clear_status;
	/// <summary>
	/// Divisor for the count-up step, so a count-up takes about 30 frames. For example, 900 gold
	/// rises by 30 per frame.
	/// </summary>
	private int up_val = 30;

	//獲得お金
	private int _getMoney;
	/// <summary>
	/// The value currently shown while _getMoney is counted up.
	/// </summary>
	private int temp_getMoney;
	public UILabel Label_getMoney;
	public GameObject _getMoneyObj;
	
	//獲得経験値
	private int _getExp;
	private int temp_getExp;
	public UILabel Label_getExp;
	public GameObject _getExpObj;
	public GameObject _getExpObjBar;
	public GameObject LevelupAnimation;
	private GameObject levelupObj;
	/// <summary>
	/// Levels gained. It is decremented each time the bar is sent to full, so it counts the
	/// level-ups still to animate.
	/// </summary>
	private int _levelup;
	/// <summary>
	/// Bar fill percentages before and after the gain; 40 becomes a scale of 0.4.
	/// </summary>
	private int _expPerSt;
	private int _expPer;
	public AnimTrigger _animTrigger;
	/// <summary>
	/// Experience still needed for the next level. EXP_UP_SHORT shows it in Label_getExpShort.
	/// </summary>
	private int _expShort;
	public UILabel Label_getExpShort;
	public GameObject FriendCntMessage;
	public UILabel Label_FriendCnt;
	/// <summary>
	/// An empty string for any of these level-up messages makes its step skip that message.
	/// </summary>
	private string _levelUpFriendCntMessage;
	public GameObject CostMessage;
	public UILabel Label_CostMessage;
	private string _levelUpCostMessage;
	public GameObject ActionPtMessage;
	public UILabel Label_ActionPt;
	private string _levelUpActionPtMessage;
	public GameObject RecoveryMessage;
	public UILabel Label_RecoveryMessage;
	private string _levelUpRecoveryMessage;	
	
	//初回クリア
	public GameObject FirstClearAnimation;
	public UILabel Label_FirstClearMessage;
	public GameObject FirstClearMessage;
	private GameObject _firstClearObj;
  	private AnimationFirstClear AnimationFirstClearCs;
	private string _firstClearMessage;
	private int _first_clear;
	public UILabel Label_questName;
	public UILabel Label_stageName;
	public GameObject Sprite_titleBack;

	private APIResult quest_game_result;

	//起動
	void Start() {
		// The HideSide singleton is shown only when an object with that name exists in the scene.
		if (GameObject.Find("HideSide") != null) {
			// HideSideの表示
			SingletonMonoBehaviour<HideSide>.Instance.SetActive(true);
		}

		// AudioManager survives scene loads. GotoTitle destroys it explicitly.
		DontDestroyOnLoad(SingletonMonoBehaviour<AudioManager>.Instance);
		StartCoroutine("LoadData");

		Cache.getInstance().remove(Defs.CACHE_KEY.MAINGAME_DATA_RESULT_OPENED_POS);

		// Starting at INIT makes the GET_EXP phase begin with the count-up.
		this.get_exp_status = GetExpStatus.INIT;
	}

	//更新
	void Update () {
		switch(this.main_game_result_status){

		 	//ストップ状態
			case MainGameResultStatus.STOP:
				break;
			//初期状態
			case MainGameResultStatus.INIT:
				this.main_game_result_status = MainGameResultStatus.GET_GOLD;
				break;

			//ゴールド上昇状態
			case MainGameResultStatus.GET_GOLD:
				// For 900 gold the step is max(1, 30) = 30, so the label reaches 900 after 30
				// frames. With 0 gold, the else branch sets 0 and the phase moves on in the first
				// frame.
				if(_getMoney > temp_getMoney){
					temp_getMoney = temp_getMoney + Math.Max(1, _getMoney / up_val);
				}else{
					temp_getMoney = _getMoney;
				}
				Label_getMoney.text = temp_getMoney.ToString();

				if(temp_getMoney == _getMoney){
					this.main_game_result_status = MainGameResultStatus.GET_EXP;
				}
				break;

			//経験値上昇状態
			case MainGameResultStatus.GET_EXP:
				switch(get_exp_status){
					case GetExpStatus.STOP:
						break;
					case GetExpStatus.INIT:
						this.get_exp_status = GetExpStatus.EXP_UP;
						break;
					case GetExpStatus.EXP_UP:
						// The step is _getExp / 30, or 1 when the gain is below 30. A gain of 300
						// rises by 10 per frame; a gain of 20 rises by 1 per frame.
						if(_getExp >= temp_getExp){
							int temp_up_val = 1;
							if(_getExp >= up_val){
								temp_up_val = _getExp / up_val;
							}
							temp_getExp = temp_getExp + temp_up_val;
						}else{
							temp_getExp = _getExp;
						}
						Label_getExp.text = temp_getExp.ToString();
				
						if(temp_getExp == _getExp){
							this.get_exp_status = GetExpStatus.EXP_UP_BAR;
						}
						break;
					
					// Each remaining level sends the bar to full over 1 s, with
					// GetExpBarMoveLevelUp as the callback. Once none remain, the bar tweens to
					// exp_per and GetExpBarMoveFlgEnd follows. With 2 levels and 40 percent, the
					// bar fills twice, then stops at 0.4.
					case GetExpStatus.EXP_UP_BAR:
						float temp_scale = 0;
				
						if(_levelup >= 1){
							temp_scale = 1.0f;
							_levelup--;
					
							iTween.ScaleTo(_getExpObjBar, iTween.Hash("scale", new Vector3((temp_scale), 1, 1), "oncomplete", "GetExpBarMoveLevelUp", "oncompletetarget", gameObject, "time", 1f));
				
						}else{
							temp_scale = _expPer / 100.0f;
					
							iTween.ScaleTo(_getExpObjBar, iTween.Hash("scale", new Vector3((temp_scale), 1, 1), "oncomplete", "GetExpBarMoveFlgEnd", "oncompletetarget", gameObject, "time", 1f));
							
						}
						this.get_exp_status = GetExpStatus.EXP_UP_BAR_CHECK;
						
						break;
						
						case GetExpStatus.EXP_UP_BAR_CHECK:
							break;
					
						// Waits for the level-up animation to stop, then empties the bar and loops
						// back to fill it again. _levelup has already been decremented, so the
						// level-up animation is hidden here only if more levels follow. The last
						// one stays up until END.
						case GetExpStatus.LEVELUP_CHECK:
							if(!_animTrigger.isAnimation){
								_getExpObjBar.transform.localScale = new Vector3(0.01f, 1, 1);
								if(_levelup >= 1){
									LevelupAnimation.SetActive(false);
								}
								this.get_exp_status = GetExpStatus.EXP_UP_BAR;
							}
							break;
						
						// Reached only through GetExpBarMoveFlgEnd, after the final bar tween.
						case GetExpStatus.EXP_UP_SHORT:
							Label_getExpShort.text = "あと" + _expShort.ToString();
							this.get_exp_status = GetExpStatus.LEVELUP_DESC_START;
							break;

						// The recovery message has no wait state. It stays on screen until END
						// destroys it.
						case GetExpStatus.LEVELUP_DESC_START:
							if(_levelUpRecoveryMessage != string.Empty){
								Label_RecoveryMessage.text = _levelUpRecoveryMessage;
								RecoveryMessage.GetComponent<TweenPosition>().enabled = true;
							}
							this.get_exp_status = GetExpStatus.LEVELUP_DESC_ACTION_PT;
							break;

						// A non-empty message waits for SkipButton. An empty one passes straight
						// to the friend step.
						case GetExpStatus.LEVELUP_DESC_ACTION_PT:
							if(_levelUpActionPtMessage != string.Empty){
								//AP
								Label_ActionPt.text = _levelUpActionPtMessage;
								ActionPtMessage.GetComponent<TweenPosition>().enabled = true;
								this.get_exp_status = GetExpStatus.LEVELUP_DESC_ACTION_PT_WAIT;
							}else{
								this.get_exp_status = GetExpStatus.LEVELUP_DESC_FRIEND;
							}
							break;

						case GetExpStatus.LEVELUP_DESC_ACTION_PT_WAIT:
							break;

						// The previous step's message object is destroyed before the next one
						// slides in. The cost step does the same.
						case GetExpStatus.LEVELUP_DESC_FRIEND:
							if(_levelUpActionPtMessage != string.Empty){
								Destroy(ActionPtMessage);
							}
							if(_levelUpFriendCntMessage != string.Empty){
								//フレンド枠
								Label_FriendCnt.text = _levelUpFriendCntMessage;
								FriendCntMessage.GetComponent<TweenPosition>().enabled = true;
								this.get_exp_status = GetExpStatus.LEVELUP_DESC_FRIEND_WAIT;
							}else{
								this.get_exp_status = GetExpStatus.LEVELUP_DESC_COST;
							}
							break;

						case GetExpStatus.LEVELUP_DESC_FRIEND_WAIT:
							break;

						case GetExpStatus.LEVELUP_DESC_COST:
							if(_levelUpFriendCntMessage != string.Empty){
								Destroy(FriendCntMessage);
							}
							if(_levelUpCostMessage != string.Empty){
								//召喚枠（総数）
								Label_CostMessage.text = _levelUpCostMessage;
					
								CostMessage.GetComponent<TweenPosition>().enabled = true;
								this.get_exp_status = GetExpStatus.LEVELUP_DESC_COST_WAIT;
							}else{
								this.get_exp_status = GetExpStatus.END;
							}
							break;
						
						case GetExpStatus.LEVELUP_DESC_COST_WAIT:
							break;
						
						// Final cleanup of the level-up visuals before the first-clear phase.
						case GetExpStatus.END:
							LevelupAnimation.SetActive(false);
							if(_levelUpCostMessage != string.Empty){
								Destroy(CostMessage);
							}
							if(_levelUpRecoveryMessage != string.Empty){
								Destroy(RecoveryMessage);
							}
							this.main_game_result_status = MainGameResultStatus.FIRST_CLEAR;
							break;

				}
				break;
			
			// The banner plays only when first_clear is 1. Otherwise the screen goes straight to
			// END.
			case MainGameResultStatus.FIRST_CLEAR:
				if(_first_clear == 1){
					switch(first_clear_status){
		 				case FirstClearStatus.START:
							FirstClearAnimation.SetActive(true);
							PlaySE(_FirstClear);

							Label_FirstClearMessage.text = _firstClearMessage;
							FirstClearMessage.GetComponent<TweenPosition>().enabled = true;
							this.first_clear_status = FirstClearStatus.END;
			
							break;
					
						case FirstClearStatus.END:
							this.main_game_result_status = MainGameResultStatus.END;
							break;
					}
				}else{
					this.main_game_result_status = MainGameResultStatus.END;
				}
				break;

			//終了
			case MainGameResultStatus.END:
				break;
		}
	}

	public void SkipButton(){

		// Taps matter only in the three message wait states, where they move to the next message,
		// and in END, where they open the unit result scene. In every other state they are
		// ignored.
		switch(this.main_game_result_status){
			case MainGameResultStatus.GET_EXP:
				switch(this.get_exp_status){
					case GetExpStatus.LEVELUP_DESC_ACTION_PT_WAIT:
						this.get_exp_status = GetExpStatus.LEVELUP_DESC_FRIEND;
						PlaySE(_Button);
						break;

					case GetExpStatus.LEVELUP_DESC_FRIEND_WAIT:
						this.get_exp_status = GetExpStatus.LEVELUP_DESC_COST;
						PlaySE(_Button);
						break;
						
					case GetExpStatus.LEVELUP_DESC_COST_WAIT:
						this.get_exp_status = GetExpStatus.END;
						PlaySE(_Button);
						break;
				}
				break;
			case MainGameResultStatus.END:
				// 次の画面へ遷移する
				SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.MainGameResultUnit);
				PlaySE(_Button);
				break;
		}
	}

	/*-----------------------------------------------
		アニメーション
	------------------------------------------------*/
	//経験値上昇後
	public void GetExpMoveFlgEnd(){
		// Puts the experience sub-state back to the count-up step.
		this.get_exp_status = GetExpStatus.EXP_UP;
	}

	//経験値上昇後
	public void GetExpBarMoveFlgEnd(){
		// iTween callback after the final bar tween.
		this.get_exp_status = GetExpStatus.EXP_UP_SHORT;
	}
	
	//経験値上昇後
	public void GetExpBarMoveLevelUp(){
		// iTween callback after a full-bar tween. It shows the level-up animation, and
		// LEVELUP_CHECK then waits on _animTrigger.
		this.LevelupAnimation.SetActive(true);
		this.get_exp_status = GetExpStatus.LEVELUP_CHECK;
		PlaySE(_Levelup);
	}
	

	private void PlaySE(DefsSound.SE se)
	{
		// Plays nothing when there is no AudioManager or the effect is None.
		if (SingletonMonoBehaviour<AudioManager>.Instance != null && se != DefsSound.SE.None)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(se);
		}
	}
	
	/*-----------------------------------------------
		API
	------------------------------------------------*/
	// 通常データ取得
	public IEnumerator LoadData() {
		// Sends the saved encrypted result string. OK goes on to GetQuestListApi. RETRY offers to
		// rerun this whole coroutine or go to the title. NG deletes the saved key so the result is
		// not sent again, then returns to the title.
		SingletonMonoBehaviour<MenuMain>.Instance.ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY_WITH_TIPS);
		
		string resultStrEnc = EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_RESULT_KEY.ToString());
		
		// Reset before the call, so the status checked below comes from this request's callback.
		this.quest_game_result = null;
		yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.ExeQuestGameResult(resultStrEnc, result => {
			this.quest_game_result = result;
		}));
		if(this.quest_game_result.apiStatus == APIResult.STATUS.OK) {
			yield return StartCoroutine("GetQuestListApi");
		} else if (this.quest_game_result.apiStatus == APIResult.STATUS.RETRY) {
			SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY_WITH_TIPS);
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog(() => { 
				StartCoroutine("LoadData");
			}, () => {
				GotoTitle();
			});
		} else if (this.quest_game_result.apiStatus == APIResult.STATUS.NG) {
			SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog(this.quest_game_result.apiMessage, () => { 
				PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_RESULT_KEY.ToString());
				PlayerPrefs.Save();
				GotoTitle();
			});
		}
	}
	
	// 画面部分
	private IEnumerator LoadDataView() {
		// The saved result is deleted only after both requests have succeeded. It is then cached
		// for the score view that reads MAINGAME_DATA_RESULT.
		PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_RESULT_KEY.ToString());
		PlayerPrefs.Save();
		
		Cache.getInstance().set(Defs.CACHE_KEY.MAINGAME_DATA_RESULT.ToString(), this.quest_game_result);
		
		//再取得
		SingletonMonoBehaviour<UnitDataManager>.Instance.refreshUserUnit();
		yield return StartCoroutine(SingletonMonoBehaviour<UnitDataManager>.Instance.WaitForReady(() => {}));
		//UserInfoManagerからUserInfoデータ、サーバネタを取得
		SingletonMonoBehaviour<UserInfoManager>.Instance.SyncServer();
		yield return StartCoroutine(SingletonMonoBehaviour<UserInfoManager>.Instance.WaitForReady(() => {}));

		SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY_WITH_TIPS);
		// INIT is set before the fields are read. No yield lies between them, so the next Update
		// already sees every field filled.
		this.main_game_result_status = MainGameResultStatus.INIT;
		
		Dictionary<string, object> questGameResult = (Dictionary<string, object>)this.quest_game_result.data["quest_game_result"];
		_getMoney = Convert.ToInt32(questGameResult["get_money"]);
		Label_questName.text = (string)questGameResult["quest_name"];
		Label_stageName.text = (string)questGameResult["stage_name"];
		_getExp = Convert.ToInt32(questGameResult["get_exp"]);
		_levelup = Convert.ToInt32(questGameResult["levelup"]);
		_expPerSt = Convert.ToInt32(questGameResult["exp_per_st"]);
		_expPer = Convert.ToInt32(questGameResult["exp_per"]);
		_expShort = Convert.ToInt32(questGameResult["exp_short"]);
		_levelUpRecoveryMessage = (string)questGameResult["levelup_recovery_message"];
		_levelUpActionPtMessage = (string)questGameResult["levelup_action_pt_message"];
		_levelUpFriendCntMessage = (string)questGameResult["levelup_friend_cnt_message"];
		_levelUpCostMessage = (string)questGameResult["levelup_cost_message"];
		_first_clear = Convert.ToInt32(questGameResult["first_clear"]);
		_firstClearMessage = (string)questGameResult["first_clear_message"];
		List<object> encounteredUnitIds = (List<object>) questGameResult["encountered_unit_list"];
		SingletonMonoBehaviour<UnitModelManager>.Instance.UpdateUnitDataListInEncounteredUnitIds(encounteredUnitIds);
		
		Sprite_titleBack.SetActive(true);

		// Sets the bar's starting fill: an exp_per_st of 25 gives a scale of 0.25.
		float temp_expPerSt = _expPerSt / 100.0f;
		_getExpObjBar.transform.localScale = new Vector3(temp_expPerSt, 1, 1);
	}
	
	//エラー時とかにタイトルに戻す
	public void GotoTitle() {
		// Destroys the persistent AudioManager and MenuMain singletons before loading the Title
		// scene.
		SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY_WITH_TIPS);
		if (GameObject.Find("AudioManager") != null) {
			Destroy(SingletonMonoBehaviour<AudioManager>.Instance.gameObject);
		}
		Destroy(SingletonMonoBehaviour<MenuMain>.Instance.gameObject);
		Application.LoadLevel("Title");
	}
	// クエストリストAPI
	private IEnumerator GetQuestListApi() {
		// OK continues to LoadDataView. RETRY reruns only this request, not the result submission.
		SingletonMonoBehaviour<APIManager>.Instance.ClearQuestList();
		
		APIResult getQuestList = null;
		yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetQuestList(result => {
			getQuestList = result;
		}));
		// An NG status shows its message and then returns to the title.
		if(getQuestList.apiStatus == APIResult.STATUS.OK) {
			yield return StartCoroutine("LoadDataView");
		} else if (getQuestList.apiStatus == APIResult.STATUS.RETRY) {
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog(() => { 
				StartCoroutine("GetQuestListApi");
			}, () => {
				GotoTitle();
			});
		} else if (getQuestList.apiStatus == APIResult.STATUS.NG) {
			SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog(getQuestList.apiMessage, () => { 
				GotoTitle();
			});
		}
	}
}
