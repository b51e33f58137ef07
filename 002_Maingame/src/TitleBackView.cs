/*
 * Shows the quest and stage names from the cached quest result, or fixed default labels when no
 * result is cached.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleBackView : MonoBehaviour
{
	
	[SerializeField] protected UILabel _questName;
	[SerializeField] protected UILabel _stageName;
	void Start () {
		Cache cache = Cache.getInstance();
		APIResult result = (APIResult) cache.get(Defs.CACHE_KEY.MAINGAME_DATA_RESULT);
		//クエスト名・ステージ名表示
		if (result != null){ 
			// The result's quest_game_result entry must hold quest_name and stage_name as strings.
			Dictionary<string, object> questData = (Dictionary<string, object>) result.data["quest_game_result"];
			_questName.text = (string)questData["quest_name"];
			_stageName.text = (string)questData["stage_name"];
		}else{
			_questName.text = "アクゼリュシ大聖堂";
			_stageName.text = "はじまりの道";
		}
		
	}
	
}
