/*
 * Shows one friend's detail panel and a confirmation or result dialog, and sends delete and
 * favourite requests through the API manager. The caller first calls ShowDetail with a list index.
 * That stores the index, then LoadFriendList fetches the list only when none was passed in through
 * Friend, and LoadData fills the labels from that entry. DeleteFriend and RegFavorite then work on
 * the loaded entry's "mid". Their coroutines set exclusive_flg and the callbacks clear it, so
 * repeated presses are ignored while a request is pending. Panels are shown and hidden by moving
 * them between y 0 and y 1000, not by deactivating them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using DeckUtil;

public class FriendDetailView : MonoBehaviour {

	public GameObject ObjBlackBack;
	public GameObject ObjFriendList;
	public GameObject ObjFriendInfo;
	public GameObject ObjDialog;

	public GameObject ObjFavoliteButtonText;
	public GameObject ObjInfoButton;
	public GameObject ObjDeleteButton;
	public GameObject ObjBackButton;

	public GameObject ObjDialogHeadText;
	public GameObject ObjDialogText;
	public GameObject ObjYesButton;
	public GameObject ObjNoButton;
	public GameObject ObjOkButton;

	public GameObject ObjFavIcon;
	public GameObject ObjUnitIcon;
	public GameObject ObjAtkText;
	public GameObject ObjHpText;
	public GameObject ObjLSkillIcon;
	public GameObject ObjSkillIcon;
	public GameObject ObjLSkillIcon_g;
	public GameObject ObjSkillIcon_g;
	public GameObject ObjLvText;
	public GameObject ObjCharaNameText;
	public GameObject ObjRarityIcon;
	public GameObject ObjRecoverText;
	public GameObject ObjSkillLvText;
	public GameObject ObjFriendIdText;
	public GameObject ObjFriendNameText;

	public int _maxAtlasCharactorSize = 100;

	/// <summary>
	/// Friend dictionaries, either passed in through Friend or fetched by LoadFriendList; once set,
	/// the list is reused without another request.
	/// </summary>
	private List<object> _friendDataList = null;
	/// <summary>
	/// Set only by LoadData from _selectFriend; the delete and favourite requests read its "mid"
	/// and "is_favorite", so they rely on a prior ShowDetail.
	/// </summary>
	private Dictionary<string, object> _selectFriendData = null;
	public List<UIAtlas> _atlasList = new List<UIAtlas>();
	/// <summary>
	/// -1 means nothing is selected, and LoadData then leaves every label as it was.
	/// </summary>
	private int _selectFriend = -1;

	// 排他フラグ
	private bool exclusive_flg = false;

	/// <summary>
	/// Lets the list view hand over its already fetched list so LoadFriendList skips its own
	/// request.
	/// </summary>
	public List<object> Friend{
		set{
			_friendDataList = value;
		}
	}

	/// <summary>
	/// With no list it waits for GetUserFriendList, whose callback stores the result before the
	/// awaited coroutine ends; with a list there is no yield, so LoadData finishes inside the
	/// StartCoroutine call.
	/// </summary>
	private IEnumerator LoadFriendList()
	{
		if(_friendDataList == null){
			APIResult ret = null;
			yield return StartCoroutine(
				SingletonMonoBehaviour<APIManager>
					.Instance
					.GetUserFriendList(
						delegate(APIResult result) {
							ret = result;
						}
					)
			);
			_friendDataList = (List<object>)ret.data ["friends"];

			// データを表示する
			LoadData(_friendDataList);
		}else{
			LoadData(_friendDataList);
		}
	} 

	// ----データ表示
	private void LoadData( List<object> friendDataList ){

		// Only a chosen index fills the panel.
		if(_selectFriend != -1){
			_selectFriendData = (Dictionary<string, object>)friendDataList[_selectFriend];
			var leader_unit = (Dictionary<string, object>)_selectFriendData["leader_unit"]; 
			var unit_skill = (Dictionary<string, object>)leader_unit["unit_skill"];

			// Two dots are inserted; the second index counts the first dot, e.g. "123456789"
			// becomes "123.456789" then "123.456.789". Strings shorter than six characters make
			// Insert throw ArgumentOutOfRangeException.
			var strfriendid = (string)_selectFriendData ["screen_id"];
			strfriendid = strfriendid.Insert(3, ".");
			strfriendid = strfriendid.Insert(7, ".");

			ObjUnitIcon.GetComponent<ThumbnailButton>().UnitData = leader_unit;
			ObjFriendIdText.GetComponent<UILabel>().text = "ID：" + strfriendid;
			ObjFriendNameText.GetComponent<UILabel>().text = (string)_selectFriendData ["name"];
			ObjCharaNameText.GetComponent<UILabel>().text = (string)leader_unit["name"];
			ObjAtkText.GetComponent<UILabel>().text = "攻撃力：" + leader_unit["attack"].ToString();
			ObjHpText.GetComponent<UILabel>().text = "HP：" + leader_unit["hp"].ToString();
			ObjLvText.GetComponent<UILabel>().text = "LV：" + leader_unit["level"].ToString();
			ObjRecoverText.GetComponent<UILabel>().text = "回復力：" + leader_unit["recovery"].ToString();

			// The leader-skill and skill icons both depend on the same unit_skill skill_id; "0"
			// swaps each to its _g variant.
			if("0" == (string)unit_skill["skill_id"]){
				ObjLSkillIcon.SetActive(false);
				ObjLSkillIcon_g.SetActive(true);
			}else{
				ObjLSkillIcon.SetActive(true);
				ObjLSkillIcon_g.SetActive(false);
			}
			// The skill level label is updated only when a skill exists, so with skill_id "0" it
			// keeps its previous text.
			if("0" == (string)unit_skill["skill_id"]){
				ObjSkillIcon.SetActive(false);
				ObjSkillIcon_g.SetActive(true);
			}else{
				ObjSkillLvText.GetComponent<UILabel>().text = "スキルLV：" + (string)unit_skill["skill_level"];
				ObjSkillIcon.SetActive(true);
				ObjSkillIcon_g.SetActive(false);
			}

			// お気に入り登録済みのときは、お気に入りのアイコンあり、お気に入り登録のボタンを削除	
			Vector3 pos = new Vector3 (0, 0, 0);
			// Convert.ToInt32 accepts the flag as a number or a numeric string. For a favourite,
			// the delete button is moved off to y 1000 and the back button takes its slot at -185.
			// Otherwise delete sits at -185 and back at -259.
			if(System.Convert.ToInt32(_selectFriendData["is_favorite"]) == 1){
				ObjFavIcon.SetActive(true);
				ObjFavoliteButtonText.GetComponent<UILabel>().text = "お気に入り解除";
				pos = ObjDeleteButton.transform.localPosition;
				pos.x = 0;
				pos.y = 1000;
				ObjDeleteButton.transform.localPosition = pos;

				pos = ObjBackButton.transform.localPosition;
				pos.x = 0;
				pos.y = -185;
				ObjBackButton.transform.localPosition = pos;
			}else{
				ObjFavIcon.SetActive(false);
				ObjFavoliteButtonText.GetComponent<UILabel>().text = "お気に入り登録";

				pos = ObjDeleteButton.transform.localPosition;
				pos.x = 0;
				pos.y = -185;
				ObjDeleteButton.transform.localPosition = pos;

				pos	= ObjBackButton.transform.localPosition;
				pos.x = 0;
				pos.y = -259;
				ObjBackButton.transform.localPosition = pos;
			}
		}
	}

	//はいボタン
	public void PushDeleteYes(){
		if (exclusive_flg) {
			// 排他中なら終了
			return;
		}
		// The coroutine is started by name, so the method name must stay ExeDeleteFriend.
		StartCoroutine("ExeDeleteFriend");
	}

	//いいえボタン
	public void PushDeleteNo(){
		HideDetail();
	}

	//OKボタン
	public void PushOk(){
		HideDetail();
		// The menu scene is reloaded after closing, so the list is rebuilt with the change.
		SingletonMonoBehaviour<MenuMain>.Instance.reloadScene();
	}

	/// <summary>
	/// Only sets up the yes/no confirmation; nothing is sent until PushDeleteYes.
	/// </summary>
	public void DeleteFriend(int selectFriend){

		_selectFriend = selectFriend;

		ObjOkButton.SetActive(false);
		ObjYesButton.SetActive(true);
		ObjNoButton.SetActive(true);

		ObjDialogHeadText.GetComponent<UILabel>().text = "フレンド削除確認";
		ObjDialogText.GetComponent<UILabel>().text = "フレンドを削除します"
								+	System.Environment.NewLine
								+ 	"本当によろしいですか？";
		ShowDialog();
	}

	// フレンド削除
	private IEnumerator ExeDeleteFriend()
	{

		// Set before the request; DeleteFriendCallBack clears it.
		exclusive_flg = true;	

		HideDialog();

		// The id comes from the entry LoadData loaded, not directly from the index given to
		// DeleteFriend.
		int mid = System.Convert.ToInt32 (_selectFriendData ["mid"]);

		yield return StartCoroutine(
			SingletonMonoBehaviour<APIManager>
				.Instance
				.DelUserFriend(
					mid,
					DeleteFriendCallBack
				)
		);	
	}

	// フレンド削除
	private void DeleteFriendCallBack(APIResult ret){

		// Cleared first so the retry path's PushDeleteYes is not blocked by the guard.
		exclusive_flg = false;

		// Retry re-runs the delete and NG shows the server message then goes back in menu history.
		// Any other non-OK status ends with no dialog.
		if( ret.apiStatus == APIResult.STATUS.RETRY ){
			SingletonMonoBehaviour<APIManager>
				.Instance
				.OpenRetryDialog( delegate{
					PushDeleteYes();
				}, delegate{
				});
			return;
		}else if(ret.apiStatus == APIResult.STATUS.NG ){
			
			SingletonMonoBehaviour<APIManager>
			.Instance
			.OpenNGDialog( 
				ret.apiMessage,						
				delegate {
					SingletonMonoBehaviour<MenuMain>.Instance.historyBack();
				});
			
			return;
			
		}else if( ret.apiStatus != APIResult.STATUS.OK ){
			return;
		}


		// On success the dialog shows only OK, whose handler reloads the scene.
		ObjDialogHeadText.GetComponent<UILabel>().text = "フレンド削除完了";
		ObjDialogText.GetComponent<UILabel>().text = "フレンドを削除しました";

		ObjOkButton.SetActive(true);
		ObjYesButton.SetActive(false);
		ObjNoButton.SetActive(false);

		ShowDialog();
	}


	// お気に入り登録
	public void RegFavorite(int selectFriend){

		if (exclusive_flg) {
			// 排他中なら終了
			return;
		}

		_selectFriend = selectFriend;

		// Started by name, so the method name must stay ExeRegFavorite.
		StartCoroutine("ExeRegFavorite");
	}

	// お気に入り登録 実行
	private IEnumerator ExeRegFavorite()
	{
		exclusive_flg = true;	

		// Toggles the state: a current favourite sends fav 0 with delFavoriteCallBack, anything
		// else sends fav 1 with regFavoriteCallBack.
		int mid = System.Convert.ToInt32 (_selectFriendData ["mid"]);
		int fav = -1;

		// お気に入り登録済みのとき、お気に入りを解除する
		if (System.Convert.ToInt32 (_selectFriendData ["is_favorite"]) == 1) {
			fav = 0;
			yield return StartCoroutine(
				SingletonMonoBehaviour<APIManager>
					.Instance
					.FavUserFriend(
						mid,
						fav,
						delFavoriteCallBack
					)
			);	
		} else {
			fav = 1;
			yield return StartCoroutine(
				SingletonMonoBehaviour<APIManager>
					.Instance
					.FavUserFriend(
						mid,
						fav,
						regFavoriteCallBack
					)
			);	
		}
	}

	/// <summary>
	/// Releases the lock and tells whether ret.apiStatus is OK; retry and error statuses open their
	/// dialogs.
	/// </summary>
	private bool isFavoriteResultOk(APIResult ret){

		exclusive_flg = false;

		if( ret.apiStatus == APIResult.STATUS.RETRY ){
			// Retry calls RegFavorite with the stored index, which toggles again based on the
			// unchanged local is_favorite.
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog( delegate{ RegFavorite(_selectFriend); }, delegate{ });
			return false;
		}else if(ret.apiStatus == APIResult.STATUS.NG ){
			SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog( ret.apiMessage, delegate { SingletonMonoBehaviour<MenuMain>.Instance.historyBack(); });
			return false;
		}
		// A status other than OK, RETRY or NG returns false with no dialog.
		return ret.apiStatus == APIResult.STATUS.OK;
	}

	/// <summary>
	/// Reports success only when ret.apiStatus is OK; retry and error statuses open their dialogs.
	/// </summary>
	private void delFavoriteCallBack(APIResult ret){

		if( !isFavoriteResultOk(ret) ){
			return;
		}

		// The local is_favorite value is left unchanged here; pressing OK reloads the scene to
		// show the new state.
		ObjOkButton.SetActive(true);
		ObjYesButton.SetActive(false);
		ObjNoButton.SetActive(false);

		ObjDialogHeadText.GetComponent<UILabel>().text = "お気に入り解除完了";
		ObjDialogText.GetComponent<UILabel>().text = "フレンドをお気に入りから解除しました";

		exclusive_flg = false;
		ShowDialog();
	}

	/// <summary>
	/// Mirrors delFavoriteCallBack with the registration texts.
	/// </summary>
	private void regFavoriteCallBack(APIResult ret){

		if( !isFavoriteResultOk(ret) ){
			return;
		}

		ObjOkButton.SetActive(true);
		ObjYesButton.SetActive(false);
		ObjNoButton.SetActive(false);

		ObjDialogHeadText.GetComponent<UILabel>().text = "お気に入り登録完了";
		ObjDialogText.GetComponent<UILabel>().text = "フレンドをお気に入りに登録しました";

		exclusive_flg = false;
		ShowDialog();
	}

	public void ShowDetail(int selectFriend){

		_selectFriend = selectFriend;

		// With a list passed in, the labels are filled before the next line runs; otherwise they
		// fill once the fetch completes.
		StartCoroutine("LoadFriendList");

		// Moves this view to the world origin to show it; HideDetail moves it back to y 1000.
		Vector3 pos = base.transform.position;
		pos.x = 0f;
		pos.y = 0f;
		base.transform.position = pos;

		// All dialog buttons start hidden; ShowFriendInfo then also moves the dialog away.
		ObjYesButton.SetActive(false);
		ObjNoButton.SetActive(false);
		ObjOkButton.SetActive(false);

		ShowFriendInfo();
	}
	
	public void HideDetail() {
		Vector3 pos = base.transform.position;
		pos.x = 0f;
		pos.y = 1000f;
		base.transform.position = pos;
		HideFriendInfo ();
		HideDialog ();
	}

	/// <summary>
	/// ShowFriendInfo and ShowDialog exclude each other: each one hides the other panel. The info
	/// panel uses world position and the dialog uses local position.
	/// </summary>
	public void ShowFriendInfo() {
		Vector3 pos = ObjFriendInfo.transform.position;
		pos.x = 0f;
		pos.y = 0f;
		ObjFriendInfo.transform.position = pos;
		HideDialog ();
	}
	
	public void HideFriendInfo() {
		Vector3 pos = ObjFriendInfo.transform.position;
		pos.x = 0f;
		pos.y = 1000f;
		ObjFriendInfo.transform.position = pos;
	}
	
	public void ShowDialog() {
		Vector3 pos = ObjDialog.transform.localPosition;
		pos.x = 0f;
		pos.y = 0f;
		ObjDialog.transform.localPosition = pos;
		HideFriendInfo ();
	}
	
	public void HideDialog() {
		Vector3 pos = ObjDialog.transform.localPosition;
		pos.x = 0f;
		pos.y = 1000f;
		ObjDialog.transform.localPosition = pos;
	}

}
