/*
 * Stores the battle data for a quest run (settings, enemies grouped by area, party members) and
 * copies it into encrypted player prefs so a run can be resumed. SetGameDataByApi builds the data
 * from an API result plus the cached team and supporter. SetGameDataByLocal rebuilds it from the
 * strings saved earlier. SaveFirstGameData writes only the settings and quest key. The enemy,
 * party, skill, drop and temporary keys that the local path reads are written by SaveTurnGameData,
 * which collects live state from the battle, skill, quest and puzzle managers. The wallet is
 * loaded at Start and replaced by the continue API's result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

namespace Maingame
{
	/// <summary>
	/// スペシャルクエストで必要なデータ管理クラス
	/// </summary>
	public class GameDataAPI : MonoBehaviour {

		/// <summary>
		/// Quest settings as one JSON-style dictionary; getMPuzzleConf and GetQuestTitle read it.
		/// </summary>
		private  Dictionary<string, object> questGamesConfData;
		/// <summary>
		/// Keyed first by area id, then by enemy index within that area.
		/// </summary>
		private Dictionary<int, Dictionary<int, Dictionary<string, object>>> questGamesEnemyData;
		/// <summary>
		/// Keyed by a running party index; each member's slot is held in its own "position" entry,
		/// not in this key.
		/// </summary>
		private Dictionary<int, Dictionary<string, object>> questGamesPlayerData;

		/// <summary>
		/// クエストキー
		/// </summary>
		public string quest_key;

		//参照アセットの設定
		/// <summary>
		/// パズルコンポーネント
		/// </summary>
		#pragma warning disable 414
		[SerializeField]
		protected PuzzleManager _puzzleManager = null;

		/// <summary>
		/// クエスト情報処理コンポーネント
		/// </summary>
		/// 先にPrefabにアタッチされているCS
		[SerializeField]
		protected QuestManager  questManagerCs = null;

		/// <summary>
		/// バトル関連処理コンポーネント
		/// </summary>
		[SerializeField]
		protected BattleManager battleManager = null;

		/// <summary>
		/// スキル関連処理コンポーネント
		/// </summary>
		[SerializeField]
		protected SkillManager  skillManager = null;
		#pragma warning restore 414

		//ゲーム用
		/// <summary>
		/// 所持金（購入価格する際に使う）
		/// </summary>
		public int userInfoWallet  { get; set; }

		/// <summary>
		/// 一時保存用データ
		/// </summary>
		public Dictionary<string, object> saveTempData { get; set; }

		/// <summary>
		/// 変更前パネル　一時保存用データ
		/// </summary>
		public Dictionary<string, object> startPuzzlePanel { get; set; }

		/// <summary>
		/// パズル前データ　一時保存用データ
		/// </summary>
		public Dictionary<string, object> puzzleScore { get; set; }


		/// <summary>
		/// 初期化処理
		/// </summary>
		private void Awake()
		{
			// Readers see 0 until the Start coroutine's wallet sync completes.
			userInfoWallet = 0;
		}


		/// <summary>
		/// Unity runs an IEnumerator Start as a coroutine, so the wallet sync can finish over later
		/// frames.
		/// </summary>
		IEnumerator Start ()
		{
			yield return StartCoroutine("SyncUserInfoWallet");
		}

		/// <summary>
		/// 本人情報待機
		/// </summary>
		/// <returns></returns>
		public IEnumerator SyncUserInfoWallet()
		{
			// Reset first, so a caller that polls during the sync sees 0 and not a stale amount.
			userInfoWallet  = 0;
			// GetUserInfoWallet waits one frame, then passes the manager's wallet value to this
			// lambda.
			yield return StartCoroutine(GetUserInfoWallet((result) =>
			{
				userInfoWallet  = result;
			}));
		}




		/// <summary>
		/// クエスト状態取得
		/// </summary>
		/// <returns>
		/// true:DB取得 false:localデータ取得
		/// </returns>
		public bool SetGameDataByLocal()
		{
			// Never set to false, so this method always returns true once it finishes.
			bool result = true;
			//バトル用データ
			string savedData = EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_CONF.ToString());
			// Reads back the string that SaveFirstGameData wrote from questGamesConfData.
			questGamesConfData = Json.Deserialize(savedData) as Dictionary<string, object>;
			//敵情報
			questGamesEnemyData = new Dictionary<int, Dictionary<int, Dictionary<string, object>>>();
			// This string exists only after SaveTurnGameData has run at least once.
			string savedEnemyData = EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_ENEMY.ToString());
			Dictionary<string, object> mSaveEnemyData = Json.Deserialize(savedEnemyData) as Dictionary<string, object>;
			// JSON object keys are strings, so area ids and enemy indexes are turned back into
			// ints. For example, key "2" becomes area 2.
			foreach (KeyValuePair<string, object> keyArea in mSaveEnemyData)
			{
				Dictionary<int, Dictionary<string, object>> mEnemyData = new Dictionary<int, Dictionary<string, object>>();
				int areaId = System.Convert.ToInt32(keyArea.Key);
				Dictionary<string, object> mArea = keyArea.Value as Dictionary<string, object>;
				foreach (KeyValuePair<string, object> keyEnemy in mArea)
				{
					int enemyId = System.Convert.ToInt32(keyEnemy.Key);
					Dictionary<string, object> mEnemy = keyEnemy.Value as Dictionary<string, object>;

					mEnemyData.Add(enemyId, mEnemy);
				}

				questGamesEnemyData.Add(areaId, mEnemyData);
			}
			//味方情報
			questGamesPlayerData = new Dictionary<int, Dictionary<string, object>>();
			string savedAllyData = EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_PLAYER.ToString());
			Dictionary<string, object> mSaveAllyData = Json.Deserialize(savedAllyData) as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> keyPlayer in mSaveAllyData)
			{
				// The same key conversion applies here. Saved member dictionaries are taken as
				// they are, so their "position" entries survive the round trip.
				questGamesPlayerData.Add(System.Convert.ToInt32(keyPlayer.Key), keyPlayer.Value as Dictionary<string, object>);
			}
			//一時保存データ
			string savedTempData = EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_TEMP_SAVE.ToString());
			// The temporary data holds the area id, total turn, the panel state and the puzzle
			// score.
			saveTempData = Json.Deserialize(savedTempData) as Dictionary<string, object>;
			// The Dictionary indexer throws if either key is absent. A key saved as null leaves
			// the matching property null.
			startPuzzlePanel = (Dictionary<string, object>)saveTempData[Maingame.GameCommonConf.SAVE_DATA_KEY_START_PUZZLE];
			puzzleScore = (Dictionary<string, object>)saveTempData[Maingame.GameCommonConf.SAVE_DATA_KEY_PUZZLE_SCORE];

			//queryKey
			quest_key = EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_QUEST_KEY.ToString());

			return result;
		}

		/// <summary>
		/// クエスト状態取得
		/// </summary>
		/// <returns>
		/// true:DB取得 false:localデータ取得
		/// </returns>
		public bool SetGameDataByApi(APIResult quest_game_data)
		{
			//バトル用データ
			questGamesConfData = (Dictionary<string, object>)quest_game_data.data["quest_games_conf"];
			//敵情報
			questGamesEnemyData = new Dictionary<int, Dictionary<int, Dictionary<string, object>>>();
			Dictionary<string, object> mQuestGamesEnemy = (Dictionary<string, object>)quest_game_data.data["quest_games_enemy"];
			// The quest key used for resume and continue calls comes from the enemy block's
			// user_quest_id, not from the settings.
			this.quest_key = (string)mQuestGamesEnemy["user_quest_id"];
			// Each area entry is expected to carry a string "area_no" and a list "enemy_list".
			List<object> mAreaList = (List<object>)mQuestGamesEnemy["area_list"];
			foreach(Dictionary<string, object> mArea in mAreaList)
			{
				Dictionary<int, Dictionary<string, object>> mEnemyData = new Dictionary<int, Dictionary<string, object>>();
				string area_no_temp = (string)mArea["area_no"];
				// int.Parse needs a numeric string. An area_no such as "3" becomes key 3.
				int areaId = int.Parse(area_no_temp);
				List<object> mEnemyList = (List<object>)mArea["enemy_list"];
				// Enemy keys are list positions, so an area with three enemies gets keys 0, 1 and
				// 2.
				int mEnemyId = 0;
				foreach(Dictionary<string, object> mEnemy in mEnemyList)
				{
					mEnemyData.Add(mEnemyId, mEnemy);
					mEnemyId ++;
				}
				
				// Dictionary.Add throws if two areas share the same area_no.
				questGamesEnemyData.Add(areaId, mEnemyData);
			}
			//味方情報
			int mPlayerIndex = 0;
			questGamesPlayerData = new Dictionary<int, Dictionary<string, object>>();
			Dictionary<string, object> mQuestGamesPlayer;
			// The team is read from the shared cache under the selected-team key.
			Dictionary<string, object> team_data_api = Cache.getInstance().get(Defs.CACHE_KEY.SELECT_TEAM_DATA.ToString()) as Dictionary<string, object>;
			// A serialize/deserialize round trip through MiniJSON builds new dictionaries, so
			// adding "position" and replacing leader_skill below leave the cached team unchanged.
			team_data_api = MiniJSON.Json.Deserialize(MiniJSON.Json.Serialize(team_data_api)) as Dictionary<string, object>;

			// When this copy is null, the party holds only the supporter (if any), and an error is
			// logged.
			if (team_data_api != null)
			{
				foreach (KeyValuePair<string, object> keyTeam in team_data_api)
				{
					// The leader always takes slot 0 and keeps its own leader_skill. Add throws if
					// the data already has a "position" key.
					if (keyTeam.Key == "leader_unit")
					{//リーダー
						mQuestGamesPlayer = keyTeam.Value as Dictionary<string, object>;
						mQuestGamesPlayer.Add("position", Maingame.GameCommonConf.CHARA_POSITION_0);

						questGamesPlayerData.Add(mPlayerIndex, mQuestGamesPlayer);
						mPlayerIndex++;

					} else if (System.Text.RegularExpressions.Regex.IsMatch(keyTeam.Key, "sub\\d_unit"))
					{//サブユニット
						mQuestGamesPlayer = keyTeam.Value as Dictionary<string, object>;
						int tmpPosition = -1;
						// Only sub1 to sub5 map to slots 1 to 5. A matching key such as
						// "sub6_unit" keeps position -1.
						switch(keyTeam.Key)
						{
							case "sub1_unit":
								tmpPosition = Maingame.GameCommonConf.CHARA_POSITION_1;
								break;
							case "sub2_unit":
								tmpPosition = Maingame.GameCommonConf.CHARA_POSITION_2;
								break;
							case "sub3_unit":
								tmpPosition = Maingame.GameCommonConf.CHARA_POSITION_3;
								break;
							case "sub4_unit":
								tmpPosition = Maingame.GameCommonConf.CHARA_POSITION_4;
								break;
							case "sub5_unit":
								tmpPosition = Maingame.GameCommonConf.CHARA_POSITION_5;
								break;
						}
						// A value that is not a dictionary is skipped, and the party index does
						// not advance.
						if (mQuestGamesPlayer != null)
						{
							mQuestGamesPlayer.Add("position", tmpPosition);

							// Each sub unit's leader_skill is replaced with an empty placeholder
							// (id "0", no actions). This keeps the leader as the only member with
							// a real leader skill.
							Dictionary<string, object> mLeaderSkillDummy = new Dictionary<string, object>();
							Dictionary<string, object> mDummy = new Dictionary<string, object>();
							mLeaderSkillDummy.Add("skill_name", "なし");
							mLeaderSkillDummy.Add("skill_id", "0");
							mLeaderSkillDummy.Add("skill_expla", string.Empty);
							mLeaderSkillDummy.Add("skill_action_list", mDummy);
							mQuestGamesPlayer["leader_skill"] = mLeaderSkillDummy;

							// Party indexes follow the team dictionary's enumeration order, not
							// slot order. The slot lives in "position".
							questGamesPlayerData.Add(mPlayerIndex, mQuestGamesPlayer);
							mPlayerIndex++;
						}
					}
				}
			}
			else
			{
				Debug.LogError("no teamData");
			}

			//サポーターは常に5位置に着かせる
			//(DB仕様：ポジションの仕様は、「1：サブ1、2：サブ2、3：サブ3、4：サブ4、5：サポーター」)
			Dictionary<string, object> supporter_unit_data = Cache.getInstance().get(Defs.CACHE_KEY.SELECT_SUPPORTER_DATA.ToString()) as Dictionary<string, object>;
			// The supporter goes through the same copy step, so setting its position does not
			// touch the cache.
			supporter_unit_data = MiniJSON.Json.Deserialize(MiniJSON.Json.Serialize(supporter_unit_data)) as Dictionary<string, object>;
			// The supporter is added only when it has a "leader_unit" entry.
			if (supporter_unit_data.ContainsKey("leader_unit"))
			{
				mQuestGamesPlayer = supporter_unit_data["leader_unit"] as Dictionary<string, object>;
				// The indexer overwrites any existing "position", so the supporter always takes
				// slot 5. For example, a leader and four subs take indexes 0 to 4, and the
				// supporter gets index 5.
				mQuestGamesPlayer["position"] = Maingame.GameCommonConf.CHARA_POSITION_5;

				questGamesPlayerData.Add(mPlayerIndex, mQuestGamesPlayer);
				mPlayerIndex ++;
			}

			//一時保存データ
			saveTempData = new Dictionary<string, object>();
			// A fresh run starts in area 1 at turn 0, with no saved panels or score. The matching
			// properties are cleared as well.
			saveTempData.Add(Maingame.GameCommonConf.SAVE_DATA_KEY_AREA_ID, 1);
			saveTempData.Add(Maingame.GameCommonConf.SAVE_DATA_KEY_TOTAL_TURN, 0);
			saveTempData.Add(Maingame.GameCommonConf.SAVE_DATA_KEY_START_PUZZLE, null);
			saveTempData.Add(Maingame.GameCommonConf.SAVE_DATA_KEY_PUZZLE_SCORE, null);
			startPuzzlePanel = null;
			puzzleScore = null;

			//一時保存処理
			SaveFirstGameData();

			return true;
		}

		/// <summary>
		/// 初期保存 処理
		/// </summary>
		public void SaveFirstGameData()
		{
			//バトル用データ
			string questGamesConfDataStr = Json.Serialize(questGamesConfData);
			// Only the settings and quest key are written here. The enemy, party and temporary
			// keys wait for SaveTurnGameData.
			EncryptPlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_CONF.ToString(), questGamesConfDataStr);

			//queryKey
			EncryptPlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_QUEST_KEY.ToString(), quest_key);

			// Flushes PlayerPrefs to disk right away.
			PlayerPrefs.Save();
		}

		/// <summary>
		/// ターン終了時　一時保存 処理
		/// </summary>
		public void SaveTurnGameData()
		{
			//「敵」のステータス
			Dictionary<int, Dictionary<int, Dictionary<string, object>>> enemySaveData = battleManager.GetEnemySaveParam();
			//「味方」のステータス
			Dictionary<int, Dictionary<string, object>>   playerSaveData = battleManager.GetPlayerSaveParam();
			//「開始時」条件スキル発動中のスキルリスト
			List<object> startSkillConditionSaveData   = skillManager.GetSkillConditionSaveParam(Maingame.GameCommonConf.SAVE_DATA_SKILL_CONDITION_START);
			//「攻撃時」条件スキル発動中のスキルリスト
			List<object> attackSkillConditionSaveData  = skillManager.GetSkillConditionSaveParam(Maingame.GameCommonConf.SAVE_DATA_SKILL_CONDITION_ATTACK);
			//「防御時」条件スキル発動中のスキルリスト
			List<object> defenseSkillConditionSaveData = skillManager.GetSkillConditionSaveParam(Maingame.GameCommonConf.SAVE_DATA_SKILL_CONDITION_DEFENSE);
			//「回復時」条件スキル発動中のスキルリスト
			List<object> recoverSkillConditionSaveData = skillManager.GetSkillConditionSaveParam(Maingame.GameCommonConf.SAVE_DATA_SKILL_CONDITION_RECOVER);

			// Each state is stored as a JSON string under its own key. SetGameDataByLocal and
			// GetSkillConditionData parse these strings later.
			string playerSaveDataStr = Json.Serialize(playerSaveData);
			EncryptPlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_PLAYER.ToString(), playerSaveDataStr);

			string enemySaveDataStr = Json.Serialize(enemySaveData);
			EncryptPlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_ENEMY.ToString(), enemySaveDataStr);

			string startSkillConditionSaveDataStr = Json.Serialize(startSkillConditionSaveData);
			EncryptPlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_START.ToString(), startSkillConditionSaveDataStr);

			string attackSkillConditionSaveDataStr = Json.Serialize(attackSkillConditionSaveData);
			EncryptPlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_ATTACK.ToString(), attackSkillConditionSaveDataStr);

			string defenseSkillConditionSaveDataStr = Json.Serialize(defenseSkillConditionSaveData);
			EncryptPlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_DEFENSE.ToString(), defenseSkillConditionSaveDataStr);

			string recoverSkillConditionSaveDataStr = Json.Serialize(recoverSkillConditionSaveData);
			EncryptPlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_RECOVER.ToString(), recoverSkillConditionSaveDataStr);

			//ドロップ数（アイテム）
			EncryptPlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_ITEM_DROP_NUM.ToString(),
			                             Json.Serialize(battleManager.GetItemDropNum()));
			//ドロップ数（価格）
			EncryptPlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_MONEY_NUM.ToString(),
			                             Json.Serialize(battleManager.GetMoneyNum()));


			//一時保存です
			saveTempData[Maingame.GameCommonConf.SAVE_DATA_KEY_AREA_ID] = questManagerCs.nowAreaId;
			// The area id and turn count come from the quest manager's fields at the moment of
			// saving.
			saveTempData[Maingame.GameCommonConf.SAVE_DATA_KEY_TOTAL_TURN] = questManagerCs._totalTurn;
			// The current panel layout and puzzle score are stored so a resumed run can restore
			// the board.
			saveTempData[Maingame.GameCommonConf.SAVE_DATA_KEY_START_PUZZLE] = _puzzleManager.GetNowPanelData();
			saveTempData[Maingame.GameCommonConf.SAVE_DATA_KEY_PUZZLE_SCORE] = _puzzleManager.GetNowPuzzleScore();

			// Unlike SaveFirstGameData, this method does not call PlayerPrefs.Save. Unity writes
			// the values to disk on its own schedule, such as on quit.
			string saveTempDataStr = Json.Serialize(saveTempData);
			EncryptPlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_TEMP_SAVE.ToString(), saveTempDataStr);
		}

		/// <summary>
		/// RubyRing消費することで、主線クエストの中断から再開します。
		/// </summary>
		/// <returns>The quest game continue.</returns>
		public IEnumerator ExeQuestGameContinue(System.Action<bool> callback)
		{
			// Stays null until the API coroutine's callback runs. The wait below ensures that
			// callback has run before the status is read.
			APIResult resultContinue = null;
			yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.ExeQuestGameContinue(quest_key, (APIResult result) =>
			{
				resultContinue = result;
			}));

			// On success, the wallet is set to the server's after_wallet value and callback(true)
			// is called.
			if (resultContinue.apiStatus == APIResult.STATUS.OK)
			{
				Dictionary<string,object> continue_result = (Dictionary<string,object>)resultContinue.data["result"];
				this.userInfoWallet = System.Convert.ToInt32(continue_result["after_wallet"]);
				callback(true);
			}
			else
			{
				// On failure, only the fatal error dialog opens; the callback is not called.
				SingletonMonoBehaviour<APIManager>.Instance.OpenFatalErrorDialog();
			}
			yield break;
		}

		/// <summary>
		/// 一時保存データ　削除 処理
		/// </summary>
		public void DeleteGameData()
		{
			//バトル用データ
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_CONF.ToString());

			//敵用データ
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_ENEMY.ToString());

			//味方用データ
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_PLAYER.ToString());

			//queryKey
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_QUEST_KEY.ToString());

			//一時保存データ
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_TEMP_SAVE.ToString());

			//バックグラウンド画像「遠方（後ろ）」
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_BKIMG_URL_BACK.ToString());

			//バックグラウンド画像「スクロール（前）」
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_BKIMG_URL_FRONT.ToString());

			//条件スキル
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_START.ToString());
			// Each condition-skill list has its own key, matching the four keys that
			// SaveTurnGameData writes.
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_ATTACK.ToString());
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_DEFENSE.ToString());
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_RECOVER.ToString());

			//ドロップ数（アイテム&価格）
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_ITEM_DROP_NUM.ToString());
			// Clears the drop counts so a new run starts from zero in GetItemDropData and
			// GetMoneyData.
			PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_MONEY_NUM.ToString());


			// Flushes the deletions to disk.
			PlayerPrefs.Save();
		}

		/// <summary>
		/// バックグラウンド画像「遠方（後ろ）」
		/// </summary>
		public string GetQuestAreaImageBackUrl()
		{
			// Reads a background URL that nothing in this class writes. DeleteGameData clears it.
			return EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_BKIMG_URL_BACK.ToString());
		}

		/// <summary>
		/// バックグラウンド画像「スクロール（前）」
		/// </summary>
		public string GetQuestAreaImageFrontUrl()
		{
			return EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_BKIMG_URL_FRONT.ToString());
		}

		/// <summary>
		/// 本人魂取得
		/// </summary>
		/// <param name="callback"></param>
		public IEnumerator GetUserInfoWallet(System.Action<int> callback)
		{
			// Waits one frame before reading the wallet from UserInfoManager.
			yield return null;
			int wallet = SingletonMonoBehaviour<UserInfoManager>.Instance.UserWallet;
			callback(wallet);
		}

		/// <summary>
		/// クエスト基本情報　データ取得
		/// </summary>
		/// <returns>The m puzzle conf.</returns>
		public Dictionary<string, object> getMPuzzleConf()
		{
			// Returns the stored instance itself, so any caller's changes are shared with every
			// other reader.
			return questGamesConfData;
		}

		/// <summary>
		/// クエスト名　データ取得
		/// </summary>
		/// <param name="type">Type.</param>
		public string GetQuestTitle(string type)
		{
			string result = string.Empty;
			// "main" gives quest_name and "sub" gives stage_name. Any other type returns an empty
			// string.
			switch(type)
			{
				case "main":
					result = (string)questGamesConfData["quest_name"];
					break;
				case "sub":
					result = (string)questGamesConfData["stage_name"];
					break;
			}
			return result;
		}

		/// <summary>
		/// クエスト敵 データ取得
		/// </summary>
		/// <returns>The m puzzle conf.</returns>
		public Dictionary<int, Dictionary<int, Dictionary<string, object>>> getAreaEnemyData()
		{
			return questGamesEnemyData;
		}

		/// <summary>
		/// クエスト自分パーティ データ取得
		/// </summary>
		/// <returns>The m puzzle conf.</returns>
		public Dictionary<int, Dictionary<string, object>> getPlayerData()
		{
			return questGamesPlayerData;
		}


		/// <summary>
		/// 条件スキルリストデータ取得
		/// </summary>
		/// <returns>ターン終了時にsaveしておいた条件スキルリスト</returns>
		/// <param name="type">実行タイミングを区別するアルファベット</param>
		public List<Dictionary<string, object>> GetSkillConditionData(string type)
		{
			List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();

			string save_skill_list_str = string.Empty;
			// Expects one of the four short type strings defined in GameCommonConf. Any other
			// value leaves the string empty and the result empty.
			switch(type)
			{
				case Maingame.GameCommonConf.SAVE_DATA_SKILL_CONDITION_START:
					save_skill_list_str = EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_START.ToString());
					break;
				case Maingame.GameCommonConf.SAVE_DATA_SKILL_CONDITION_ATTACK:
					save_skill_list_str = EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_ATTACK.ToString());
					break;
				case Maingame.GameCommonConf.SAVE_DATA_SKILL_CONDITION_DEFENSE:
					save_skill_list_str = EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_DEFENSE.ToString());
					break;
				case Maingame.GameCommonConf.SAVE_DATA_SKILL_CONDITION_RECOVER:
					save_skill_list_str = EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_RECOVER.ToString());
					break;
			}

			// An empty string, a parse that is not a list, or an empty list all return an empty
			// list.
			if(save_skill_list_str != string.Empty)
			{
				List<object> saveSkillList = Json.Deserialize(save_skill_list_str) as List<object>;
				if(saveSkillList != null && saveSkillList.Count > 0)
				{
					foreach(object saveSkill in saveSkillList)
					{
						// List elements that are not dictionaries are added as null.
						result.Add(saveSkill as Dictionary<string, object>);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// ドロップ数データ取得
		/// </summary>
		/// <returns>ゲーム終了時にsaveしておいたドロップ数をもとに、最新のアイテム数をreturn</returns>
		public int GetItemDropData()
		{
			int drop_num = 0;

			string save_str = EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_ITEM_DROP_NUM.ToString());
			if(save_str != string.Empty)
			{
				// The saved text is the JSON form of an int. "7" gives 7, while "0" or "-2" leave
				// 0. Text that is not numeric makes Convert.ToInt32 throw.
				if(System.Convert.ToInt32(save_str) > drop_num)
				{
					drop_num = System.Convert.ToInt32(save_str);
				}
			}
			return drop_num;
		}

		/// <summary>
		/// ドロップ数データ取得
		/// </summary>
		/// <returns>ゲーム終了時にsaveしておいたドロップ数をもとに、最新の魂数をreturn</returns>
		public int GetMoneyData()
		{
			int money_num = 0;

			string save_str = EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_MONEY_NUM.ToString());
			if(save_str != string.Empty)
			{
				// The same rule applies as for item drops. A saved "150" gives 150, and zero or
				// negative values give 0.
				if(System.Convert.ToInt32(save_str) > money_num)
				{
					money_num = System.Convert.ToInt32(save_str);
				}
			}
			return money_num;
		}
	}
}
