/*
 * Builds the quest selection list for one quest type from the server quest list. QuestListView
 * waits for unit data and requests the list. For each quest active at server time it instantiates
 * a ListItemQuest row, 110 units below the last, and fills its name, remaining-time label and
 * clear icons. A quest's first bonus, when active, supplies the end time and option text in place
 * of the quest's own. Tapping a row caches the quest id and data and pushes the stage scene, or
 * the special stage scene for SP quests.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ListItemQuest : MonoBehaviour {

	[SerializeField]
	protected UILabel lblQuestAreaName;	// joinLabel の子要素 TitleLabel
	[SerializeField]
	protected UILabel lblLimitTime;		// joinLabel の子要素 timeLabel
	[SerializeField]
	protected UILabel lblOptionTxt1;	// 高級クエストのオプション名
	[SerializeField]
	protected GameObject iconClear;		// 通常クリアの印	ＣＬＥＡＲ
	[SerializeField]
	protected GameObject iconNew;		// 未クリアの印		Ｎｅｗ
	[SerializeField]
	protected GameObject iconSpecialClear;	// 特別クリアの印	Ｓｐｅｃｉａｌ
	[SerializeField]
	protected GameObject FrameTx2;	// クエスト選択一覧の下部モチーフ
	
	public string QuestId{get; set;}
	Defs.QUEST_TYPE questType;
	/// <summary>
	/// SP swaps the button and footer sprites, and other types keep the prefab's sprites.
	/// </summary>
	public Defs.QUEST_TYPE Type{set{
			questType = value;
			if(value == Defs.QUEST_TYPE.SP){
				GetComponent<UISprite>().spriteName = "btn_special_n";
				FrameTx2.GetComponent<UISprite>().spriteName = "btn_special_tx";
			}
		}}
	public string AreaName{set{lblQuestAreaName.text = value;}}
	public string LimitTime{set{lblLimitTime.text = value;}}
	public string OptionText{set{lblOptionTxt1.text = value;}}
	/// <summary>
	/// loadData turns the footer on exactly when a remaining-time label is shown.
	/// </summary>
	public bool hasBonus{set{FrameTx2.SetActive(value);}}
	public Dictionary<string, object> questData{get; set;}

	/// <summary>
	/// Each icon shows only for its own status value, and any other value hides all three.
	/// </summary>
	public int ClearFlag{set{
		iconNew.SetActive(value == Defs.NEW);
		iconClear.SetActive(value == Defs.CLEAR);
		iconSpecialClear.SetActive(value == Defs.SP_CLEAR);
	}}
	
	void OnPress(bool isDown) {
	}

	/// <summary>
	/// Stores the id and data in Cache before pushing the scene, because the stage scene is chosen
	/// by type alone.
	/// </summary>
	void OnClick() {
		
		MenuMain.Scenes nextScene = MenuMain.Scenes.Stage;
		
		if(questType == Defs.QUEST_TYPE.SP) {	// 高難易度
			nextScene = MenuMain.Scenes.StageSpecial;
		}
		
		Cache.getInstance().set(Defs.CACHE_KEY.SELECT_QUEST.ToString(), QuestId);
		Cache.getInstance().set(Defs.CACHE_KEY.SELECT_QUEST_DATA.ToString(), questData);	// クエストデータ

		SingletonMonoBehaviour<MenuMain>.Instance.pushScene(nextScene);
	}
}

public class QuestListView : MonoBehaviour {

	const int makeItemLimit = 5;	// 同時に生成しすぎたら処理落ちするため生成数を制限する
	float fltListStartY = 230;
	float fltListInterval = 110;
	public GameObject ListItemPrefab;
	public GameObject questListRoot;
	public Defs.QUEST_TYPE type;

	/// <summary>
	/// The MenuMain singleton may already be gone during teardown, so its NullReferenceException is
	/// ignored.
	/// </summary>
	void OnDestroy() {
		try {
			SingletonMonoBehaviour<MenuMain>.Instance.isShowLoadingIndicator = false;
		} catch (System.NullReferenceException) {
			// エラー握り潰し
		}
	}

	/// <summary>
	/// The callback can arrive after this object was deactivated or destroyed, and a destroyed
	/// object throws MissingReferenceException; both cases return without building rows.
	/// </summary>
	private void loadData(APIResult data) {
		try {
			if (! gameObject.activeSelf) {
				return ;
			}
		} catch (MissingReferenceException) {
			return ;
		}

		if(data.apiStatus == APIResult.STATUS.RETRY) {
			
			SingletonMonoBehaviour<APIManager>.Instance.RetryObject = this.gameObject;
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog ( () => {	// on OK
				SingletonMonoBehaviour<APIManager>.Instance.SendRetry ();
			}, () => {	// on NG
			});
			
			return;
			
		} else if (data.apiStatus == APIResult.STATUS.NG) {
			
			SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog (data.apiMessage, () => {
				return ;
			});
			return ;
			
		} else if (data.apiStatus != APIResult.STATUS.OK) {
			return ;
		}

		List<object> quest_data_list = (List<object>)data.data["quest_data_list"];

		// quest_data_list is indexed by the numeric value of type.
		Dictionary<string, object> selected_quest_data = (Dictionary<string, object>)quest_data_list[(int)type];
		int questNo = 0;
		//QUESTは表示制限期間を過ぎているか確認し比較
		System.DateTime now = SingletonMonoBehaviour<APIManager>.Instance.UtcNowDateTimeOnServer;
		// now is server UTC, and quests outside their window are skipped without using a row
		// position.
		foreach(Dictionary<string, object> quest in (List<object>)selected_quest_data["quest_list"]) {
			if(! isValidQuest(quest, now)) {
				continue;
			}
			
			GameObject item = Instantiate(ListItemPrefab) as GameObject; // リスト項目を複製する
			item.transform.parent = this.gameObject.transform;
			// Each row takes the current fltListStartY, which then drops by 110, giving rows at
			// 230, 120, 10, -100 and so on.
			item.transform.localPosition = new Vector3(0, fltListStartY, 0);
			item.transform.localScale = new Vector3(1, 1, 1);
			
			ListItemQuest list_item_quest = item.GetComponent<ListItemQuest>();
			list_item_quest.QuestId = (string)quest["quest_id"];
			list_item_quest.Type = this.type;
			list_item_quest.questData = quest;	// クエストデータ
			list_item_quest.AreaName = (string)quest["name"];


#region 残り時間制御
			// ボーナスが存在するか確認
			List<object> bonus_list = (List<object>)quest["bonus_list"];
			System.DateTime? endTime;
			endTime = null;
			// Only the first bonus is checked; if it is active, its end_time and name replace the
			// quest's end time and the empty option text.
			if(bonus_list.Count > 0 && isValidBonus((Dictionary<string, object>)bonus_list[0], now)) {
				Dictionary<string, object> bonus = (Dictionary<string, object>)bonus_list[0];
				endTime = SingletonMonoBehaviour<APIManager>.Instance.GetUtcDateTimeOnServer(System.Convert.ToString(bonus["end_time"]));
				// 表示オプション名を変更する
				list_item_quest.OptionText = System.Convert.ToString(bonus["name"]);
			}else {
				endTime = SingletonMonoBehaviour<APIManager>.Instance.GetUtcDateTimeOnServer(System.Convert.ToString(quest["end_time"]));
				// 表示オプション名を変更する
				list_item_quest.OptionText = string.Empty;
			}

			if(endTime.HasValue) {
				System.TimeSpan diffTime = (System.DateTime)endTime - now;
				// For example, 3 days left shows "あと3日" with the footer, while an ended quest, or
				// one with 30 days or more left, shows neither.
				if(this.isShowedTimeoutLabel(diffTime)) {
					list_item_quest.LimitTime = this.getTimeLimitString(diffTime);
					list_item_quest.hasBonus = true;
				} else {
					list_item_quest.LimitTime = "";
					list_item_quest.hasBonus = false;
				}
			} else {
				list_item_quest.LimitTime = "";
				list_item_quest.hasBonus = false;
			}

#endregion

			list_item_quest.ClearFlag = System.Convert.ToInt32 (quest ["status"]);

			//リストビューの位置調整
			fltListStartY -= fltListInterval;
			
			// スクロール可能かどうかチェックする
			questNo++;
		}

		// Five or fewer rows fit without scrolling, so the scroll view is switched off.
		if (questNo <= makeItemLimit) {
			UIScrollView scrollView = this.gameObject.GetComponent<UIScrollView>();
			scrollView.enabled = false;
		}

		SingletonMonoBehaviour<MenuMain>.Instance.isShowLoadingIndicator = false;

		// Starts the open animation on questListRoot by message.
		questListRoot.SendMessage("openAnimation");
	}

	/// <summary>
	/// Picks the largest unit whose total is strictly above 1 and truncates it. 1.125 days gives
	/// 1日, while exactly 1 day fails the test and gives 24時間. Zero or negative returns an empty
	/// string.
	/// </summary>
	private string getTimeLimitString(System.TimeSpan diffTime) {
		
		string timeLimit = string.Empty;
		
		if(diffTime > System.TimeSpan.Zero) {
			timeLimit = "あと";
			if(diffTime.TotalDays > 1) {
				timeLimit += (int)diffTime.TotalDays + "日";
			}else if(diffTime.TotalHours > 1) {
				timeLimit += (int)diffTime.TotalHours + "時間";
			}else if(diffTime.TotalMinutes > 1) {
				timeLimit += (int)diffTime.TotalMinutes + "分";
			}else {
				timeLimit += (int)diffTime.TotalSeconds + "秒";
			}
		}
		
		return timeLimit;
	}

	private bool isShowedTimeoutLabel(System.TimeSpan diffTime) {
		
		// 2592000 seconds is 30 days, and the label shows only for a positive remaining time under
		// that.
		long limit = 2592000L;
		
		return diffTime.TotalSeconds > 0 && diffTime.TotalSeconds < limit;
	}

	/// <summary>
	/// Active means strictly after start_time and strictly before end_time, and an unparsed time
	/// makes the quest inactive.
	/// </summary>
	private bool isValidQuest(Dictionary<string, object> quest, System.DateTime nowTime) {
		
		bool isActive = false;
		
		System.DateTime? startTime = SingletonMonoBehaviour<APIManager>.Instance.GetUtcDateTimeOnServer(System.Convert.ToString(quest["start_time"]));
		System.DateTime? endTime = SingletonMonoBehaviour<APIManager>.Instance.GetUtcDateTimeOnServer(System.Convert.ToString(quest["end_time"]));
		
		if(startTime.HasValue && endTime.HasValue) {
			isActive = ((System.DateTime)startTime).CompareTo(nowTime) < 0 && nowTime.CompareTo((System.DateTime)endTime) < 0;
		}
		
		return isActive;
	}
	
	private bool isValidBonus(Dictionary<string, object> bonus, System.DateTime nowTime) {
		
		bool isActive = false;
		
		// A bonus with an empty name is never active, whatever its times.
		if(!string.IsNullOrEmpty((string)bonus["name"])) {
			System.DateTime? startTime = SingletonMonoBehaviour<APIManager>.Instance.GetUtcDateTimeOnServer(System.Convert.ToString(bonus["start_time"]));
			System.DateTime? endTime = SingletonMonoBehaviour<APIManager>.Instance.GetUtcDateTimeOnServer(System.Convert.ToString(bonus["end_time"]));
			
			if(startTime.HasValue && endTime.HasValue) {
				isActive = ((System.DateTime)startTime).CompareTo(nowTime) < 0 && nowTime.CompareTo((System.DateTime)endTime) < 0;
			}
		}
		
		return isActive;
	}

	/// <summary>
	/// Sets the loading flag, which loadData clears on OK, requests the quest list and checks unit
	/// box capacity.
	/// </summary>
	private void initRoutine() {

		// ローディングインジケーター表示（画面白（？）にして左下のローディングインジケーターをぐるぐるさせる）
		SingletonMonoBehaviour<MenuMain>.Instance.isShowLoadingIndicator = true;

		StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetQuestList(this.loadData));
		SingletonMonoBehaviour<CommonDialog>.Instance.CheckUnitBoxExceed (true);

	}

	// Use this for initialization
	IEnumerator Start() {
		// Quest rows are requested only after UnitDataManager reports ready.
		yield return StartCoroutine(SingletonMonoBehaviour<UnitDataManager>.Instance.WaitForReady(null));
		initRoutine();
	}

	public void RetryRequest() {
		initRoutine();
	}
}
