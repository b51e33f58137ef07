/*
 * Fetches the friend list on Start, passes it to the detail view, and shows it as a scroll list
 * built from a small recycled set of row objects. The rows sit in max_page (2) Page objects of
 * max_page_size items each. onScroll maps the scrollbar value to a page number and gives that page
 * and the next one to the two slots, so only rows near the view are filled. The Push handlers
 * forward the selected index to FriendDetailView, and OnToggleUpdate re-sorts the data and redraws
 * both pages.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using DeckUtil;

public class FriendListView : MonoBehaviour {

	public GameObject ObjDialog;
	public GameObject ObjDetail;
	public GameObject ObjSortButton;

	public GameObject pageTitle;
	private UIScrollBar scrollbar;

	/// <summary>
	/// Replaced by the fetched friend count in LoadData; pages stop filling rows at this count.
	/// </summary>
	public int max_friend_size = 512;
	public int max_page_size = 5;
	public int max_column_size = 1;
	public int max_atlas_charactor_size = 100;

	public List<UIAtlas> atlaslist = new List<UIAtlas>();

	/// <summary>
	/// Row i is placed at y = 240 - 110 * i, e.g. row 3 at -90.
	/// </summary>
	private float fltListStartY = 240.0f;
	private float fltListInterval = 110.0f;

	private int _selectFriend = -1;
	private int max_height = 0;

	/// <summary>
	/// Page n always lives in slot n % 2, so the two slots hold consecutive pages.
	/// </summary>
	private static int max_page = 2;
	private Page[] mPages;

	public GameObject ListItemPrefab;
	public GameObject PlaceHolder;

	// スクロールバー
	public GameObject progressbar;

	// ユニットリストデータ
	List<object>		_unitList = null;
	FriendDetailView CompFriendDetailView;

	Defs.SortType currentSort;

	private List<object> _friendData;

	/// <summary>
	/// Called through SendMessage by the sort toggle. It polls every 0.1 s until the list has
	/// loaded, sorts with the "leader_unit" key list, and records the type so rows show the
	/// matching status text. Both pages are forced to redraw because the No setter skips unchanged
	/// page numbers.
	/// </summary>
	private IEnumerator OnToggleUpdate(object arg)
	{

		while (_friendData == null) {	
			yield return new WaitForSeconds(0.1f);
		}

		Defs.SortType type = (Defs.SortType)arg;

		UnitCollection.sortUnitListBySortType(_friendData, type, new List<string>{"leader_unit"});
		currentSort = type;
		for (int i = 0; i < max_page; ++i)
		{
			mPages[i].forceUpdate();
		}
	}

	/// <summary>
	/// Receives the row's absolute index, sent by ListItemFriend through SendMessage.
	/// </summary>
	public void PushDetail(int selectFriend){
		_selectFriend = selectFriend;		
		CompFriendDetailView.ShowDetail (_selectFriend);
	}

	public void PushBack(){
		CompFriendDetailView.HideDetail();
	}

	/// <summary>
	/// Delete and favourite act on the index stored by the last PushDetail.
	/// </summary>
	public void PushDelete(){
		CompFriendDetailView.DeleteFriend (_selectFriend);
	}

	public void PushFavorite(){
		CompFriendDetailView.RegFavorite (_selectFriend);
	}

	public void PushInfo(){

		// Opens the supporter detail scene with a model built from the selected friend's leader
		// unit.
		var selectFriendData    	= (Dictionary<string, object>)_friendData[_selectFriend];
		var leader_unit				= (Dictionary<string, object>)selectFriendData["leader_unit"]; 

		SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.SupporterDetail, SingletonMonoBehaviour<UnitModelManager>.Instance.GetModelByData(leader_unit));
	}

	// OK
	public void PushWarnOk(){	
		SingletonMonoBehaviour<MenuMain>.Instance.historyBack();
	}

	// フレンド一覧データ処理
	private void LoadData(APIResult friendret){

		// Retry re-runs the whole fetch and NG only shows the message. Any other non-OK status
		// returns before pages exist, so the list stays empty and onScroll does nothing.
		if( friendret.apiStatus == APIResult.STATUS.RETRY ){
			SingletonMonoBehaviour<APIManager>
				.Instance
				.OpenRetryDialog( delegate{					
					initRoutine();
				}, delegate{
				});
			return;
		}else if( friendret.apiStatus == APIResult.STATUS.NG ){
			
			SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog (friendret.apiMessage, delegate{
			});
			
			return;
		}else if( friendret.apiStatus != APIResult.STATUS.OK ){
			return;
		}
		
		_friendData = (List<object>)friendret.data ["friends"];
		// The detail view gets the same "friends" entry, so it does not fetch again.
		ObjDetail.GetComponent<FriendDetailView>().Friend = (List<object>)friendret.data ["friends"];

		max_friend_size = _friendData.Count;

		// フレンドがいなければ説明表示
		if (max_friend_size <= 0) {
			// An empty list still falls through to the layout below; only the dialog is added.
			ObjDialog.SetActive (true);
			ObjDialog.GetComponent<Dialog>().Title = "フレンド";
			string dialogStr = string.Empty;
			dialogStr += "フレンドがいません" + System.Environment.NewLine;
			dialogStr += "ID検索でフレンドを探そう！" + System.Environment.NewLine;
			dialogStr += "フレンドがたくさんいれば" + System.Environment.NewLine;
			dialogStr += "フレンドptが溜まりやすくなるよ";

			ObjDialog.GetComponent<Dialog>().Text = dialogStr;
			ObjDialog.SendMessage("openAnimation");
		}

		

		UILabel lbl     = PlaceHolder.GetComponent<UILabel>();

		// Row count is ceil(count / columns) through integer division, times 115. E.g. 7 friends
		// and 1 column give 805; with 2 columns (7+1)/2 = 4 gives 460. The placeholder is centred
		// at 300 - height/2 and sized 600 by height, giving the scroll view its extent.
		max_height = (int)((max_friend_size + max_column_size - 1) / max_column_size * 115f );
		PlaceHolder.transform.localPosition = new Vector3(0, -max_height / 2f + 300, 0);
		lbl.SetDimensions(600, max_height);

		// Each page creates max_page_size row objects here; onScroll returns early until this
		// runs.
		mPages = new Page[max_page];
		for (int i = 0; i < max_page; ++i){
			mPages[i] = new Page(i, this);
		}

		// The detail component is cached only here, so the Push handlers depend on a successful
		// load.
		CompFriendDetailView = ObjDetail.GetComponent<FriendDetailView> ();
		CompFriendDetailView.HideDetail ();

		transform.parent.gameObject.SendMessage("openAnimation");
		pageTitle.SendMessage("openAnimation");
		GetComponent<UIScrollView>().ResetPosition();

		// フレンドが見つからない場合はソートボタンを非表示にする
		if(_friendData.Count <= 0){
			ObjSortButton.SetActive(false);
		}

		// 表示フレンド数が5人以下の場合はスクロールできないようにする
		if(_friendData.Count <= 5){
			GetComponent<UIScrollView>().enabled = false;
		}

	}

	// Use this for initialization
	void Awake () {
		// Awake runs before Start, so onScroll finds the scrollbar once pages exist.
		scrollbar = progressbar.GetComponent<UIScrollBar>();
		scrollbar.barSize = 0.01f;
		scrollbar.value = 0;
	}

	void Start () {
		initRoutine ();
	}
	
	void initRoutine(){
		StartCoroutine (getFriendRoutine ());	
	}
	
	IEnumerator getFriendRoutine(){
		yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetUserFriendList (LoadData));	
	}

	public void onScroll()
	{
		if (scrollbar == null || mPages == null) {
			return;
		}
		if ((scrollbar.value < 0) || (scrollbar.value > 1)){
			return;	
		}

		// The scrollable span (max_height - 110 * page size) is scaled by the value and divided by
		// one page's height. E.g. 20 friends give 2300; at value 0.5, (0.5 * 1750) / 110 / 5 =
		// 1.59, so page 1 goes to slot 1 and page 2 to slot 0.
		int no = (int)((scrollbar.value * (max_height - fltListInterval * max_page_size)) / fltListInterval / max_page_size);
		mPages[no % max_page].No = no;
		mPages[(no + 1) % max_page].No = no + 1;
	}
	
	/// <summary>
	/// Owns max_page_size instantiated rows parented under the list, reused as the page number
	/// changes.
	/// </summary>
	class Page
	{
		private GameObject[]	friends;
		private FriendListView parent;
		private int pageno;

		public Page (int pageno, FriendListView parent)
		{
			this.parent = parent;
			friends = new GameObject[parent.max_page_size];
			
			for( int i = 0; i < parent.max_page_size; i++ ) {
				GameObject go = Instantiate(parent.ListItemPrefab) as GameObject;
				friends[i] = go;
				go.transform.parent = parent.gameObject.transform;				
				go.transform.localScale = new Vector3(1.0f,1.0f, 1.0f);
			}
			updatePage(pageno);
		}

		/// <summary>
		/// Rows are placed by absolute index i, not by k, so a page's rows land at its own scroll
		/// offset.
		/// </summary>
		private void updatePage(int value) {
			pageno = value;
			int i, k, m;

			k = 0;
			m = value * parent.max_page_size;
			// Stops at the friend count, so on a short final page the leftover items are hidden
			// after the loop.
			for( i = m; k < parent.max_page_size && i < parent.max_friend_size; ++i, ++k) {
				friends[k].SetActive(true);
				friends[k].transform.localPosition = new Vector3(50.0f, parent.fltListStartY - i * parent.fltListInterval, 0.0f);
				Dictionary<string,object> friendData = (Dictionary<string,object>)parent._friendData[i];

				var unitData    			= (Dictionary<string, object>)friendData ["leader_unit"];

				// サムネイルセット
				friends[k].transform.FindChild("UnitThumbnail").GetComponent<ThumbnailButton> ().UnitData = unitData;

				ListItemFriend list_item_friend = friends [k].GetComponent<ListItemFriend> ();
				list_item_friend.Friend = friendData;
				list_item_friend.PosId = i;
				// Set after Friend because SortType reads the leader unit that the Friend setter
				// stores.
				list_item_friend.SortType = parent.currentSort;

				// お気に入り登録済みならアイコン表示
				if (System.Convert.ToInt32 (friendData ["is_favorite"]) == 1) {
					friends[k].transform.FindChild("FavIcon").gameObject.SetActive(true);
				} else {
					friends[k].transform.FindChild("FavIcon").gameObject.SetActive(false);
				}
			}
			for( ; k < parent.max_page_size; ++k) {
				friends[k].SetActive(false);
			}
		}
		
		public int No {
			get {
				return pageno;
			}
			// Unchanged numbers skip the redraw; forceUpdate redraws anyway.
			set {
				if (pageno != value){
					updatePage(value);
				}
			}
		}

		public void forceUpdate() {
			updatePage(pageno);
		}
	}

}
