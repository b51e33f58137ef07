/*
 * Reveals the units gained in a finished quest one card at a time. Awake reads get_unit_list, the
 * quest and stage names from the cached result and the last revealed index from the cache; Start
 * fills the cards, marks revealed ones open, hides unused ones and calls OpenBook every half
 * second. OpenBook opens the next card and stops repeating after the last card or when the card
 * just opened is a first get. OnClick moves to the score scene only when all cards are open and no
 * animation runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainGameResultUnitView : MonoBehaviour
{
	public UILabel Label_questName;
	public UILabel Label_stageName;
	
	[SerializeField]
	protected GachaResultItem[] gachaResultItemList;
	
	private List<object> unitList;
	private bool isOpenBookAnimated = false;
	/// <summary>
	/// Index of the last revealed card; -1 means none.
	/// </summary>
	private int openedPos = -1;
	
	void OpenBook()
	{
		if (openedPos < unitList.Count-1) {
			isOpenBookAnimated = true;
			gachaResultItemList[++openedPos].OpenAnimation(delegate {
				if (unitList.Count == openedPos + 1) {
					isOpenBookAnimated = false;
				}
			});
		
			// 初めてゲットした時は強制的に開く
			if (gachaResultItemList[openedPos].IsFirstGet) {
				CancelInvoke("OpenBook");
			}
		} else {
			CancelInvoke("OpenBook");
		}
	}
	
	private void Awake() {
		APIResult apiResult = (APIResult)Cache.getInstance().get(Defs.CACHE_KEY.MAINGAME_DATA_RESULT.ToString());
		if (apiResult == null) {
			unitList = new List<object>();
		} else {
			Dictionary<string, object> questGameResult = (Dictionary<string, object>)apiResult.data["quest_game_result"];
			unitList = (List<object>)questGameResult["get_unit_list"];
			Label_questName.text = (string)questGameResult["quest_name"];
			Label_stageName.text = (string)questGameResult["stage_name"];
		}
		
		// Restores the position OnDestroy cached; a missing cache entry gives -1.
		openedPos = (int)(Cache.getInstance().get(Defs.CACHE_KEY.MAINGAME_DATA_RESULT_OPENED_POS) ?? -1);
	}
	
	private void Start() {
		for (int i = 0; i < gachaResultItemList.Length; i++) {
			if (i >= unitList.Count) {
				gachaResultItemList[i].gameObject.SetActive(false);
			} else {
				gachaResultItemList[i].UnitData = (Dictionary<string, object>)unitList[i];
				if (i <= openedPos) {
					gachaResultItemList[i].IsOpend = true;
				}
			}
		}
		
		InvokeRepeating("OpenBook", 0.125f, 0.5f);
	}
	
	private void OnDestroy() {
		if (openedPos < unitList.Count) {
			Cache.getInstance().set(Defs.CACHE_KEY.MAINGAME_DATA_RESULT_OPENED_POS, openedPos);
		} else {
			Cache.getInstance().remove(Defs.CACHE_KEY.MAINGAME_DATA_RESULT_OPENED_POS);
		}
	}
	
	public void OnClick() {
		if (isOpenBookAnimated == false && unitList.Count == openedPos + 1) {
			Cache.getInstance().set(Defs.CACHE_KEY.MAINGAME_DATA_RESULT_OPENED_POS.ToString(), null);
			SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.MainGameResultScore);
		}
	}
}
