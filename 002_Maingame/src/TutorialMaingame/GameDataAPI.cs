/*
 * Loads the tutorial quest's map settings, per-area enemies, party members and quest key, either
 * from an API result or from PlayerPrefs, and keeps them in memory for the getters.
 * SetGameDataByApi builds the dictionaries from the response and the cached team and supporter,
 * then calls SaveGameData so the same data is persisted. SetGameDataByLocal reads those keys back
 * and rebuilds the same shapes, converting the string JSON keys back to ints. SaveTempGameData
 * stores only the current area from QuestManager, and DeleteGameData clears every key. The coin
 * wallet is fetched at Start and refreshed by the continue API.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;
using BattleManager = Maingame.BattleManager;
using QuestManager = Maingame.QuestManager;

namespace TutorialMaingame
{
	public class GameDataAPI : MonoBehaviour
	{
		// ユーザ所持PT
		public int userInfoWallet { get; set; }
		
		// 既に保存しているPlayerPrefsのデータ
		private Dictionary<string, object> questGamesConfData;			// マップ設定ファイル（quests_games_conf）
		/// <summary>
		/// Outer key is the area number, inner key is the enemy's index within that area (0, 1, 2…
		/// in list order), value is that enemy's raw parameter dictionary.
		/// </summary>
		private Dictionary<int, Dictionary<int, Dictionary<string, object>>> questGamesEnemyData;		// エリアとその中の敵格納（areaNo:パラメータ郡）
		/// <summary>
		/// Key is the order in which members were added (leader and sub units first, supporter
		/// last), not the party position; the position is stored inside each value under
		/// "position".
		/// </summary>
		private Dictionary<int, Dictionary<string, object>> questGamesPlayerData;		// プレイヤー情報
		/// <summary>
		/// Identifies the running quest to the continue API; filled from "user_quest_id" on the API
		/// path and persisted under its own PlayerPrefs key.
		/// </summary>
		public string quest_key;

		// 途中保存データ
		public Dictionary<string, object> saveTempData { get; set; }			// 途中セーブデータ
		
		// 外部由来
		[SerializeField] protected QuestManager questManagerCs;	// クエストマネージャー
		[SerializeField] protected BattleManager battleManager;	// バトルマネージャー
		
		/// <summary>
		/// Zeroes the wallet before Start's coroutine runs, so readers see 0 until the first fetch
		/// completes.
		/// </summary>
		void Awake()
		{
			userInfoWallet = 0;
		}

		/// <summary>
		/// Unity runs an IEnumerator Start as a coroutine, so the wallet request does not block the
		/// frame.
		/// </summary>
		IEnumerator Start() {
			yield return StartCoroutine("SyncUserInfoWallet");
		}

		public IEnumerator SyncUserInfoWallet () {
			// Resets to 0 first, so while the request is pending the wallet reads as 0 rather than
			// a stale value.
			userInfoWallet = 0;
			yield return StartCoroutine(GetUserInfoWallet((result) => {
				userInfoWallet = result;
			}));
		}

		/* ===========================================================================
		 * PlayerPrefsにセットされているデータを使用する場合
		 * ========================================================================= */
		public bool SetGameDataByLocal() {
			
			// Never set to false, so the method returns true whenever it completes.
			bool ret = true;
			
			// マップファイル関連
			var questGamesConf = PlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_CONF.ToString());
			// Expects SaveGameData to have written these keys earlier in the same quest.
			this.questGamesConfData = Json.Deserialize(questGamesConf) as Dictionary<string, object>;
			
			this.questGamesEnemyData = new Dictionary<int, Dictionary<int, Dictionary<string, object>>>();
			var questGamesEnemy = PlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_ENEMY.ToString());
			Dictionary<string, object> tempEnemyData =  Json.Deserialize(questGamesEnemy) as Dictionary<string, object>;
			// JSON object keys come back as strings even though they were saved from int keys, so
			// both levels are converted back to ints to match the shape SetGameDataByApi builds.
			foreach(KeyValuePair<string, object> pair in tempEnemyData) {
				var tempData = new Dictionary<int, Dictionary<string, object>>();
				var areaNo = Convert.ToInt32(pair.Key);
				var temp = pair.Value as Dictionary<string, object>;
				foreach(KeyValuePair<string, object> pair2 in temp) {
					var tempNo = Convert.ToInt32(pair2.Key);
					var tempData2 = pair2.Value as Dictionary<string, object>;
					tempData.Add(tempNo, tempData2);
				}
				questGamesEnemyData.Add(areaNo, tempData);
			}
			
			this.questGamesPlayerData = new Dictionary<int, Dictionary<string, object>>();
			var questGamesPlayer = PlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_PLAYER.ToString());

			Dictionary<string, object> tempPlayerData =  Json.Deserialize(questGamesPlayer) as Dictionary<string, object>;
			// Same string-to-int key conversion for the party, keeping the order-index keys from
			// the API path.
			foreach(KeyValuePair<string, object> pair in tempPlayerData) {
				this.questGamesPlayerData.Add(Convert.ToInt32(pair.Key), pair.Value as Dictionary<string, object>);
			}
			
			var tempSaveData = PlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_TEMP_SAVE.ToString());
			Dictionary<string, object> saveData =  Json.Deserialize(tempSaveData) as Dictionary<string, object>;
			this.saveTempData = new Dictionary<string, object>();
			// Only nowAreaId is restored from the progress save. If SaveTempGameData never ran,
			// that key is missing and the quest resumes from area 1, as a fresh API load does.
			saveTempData.Add("nowAreaId", (saveData != null && saveData.ContainsKey("nowAreaId")) ? Convert.ToInt32(saveData["nowAreaId"]) : 1);

			// Restores the key ExeQuestGameContinue needs after a resume.
			quest_key = PlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_QUEST_KEY.ToString());
			
			return ret;
		}

		/* ===========================================================================
		 * API経由でゲームデータをセットする
		 * ========================================================================= */
		public bool SetGameDataByApi (APIResult quest_game_data) {
			
			// マップファイル関連
			this.questGamesConfData = (Dictionary<string, object>)quest_game_data.data["quest_games_conf"];
			
			// Rebuilt from scratch each call, so areas from an earlier load are not mixed in.
			this.questGamesEnemyData= new Dictionary<int, Dictionary<int, Dictionary<string, object>>>();
			var tempEnemy = (Dictionary<string, object>)quest_game_data.data["quest_games_enemy"];
			this.quest_key = (string)tempEnemy["user_quest_id"];
			var tempArea = (List<object>)tempEnemy["area_list"];
			foreach (Dictionary<string, object> pair in tempArea) {
				var tempData = new Dictionary<int, Dictionary<string, object>>();
				var strAreaNo = (string)pair["area_no"];
				// area_no arrives as a string; Int32.Parse throws on non-numeric text rather than
				// mapping it to 0.
				var areaNo = Int32.Parse(strAreaNo);
				// Enemies get consecutive indices in list order; e.g. an enemy_list of three
				// entries becomes keys 0, 1 and 2.
				var eCnt = 0;
				foreach (Dictionary<string, object> pair2 in (List<object>)pair["enemy_list"]) {
					tempData.Add(eCnt, pair2);
					eCnt++;
				}
				questGamesEnemyData.Add(areaNo, tempData);
			}

			var pCnt = 0;
			this.questGamesPlayerData = new Dictionary<int, Dictionary<string, object>>();
			Dictionary<string, object> wk_party;
			// Serializing and deserializing gives a fresh dictionary tree, so adding "position"
			// and replacing "leader_skill" below does not alter the cached team data itself.
			Dictionary<string, object> teamData = Cache.getInstance().get(Defs.CACHE_KEY.SELECT_TEAM_DATA.ToString()) as Dictionary<string, object>;
			teamData = Json.Deserialize(Json.Serialize(teamData)) as Dictionary<string, object>;
			if (teamData != null) {
				foreach(KeyValuePair<string, object> pair in teamData) {
					// The leader always gets position 0 and keeps its own leader_skill.
					if(pair.Key == "leader_unit"){
						wk_party = pair.Value as Dictionary<string, object>;
						wk_party.Add("position",0);
						this.questGamesPlayerData.Add(pCnt, wk_party);
						pCnt++;
					}else if(System.Text.RegularExpressions.Regex.IsMatch(pair.Key, @"sub\d_unit")){
						wk_party = pair.Value as Dictionary<string, object>;
						// A key that matches the pattern but is not sub1_unit to sub5_unit, such
						// as sub6_unit, keeps position -1.
						int position = -1;
						switch(pair.Key){
							case "sub1_unit":
								position = 1;
								break;
							case "sub2_unit":
								position = 2;
								break;
							case "sub3_unit":
								position = 3;
								break;
							case "sub4_unit":
								position = 4;
								break;
							case "sub5_unit":
								position = 5;
								break;
						}
						// Empty sub slots deserialize to null and are skipped, so pCnt only
						// advances for filled slots and the indices stay contiguous.
						if( wk_party != null ){
							wk_party.Add("position",position);
							// Sub units get a placeholder leader skill with id "0" and an empty
							// action list, replacing whatever the team data held, so only the
							// leader's skill carries real data.
							Dictionary<string, object> wk_leader_skill = new Dictionary<string, object>();
							Dictionary<string, object> wk_skill_action_list = new Dictionary<string, object>();
							wk_leader_skill.Add("skill_name", "なし");
							wk_leader_skill.Add("skill_id", "0");
							wk_leader_skill.Add("skill_expla", string.Empty);
							wk_leader_skill.Add("skill_action_list", wk_skill_action_list);
							wk_party["leader_skill"]=wk_leader_skill;
							this.questGamesPlayerData.Add(pCnt, wk_party);
							pCnt++;
						}
					}
				}
			} else {
				Lg.d("no teamData");
			}

			// Copied the same way as the team data so the cache is left untouched.
			Dictionary<string, object> supportedData = Cache.getInstance().get(Defs.CACHE_KEY.SELECT_SUPPORTER_DATA.ToString()) as Dictionary<string, object>;
			supportedData = Json.Deserialize(Json.Serialize(supportedData)) as Dictionary<string, object>;
			if (supportedData != null && supportedData.ContainsKey("leader_unit")) {
				wk_party = supportedData["leader_unit"] as Dictionary<string, object>;
				// Indexer assignment, unlike Add, overwrites an existing "position"; the supporter
				// is given 5, the same value as sub5_unit.
				wk_party ["position"] = 5;
				this.questGamesPlayerData.Add(pCnt, wk_party);
				pCnt++;
			}
						
			// A fresh API load always starts at area 1.
			this.saveTempData = new Dictionary<string, object>();
			saveTempData.Add("nowAreaId", 1);
			
			// Persisting here is what lets SetGameDataByLocal rebuild the same state on a later
			// resume.
			this.SaveGameData();
			
			return true;
		}
		
		/* ===========================================================================
		 * 初回ゲームデータ登録
		 * ========================================================================= */
		public void SaveGameData() {
			
			// マップ設定ファイル
			string questGamesConf = Json.Serialize(questGamesConfData);
			// The progress save is not written here; SaveTempGameData handles that separately.
			PlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_CONF.ToString(), questGamesConf);
			
			// エリア/エネミー設定ファイル
			string questGamesEnemy = Json.Serialize(questGamesEnemyData);
			// MiniJSON writes the int dictionary keys as strings, which is why the local loader
			// converts them back.
			PlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_ENEMY.ToString(), questGamesEnemy);
			// プレイヤー情報設定ファイル
			string questGamesPlayer = Json.Serialize(questGamesPlayerData);
			PlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_PLAYER.ToString(), questGamesPlayer);
			
			PlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_QUEST_KEY.ToString(), quest_key);

			// Flushes to disk so the quest data survives the app being killed before a later save.
			PlayerPrefs.Save();
		}
		
		/* ===========================================================================
		 * ゲーム進行データ登録
		 * ========================================================================= */
		public void SaveTempGameData() {
			
			// 一時保存ゲームデータ
			saveTempData["nowAreaId"] = questManagerCs.nowAreaId;
			// Requires saveTempData to exist, so one of the SetGameData methods must run first;
			// the area id is copied from QuestManager at call time.
			string tempGameData = Json.Serialize(saveTempData);
			PlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_TEMP_SAVE.ToString(), tempGameData);
		}
		
		/* ===========================================================================
		 * 継続API実行
		 * ========================================================================= */
		public IEnumerator ExeQuestGameContinue(Action<bool> callback) {

			// 継続APIを呼ぶ
			APIResult resultContinue = null;
			// Waits for the API coroutine to finish; the lambda captures the result for the checks
			// below.
			yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.ExeQuestGameContinue(quest_key, (result) => {
				resultContinue = result;
			}));
			// Any status other than OK reports false and leaves userInfoWallet unchanged.
			if(resultContinue.apiStatus == APIResult.STATUS.OK) {
				Dictionary<string, object> continueResult = (Dictionary<string, object>)resultContinue.data["result"];
				// The server's post-continue balance replaces the local wallet instead of
				// subtracting a cost locally.
				userInfoWallet = Convert.ToInt32(continueResult["after_wallet"]);
				callback(true);
			} else {
				callback(false);
			}
		}

		/* ===========================================================================
		 * ゲームデータ削除処理
		 * ========================================================================= */
		public void DeleteGameData() {
			// 初回ゲームデータ
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_CONF.ToString());
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_ENEMY.ToString());
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_PLAYER.ToString());
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_QUEST_KEY.ToString());
			
			// ゲーム進行データ
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_TEMP_SAVE.ToString());

			// The background image URLs are only read and deleted here; the code that writes them
			// lives elsewhere.
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_BKIMG_URL_BACK.ToString());
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_BKIMG_URL_FRONT.ToString());

			PlayerPrefs.Save();
		}

		/// <summary>
		/// Read directly from PlayerPrefs on every call, with nothing held in memory.
		/// </summary>
		public string GetQuestAreaImageBackUrl() {
			return PlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_BKIMG_URL_BACK.ToString());
		}
		public string GetQuestAreaImageFrontUrl() {
			return PlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_BKIMG_URL_FRONT.ToString());
		}

		public IEnumerator GetUserInfoWallet(Action<int> callback) {
			
			// ユーザ所持PTを取得する
			APIResult userRet = null;
			yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetMyUserInfo((result) => {
				userRet = result;
			}));
			Dictionary<string, object> _myUserInfo = (Dictionary<string, object>)userRet.data["user_info"];
			// Going through ToString lets the wallet arrive either as a JSON number or as a string
			// before conversion.
			string temp_wallet = _myUserInfo["wallet"].ToString();
			int wallet = Convert.ToInt32(temp_wallet);
			
			callback(wallet);
		}

		
		// ゲームデータを取得するメソッド群
		public Dictionary<string, object> getMPuzzleConf() {
			// Each getter returns the live dictionary, so a caller's changes alter what
			// SaveGameData later writes.
			return this.questGamesConfData;
		}
		public Dictionary<int, Dictionary<int, Dictionary<string, object>>> getAreaEnemyData() {
			return this.questGamesEnemyData;
		}
		public Dictionary<int, Dictionary<string, object>> getPlayerData() {
			return this.questGamesPlayerData;
		}

		/// <summary>
		/// Returns fixed panel placements for tutorial steps 1 to 6; any other type returns an
		/// empty list.
		/// </summary>
		public List<object> getTutoPanel(int type) {
			List<object> ret = new List<object>();
			Dictionary<string, object> tempData = new Dictionary<string, object>();
			// Each entry has x and y stored as strings, color as an int and point as a string, and
			// every coordinate listed lies between 0 and 4; case 3, for example, yields six panels
			// in columns 1 and 2.
			switch(type){
				case 1:
					tempData = new Dictionary<string, object>{
						{"x","0"},{"y","3"},{"color",2},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","0"},{"y","1"},{"color",2},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","1"},{"y","4"},{"color",1},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","1"},{"y","2"},{"color",1},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","1"},{"y","0"},{"color",3},{"point","1"}
					}; 
					ret.Add(tempData);
					break;
				case 2:
					tempData = new Dictionary<string, object>{
						{"x","0"},{"y","4"},{"color",3},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","2"},{"y","4"},{"color",3},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","4"},{"y","4"},{"color",3},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","0"},{"y","2"},{"color",5},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","1"},{"y","3"},{"color",5},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","2"},{"y","2"},{"color",5},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","3"},{"y","3"},{"color",5},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","4"},{"y","2"},{"color",5},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","0"},{"y","0"},{"color",4},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","1"},{"y","1"},{"color",4},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","2"},{"y","0"},{"color",4},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","3"},{"y","1"},{"color",4},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","4"},{"y","0"},{"color",4},{"point","1"}
					}; 
					ret.Add(tempData);
					break;
				case 3:
					tempData = new Dictionary<string, object>{
						{"x","1"},{"y","3"},{"color",1},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","1"},{"y","2"},{"color",2},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","1"},{"y","1"},{"color",3},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","2"},{"y","3"},{"color",1},{"point","2"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","2"},{"y","2"},{"color",2},{"point","2"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","2"},{"y","1"},{"color",3},{"point","2"}
					}; 
					ret.Add(tempData);
					break;
				case 4:
					tempData = new Dictionary<string, object>{
						{"x","2"},{"y","4"},{"color",1},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","2"},{"y","3"},{"color",1},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","2"},{"y","2"},{"color",1},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","3"},{"y","4"},{"color",2},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","3"},{"y","3"},{"color",2},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","3"},{"y","2"},{"color",2},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","4"},{"y","4"},{"color",3},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","4"},{"y","3"},{"color",3},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","4"},{"y","2"},{"color",3},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","3"},{"y","1"},{"color",1},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","1"},{"y","4"},{"color",2},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","0"},{"y","4"},{"color",6},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","0"},{"y","1"},{"color",6},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","1"},{"y","3"},{"color",6},{"point","1"}
					}; 
					ret.Add(tempData);
					break;
				case 5:
					tempData = new Dictionary<string, object>{
						{"x","0"},{"y","3"},{"color",4},{"point","2"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","1"},{"y","2"},{"color",4},{"point","2"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","2"},{"y","3"},{"color",4},{"point","2"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","3"},{"y","2"},{"color",4},{"point","2"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","4"},{"y","3"},{"color",4},{"point","2"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","0"},{"y","1"},{"color",3},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","2"},{"y","1"},{"color",2},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","4"},{"y","1"},{"color",1},{"point","1"}
					}; 
					ret.Add(tempData);
					break;
				case 6:
					tempData = new Dictionary<string, object>{
						{"x","0"},{"y","4"},{"color",1},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","1"},{"y","1"},{"color",1},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","1"},{"y","3"},{"color",1},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","2"},{"y","1"},{"color",3},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","2"},{"y","3"},{"color",3},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","2"},{"y","0"},{"color",2},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","3"},{"y","3"},{"color",2},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","3"},{"y","2"},{"color",4},{"point","1"}
					}; 
					ret.Add(tempData);
					tempData = new Dictionary<string, object>{
						{"x","4"},{"y","0"},{"color",2},{"point","1"}
					}; 
					ret.Add(tempData);
					break;
			}
			
			return ret;
		}
	}
}
