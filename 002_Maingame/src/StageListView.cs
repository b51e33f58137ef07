/*
 * Lists the stages of one quest and runs the stamina check before a stage is played. On start it
 * asks the server for the quest list, finds the entry for the quest type in type and the quest id
 * stored in the cache, and builds one stage row per stage. changeScene and CheckStamina either
 * cache the chosen stage and open the supporter scene, or open a dialog whose buttons lead to
 * stamina recovery, the shop or back. exclusiveFlg blocks repeat presses while a step runs, and
 * destroyFlg stops late server callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StageListView : MonoBehaviour {
	public UILabel	StaminaText;										//スタミナの文字Object
	public GameObject ObjDialog;										//スタミナ不足時画面Object
	public GameObject ObjYesButton;										// スタミナ不足時の補充ボタン（せんたく）
	public GameObject ObjNoButton;										// スタミナ不足時の補充ボタン（いいえ）
	public GameObject ObjShopYesButton;									// スタミナ不足時のショップ遷移ボタン（せんたく）
	public GameObject ObjOkButton;										// OKボタン
	public GameObject ObjRevocerOkButton;								//回復OKボタン	
	public GameObject ObjSceneBackButton;								//シーンバックボタン

	private List<object> all_stage_list;
	public GameObject ListItemStage;
	public GameObject ScreenView;
	/// <summary>
	/// Lists with this many rows or fewer get no scrolling.
	/// </summary>
	private int makeItemLimit = 5;										//スクロールビュー起動するアイテム数
	private float fltListStartY = 200.0f;
	/// <summary>
	/// Rows start at y 200 and step down 110 each: 200, 90, -20 and so on.
	/// </summary>
	private float fltListInterval = 110.0f;//項目ごとの間隔
	/// <summary>
	/// Set while a stamina check or recovery request runs. changeScene, PushStaminaRecoverYes and
	/// PushShopButtonYes return at once while it is set.
	/// </summary>
	private bool exclusiveFlg = false;									//画面が開いている間のボタンを押した時の2重起動フラグ
	public Defs.QUEST_TYPE type = Defs.QUEST_TYPE.NORMAL;					// クエストタイプ
	/// <summary>
	/// Index into all_stage_list, set by changeScene and read when the stage is cached.
	/// </summary>
	private int selectPos = 0;											// 現在選択しているクエストの位置
	/// <summary>
	/// Set in OnDestroy. loadData and the list search stop when it is set, since the API callback
	/// can arrive after this object is gone.
	/// </summary>
	private bool destroyFlg = false;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start(){
		//変数初期化
		initRoutine();
	}

	/// <summary>
	/// Starts the initialize routine.
	/// </summary>
	private void initRoutine() {
		// loadData runs as the callback when the request finishes.
		StartCoroutine(
			SingletonMonoBehaviour<APIManager>.Instance.GetQuestList((APIResult data) => loadData(data))
		);
	}

	/// <summary>
	/// リトライ要求
	/// </summary>
	public void RetryRequest() {
		initRoutine();

	}

	/// <summary>
	/// Loads the data.
	/// </summary>
	/// <param name="result">Result.</param> JSONデータ
	private void loadData (APIResult result) {
		//失敗時の処理
		if(result.apiStatus == APIResult.STATUS.RETRY){
			// On RETRY, this object is registered with the API manager and a dialog offers
			// SendRetry; the cancel choice does nothing.
			SingletonMonoBehaviour<APIManager>.Instance.RetryObject = gameObject;
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog(delegate() {
				SingletonMonoBehaviour<APIManager>.Instance.SendRetry();
			}, delegate() {
				return;
			});
			return;
			
		} else if(result.apiStatus == APIResult.STATUS.NG){
			SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog(result.apiMessage, delegate() {
			});
			return;
		} else if(result.apiStatus != APIResult.STATUS.OK){
			// Any other status is dropped without a dialog.
			return;
		}
		
		if(destroyFlg){
			return;
		}
		
		string select_quest = (string)Cache.getInstance().get(Defs.CACHE_KEY.SELECT_QUEST.ToString());
		// Null when the quest type or the quest is missing, when the quest has no stage_list, or
		// when now is outside its time window.
		all_stage_list = getStageList(result, (int)type, select_quest);
		if (all_stage_list == null)
		{
			// Reuses the stamina dialog as an error box, with only the back button showing.
			ObjYesButton.SetActive(false);				// スタミナ不足時の補充ボタン（せんたく）
			ObjNoButton.SetActive(false);				// スタミナ不足時の補充ボタン（いいえ）
			ObjOkButton.SetActive(false);				// OKボタン
			ObjRevocerOkButton.SetActive(false);		//回復OKボタン	
			ObjShopYesButton.SetActive(false);			// スタミナ不足時のショップ遷移ボタン（せんたく）
			ObjSceneBackButton.SetActive(true);			//戻るボタン
			StaminaText.text = "クエストを取得できませんでした";
			ObjDialog.GetComponent<SlideAnimation>().openAnimation();
			return;
		}
		int cnt_item = 0;																		//生成したアイテムの数
		// js_cnt counts like cnt_item and becomes the row's index, which matches the stage's
		// position in all_stage_list.
		int js_cnt = 0;

		foreach (Dictionary<string, object> stage_item in all_stage_list) {
			GameObject item_stage = (GameObject)Instantiate(ListItemStage);						//まず生成
			
			// Checked after each Instantiate, so building stops if the view was destroyed midway.
			if(destroyFlg){
				return;
			}
			
			// Parented before positioning so that localPosition is relative to the list.
			item_stage.transform.parent =gameObject.transform;
			item_stage.transform.localPosition= new Vector3(0, fltListStartY, 0);
			item_stage.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			ListItemStage work_js = item_stage.GetComponent<ListItemStage>();
			work_js.setIndex( js_cnt );
			work_js.setStageName((string)stage_item["name"]);					//テキスト情報を埋める
			// stamina and battle_count are cast to string, so the server must send them as
			// strings; CheckStamina later converts the same stamina value to an int.
			work_js.setStamina("スタミナ：" + (string)stage_item["stamina"]);									//スタミナ
			work_js.setStageNum("バトル：" + (string)stage_item["battle_count"]);								//ステージ数
			int achieve_cnt = System.Convert.ToInt32( stage_item["achieve_cnt"] );
			work_js.AchievementCount = achieve_cnt;												// 実績ありステージ数
			work_js.setClearFlag(System.Convert.ToInt32(stage_item["status"]));		// 未クリア：0、クリア済み：1
			work_js.Type = type;																// クエストタイプ
			//prefab情報を埋める

			fltListStartY -= fltListInterval;																//縦を減らし（次のオブジェクトは下に行くため）
			cnt_item++;																						//アイテムの数をカウント
			js_cnt++;
		}
		
		// With 3 stages, cnt_item is 3, so dragging is turned off and the view is reset.
		if(cnt_item <= makeItemLimit ){
			UIScrollView uiscroll = gameObject.GetComponent<UIScrollView>();
			uiscroll.enabled=false;																				//必要アイテム数に満たなかったらドラッグできないようにする。
			uiscroll.ResetPosition();
		}
		
		
		//読込が終わったらScreenViewに文字列を表示する。
		//Screenviewにメソッドがないため、コンポーネント
		try {
			// NORMAL quests open the Stage screen; every other type opens StageSpecial.
			string screen_name = (type == Defs.QUEST_TYPE.NORMAL) ? "Stage" : "StageSpecial";
			GameObject.Find(screen_name).SendMessage("Open");
		} catch(System.InvalidCastException e){
			Lg.e(e.ToString());
		}
	}

	/// <summary>
	/// Gets the list of stages.
	/// </summary>
	/// <returns>The list of stages.</returns>
	private List<object> getStageList(APIResult data, int questType, string questId)
	{
		List<object> stage_list = null;

		// Two lookups: first the entry of quest_data_list whose type_id is the quest type, then
		// the entry of its quest_list whose quest_id is the cached id.
		List<object> quest_type_list = (List<object>)data.data["quest_data_list"];					// Gets type_list
		Dictionary<string, object> quest_type = searchJsonListAtKeyValue (quest_type_list, "type_id", questType);		// search quest_list_type.type_id == questType
		// A type_id that is not found gives null here, and then no stage list is returned.
		if (quest_type == null) {
			return stage_list;
		}
		List<object> quest_list = (List<object>)quest_type["quest_list"];							// get quest_type.quest_list
		Dictionary<string, object> quest = searchJsonListAtKeyValue (quest_list, "quest_id", questId);					// search	quest_list.quest_id == questId
		// A quest found without a stage_list gives null as well.
		if (quest != null && quest.ContainsKey("stage_list")) {
			DateTime now = SingletonMonoBehaviour<APIManager>.Instance.UtcNowDateTimeOnServer;
			if(isValidQuest(quest, now) == true){
				stage_list = (List<object>)quest["stage_list"];														// check start time - end time
			}
		}

		return stage_list;
	}

	/// <summary>
	/// Determines whether this instance is valid quest the specified quest nowTime.
	/// </summary>
	/// <returns><c>true</c> if this instance is valid quest the specified quest nowTime; otherwise, <c>false</c>.</returns>
	/// <param name="quest">Quest.</param>
	/// <param name="nowTime">Now time.</param>
	private bool isValidQuest (Dictionary<string, object> quest, DateTime nowTime)
	{
		// Both times must parse, and the bounds are strict: with a 10:00 start and a 12:00 end,
		// now at 10:00 or 12:00 is invalid and 11:00 is valid.
		bool ret = false;
		
		//開始時刻、終了時刻取得
		DateTime? start_time = SingletonMonoBehaviour<APIManager>.Instance.GetUtcDateTimeOnServer( Convert.ToString( quest["start_time"] ) );
		DateTime? end_time = SingletonMonoBehaviour<APIManager>.Instance.GetUtcDateTimeOnServer( Convert.ToString( quest["end_time"] ) );
		
		if(start_time != null && end_time != null) {
			ret = (start_time < nowTime && nowTime < end_time);	
		}
		
		return ret;
	}
	
	
	
	/// <summary>
	/// Searchs the json list at key value.
	/// </summary>
	/// <returns>The value at key.</returns>
	/// <param name="list">List.</param>
	/// <param name="key">Key.</param>
	private Dictionary<string, object> searchJsonListAtKeyValue(List<object> list, string key, object value)
	{
		// Values are compared by ToString, so the int quest type matches a type_id sent as 1 or
		// "1". Entries without the key are skipped. Returns the first match, or null when there is
		// none or destroyFlg is set.
		Dictionary<string, object> ret_json = null;

		foreach( Dictionary<string, object> json in list) {
			if(destroyFlg){
				break;
			}
			if (json.ContainsKey(key) && json[key].ToString().Equals(value.ToString())) {
				ret_json = json;
				break;
			}
		}
		
		return ret_json;
	}
	
	/// <summary>
	/// Setss the scroll reset.
	/// </summary>
	public void setScrollReset() {
		// Scrolls back to the start without updating scroll bars.
		gameObject.GetComponent<UIScrollView>().SetDragAmount(0.0f, 0.0f, false);
	} 

	/// <summary>
	/// スタミナチェック処理
	/// </summary>
	/// <param name="select_pos">Select position.</param>
	public void changeScene(int select_pos) {
		if (exclusiveFlg == true){
			// すでに起動中
			return;
		}
		// The flag is cleared again at the end of CheckStamina.
		exclusiveFlg = true;	//多重起動防止のフラグを立てる
		StaminaText.text = "";
		selectPos = select_pos;
		CheckStamina();
	}	

	/// <summary>
	/// Checks the stamina.
	/// </summary>
	public void CheckStamina()
	{
		// Every button is hidden first, so only the ones chosen below appear in the dialog.
		ObjYesButton.SetActive(false);				// スタミナ不足時の補充ボタン（せんたく）
		ObjNoButton.SetActive(false);				// スタミナ不足時の補充ボタン（いいえ）
		ObjOkButton.SetActive(false);				// OKボタン
		ObjRevocerOkButton.SetActive(false);		//回復OKボタン	
		ObjShopYesButton.SetActive(false);			// スタミナ不足時のショップ遷移ボタン（せんたく）
		ObjSceneBackButton.SetActive(false);		//戻るボタン
		Dictionary<string, object> select_stage_data = (Dictionary<string, object>)all_stage_list[selectPos];
		int required_stamina = System.Convert.ToInt32( select_stage_data["stamina"] );		// ステージのスタミナ
		
		// Three short cases. A stage needing more than the maximum, say 60 against a maximum of
		// 50, only offers OK. Otherwise a positive wallet offers recovery with Yes and No, and an
		// empty wallet offers the shop.
		if (SingletonMonoBehaviour<UserInfoManager>.Instance.StaminaCurrent < required_stamina) {
			StaminaText.text = "クエストに必要な\nスタミナが不足しています";
			if (SingletonMonoBehaviour<UserInfoManager>.Instance.StaminaMax < required_stamina) {
				ObjOkButton.SetActive(true);
			} else if (SingletonMonoBehaviour<UserInfoManager>.Instance.UserWallet > 0) {
				StaminaText.text += "\n\n星水晶を１個使用して全回復させますか？";
				ObjYesButton.SetActive(true);
				ObjNoButton.SetActive(true);
			} else {
				StaminaText.text += "\n\n星水晶を１個使用して\n全回復させることができます";
				StaminaText.text += "\nショップに移動しますか？";
				ObjShopYesButton.SetActive(true);
				ObjNoButton.SetActive(true);
			}
			ObjDialog.GetComponent<SlideAnimation>().openAnimation();
		} else {
			// With enough stamina, the stage dictionary is cached for later scenes and the
			// supporter scene is pushed.
			Cache.getInstance().set(Defs.CACHE_KEY.SELECT_STAGE_DATA.ToString(), all_stage_list[selectPos]);
			SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.Supporter);		
		}
		
		// Cleared here whichever branch ran, so a later dialog button press is not blocked.
		exclusiveFlg = false;
	}
	
	/// <summary>
	/// スタミナ回復APIの呼び出し
	/// </summary>
	public void PushStaminaRecoverYes() {
		if (exclusiveFlg == true){
			// すでに起動中
			return;
		}
		exclusiveFlg = true;
		// The flag is cleared in RecoveryActionCallBack.
		StartCoroutine(RecoveryAction());
	}	
	 
	/// <summary>
	/// 回復アクション
	/// </summary>
	/// <returns>The action.</returns>
	private IEnumerator RecoveryAction()
	{	
		// 通信中マークの表示
		SingletonMonoBehaviour<MenuMain>.Instance.ShowLoadingIndicator( Defs.LOADING_INDICATOR_TYPE.STANDARD );
		// The loading indicator shown above is hidden again in the callback.
		yield return StartCoroutine(
				SingletonMonoBehaviour<APIManager>.Instance.RecoveryActionPT(
				delegate(APIResult result) {									
					RecoveryActionCallBack(result);										
				}
			)
		);
	}

	/// <summary>
	/// 回復アクションコールバック
	/// </summary>
	/// <param name="result">API結果.</param>
	private void RecoveryActionCallBack(APIResult result) {
		// OK refreshes user info and shows the recovered message with its own OK button. NG shows
		// the server message with the plain OK button. Any other status just closes the dialog.
		if (result.apiStatus == APIResult.STATUS.OK) {
			Debug.Log ("RecoveryAction Succ");
			SingletonMonoBehaviour<APIManager>.Instance.ClearUserInfoCache();
			SingletonMonoBehaviour<UserInfoManager>.Instance.SyncServer();
			// The wait is started but not awaited, so the message below shows before the refreshed
			// user info is ready.
			StartCoroutine(
					SingletonMonoBehaviour<UserInfoManager>.Instance.WaitForReady(
					delegate() {
					}
				)
			);
			ObjYesButton.SetActive(false);
			ObjNoButton.SetActive(false);
			ObjRevocerOkButton.SetActive(true);
			StaminaText.text = "スタミナを全回復しました";
		} else if(result.apiStatus == APIResult.STATUS.NG) {
			Debug.Log ("RecoveryAction NG");
			StaminaText.text = result.apiMessage;
			ObjYesButton.SetActive(false);
			ObjNoButton.SetActive(false);
			ObjOkButton.SetActive(true);
		} else {
			ObjDialog.GetComponent<SlideAnimation>().closeAnimation();
		}
		// Reached for every status, so the flag and the indicator are reset after any reply.
		exclusiveFlg = false;
		// 通信中マークの非表示
		SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator( Defs.LOADING_INDICATOR_TYPE.STANDARD );
		
	}
	
	/// <summary>
	/// NO処理
	/// </summary>
	public void PushStaminaRecoverNo() {
		// Clears the flag without checking it, then closes the dialog.
		exclusiveFlg = false;
		ObjDialog.GetComponent<SlideAnimation>().closeAnimation();
	}
	
	/// <summary>
	/// OK処理
	/// </summary>
	public void PushStaminaRecoverOK() {
		exclusiveFlg = false;
		ObjDialog.GetComponent<SlideAnimation>().closeAnimation();
		// Caches the selected stage and opens the supporter scene without checking stamina again.
		Cache.getInstance().set(Defs.CACHE_KEY.SELECT_STAGE_DATA.ToString(), all_stage_list[selectPos]);
		SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.Supporter);
	}

	/// <summary>
	/// ショップ遷移
	/// </summary>
	public void PushShopButtonYes() {
		if (exclusiveFlg == true){
			// すでに起動中
			return;
		}
		exclusiveFlg = true;
		// Closes the dialog before pushing the shop scene.
		ObjDialog.GetComponent<SlideAnimation>().closeAnimation();
		SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.ShopBuyItem);		
	}

	/// <summary>
	/// シーンバック
	/// </summary>
	public void PushSceneBack() {
		ObjDialog.GetComponent<SlideAnimation>().closeAnimation();
		SingletonMonoBehaviour<MenuMain>.Instance.historyBack(); 
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy() {
		// Pending loadData callbacks see this flag and stop.
		destroyFlg = true;
		
	}
}
