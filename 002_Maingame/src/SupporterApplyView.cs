/*
 * Drives the friend request dialog for the supporter picked in the supporter list. Start gets the
 * box and text components, fills them from the supporter dictionary in the cache, picks the first
 * state and opens the screen. changeState works as a small state machine: APPLY, FULL and ALREADY
 * set their message and then call it again with CONFIRM, which swaps the Yes and No buttons for
 * OK, while END pushes the quest scene. The request itself runs in applyFriend, guarded by
 * exclusive_flg.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 助っ人申請画面
/// </summary>
public class SupporterApplyView : MonoBehaviour {
	public enum SceneState {
		START,			// 最初
		ALREADY,		// 既に申請中
		APPLY,			// 申請
		FULL,			// フレンド数がいっぱいの時
		CONFIRM,		// 確認
		END				// 終了
	}
	SupporterBoxSupporterApply supporter_box_comp;		// 助っ人ボックス
	TextBoxSupporterApply text_box_comp;				// テキストボックス
	private Dictionary<string, object> _supporter;		// 助っ人データ
	public GameObject SupporterBoxObject;				// 助っ人ボックス
	public GameObject TextBoxObject;					// テキストボックス
	public GameObject ApplyYesButtonObject;				// 申請するボタン
	public GameObject ApplyNoButtonObject;				// 申請しないボタン
	public GameObject OkButtonObject;					// OKボタン

	private bool exclusive_flg = false;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() {
		// The components are fetched before loadData, which writes through them.
		supporter_box_comp = SupporterBoxObject.GetComponent<SupporterBoxSupporterApply>();
		text_box_comp = TextBoxObject.GetComponent<TextBoxSupporterApply>();
		OkButtonObject.SetActive(false);
		text_box_comp.setText("");

		loadData();
		// Opened only after the labels are filled.
		GameObject.Find("SupporterApply").SendMessage("Open");
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() {
	}
	/// <summary>
	/// Data読み込み
	/// </summary>
	private void loadData() {
		object obj = Cache.getInstance().get(Defs.CACHE_KEY.SELECT_SUPPORTER_DATA.ToString());
		// A missing cache entry takes the placeholder branch below.
		_supporter = (Dictionary<string, object>)obj;
		string text_work = string.Empty;


		// 個人の場合		
		if (_supporter == null)
		{
			supporter_box_comp.setName("プレイヤー");
			supporter_box_comp.setLevel("ランク：");
    		supporter_box_comp.setPlayTime("最終プレイ：");

			text_work = "フレンドpt ";
			// is_friend is fixed at 1 in this branch, so it shows the friend point value and goes
			// straight to ALREADY.
			int is_friend = 1;
			if (is_friend == 1) {
				text_work += Defs.GET_FRIEND_PT_FRIEND;
			} else {
				text_work += Defs.GET_FRIEND_PT_OTHER;
			}	
	    	text_work += "ゲット！";
			text_box_comp.setNowPoint(text_work);
    		text_work = "フレンドpt現在値";
	    	 text_work += "";
	    	text_work += " / " + Defs.FRIEND_PT_MAX;
	    	text_box_comp.setPointGet(text_work);

	    	// ボタンの表示状態を変更
			SupporterApplyView.SceneState state;			
			if (is_friend == 1) {
				//終了
				state = SceneState.ALREADY;
				changeState(state);
			} else {
				//最初
    			state = SceneState.START;
				changeState(state);
			}	
		} 
		else
		{
			// Nameの埋め込み
			supporter_box_comp.setName(_supporter["name"].ToString());
			// ランクの埋め込み
			supporter_box_comp.setLevel("ランク：" + _supporter["level"].ToString());				
			supporter_box_comp.setPlayTime("最終プレイ：");
						
			text_work = "フレンドpt ";
			// 1 means already a friend: it shows friend points and goes to ALREADY, which only
			// offers OK. Any other value shows the other point value and goes to START, which asks
			// to apply.
			int is_friend = Convert.ToInt32(_supporter["is_friend"]);
			if (is_friend == 1) {
				text_work += Defs.GET_FRIEND_PT_FRIEND;
			} else {
				text_work += Defs.GET_FRIEND_PT_OTHER;
			}	
		
	    	text_work += "ゲット！";
			text_box_comp.setNowPoint(text_work);
    		text_work = "フレンドpt現在値";
	    	text_work += "";
	    	text_work += " / " + Defs.FRIEND_PT_MAX;
	    	text_box_comp.setPointGet(text_work);

	    	// ボタンの表示状態を変更
			SupporterApplyView.SceneState state;			
			if (is_friend == 1) {
				//終了
				state = SceneState.ALREADY;
				changeState(state);
			} else {
				//最初
    			state = SceneState.START;
				changeState(state);
			}	
		}		
	}
	
	/// <summary>
	/// フレンドを申請する
	/// </summary>
	/// <returns>フレンド申請処理</returns>
	private IEnumerator applyFriend() {
		// ret is filled by the API callback. The flag is cleared only after the request finishes,
		// so a second press during it is ignored.
		APIResult ret = null;
		yield return StartCoroutine(
					SingletonMonoBehaviour<APIManager>.Instance.ApplyUserFriend(Convert.ToInt32(_supporter["mid"]),
					delegate(APIResult result) {
						ret = result;
					}
					)
		);
		exclusive_flg = false;
		
		// Only OK is shown as sent; an error leaves the question up.
		if(ret.apiStatus == APIResult.STATUS.FRIEND_FULL) {
			changeState(SceneState.FULL);
		} else if (ret.apiStatus == APIResult.STATUS.OK) {
			changeState(SceneState.APPLY);
		}
	}

	/// <summary>
	/// 申請するボタンを押したときイベント発生
	/// </summary>
	private void pushApplyYes() {
		// Ignores presses while a request is running.
		if (exclusive_flg == true) {
			return;
		}
		exclusive_flg = true;				//2重起動防止のために、フラグを立てる
		StartCoroutine(applyFriend());
	}
	/// <summary>
	/// キャンセルを押したときイベント発生
	/// </summary>
	private void pushApplyNo() {
		// 終了
		changeState(SceneState.END);
	}

	/// <summary>
	/// OKボタンを押したときイベント発生
	/// </summary>
	private void pushOk() {
		// 終了
		changeState(SceneState.END);
		
	}
	
	/// <summary>
	/// ボタンの表示状態を変更
	/// </summary>
	///<param name="i_state">状態</param>
	private void changeState(SceneState i_state) {
		// Recursion goes at most one level deep: states that show a message call back with
		// CONFIRM, which calls nothing further.
		string text_work = string.Empty;
		
		// 状態毎の処理
		switch(i_state) {
		case SceneState.START:
			// 申請
			text_work += "フレンド申請を行いますか？";
			text_box_comp.setText(text_work);
			break;
		case SceneState.APPLY:
			string name_work = string.Empty;
			// A null supporter shows a generic name.
			if (_supporter == null) {
				name_work = "助っ人";
			} else {
				name_work = (string)_supporter["name"];
			}
			
			text_work = name_work + "に" + Environment.NewLine;
			text_work += "フレンド申請を行いました";
			text_box_comp.setText(text_work);

			changeState(SceneState.CONFIRM);
			break;
		case SceneState.FULL:
			text_work = "あなたのフレンド枠がいっぱいのため" + Environment.NewLine;
			text_work += "フレンド申請が出来ませんでした";
			text_box_comp.setText(text_work);
			changeState(SceneState.CONFIRM);
			break;
			
		case SceneState.ALREADY:
			// 申請済
			changeState(SceneState.CONFIRM);
			break;
		case SceneState.CONFIRM:
			// After this only OK is active; pushOk and pushApplyNo both end in END.
			ApplyYesButtonObject.SetActive(false);
			ApplyNoButtonObject.SetActive(false);
			OkButtonObject.SetActive(true);
			break;
		case SceneState.END:
			SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.Quest);	// APIの弊害により、2回連続ボタン押しちゃうと2つ積み重なっちゃう
			break;
		}

		
	}
}
