/*
 * Builds the supporter selection list from the GetUserSupporterList reply: unexpired friends come
 * first, then other supporters, each as a ListItemSupporter row stacked down the view.
 * _supporterList and _supporterObjList hold the data and its row object at the same index, so
 * OnToggleUpdate can sort the data and hand each row the entry now at its place. The loading
 * indicator is on from initRoutine until a successful load, and OnDestroy turns it off again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SupporterListView : MonoBehaviour {
	private const int makeItemLimit = 5;							//スクロールビュー起動するアイテム数
	public GameObject	ListItemPrefab;
	public GameObject	ObjSort;
	/// <summary>
	/// Rows sit at x 50, starting at y 240 and stepping down 110: 240, 130, 20.
	/// </summary>
	private float fltListStartY = 240.0f;
	private float fltListInterval = 110.0f;//項目ごとの間隔
	private List<object> _supporterList;
	private List<GameObject> _supporterObjList;

/// <summary>
/// Raises the toggle update event.
/// </summary>
/// <param name="arg">Argument.</param>
	private IEnumerator OnToggleUpdate(object arg) {
		// Polls every 0.1 seconds until loadData has built the list.
		while(_supporterList == null) {
			yield return new WaitForSeconds(0.1f);
		}
		
		// The argument arrives boxed and is unboxed as int before the enum cast.
		Defs.SortType type = (Defs.SortType)(int)arg;
		UnitCollection.sortUnitListBySortType(_supporterList, type, new List<string>{"leader_unit"});
		int pos = 0;
		float startY = fltListStartY;
		
		foreach (Dictionary<string, object> supporter in _supporterList) {
			// Rows keep their slots; each slot's component is given the supporter now at that
			// index, and its sort label is refreshed.
			_supporterObjList[pos].transform.localPosition = new Vector3(50, startY, 0);
			_supporterObjList[pos].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			ListItemSupporter listItem = _supporterObjList[pos].GetComponent<ListItemSupporter>();
			listItem.Supporter = supporter;
			listItem.SortType = type;
			startY -= fltListInterval;
			pos++;
		}
	}

/// <summary>
/// Raises the destroy event.
/// </summary>
	void OnDestroy() {
		GameObject go = null;
		// Finds rows by the name Instantiate gives copies, which is the prefab name plus (Clone).
		while((go = GameObject.Find(ListItemPrefab.name + "(Clone)")) != null) {
			Destroy(go);
		}
		
		// Touches the MenuMain singleton only while an object named MenuMain exists.
		if(GameObject.Find("MenuMain") != null) {
			SingletonMonoBehaviour<MenuMain>.Instance.isShowLoadingIndicator = false;
		}
	}

/// <summary>
/// Start this instance.
/// </summary>
	void Start () {
		initRoutine();
	}

/// <summary>
/// Starts the initialize routine.
/// </summary>
private void initRoutine() {
	// A retry starts from an empty row list.
	_supporterObjList = new List<GameObject>();
	SingletonMonoBehaviour<MenuMain>.Instance.isShowLoadingIndicator = true;
	StartCoroutine(
		SingletonMonoBehaviour<APIManager>.Instance.GetUserSupporterList((APIResult data) => 
			loadData(data))
	);
}

/// <summary>
/// Loads the data.
/// </summary>
/// <param name="data">取得データ</param>
	private void loadData(APIResult data) {
		//画面が切り替わった時点で動作を止める。
		try {
			// Stops when the view is inactive. On a destroyed object the access throws
			// MissingReferenceException, which also ends the call.
			if(gameObject.activeSelf == false) {
				return;
			}
		}
		catch( MissingReferenceException ) {
			return;
		}

		//失敗時の処理
		if(data.apiStatus == APIResult.STATUS.RETRY){
			SingletonMonoBehaviour<APIManager>.Instance.RetryObject = gameObject;
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog(delegate() {
				SingletonMonoBehaviour<APIManager>.Instance.SendRetry();
			}, delegate() {
				return;
			});
			return;
			
		} else if(data.apiStatus == APIResult.STATUS.NG){
			SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog(data.apiMessage, delegate() {
			});
			return;
		} else if(data.apiStatus != APIResult.STATUS.OK){
			return;
		}

		List<object> friends = (List <object>)data.data["friends"];
		List<object> supporters = (List <object>)data.data["supporters"];
		
		//助っ人がいなければ、エラーを返す
		if ((friends == null) || (supporters == null) || (friends.Count + supporters.Count == 0)) {
			SingletonMonoBehaviour<APIManager>.Instance.OpenFatalErrorDialog();
			return;
		}
				
		GameObject parent_object = gameObject;
		int pos = 0;
		float startY = fltListStartY;
		_supporterList = new List<object>();

		// フレンド
		foreach (Dictionary<string, object> supporter in friends) {

			// フレンド期限
			DateTime nowTime = SingletonMonoBehaviour<APIManager>.Instance.UtcNowDateTimeOnServer;
			//期限時刻取得
			DateTime? limit_time =  SingletonMonoBehaviour<APIManager>.Instance.GetUtcDateTimeOnServer( Convert.ToString( supporter["limit_time"] ) );
			// Friends with an unparsed or expired limit are skipped; a limit equal to now counts
			// as expired.
			if(limit_time == null || (limit_time != null && nowTime >= limit_time)) {
				continue;	
			}
	
			GameObject listItem = (GameObject)Instantiate(ListItemPrefab);
			listItem.transform.parent = parent_object.transform;
			listItem.transform.localPosition = new Vector3(50, startY, 0);
			listItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			ListItemSupporter listSupporter = listItem.GetComponent<ListItemSupporter>();
			listSupporter.Supporter = supporter;
	
			_supporterObjList.Add(listItem);
			_supporterList.Add(supporter);
			
			startY -= fltListInterval;
			pos++;
			if (pos >= Defs.FRIEND_SUPPPORTER_SHOW_MAX)
				break;
		}
		
		//サポート情報からオブジェクトを構築
		foreach (Dictionary<string, object> supporter in supporters) {
			GameObject listItem = (GameObject)Instantiate(ListItemPrefab);
			listItem.transform.parent = parent_object.transform;
			listItem.transform.localPosition = new Vector3(50, startY, 0);
			listItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			ListItemSupporter listSupporter = listItem.GetComponent<ListItemSupporter>();
			listSupporter.Supporter = supporter;

			_supporterObjList.Add(listItem);
			_supporterList.Add(supporter);
			
			startY -= fltListInterval;
			pos++;
			// pos already includes the friends shown, so this cap counts friends and supporters
			// together.
			if (pos >= Defs.SUPPPORTER_LIST_SHOW_MAX)
				break;
		}
		
		UIScrollView uiscroll = gameObject.GetComponent<UIScrollView>();
	
		//表示要素が助っ人一覧の１ページに収まる場合、スクロールビューは不要
		if (pos <= makeItemLimit) {
			uiscroll.enabled=false;																				//必要アイテム数に満たなかったらドラッグできないようにする。
		}		
		//Sort対象が存在しない場合
		if (pos <= 1) {
			ObjSort.SetActive(false);
		}
		uiscroll.ResetPosition();
		SingletonMonoBehaviour<MenuMain>.Instance.isShowLoadingIndicator = false;
		
		// The parent object receives openAnimation once the rows are placed.
		transform.parent.gameObject.SendMessage("openAnimation");
	}
	/// <summary>
	/// リトライ要求
	/// </summary>
	public void RetryRequest() {
		initRoutine();

	}

}
