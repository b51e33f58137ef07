/*
 * Shows a scrollable grid of unit cards, and what a tap does depends on listType. A tap can open
 * details, toggle a sell or material selection, pass the unit to team building, or pick a base for
 * evolve or power-up. Awake requests either the book list or the user's unit list. loadData stores
 * that list, adding a dummy card when hasRemoveButton is set, and initializeCoroutine restores the
 * cached selection and scroll position, sorts, and builds two recycled Page objects. onScroll
 * assigns row numbers to those pages, and forceUpdatePages redraws them after each selection or
 * sort change. Selections are shared through Cache and numbered from 1 on each unit under
 * LOCAL_KEY_UNIT_SELECTED.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;





public class UnitListView : MonoBehaviour
{

	/*
	 * 表示タイプ
	 */
	public enum TYPE
	{
		BOOK,
		UNIT_BOX,
		SELL,
		POWERUP_BASE,
		POWERUP_MATERIAL,
		TEAM_BUILD,
		EVOLV_BASE,
	}
	/// <summary>
	/// Written into each selected unit's dictionary as its 1-based selection order and removed when
	/// it is deselected.
	/// </summary>
	public const string LOCAL_KEY_UNIT_SELECTED = "UI_UNIT_SELECTED"; //選択・非選択ユニットのキャッシュキー
	public bool tutorialRoot = false;
	public TYPE listType; // 表示タイプ選択
	private UIScrollBar scrollbar;
	private int max_height;

	// Pageリソース
	private int max_unit_size = UnitDataManager.MAX_UNIT_SIZE; //ユニットボックスDatatableから取得したMAX存在数
	/// <summary>
	/// Cards per row; the placeholder height and scroll math divide by this value.
	/// </summary>
	public int max_column_size = 5; //1行の配置数
	public int MAX_UNIT_SIZE { get { return max_unit_size; } }
	/// <summary>
	/// Only two Page objects exist, and onScroll keeps reassigning them to consecutive rows.
	/// </summary>
	private static int max_page = 2;
	private Page[] mPages;

	public GameObject ListItemPrefab = null; //表示用リストアイテムのPrefab指定
	/// <summary>
	/// Its label is sized to the full grid height so the scroll view can measure the content.
	/// </summary>
	public GameObject PlaceHolder = null; //UIの地上高を表示するためのプレースホルダー
	public GameObject progressbar = null; //スクロールバー(プログレスバー)

	// 情報表示フレーム関連
	List<object> unitList;
	Defs.SortType currentSortType = Defs.SortType.Latest;
	public bool hasRemoveButton = false; //リストに「ユニットボックスへ」の表示が必要か指定
	Dictionary<string,object> removeButton;  //「ユニットボックスへ」の情報
	public InfrormationFrame informationFrame = null;
	public TeamBuildScrollView teamBuildScrollView = null;	//チーム編成用リストへの参照

	// ByUnitTypeのとき,選択されたユニットを追いかける
	public GameObject touchGuard = null;
	/// <summary>
	/// Cap on SELL and POWERUP_MATERIAL selections; taps on unselected units are ignored once it is
	/// reached.
	/// </summary>
	public int max_selectable_size = 10;
	/// <summary>
	/// The same list object that is stored in Cache, so changes made here are seen by other screens
	/// reading UNIT_SELECTED_LIST.
	/// </summary>
	List<Dictionary<string,object>> selectedUnitList;
	bool selectExclusive = false;

	/*
	 * ユニットリストの生成と情報表示フレームの生成
	 */
	public void selectUnit(ListItemUnit target)
	{
		switch (this.listType) {
		case TYPE.BOOK:
		case TYPE.UNIT_BOX:
			// Only units with KNOWN book status open the supporter detail; other taps do nothing.
			UnitDataManager.State bookStatus = (UnitDataManager.State)Convert.ToInt32(target.UnitData ["book_status"]);
			if (bookStatus == UnitDataManager.State.KNOWN) {
				//選択ユニットモデルクラスを生成して、持たせる
				UnitModel unitModel = SingletonMonoBehaviour<UnitModelManager>.Instance.GetModelByData(target.UnitData);
				SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.SupporterDetail, unitModel);
				break;
			}
			else {
				break;
			}
		case TYPE.SELL:
		case TYPE.POWERUP_MATERIAL:
			// Dictionaries compare by reference, so this matches only the same unit object that
			// was selected.
			if(selectedUnitList.Contains(target.UnitData)) {
				target.UnitData.Remove(LOCAL_KEY_UNIT_SELECTED);
				selectedUnitList.Remove(target.UnitData);
				//整合性を取る
				for(int i=0;i<selectedUnitList.Count;i++) {
					// Renumbers after a removal: deselecting the second of three selections leaves
					// the others numbered 1 and 2.
					selectedUnitList[i][LOCAL_KEY_UNIT_SELECTED] = i+1;
				}
				this.forceUpdatePages();
			}
			else if(selectedUnitList.Count < max_selectable_size) {
				selectedUnitList.Add(target.UnitData);
				target.UnitData[LOCAL_KEY_UNIT_SELECTED] = selectedUnitList.Count;
				this.forceUpdatePages();
			}
			// Cached and the frame refreshed on every tap, even when the tap was ignored because
			// the limit was reached.
			Cache.getInstance().set(Defs.CACHE_KEY.UNIT_SELECTED_LIST.ToString(), selectedUnitList);
			this.updateInformationFrame();
			break;
		case TYPE.TEAM_BUILD:
			// Taps are ignored while exclusive selection mode is on.
			if(!SelectExclusive) {
				this.teamBuildScrollView.SelectUnit(target);
			}
			break;
		case TYPE.EVOLV_BASE:
			// 合成画面遷移前にキャッシュに入れる
			Cache.getInstance().set(Defs.CACHE_KEY.UNIT_POWERUP_BASE, target.UnitData);
			SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.UnitEvolv);
			break;
		case TYPE.POWERUP_BASE:
			// 強化画面遷移前にキャッシュに入れる
			Cache.getInstance().set(Defs.CACHE_KEY.UNIT_POWERUP_BASE, target.UnitData);

			// ベースとして選んだユニットが素材リストにあった場合は破棄する
			List<Dictionary<string, object>> CacheKeyUnitSelectedList = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_SELECTED_LIST) as List<Dictionary<string, object>>;

			// Removes the new base from the cached material selection so a unit is never both base
			// and material.
			if(CacheKeyUnitSelectedList != null && CacheKeyUnitSelectedList.Contains(target.UnitData)) {
				CacheKeyUnitSelectedList.Remove(target.UnitData);
			}

			//素材選択画面へ遷移
			if(tutorialRoot) {
				// The tutorial uses its own menu and power-up scene.
				SingletonMonoBehaviour<TutoMenuMain>.Instance.pushScene(TutoMenuMain.Scenes.TutoUnitPowerup1);
			} else {
				SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.UnitPowerup);
			}
			break;
		}

	}
	public List<object> UnitList {
		get {
			return this.unitList;
		}
	}
	public Defs.SortType SortType {
		get {
			return this.currentSortType;
		}
	}
	/// <summary>
	/// Does nothing until initializeCoroutine has created the pages.
	/// </summary>
	public void forceUpdatePages() {
		if (mPages == null) return;
		for(int i=0;i<max_page;++i) {
			mPages[i].forceUpdate();
		}
	}
	/// <summary>
	/// Also shows the touch guard while exclusive selection is on and hides it otherwise.
	/// </summary>
	public bool SelectExclusive {
		get { return this.selectExclusive; }
		set {
			this.selectExclusive = value;
			if(this.touchGuard != null) {
				this.touchGuard.SetActive(this.selectExclusive);
			}
		}
	}

	/*
	 * 並び順の変更
	 */
	void OnToggleUpdate (object arg)
	{
		// The toggle argument is a boxed int converted to a sort type.
		Defs.SortType sortType = (Defs.SortType)(int) arg;
		// A call before the pages exist only records the sort type, which initializeCoroutine
		// applies when it sorts.
		if(mPages == null) {//最初の呼び出し
			this.currentSortType = sortType;
			return;
		}
		// The team-build view is told before the list is reordered.
		if(this.teamBuildScrollView != null) {
			this.teamBuildScrollView.WillSort(sortType);
		}
        UnitCollection.sortUnitListBySortType (this.unitList, sortType);
        this.currentSortType = sortType;
		this.forceUpdatePages();
	}

	/*
	 * ユニットボックスへの誘導カードの設定
	 */
	Dictionary<string, object> createRemoveButton() {
		// Builds the dummy card that stands in for the unit-box link, with ids of -1, very large
		// numeric stats, a far-future entry_time and book_status 9.
		Dictionary<string, object> unitData = new Dictionary<string, object>();
		unitData ["name"] = "dummy";
		unitData ["m_unit_id"] = -1;
		unitData ["u_unit_id"] = -1;
		unitData ["attack"] = 999999;
		unitData ["hp"] = 999999;
		unitData ["recovery"] = 999999;
		unitData ["cost"] = 999999;
		unitData ["level"] = 999999;
		unitData ["level_max"] = 999999;
		unitData ["rarity"] = 999999;
		Dictionary<string, object> unit_type = new Dictionary<string, object>();
		unit_type ["type_id"] = 999999;
		unitData ["unit_type"] = unit_type;
		unitData ["element_id"] = -1;
		unitData ["entry_time"] = new DateTime (3000,12,31,23,59,59,999).ToString ("yyyy-MM-dd HH:mm:ss");
		unitData ["price"] = 9999999;
		unitData ["is_new"] = 0;
		unitData ["is_team"] = 0;
		unitData ["is_lock"] = 0;
		unitData ["is_material"] = 0;
		unitData ["book_status"] = 9;
		return unitData;
	}
	private void loadData (List<object> data)
	{
		// The list is kept by reference, so the dummy card and later sale removals change the list
		// passed in.
		this.unitList = data;
		if(hasRemoveButton) {
			this.unitList.Add(removeButton = createRemoveButton());
		}
		// Includes the dummy card when there is one.
		this.max_unit_size = this.unitList.Count;
		StartCoroutine(this.initializeCoroutine ());
	}
	IEnumerator initializeCoroutine ()
	{
		//プレースホルダーを初期化
		this.initPlaceHolder ();
		//選択・非選択ユニットのキャッシュキーをクリア
		foreach (Dictionary<string, object> unit in this.unitList) {
			// Clears selection numbers left from an earlier screen before the cached selection is
			// applied again.
			unit.Remove(LOCAL_KEY_UNIT_SELECTED);
		}
		//Unityを完全に停止させない
		yield return null;
		//前回復元のための情報を収集
		this.selectedUnitList = (List<Dictionary<string, object>>)Cache.getInstance ().get (Defs.CACHE_KEY.UNIT_SELECTED_LIST.ToString ())
			?? new List<Dictionary <string, object>> ();
		// Renumbers the cached selection so its order sets the number shown on each card.
		for(int i=0;i<selectedUnitList.Count;i++) {
			this.selectedUnitList[i][LOCAL_KEY_UNIT_SELECTED] = i+1;
		}
		this.updateInformationFrame ();
        //並び替え
        UnitCollection.sortUnitListBySortType (this.unitList, this.currentSortType);
		//Pageを生成
		this.mPages = new Page[max_page];
		for (int i=0; i<max_page; i++) {
			this.mPages[i] = new Page (i, this);
		}
		//前回復元とscrollbar更新
		float restore_pos = (float)(Cache.getInstance ().get (Defs.CACHE_KEY.UNIT_SCROLL_POS.ToString ()) ?? 0f);
		this.forceUpdatePages();
		// ResetPosition moves the scroll view back to its start, so the saved bar value is applied
		// afterwards.
		this.GetComponent<UIScrollView>().ResetPosition();
		scrollbar.value = restore_pos;
		//スクロールバーの可視性を変更
		bool isUseScrollbar = max_height > GetComponent<UIPanel>().height;
		// The scrollbar is shown only when the grid is taller than the panel.
		this.scrollbar.gameObject.SetActive( isUseScrollbar );
		this.gameObject.transform.parent.gameObject.GetComponent<SlideAnimation>().openAnimation();
	}
	//プレースホルダーの設定
	private void initPlaceHolder() {
		UILabel placeLabel = this.PlaceHolder.GetComponent<UILabel>();
		// Rows are rounded up by integer division: 23 units in 5 columns give 5 rows, and the
		// height is 5 times UNIT_LIST_INTERVAL.
		this.max_height = (int)( (this.max_unit_size + max_column_size - 1)/ max_column_size * Defs.UNIT_LIST_INTERVAL );
		// Shifts the placeholder down by half of the height beyond the first row, which centres it
		// on the span of the rows.
		this.PlaceHolder.transform.localPosition = new Vector3(0f, -(max_height - Defs.UNIT_LIST_INTERVAL) / 2f);
		placeLabel.SetDimensions(600, this.max_height);
		// Bar size is the visible panel height over the full grid height.
		scrollbar.barSize = ((this.GetComponent<UIPanel>().height) / max_height);
	}
	void Awake ()
	{
		// The scrollbar is fetched first because loadData relies on it once the data arrives.
		this.scrollbar = progressbar.GetComponent<UIScrollBar>();
		// BOOK reads the book list; every other type reads the user's units. Both hand the list to
		// loadData.
		switch(this.listType) {
		case TYPE.BOOK:
			StartCoroutine (SingletonMonoBehaviour<UnitDataManager>.Instance.GetUnitBookList (new System.Action<List<object>>(this.loadData)));
			break;
		case TYPE.UNIT_BOX:
		case TYPE.SELL:
		case TYPE.POWERUP_BASE:
		case TYPE.POWERUP_MATERIAL:
		case TYPE.TEAM_BUILD:
		case TYPE.EVOLV_BASE:
			StartCoroutine (SingletonMonoBehaviour<UnitDataManager>.Instance.GetUserUnitList (new System.Action<List<object>>(this.loadData)));
			break;
		}
	}

	/*
	 * スクロール位置保存とリソースの開放
	 */
	void OnDestroy() {
		// When the data never arrived, nothing is saved or released.
		if(mPages == null) return;
		// The scroll position is saved for initializeCoroutine to restore next time.
		Cache.getInstance().set(Defs.CACHE_KEY.UNIT_SCROLL_POS.ToString(),this.scrollbar.value);
		for (int i=0; i<max_page; i++) {
			mPages[i].releaseResources();
		}
		// Takes the dummy card back out of the shared list.
		if(hasRemoveButton) {
			unitList.Remove(removeButton);
		}
	}
	/*
	 * 情報表示フレームからの操作
	 */
	//クリアボタン
	public void onResetSelection() {
		// Clears each unit's number before emptying the list, so no card keeps a stale number.
		for(int i=0;i<selectedUnitList.Count;i++) {
			selectedUnitList[i].Remove(LOCAL_KEY_UNIT_SELECTED);
		}
		selectedUnitList.Clear();
		this.updateInformationFrame();
		this.forceUpdatePages();
	}
	//OKボタン
	public void onInformationFrameOk() {
		// An empty selection is ignored, and only SELL acts on the OK button.
		if(selectedUnitList.Count == 0) return;
		if(listType == TYPE.SELL) {
			SingletonMonoBehaviour<UnitSellCautionDialog>.Instance.ShowCautionDialog();
		}
		
		
	}
	//売却を適切に選択を解除する場合は、この関数をactionに渡す
	//表示・整合性の注意
	public void DoSellUnit(System.Action postProc) {
		// The ids are taken from the cached selection list, which is the same list that is cleared
		// on success.
		SingletonMonoBehaviour<MenuMain>.Instance.ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);
		List<Dictionary<string,object>> selectedUnitList = Cache.getInstance ().get (Defs.CACHE_KEY.UNIT_SELECTED_LIST)
			as List<Dictionary<string,object>>;
		//API用配列
		string[] u_unit_ids = new string[selectedUnitList.Count];
		// Unit ids are sent to the API as strings.
		for (int i=0; i<selectedUnitList.Count; ++i) {
			u_unit_ids [i] = Convert.ToString (selectedUnitList [i] ["u_unit_id"]);
		}
		Action<APIResult> callback = (APIResult result) => {
			if (result.apiStatus == APIResult.STATUS.RETRY) {
				SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);
				// Choosing retry calls DoSellUnit again with the same postProc, which rebuilds the
				// ids from the cache.
				SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog (
					() => {
						DoSellUnit(postProc);
					},
					() => {
					}
				);
			} else if (result.apiStatus == APIResult.STATUS.NG) {
				//APIレスポンスで意味のある失敗
				SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog (result.apiMessage,
					() => {
				});
				// The selection is kept after a rejection, so the user can change it and try
				// again.
				SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);
			} else if (result.apiStatus == APIResult.STATUS.OK) {
				//売却成功
				int totalPrice = 0;
				// Sold units are removed from the displayed list while their prices are summed:
				// two units priced 300 and 500 add 800 to the user's money.
				for (int i=0; i<selectedUnitList.Count; i++) {
					unitList.Remove(selectedUnitList[i]);
					totalPrice += Convert.ToInt32 (selectedUnitList [i] ["price"]);
				}
				SingletonMonoBehaviour<UserInfoManager>.Instance.UserMoney += totalPrice;
				SingletonMonoBehaviour<UserInfoManager>.Instance.NotifyAllListener ();

				// Shrinks the grid by the number sold and recomputes the placeholder and bar size
				// before the selection is cleared.
				max_unit_size -= selectedUnitList.Count;
				this.initPlaceHolder();
				selectedUnitList.Clear();
				this.updateInformationFrame();
				this.forceUpdatePages();
				// Saves the bar value around ResetPosition so the smaller grid does not jump back
				// to the top.
				float restore_pos = scrollbar.value; //サイズ減少でのスクロールを防ぐ
				this.GetComponent<UIScrollView>().ResetPosition();
				scrollbar.value = restore_pos;
				//スクロールバーの可視性を変更
				bool isUseScrollbar = max_height > GetComponent<UIPanel>().height;
				this.scrollbar.gameObject.SetActive( isUseScrollbar );
				SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);
				// Runs only after a successful sale.
				postProc();
			}
		}; //end of callback
		StartCoroutine (SingletonMonoBehaviour<APIManager>.Instance.SellUnit (u_unit_ids, callback));
	}
	/*
	 * 情報表示フレームの更新
	 */
	private void updateInformationFrame() {
		// Lists without an information frame skip all of these totals.
		if (informationFrame == null)	return;
		switch (listType) {
		case TYPE.SELL:
			// Sell mode shows the total price, the selection count against its cap, and the unit
			// box count, coloured red when it exceeds UnitMax.
			int totalPrice = 0;
			for (int i=0; i<selectedUnitList.Count; i++) {
				totalPrice += Convert.ToInt32 (selectedUnitList [i] ["price"]);
			}
			informationFrame.Text1 = totalPrice.ToString ();
			informationFrame.Text2 = "" + selectedUnitList.Count + "/" + max_selectable_size;
			string unitBoxSize;
			if (SingletonMonoBehaviour<UnitDataManager>.Instance.UserUnitCount > SingletonMonoBehaviour<UserInfoManager>.Instance.UnitMax) {
				unitBoxSize = "[FF0000]" + SingletonMonoBehaviour<UnitDataManager>.Instance.UserUnitCount + "[FFFFFF]/" + SingletonMonoBehaviour<UserInfoManager>.Instance.UnitMax;
			}
			else {
				unitBoxSize = SingletonMonoBehaviour<UnitDataManager>.Instance.UserUnitCount + "/" + SingletonMonoBehaviour<UserInfoManager>.Instance.UnitMax;
			}
			informationFrame.Text3 = unitBoxSize;
			break;
		case TYPE.POWERUP_MATERIAL:
			// Default values are used when no base is cached or a key is missing: element 0, level
			// 1, level_max 7, level_up_type 100 and total_exp 0.
			Dictionary<string, object> powerUpBase = (Dictionary<string, object>)(Cache.getInstance().get(Defs.CACHE_KEY.UNIT_POWERUP_BASE) ?? new Dictionary<string, object>());
			object tempStr;
			int base_element_id = Convert.ToInt32((powerUpBase.TryGetValue("element_id", out tempStr) ? tempStr : "0") );
			int base_level = Convert.ToInt32((powerUpBase.TryGetValue("level", out tempStr) ? tempStr : "1") );
            int base_level_max = Convert.ToInt32((powerUpBase.TryGetValue("level_max", out tempStr) ? tempStr : "7"));
			// Cost grows with the base level and the number of materials: a level 5 base with 3
			// materials costs 1500.
			int powerUpCost = base_level * 100 * selectedUnitList.Count;
			int level_up_type = Convert.ToInt32((powerUpBase.TryGetValue("level_up_type", out tempStr) ? tempStr : "100") );
			int total_exp = Convert.ToInt32((powerUpBase.TryGetValue("total_exp", out tempStr) ? tempStr : "0") );
			int addExp = 0;
			foreach(Dictionary<string,object> unitData in selectedUnitList) {
				int material_element_id = Convert.ToInt32(unitData["element_id"]);
				int material_exp = Convert.ToInt32(unitData["comp_exp"]);
				// A material that shares the base's element gives 1.5 times the exp: comp_exp 100
				// at level 2 gives 300 instead of 200.
				float exp_mult = material_element_id == base_element_id ? 1.5f : 1;
				int material_level = Convert.ToInt32(unitData["level"]);
				addExp += (int)(material_exp * material_level * exp_mult);
			}
			int new_total_exp = total_exp + addExp;
			// Treats the level table as ascending total exp. An exact hit gives that index.
			int new_level_idx = SingletonMonoBehaviour<UnitDataManager>.Instance.UnitLevelUpTable[level_up_type].BinarySearch(new_total_exp);
			if(new_level_idx < 0) {
				// A miss returns the bitwise complement of the next larger entry. With a table of
				// 0, 100, 300 and 150 exp, the search returns -3, which becomes index 1, the last
				// entry not above the exp.
				new_level_idx = -new_level_idx-2;
			}

			// Red when the cost is not below the user's money, yellow when it is positive and
			// affordable, and uncoloured when it is zero.
			informationFrame.Text1 = (powerUpCost < SingletonMonoBehaviour<UserInfoManager>.Instance.UserMoney ? (powerUpCost > 0 ? "[FFFF00]":"") : "[FF0000]" ) + powerUpCost;
			informationFrame.Text2 = (addExp > 0 ? "[FFFF00]" : "") + addExp;
            // Index plus one is the new level, capped at the base's maximum.
            int newlvl = Math.Min(new_level_idx+1, base_level_max);
			// A level at its maximum is shown with the max label, and the new level is yellow when
			// it is higher than the current one.
			informationFrame.Text3 = (base_level == base_level_max ? "最大" : base_level.ToString()) + "▶" + (newlvl > base_level ? "[FFFF00]" : "") + (newlvl == base_level_max? "最大" : newlvl.ToString());

			break;
		}
	}
	public void onScroll() {
		if (mPages == null) return;
		// Values outside 0 to 1 are ignored.
		if (scrollbar.value < 0 || scrollbar.value > 1) return;
		// Turns the bar position into the index of the first visible row, using the content height
		// beyond the visible area.
		int index = (int) (scrollbar.value * (max_height-575f) / Defs.UNIT_LIST_INTERVAL / 5f);
		// Pages alternate by parity: index 3 gives page 1 row 3 and page 0 row 4.
		mPages[index % max_page].No = index;
		mPages[(index+1) % max_page].No = index+1;
	}
}
