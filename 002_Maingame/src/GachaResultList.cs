/*
 * Lists the books from a gacha draw and opens them one by one on a timer. The unit list comes from
 * the cache, or from fake data kept under tempFakeDatas. openedPos, also cached, records how far
 * opening has got, so a return visit resumes there. The back button stays hidden while books
 * remain to be opened. A tap returns to the gacha scene only once every book is open.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaResultList : MonoBehaviour {

	// ガチャの演出をするためのスライドのタイトル
	[SerializeField] protected SlideAnimation pageTitle;
	// ボタン
	[SerializeField] protected GameObject backButton;

	// ガチャの結果を表示するリスト
	[SerializeField] protected GachaResultItem[] gachaResultItemList;

	// ガチャで出たキャラのデータ
	private List<object> unitList;
	// 本を開く演出中か
	private bool isOpenBookAnimated;
	// 開いた本の位置
	private int openedPos = -1;

	public bool IsOpenBookAnimated {
		get {
			return isOpenBookAnimated;
		}
		set {
			if (isOpenBookAnimated != value) {
				isOpenBookAnimated = value;
				backButton.SetActive(!isOpenBookAnimated);
			}
		}
	}

	// Use this for initialization
	void Awake () {

		var unitListCache = Cache.getInstance().get(Defs.CACHE_KEY.GACHA_RESULT_UNIT_LIST);
		if (unitListCache == null) {
			// Fake lists hold between 2 and 10 units, and the last one is marked is_new.
			APIResult fakeResult = (APIResult)Cache.getInstance().get("tempFakeDatas") ?? FakeData.createBookList((int)(UnityEngine.Random.value * 8 + 2));
			unitList = (List<object>)fakeResult.data["unit_list"];
			((Dictionary<string, object>)unitList[unitList.Count - 1])["is_new"] = 1;
			Cache.getInstance().set("tempFakeDatas", fakeResult);
		} else {
			unitList = unitListCache as List<object>;
		}


		// キャッシュからガチャの演出で表示したのがどれだけ進んでるか持ってくる
		openedPos = (int)(Cache.getInstance().get(Defs.CACHE_KEY.GACHA_RESULT_OPENED_POS) ?? -1);
	}

	void Start () {

		// All books count as open only when openedPos is the last index, for example 5 units with
		// openedPos 4.
		IsOpenBookAnimated = unitList.Count != openedPos + 1;
		
		// The title slides in only on the first visit, when nothing has been opened yet.
		if (openedPos < 0) {
			pageTitle.openAnimation();
			GetComponent<SlideAnimation>().openAnimation();
		}

		for (var i = 0; i < gachaResultItemList.Length; i++) {
			if (i >= unitList.Count) {
				gachaResultItemList[i].gameObject.SetActive(false);
			} else {
				gachaResultItemList[i].UnitData = (Dictionary<string, object>)unitList[i];

				if (i <= openedPos) {
					gachaResultItemList[i].IsOpend = true;
				}
			}
		}

		// 自動で本を順に開く
		InvokeRepeating("OpenBook", 0.125f, 0.5f);
	}

	// 遷移時に開いた位置をキャッシュする
	void OnDestroy () {
		if (openedPos < unitList.Count) {
			Cache.getInstance().set(Defs.CACHE_KEY.GACHA_RESULT_OPENED_POS, openedPos);
		} else {
			Cache.getInstance().remove(Defs.CACHE_KEY.GACHA_RESULT_OPENED_POS);
		}
	}
	
	// 自動で残りの本を表示しにいく関数
	void OpenBook () {
		if (openedPos < unitList.Count - 1) {
			gachaResultItemList[++openedPos].OpenAnimation(() => {
				if (unitList.Count == openedPos + 1) {
					IsOpenBookAnimated = false;
				}
			});
			// A first-get book stops the timer, because its opening leads to the detail scene. The
			// cached openedPos lets the remaining books continue when this list is shown again.
			if (gachaResultItemList[openedPos].IsFirstGet) {
				CancelInvoke("OpenBook");
			}
		} else {
			CancelInvoke("OpenBook");
		}
	}
	
	# region UI Event


	public void OnClick () {
		if (!IsOpenBookAnimated && unitList.Count == openedPos + 1) {
			MenuMain.Instance.pushScene(MenuMain.Scenes.Gacha);
			pageTitle.closeAnimation();
			GetComponent<SlideAnimation>().closeAnimation();
		}
	}
	#endregion
}
