//
// おすすめユニットのスクロールビューのテンプレート
//
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds one GachaRecommendFrame per recommended unit, placed 640 units apart in a horizontal
/// scroll view. It keeps the page pointer and the arrows in step with the page shown.
/// </summary>
public class GachaRecommendScrollView : MonoBehaviour {

	// リストの幅
	private static int LIST_WIDTH = 640;

	// プレファブ
	// フレーム
	public GameObject prefabFrame;
	public GameObject ObjScrollViewRoot;
	public GameObject ObjTopLevelWidget;
	// ポインタ
	public GameObject ObjScrollPointer;

	// リストの現在のページ数
	private int activePanel;

	// パネルのリスト
	private GachaRecommendFrame[] _Frames;
	// キャラクターのデータリスト
	private List<object> _recommendList;

	[SerializeField]
	protected GameObject rightArrow;
	[SerializeField]
	protected GameObject leftArrow;

	// 矢印の表示を更新
	private void updateArrows()
	{
		leftArrow.SetActive(activePanel > 0);
		// The right arrow hides on the last page, for example page 2 of a three-entry list.
		rightArrow.SetActive(activePanel < _recommendList.Count - 1);
	}
	
	// リストに合わせてデータ変更
	private void updateData()
    {
        ObjScrollPointer.GetComponent<ScrollPointer>().changeNumber(activePanel);
		updateArrows();
	}

	// スクロールされるたびに呼ばれる
	public void onScroll()
	{
		// Adding 0.5 before the int cast rounds to the nearest 640-wide page for positive offsets.
		// An offset of 900 gives 1.9 and page 1; 1000 gives 2.06 and page 2.
		var curActivePanel = (int)(GetComponent<UIPanel>().clipOffset.x / LIST_WIDTH + 0.5);

		// 存在しないページを避ける
		if (0 <= curActivePanel && curActivePanel < this.gameObject.transform.childCount &&
		    activePanel != curActivePanel) {
			// Pages outside the child count are rejected, and an unchanged page skips the refresh,
			// so the pointer and arrows update once per page change.
			activePanel = curActivePanel;

			updateData();
		}
		
	}

	#region parameter

	private void LoadData()
	{
		// The messages must be a list of unit dictionaries with the keys read below. The list
		// needs at least one entry, because frame 0 is touched after the loop.
		_recommendList = (List<object>)SingletonMonoBehaviour<MenuMain>.Instance.GetMessages();

		ObjScrollPointer.GetComponent<ScrollPointer>().InitPointer(_recommendList.Count);
		
		_Frames = new GachaRecommendFrame[_recommendList.Count];
		
		int i = 0;
		foreach(Dictionary<string, object> d in _recommendList) {
			// リストの各行生成
			GameObject obj = Instantiate(prefabFrame) as GameObject;
			obj.name = prefabFrame.name + (i + 1);
			obj.transform.parent = gameObject.transform;
			obj.transform.localScale = Vector3.one;
			// Frames become children of this object, and onScroll counts those children as pages.
			obj.transform.localPosition = new Vector3(LIST_WIDTH * i, 50, 0);
			
			// パネルのリストの初期化
			_Frames[i] = obj.GetComponent<GachaRecommendFrame>();
			
			_Frames[i].CharaName = d["name"].ToString();		                         //	キャラクター　名前
			_Frames[i].Hp = d["hp_max"].ToString();										//	最大HP
			_Frames[i].Atk = d["attack_max"].ToString();								//	最大攻撃力
			_Frames[i].Recover = d["recovery_max"].ToString();							//	最大回復力
			_Frames[i].Cost = d["cost"].ToString();										//	コスト
			
			Dictionary<string,object> l_skill = (Dictionary<string,object>)d["leader_skill"];	//	リーダースキル一行

			_Frames[i].LeaderSkillName = l_skill["skill_name"].ToString();				//	リーダースキル　スキル名
			_Frames[i].LeaderSkillDetail = l_skill["skill_expla"].ToString();				//	リーダースキル　詳細
			
			Dictionary<string,object> a_skill = (Dictionary<string,object>)d["unit_skill"];	//	アクティブスキル一行
			
			_Frames[i].UnitSkillName = a_skill["skill_name"].ToString();					//	アクティブスキル　スキル名
			_Frames[i].UnitSkillDetail = a_skill["skill_expla"].ToString();				//	アクティブスキル　詳細
			
			_Frames[i].ImgUrl = d["img_url"].ToString();                                 //  キャラクター画像
			_Frames[i].Rarity = Convert.ToInt32(d["rarity"]);                     //  レアリティ
			_Frames[i].Element = Convert.ToInt32(d["element_id"]);                //	属性
			
			++i;
		}
		
		activePanel = 0;
		
		// リストの制約を整える
        UIScrollView uiScrollView = GetComponent<UIScrollView>();
		uiScrollView.UpdatePosition();
		// With activePanel 0 this moves by 0; the shift would be 700 per page.
		uiScrollView.MoveRelative(new Vector3(-700 * activePanel, 0, 0));
		_Frames[activePanel].gameObject.GetComponent<UISprite>().SetDirty();
		uiScrollView.UpdateScrollbars(true);
		
		// 初期化と共にデータの更新
		updateData();
		
		// ResetPosition runs after the frames exist. Both roots below need an openAnimation
		// receiver, because SendMessage requires one by default.
		uiScrollView.ResetPosition();

        // アニメーション追加。
        ObjScrollViewRoot.SendMessage("openAnimation");
        ObjTopLevelWidget.SendMessage("openAnimation");
	}


	// Use this for initialization
	void Start () {
		// Because the list is built in Start, MenuMain's messages must already be set by then.
		LoadData();
	}

	#endregion
}
