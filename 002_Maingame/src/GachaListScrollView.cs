/*
 * Builds and drives the horizontally scrolling list of gacha entries. Start waits for
 * UnitDataManager, shows the loading indicator and requests the gacha list through APIManager.
 * apiResponce then creates one GachaView child per entry, spaced LIST_WIDTH apart, and takes the
 * first non-NORMAL entry as rareTopIndex. It restores the last shown index from Cache and scrolls
 * there before sliding in the surrounding UI. OnScroll turns the panel's clip offset into
 * activeGacha, opening the friend-point frame for entries before rareTopIndex and updating the
 * arrows, and OnDestroy saves activeGacha to Cache for the next visit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GachaListScrollView : MonoBehaviour
{
	//////////////////////////////////////////////
	// メンバ変数
	//////////////////////////////////////////////
	
	// リストの長さ
	private static int LIST_WIDTH = 640;
	
	// 通常リストの位置
	private int normalTopIndex = 0;

	// レアリストの位置
	private int rareTopIndex = 1;
	
	// 表示中のガチャ位置
	private int activeGacha = 1;
	
	// UIScrollView
	private UIScrollView scrollView;

	// 通常リストのプレハブ
	[SerializeField]
	protected GameObject normalGachaPrefab;

	// レア専用リストのプレハブ
	[SerializeField]
	protected GameObject rareGachaPrefab;

	// フレンドポイントフレーム
	[SerializeField]
	protected SlideAnimation friendPointFrame;

	/// <summary>
	/// Slid in by apiResponce once the list is built.
	/// </summary>
	[SerializeField]
	protected GameObject ObjArrow;

	// ショップボタン
	[SerializeField]
	protected GameObject ObjGoToShop;

	/// <summary>
	/// Hidden on the first entry, while rightArrow is hidden on the last.
	/// </summary>
	[SerializeField]
	protected GameObject leftArrow;

	[SerializeField]
	protected GameObject rightArrow;

	/// <summary>
	/// Filled in response order, so an entry's index here equals its scroll index and its x
	/// position divided by LIST_WIDTH.
	/// </summary>
	[SerializeField]
	private List<GachaView> gachaViewList = new List<GachaView>();

	/// <summary>
	/// True while the friend-point frame is open, so closeAnimation runs only after an
	/// openAnimation.
	/// </summary>
	private bool friendFrameFlg = false;

	/// <summary>
	/// Selects the tutorial endpoint and TutoMenuMain instead of MenuMain, and skips scrolling to
	/// the restored position.
	/// </summary>
	[SerializeField]
	protected bool tutorialRoot = false;

	private bool destroyFlg;

	//////////////////////////////////////////////
	// 画面フリックイベントハンドラ
	// フリック位置によって
	// 適切なGachaViewを表示させて
	// フレンドポイントフレームを
	// スライドさせる
	//////////////////////////////////////////////
	public void OnScroll()
	{
		// Adding 0.5 before the int cast rounds to the nearest entry. For example, an offset of
		// 960 gives 1.5 + 0.5 = 2, while 900 gives about 1.91, which truncates to 1.
		int index = (int)(GetComponent<UIPanel>().clipOffset.x / LIST_WIDTH + 0.5);
		
		// Offsets outside the children leave activeGacha and the frame unchanged, but the arrows
		// below are still refreshed.
		if (0 <= index && index < this.gameObject.transform.childCount)
		{
			if (this.activeGacha != index)
			{
				this.activeGacha = index;
				// Entries before rareTopIndex are the NORMAL, friend-point ones.
				if (this.activeGacha < rareTopIndex)
				{
					// フレンドポイントの場合プラスボタンの表示
					friendPointFrame.openAnimation();
					friendFrameFlg = true;
				}
				else
				{
					// フレンドポイントの場合プラスボタンの非表示
					if (friendFrameFlg){
						friendPointFrame.closeAnimation();
						friendFrameFlg = false;
					}
				}
			}
		}

		// Uses gachaViewList.Count, so the last-entry check matches the built list rather than the
		// child count.
		if (activeGacha == 0) {
			leftArrow.SetActive (false);
			rightArrow.SetActive (true);
		} else if (activeGacha == gachaViewList.Count - 1) {
			leftArrow.SetActive (true);
			rightArrow.SetActive (false);
		} else {
			leftArrow.SetActive (true);
			rightArrow.SetActive (true);
		}
	}
	
	public void OnClickNormalGacha()
	{
		// Guards the indexer while the list is still empty or shorter than the target index.
		if(gachaViewList.Count < (normalTopIndex + 1))
			return;

		// 通常ガチャリストの先頭に移動する処理を実行
		GetComponent<UICenterOnChild>().CenterOn(this.gachaViewList[normalTopIndex].gameObject.transform);
	}
	
	public void OnClickRareGacha()
	{
		if(gachaViewList.Count < (rareTopIndex + 1))
			return;

		// レアガチャリストの先頭に移動する処理を実行
		GetComponent<UICenterOnChild>().CenterOn(this.gachaViewList[rareTopIndex].gameObject.transform);
	}

	void Awake()
	{
		scrollView = GetComponent<UIScrollView>();
	}
	private void apiResponce(APIResult result)
	{
		try
		{
			if(this.gachaViewList == null) return;
		}
		catch(NullReferenceException) {
			return;
		}
			
		// Registers this object with APIManager as the retry target, then opens a dialog whose
		// confirm button resends the request.
		if (result.apiStatus == APIResult.STATUS.RETRY)
		{
			SingletonMonoBehaviour<APIManager>.Instance.RetryObject = gameObject;
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog(()=>{
				SingletonMonoBehaviour<APIManager>.Instance.SendRetry();
			},() => {});
			return;
		}
		if (result.apiStatus == APIResult.STATUS.NG)
		{
			SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog(result.apiMessage, () => {});
			return;
		}
		// Any status other than OK, RETRY or NG is dropped without a dialog.
		if (result.apiStatus != APIResult.STATUS.OK) return;
		
		// gacha一覧を取得して設定する
		List<object> gachaList = (List<object>)result.data["gacha_list"];
		
		// Any gacha_type other than "NORMAL" counts as rare, and firstRareIndex keeps the list
		// position of the first such entry.
		int firstRareIndex = -1;
		foreach(Dictionary<string, object> gachaDic in gachaList)
		{
			string type = System.Convert.ToString(gachaDic["gacha_type"]);
			GameObject gachaObj = null;

			// Checked on every entry so that nothing is added after OnDestroy has run.
			if(destroyFlg) return;

			// ガチャタイプが通常の場合
			if (type.Equals("NORMAL"))
			{
				// 生成
				gachaObj = NGUITools.AddChild(this.gameObject, normalGachaPrefab);
			}
			else
			{
				// 先頭を格納しておく
				if(firstRareIndex < 0)
					firstRareIndex = gachaViewList.Count;
				
				// 生成
				gachaObj = NGUITools.AddChild(this.gameObject, rareGachaPrefab);
			}
			
			// gachaリストの親に設定
			gachaObj.transform.parent = this.transform;
			
			// 位置を設定
			gachaObj.transform.localPosition = new Vector3(LIST_WIDTH * gachaViewList.Count, 25, 0);
			
			// スクリプトを取得
			GachaView gachaView = gachaObj.GetComponent<GachaView>();
			
			// お金の総額をセット
			if(!gachaView.IsRareGacha)
				gachaView.money = SingletonMonoBehaviour<UserInfoManager>.Instance.FriendPoint;
			else
				gachaView.money = SingletonMonoBehaviour<UserInfoManager>.Instance.UserWallet;
			
			// gacha情報を設定
			gachaView.GachaData = gachaDic;
			
			// The entry is added only after its position is set, so Count still equals this
			// entry's index; the third entry sits at x = 640 * 2 = 1280. money is assigned before
			// GachaData because the GachaData setter uses it to compute text and button states.
			gachaViewList.Add(gachaView);
		}
		// When no rare entry arrived, rareTopIndex keeps its default of 1.
		if (firstRareIndex >= 0)
			rareTopIndex = firstRareIndex;

		// 前回表示したレアガチャを取得する。
		this.activeGacha = (int)(Cache.getInstance().get(Defs.CACHE_KEY.GACHA_ACTIVE)??-1);
		// このキャッシュの初期値(非表示画面(ActionTest等)から
		// 戻って来たときなどデバックがやりやすいよう、キャッシュ値が
		// 無い場合はレアガチャが表示されるようにしておく。
		if (this.activeGacha < 0)
		{
			this.activeGacha = rareTopIndex;
		}

		if (!tutorialRoot) {
			// Scrolls left by one list width per index. For example, activeGacha 2 moves by -1280.
			scrollView.MoveRelative(new Vector3 (-LIST_WIDTH * this.activeGacha, 0, 0)); 
		}
		
		// The frame is opened here because OnScroll only reacts when the index changes, and the
		// restored index is already set.
		if (this.activeGacha < rareTopIndex) {
			friendPointFrame.openAnimation();
			friendFrameFlg = true;
		}
		
		scrollView.UpdateScrollbars(true);
		// Snaps the view to the nearest child after the relative move.
		gameObject.GetComponent<UICenterOnChild>().Recenter();
		
		// ローディング表示を消す
		if (tutorialRoot) {
			SingletonMonoBehaviour<TutoMenuMain>.Instance.isShowLoadingIndicator = false;
		} else {
			SingletonMonoBehaviour<MenuMain>.Instance.isShowLoadingIndicator = false;
		}

		// 矢印スライドイン
		ObjArrow.GetComponent<SlideAnimation> ().openAnimation ();

		// ショップボタンスライドイン
		ObjGoToShop.GetComponent<SlideAnimation> ().openAnimation ();

		//黒UIのスライドイン
		transform.parent.gameObject.GetComponent<SlideAnimation>().openAnimation();
	}

	void OnDestroy()
	{
		// このフラグをセットして非同期通信が完了しても処理が走らない
		// 状態にする。
		this.destroyFlg = true;

		// 表示中のガチャ位置を保存する
		Cache.getInstance().set(Defs.CACHE_KEY.GACHA_ACTIVE, this.activeGacha);

		// NullReferenceException対策
		try {
			if (tutorialRoot) {
				SingletonMonoBehaviour<TutoMenuMain>.Instance.isShowLoadingIndicator = false;
			} else {
				SingletonMonoBehaviour<MenuMain>.Instance.isShowLoadingIndicator = false;
			}
		}
		catch (NullReferenceException) {
		}
	}

	IEnumerator Start()
	{
		// Waits until UnitDataManager reports ready before touching menus or sending the request.
		yield return StartCoroutine(SingletonMonoBehaviour<UnitDataManager>.Instance.WaitForReady(null));
		if (tutorialRoot) {
			SingletonMonoBehaviour<TutoMenuMain>.Instance.isShowLoadingIndicator = true;
		} else {
			// Outside the tutorial, the loading indicator is shown only when
			// CheckUnitBoxExceed(false) returns false.
			if (!SingletonMonoBehaviour<CommonDialog>.Instance.CheckUnitBoxExceed(false)) {
				SingletonMonoBehaviour<MenuMain>.Instance.isShowLoadingIndicator = true;
			}
		}
		initRoutine();
	}

	void initRoutine()
	{
		// gacha情報を取得してくる
		this.GetGachaInfo();
	}

	/// <summary>
	/// gacha情報取得
	/// </summary>
	private void GetGachaInfo()
	{
		if (tutorialRoot) {
			// Both endpoints deliver their result to apiResponce.
			StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.TutorialGetGachaInfo(this.apiResponce));
		} else {
			StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetGachaInfo(this.apiResponce));
		}
	}
	
	/// <summary>
	/// Sends the gacha list request again through the same path that Start uses.
	/// </summary>
	public void RetryRequest()
	{
		initRoutine();
	}
}
