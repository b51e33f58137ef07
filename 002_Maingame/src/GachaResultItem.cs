/*
 * Shows one book in the gacha result list and plays its opening. UnitData picks the book sprite by
 * rarity and records whether the unit is a first get. A first get plays the scale tween with a
 * sparkle effect; when it ends, a rarity sound plays, the unit is cached and its detail scene
 * opens. Otherwise the popup tween plays, and when it ends the unit thumbnail fades in where the
 * book was.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GachaResultItem : MonoBehaviour {

	[SerializeField] protected string[] bookAtlasNameList;

	// ガチャの本（表紙）
	[SerializeField] protected UISprite book;
	// 本を開く演出（TweenScaleの制御用）
	[SerializeField] protected TweenScale bookScale;
	// ガチャ演出中に上に出てくる本
	[SerializeField] protected TweenPosition bookPopup;
	// 出現エフェクト
	[SerializeField] protected GameObject openEffect;

	// 排出されたキャラ画像
	[SerializeField] protected MaterialButton unitThumbnail;
	// unitThumbnailのフェード
	[SerializeField] protected TweenAlpha unitThumbnailTweenAlpha;

	// 演出が再生済みか
	private bool isOpened;
	// 初めて当たったキャラかどうか
	private bool isFirstGet;

	// ガチャで出たキャラのデータ
	private Dictionary<string, object> unit;
	// ガチャで出たキャラのレアリティ
	private int rarity;

	public bool IsFirstGet {
		get {
			return isFirstGet;
		}
	}
	
	// キャラデータ
	public Dictionary<string, object> UnitData {
		set {
			unit = value;
			isFirstGet = System.Convert.ToInt32(unit["first_get"]) > 0;
			rarity = System.Convert.ToInt32(unit["rarity"]);
			// rarity is used directly as an index, so bookAtlasNameList needs an entry for every
			// rarity that can occur; rarity 5 needs at least six entries.
			book.spriteName = bookAtlasNameList[rarity]; // レアリティ　毎にセット
			unitThumbnail.UnitData = unit;
		}
	}

	// 演出を再生済みか
	public bool IsOpend {
		get {
			return isOpened;
		}
		set {
			isOpened = value;
			// Setting false changes nothing on screen; only true swaps the book for the thumbnail.
			if (isOpened)
			{
				book.gameObject.SetActive(false);
				unitThumbnail.gameObject.SetActive(true);
			}
		}
	}

	public void OpenAnimation(EventDelegate.Callback finishedCallBack)
	{
		EventDelegate endCallBack = null;
		if (finishedCallBack != null) {
			endCallBack = new EventDelegate(finishedCallBack);
			// oneShot makes the caller's callback run once and then drop off the tween's finish
			// list.
			endCallBack.oneShot = true;
		}

		if (isFirstGet) {
			// 初めて当たったキャラだった場合はキラキラエフェクトが付いてる本
			if (endCallBack != null) bookScale.AddOnFinished(endCallBack);
			bookScale.enabled = true;
			openEffect.SetActive(true);
		} else {
			// 初めてではないキャラだった場合はただ目の前に本が表示される
			if (endCallBack != null) bookPopup.AddOnFinished(endCallBack);
			bookPopup.enabled = true;
		}

		// 落下音
		PlayDropSE();
	}

	// TweenPosition終了後の処理
	private void OnFinishPopupAnimation()
	{
		unitThumbnail.gameObject.SetActive(true);
		unitThumbnailTweenAlpha.enabled = true;
		book.gameObject.SetActive(false);
	}
	
	// TweenScale終了後の処理
	private void OnFinishOpenAnimation()
	{
		// レアリティに応じた音を流す
		PlayDetailSE();

		Cache.getInstance().set(Defs.CACHE_KEY.GACHA_RESULT_UNIT, unit);
		MenuMain.Instance.pushScene(MenuMain.Scenes.SupporterDetail, unit);
	}

	private void PlayDropSE()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("drop");
	}

	// 演出音
	private void PlayDetailSE()
	{
		// Rarity 3 or less plays gachan, 4 plays gachar, and anything above 4 plays gachasr.
		string se = "gachan";
		if (rarity <= 3) {
			se = "gachan";
		} else if (rarity <= 4) {
			se = "gachar";
		} else if (rarity > 4) {
			se = "gachasr";
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(se);
	}

	// Use this for initialization
	void Awake () {
		// Tween終了時のイベントをセットしておく
		bookScale.SetOnFinished(new EventDelegate.Callback(OnFinishOpenAnimation));
		// Both handlers are set in Awake, before any OpenAnimation call adds the caller's callback
		// alongside them.
		bookPopup.SetOnFinished(new EventDelegate.Callback(OnFinishPopupAnimation));
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
