/*
 * Shows the player's present list as a scrolling set of reused rows, and handles receiving one
 * present or all of them. LoadData fills _presentData from the server, sizes a placeholder to the
 * full list height, and builds two Page objects whose rows onScroll rebinds as the scrollbar
 * moves. PushReceive and PushAllReceive set _exclusiveFlg, show a black backdrop and send the
 * request. Their callbacks update the user counters, show the result dialog and set isReload.
 * PushReceiveOk, called from that dialog, then reloads the scene or returns Home.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PresentListView : MonoBehaviour {

	public UILabel NowPresentNum;
	public UILabel AllPresentNum;

	public GameObject ObjBlackBack;
	public GameObject ObjDialog;
	public GameObject ObjFrame;
	
	private UIScrollBar scrollbar;
	/// <summary>
	/// Only two pages of rows exist, and onScroll reuses them by page number modulo this count.
	/// </summary>
	private const int max_page = 2;
	private int max_height;
	private bool isReload;

	private Page[] mPages;

	public GameObject ListItemPrefab;
	public GameObject PlaceHolder;
	public GameObject progressbar;

	/// <summary>
	/// Y of the first row and the spacing between rows, in local units, so row n sits at 240 - n *
	/// 110.
	/// </summary>
	private float fltListStartY = 240;
	private float fltListInterval = 110;



	/// <summary>
	/// Overwritten in LoadData with the number of received presents, and Page stops filling rows at
	/// this count.
	/// </summary>
	public int max_present_size = 512;
	/// <summary>
	/// Rows per page, and each Page instantiates this many list items.
	/// </summary>
	public int max_page_size = 5;
	public int max_column_size = 1;


	public List<UIAtlas> atlaslist = new List<UIAtlas>();

	/// <summary>
	/// Ignored while a request is in flight; hides the dialog and goes Home, leaving _exclusiveFlg
	/// set.
	/// </summary>
	public void PushClose(){
		if (_exclusiveFlg)
			return ;
		_exclusiveFlg = true;
		ObjDialog.SetActive(false);
		SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.Home);
	}

	/// <summary>
	/// Index into _presentData of the present being received, kept so a retry can resend it; reset
	/// to -1 once an OK or NG answer arrives.
	/// </summary>
	private int _getPresentPos = -1;

	/// <summary>
	/// logical_pos indexes _presentData directly, as sent by PresentReceiveButton with its stored
	/// Position.
	/// </summary>
	public void PushReceive(int logical_pos){
		if (_exclusiveFlg)
			return ;
		_exclusiveFlg = true;
		_getPresentPos = logical_pos;
		ShowBlackBack();
		_selectPresentData = (Dictionary<string,object>)_presentData[logical_pos];

		GetPresent();
	}

	void GetPresent(){
		SingletonMonoBehaviour<MenuMain>.Instance.ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);

		// A single receive sends the SINGLE type with the selected present's id.
		string receive_type = Defs.PresentReceiveType.SINGLE.ToString();
		string send_list_id = _selectPresentData["id"].ToString();

		StartCoroutine (SingletonMonoBehaviour<APIManager>.Instance.SendPresent (receive_type, send_list_id, getCallBack));
	}

	void getCallBack(APIResult ret){
		string dialog_text = string.Empty;
		ObjDialog.GetComponent<Dialog>().Title = string.Empty;
		dialog_text = ret.apiMessage;

		// RETRY opens a retry dialog: OK clears the guard and resends the same position through
		// PushReceive, and NG hides the backdrop and the indicator.
		if (ret.apiStatus == APIResult.STATUS.RETRY) {
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog (
				() => {// on OK
					_exclusiveFlg = false;
					PushReceive(_getPresentPos);
				},
				() => {// on NG
					_exclusiveFlg = false;
					HideBlackBack();
					SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);
				});
			return;
		}

		if (ret.apiStatus == APIResult.STATUS.OK) {
			_getPresentPos = -1;
			if (Defs.PresentSendType.I.ToString () == _selectPresentData ["send_type"].ToString()) {
				int val = System.Convert.ToInt32(_selectPresentData ["send_num"]);
				SingletonMonoBehaviour<UserInfoManager>.Instance.UserWallet += val;
				SingletonMonoBehaviour<UserInfoManager>.Instance.UserWalletFree += val;

				ResetUserInfo();
			}else if (Defs.PresentSendType.G.ToString () == _selectPresentData ["send_type"].ToString()) {
				SingletonMonoBehaviour<UserInfoManager>.Instance.UserMoney += System.Convert.ToInt32 (_selectPresentData ["send_num"]);

				ResetUserInfo();
			}else if (Defs.PresentSendType.P.ToString () == _selectPresentData ["send_type"].ToString()) {
				SingletonMonoBehaviour<UserInfoManager>.Instance.FriendPoint += System.Convert.ToInt32 (_selectPresentData ["send_num"]);

				ResetUserInfo();
			}else if (Defs.PresentSendType.C.ToString () == _selectPresentData ["send_type"].ToString()) {
				SingletonMonoBehaviour<APIManager>.Instance.ClearUnitBookListCache();
				SingletonMonoBehaviour<UnitDataManager>.Instance.refreshUserUnit();
				SingletonMonoBehaviour<UnitDataManager>.Instance.refreshBook();
				StartCoroutine (SingletonMonoBehaviour<UnitDataManager>.Instance.WaitForReady(()=>{}));
			}
			ObjDialog.GetComponent<Dialog>().Text = dialog_text;
			ObjDialog.GetComponent<SlideAnimation>().openAnimation();

			}else if(ret.apiStatus == APIResult.STATUS.NG) {
				_getPresentPos = -1;
				ObjDialog.GetComponent<Dialog>().Text = dialog_text;
				ObjDialog.GetComponent<SlideAnimation>().openAnimation();
		}

		else if (ret.apiStatus != APIResult.STATUS.OK){
			// Any status besides RETRY, OK and NG returns here, leaving _exclusiveFlg set and the
			// loading indicator shown.
			return;
		}
		_exclusiveFlg = false;

		SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);

		// Makes PushReceiveOk reload the scene, so the list is rebuilt from the server.
		isReload = true;
	}
	
	/// <summary>
	/// Drops the cached user info and notifies listeners so that displayed counters refresh.
	/// </summary>
	void ResetUserInfo() {

		SingletonMonoBehaviour<APIManager>.Instance.ClearUserInfoCache ();
		SingletonMonoBehaviour<UserInfoManager>.Instance.NotifyAllListener ();
	}

	public void PushAllReceive(){
		if (_exclusiveFlg)
			return ;
		_exclusiveFlg = true;
		ShowBlackBack();
		GetAllPresent();
	}

	void GetAllPresent(){
		SingletonMonoBehaviour<MenuMain>.Instance.ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);

		string receive_type = Defs.PresentReceiveType.ALL_GET.ToString();
		// ALL_GET needs no id, so an empty list id is sent.
		string send_list_id = string.Empty;

		StartCoroutine (SingletonMonoBehaviour<APIManager>.Instance.SendPresent (receive_type, send_list_id, getAllCallBack));
	}

	void getAllCallBack(APIResult ret){
		string dialog_text = string.Empty;
		ObjDialog.GetComponent<Dialog>().Title = string.Empty;
		dialog_text = ret.apiMessage;

		if (ret.apiStatus == APIResult.STATUS.RETRY) {
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog (
				() => {// on OK
					_exclusiveFlg = false;
					PushAllReceive();
				},
				() => {// on NG
					_exclusiveFlg = false;
					HideBlackBack();
					SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);
				});
			return;
		}

		else if (ret.apiStatus == APIResult.STATUS.OK || ret.apiStatus == APIResult.STATUS.NG) {

			// Rather than adding amounts locally, the user info is fetched again and applied in
			// getUserCallback; this runs for NG as well as OK.
			SingletonMonoBehaviour<APIManager>.Instance.ClearUserInfoCache ();
			StartCoroutine (SingletonMonoBehaviour<APIManager>.Instance.GetMyUserInfo(getUserCallback));

			// LoadData set _needAllGetRefresh if any listed present has type C, and it is cleared
			// after the unit refresh.
			if (_needAllGetRefresh) {
				SingletonMonoBehaviour<APIManager>.Instance.ClearUnitBookListCache();
				SingletonMonoBehaviour<UnitDataManager>.Instance.refreshUserUnit();
				SingletonMonoBehaviour<UnitDataManager>.Instance.refreshBook();
				StartCoroutine (SingletonMonoBehaviour<UnitDataManager>.Instance.WaitForReady(()=>{}));
				_needAllGetRefresh = false;
			}

			ObjDialog.GetComponent<Dialog>().Text = dialog_text;
			ObjDialog.GetComponent<SlideAnimation>().openAnimation();

			_exclusiveFlg = false;
			isReload = true;

			SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);

		} else if (ret.apiStatus != APIResult.STATUS.OK){
			return;
		}
	}

	/// <summary>
	/// Overwrites money, wallet, wallet_free, wallet_pay and gacha_pt with the server values, then
	/// notifies listeners; a non-OK result changes nothing.
	/// </summary>
	private void getUserCallback(APIResult user_ret) {
		if (user_ret.apiStatus == APIResult.STATUS.OK) {
			
			Dictionary<string, object> user_info = (Dictionary<string, object>)user_ret.data["user_info"];

			SingletonMonoBehaviour<UserInfoManager>.Instance.UserMoney = System.Convert.ToInt32(user_info["money"]);
			SingletonMonoBehaviour<UserInfoManager>.Instance.UserWallet = System.Convert.ToInt32(user_info["wallet"]);
			SingletonMonoBehaviour<UserInfoManager>.Instance.UserWalletFree = System.Convert.ToInt32(user_info["wallet_free"]);
			SingletonMonoBehaviour<UserInfoManager>.Instance.UserWalletPay = System.Convert.ToInt32(user_info["wallet_pay"]);
			SingletonMonoBehaviour<UserInfoManager>.Instance.FriendPoint = System.Convert.ToInt32(user_info["gacha_pt"]);

			SingletonMonoBehaviour<UserInfoManager>.Instance.NotifyAllListener();
		}
	}

	/// <summary>
	/// Called from the result dialog: it reloads after a receive, or goes Home when the list was
	/// empty and isReload stayed false.
	/// </summary>
	public void PushReceiveOk(){
		HideBlackBack();
		if (isReload) {
			SingletonMonoBehaviour<MenuMain>.Instance.reloadScene ();
		} else {
			SingletonMonoBehaviour<MenuMain>.Instance.pushScene (MenuMain.Scenes.Home);
		}
	}

	public void ShowBlackBack(){
		ObjBlackBack.SetActive(true);
	}
	public void HideBlackBack(){
		ObjBlackBack.SetActive(false);
	}

	/// <summary>
	/// Starts with the backdrop hidden and the scrollbar at value 0 with a minimal thumb.
	/// </summary>
	void Awake() {
		HideBlackBack ();
		scrollbar = progressbar.GetComponent<UIScrollBar>();
		scrollbar.barSize = 0.01f;
		scrollbar.value = 0.0f;
	}

	// Use this for initialization
	void Start() {
		initRoutine();
	}

	private void initRoutine() {
		// ローディングインジケーター表示（画面白（？）にして左下のローディングインジケーターをぐるぐるさせる）
		SingletonMonoBehaviour<MenuMain>.Instance.ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);
		
		// プレゼント一覧取得
		StartCoroutine(GetPresentListRoutine());
	}

	private IEnumerator GetPresentListRoutine() {
		yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetPresentList (this.LoadData));
	}
	
	/// <summary>
	/// RETRY registers this object as the APIManager retry target before opening the dialog. NG
	/// shows the server message and leaves the loading indicator up.
	/// </summary>
	void LoadData(APIResult data) {
		if (data.apiStatus == APIResult.STATUS.RETRY) {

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

		SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);

		// Each entry is a dictionary read here and in Page for id, send_type, send_num, send_id,
		// message and title.
		_presentData = (List<object>)data.data["present_list"];


		max_present_size = _presentData.Count;
		NowPresentNum.text = max_present_size.ToString();
		AllPresentNum.text = "/" + Defs.PRESENT_MAX;
		// With no presents the frame is hidden and the dialog says so, and isReload false makes
		// PushReceiveOk return Home.
		if(max_present_size <= 0){
			ObjDialog.SetActive(true);
			ObjDialog.GetComponent<Dialog>().Title = "プレゼント";
			string dialog_text = string.Empty;
			dialog_text += "現在受取り可能な"+System.Environment.NewLine;
			dialog_text += "プレゼントはありません";
			ObjDialog.GetComponent<Dialog>().Text = dialog_text;
			ObjDialog.GetComponent<SlideAnimation>().openAnimation();
			ObjFrame.SetActive(false);
			isReload = false;
		}else{
			UILabel placeholder = PlaceHolder.GetComponent<UILabel>();
			// Rows are rounded up by column count and multiplied by row spacing, so 12 presents in
			// 1 column give 12 * 110 = 1320.
			max_height = (int)((max_present_size + max_column_size - 1) / max_column_size * fltListInterval);


			// Keeps the placeholder's top at y = 300, so for 1320 it sits at -660 + 300 = -360 and
			// gives the scroll view the full list's bounds.
			PlaceHolder.transform.localPosition = new Vector3(0, -max_height / 2f + 300);
			placeholder.SetDimensions(600, max_height);

			// The two pages start as page 0 and page 1, which cover data indexes 0 to 9.
			mPages = new Page[max_page];
			for (int i = 0; i < max_page; i++)
			{
				mPages[i] = new Page(i, this);
			}

			ObjFrame.GetComponent<SlideAnimation>().openAnimation();

			GetComponent<UIScrollView>().ResetPosition();

			isReload = true;

			foreach (Dictionary<string,object> val in _presentData) {
				if(Defs.PresentSendType.C.ToString() == val["send_type"].ToString()) {
					_needAllGetRefresh = true;
				}
			}
		}
	}

	private bool _exclusiveFlg = false;
	private bool _needAllGetRefresh = false;

	private List<object> _unitList = null;
	private List<object> _presentData = null;
	private Dictionary<string,object> _selectPresentData = null;


	/// <summary>
	/// Maps the scrollbar value to the top visible page and binds that page and the next one to the
	/// two pooled pages.
	/// </summary>
	public void onScroll() {
		if (scrollbar == null || mPages == null)
			return;
		
		//0 ～ 1
		if(scrollbar.value < 0.0f || scrollbar.value > 1.0f)
			return;
		
		
		// Divides the scrollable length (max_height minus one page of rows) into pages. With
		// max_height 1320 the length is 770, so value 0.5 gives 385 / 110 / 5 = 0.7, which is page
		// 0. Value 1 gives 1.4, which is page 1.
		int no = (int)(scrollbar.value * (max_height-(fltListInterval * max_page_size)) / fltListInterval / max_page_size);
		// Page no goes to slot no % 2 and page no + 1 to the other slot, so only a slot whose page
		// number changes is rebuilt; at page 1, slot 1 shows page 1 and slot 0 shows page 2.
		mPages[no % max_page].No = no;
		mPages[(no +1) % max_page].No = no + 1;
	}

	public void RetryRequest() {
		initRoutine();
	}

	/// <summary>
	/// A fixed set of max_page_size list items that shows one page of presents.
	/// </summary>
	private class Page
	{
		/// <summary>
		/// Setting the current number does nothing, while a new number repositions and rebinds the
		/// items.
		/// </summary>
		public int No
		{
			get {
				return pageno;
			}
			set {
				if (pageno != value)
				{
					updatePage(value);
				}
			}
		}

		private GameObject[] listItem;
		private PresentListView parent;
		private int pageno;

		public Page(int pageno, PresentListView parent)
		{
			this.parent = parent;

			listItem = new GameObject[parent.max_page_size];

			for (int i = 0; i < parent.max_page_size; i++)
			{
				GameObject item = Instantiate(parent.ListItemPrefab) as GameObject;
				listItem[i] = item;
				item.transform.parent = parent.gameObject.transform;
				item.transform.localScale = new Vector3(1, 1, 1);
			}

			// Calls updatePage directly, because the No setter would skip page 0 when pageno
			// already holds 0.
			updatePage(pageno);

		}

		/// <summary>
		/// Page 2 with 5 rows per page binds data indexes 10 to 14, placed from y = 240 - 10 * 110
		/// = -860 down to -1300. Filling stops at max_present_size, so items past the last present
		/// keep their previous position and content.
		/// </summary>
		private void updatePage(int value)
		{
			this.pageno = value;
			int start = value * parent.max_page_size;
			int data_no = start; 
			int page_no = 0;
			while (page_no < parent.max_page_size && data_no < parent.max_present_size)
			{
				listItem[page_no].transform.localPosition = new Vector3(0, parent.fltListStartY - (data_no * parent.fltListInterval) , 0);	// localPositionを指定しているので＋ではあるが実質マイナス（下に表示させたい）
				Dictionary<string,object> data = (Dictionary<string,object>)parent._presentData[data_no];

				ListItemPresent item_pres = listItem[page_no].GetComponent<ListItemPresent>();
				// Position is the data index the row reports back when receiving.
				item_pres.Position = data_no;
				item_pres.ExplaText = data["message"].ToString();
				item_pres.ItemName = data["title"].ToString();

				string send_type = data["send_type"].ToString();

				// Type C rows show an image chosen by send_id, and every other type shows an icon
				// chosen by send_type.
				if (send_type == Defs.PresentSendType.C.ToString()) {
					item_pres.CharaImg = System.Convert.ToInt32(data["send_id"]);
				}else{
					item_pres.ItemTypeImg = data["send_type"].ToString();
				}

				// Advances the slot first, then derives the next data index from it.
				data_no = ++page_no + start;
			}
		}

		/// <summary>
		/// Rebinds the current page's items even though the page number has not changed.
		/// </summary>
		public void forceUpdate()
		{
			this.updatePage(this.pageno);
		}
	}

}
