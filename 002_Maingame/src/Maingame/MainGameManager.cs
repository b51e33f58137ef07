/*
 * Drives one quest run from setup to the scene change. On wake it builds game state from a locally
 * saved session if one exists, or otherwise from API data held in the shared Cache. A per-frame
 * state machine then hands control to the quest manager and waits for it to report the quest over,
 * and the end steps run only once. At the end it packs the score into an encrypted string and
 * deletes the saved session. On a win it loads the result scene; otherwise it posts the result,
 * syncs user data and returns Home.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;

namespace Maingame
{
	public class MainGameManager : MonoBehaviour {
		public enum MainGameStatus{
			GAME_INIT = 0,
			GAME_START = 1,
			GAME_END = 2,
			END = 3,
		}
		/// <summary>
		/// Set to GAME_INIT in Start and only moves forward; END is terminal, so the end steps
		/// cannot repeat.
		/// </summary>
		MainGameStatus main_game_status;
		[SerializeField] protected QuestManager questManagerCs;
		[SerializeField] protected PuzzleManager puzzleManager;
		private GameDataAPI gameDataApi;

		public bool IsGameReturn { get; private set; }

		void Awake () {
			this.gameDataApi = this.GetComponent<GameDataAPI> ();
			IsGameReturn = false;

			//戦闘前のポップアップ
			if(PlayerPrefs.HasKey (Defs.PLAYER_PREFS_KEY.MAINGAME_CONF.ToString())) {
				//ローカルからデータを読み出しゲーム状態からゲームがスタート
				gameDataApi.SetGameDataByLocal();
				// Marks this run as resuming a saved session rather than starting fresh.
				IsGameReturn = true;
			}
			else{
				//GET通信から取得したデータでゲーム状態を作成。
				APIResult dataResult = (APIResult)Cache.getInstance().get(Defs.CACHE_KEY.MAINGAME_DATA.ToString());
				// Only these two exception types are caught and printed; the game then carries on
				// with whatever state was already set.
				try{
					this.gameDataApi.SetGameDataByApi(dataResult);
				}
				catch(ArgumentOutOfRangeException e){
					print (e.ToString ());
				}
				catch(InvalidCastException e){
					print (e.ToString ());
				}
			}
		}

		private void Start () {
			this.main_game_status = MainGameStatus.GAME_INIT;
		}
		
		private void Update () {
			switch(this.main_game_status){
			case MainGameStatus.GAME_INIT :
				// Status advances before the quest manager is told to start, so this branch runs
				// on a single frame.
				this.main_game_status = MainGameStatus.GAME_START;
				this.questManagerCs.setStatus_GAMEINIT();

				break;
				
			case MainGameStatus.GAME_START :
				if( this.questManagerCs.resultQuestEndFlg ){
					this.main_game_status = MainGameStatus.GAME_END;
				}
				break;
				
			case MainGameStatus.GAME_END :
				// Must run before the send coroutine, because on a loss it leaves the encrypted
				// result in the Cache, where MainGameResultDataSend reads it back.
				this.MainGameResultData();
				this.gameDataApi.DeleteGameData();

				if(this.questManagerCs.resultWinFlg == GameCommonConf.GAME_WIN){
					StartCoroutine( MoveScene("MainGameResult") );
				}
				else{
					StartCoroutine("MainGameResultDataSendEnd");
				}

				this.main_game_status = MainGameStatus.END;
				
				break;
				
			case MainGameStatus.END:
				//何もさせない
				
				break;
				
			}
		}
		/// <summary>
		/// 結果を送るリザルトデータ
		/// </summary>
		void MainGameResultData(){
			Cache cache = Cache.getInstance(); 

			string sendData = string.Empty;
			// Builds comma-separated key:value pairs, each with a trailing comma, starting
			// "id:...,status:...,".
			sendData+="id:"+this.gameDataApi.quest_key+",";
			sendData+="status:"+this.questManagerCs.resultWinFlg+",";
			// Sends one less than the current area id, so area 4 is reported as 3.
			sendData+="area:" + (this.questManagerCs.nowAreaId-1) + ",";
			sendData+="total_combo:"+this.puzzleManager._totalCombo+",";
			sendData+="max_combo:"+this.puzzleManager._maxCombo+",";
			sendData+="total_chain:"+this.puzzleManager._totalChain+",";
			sendData+="max_chain:"+this.puzzleManager._maxChain+",";
			sendData+="max_panel:"+this.puzzleManager._maxPanel+",";
			sendData+="total_turn:"+this.questManagerCs._totalTurn+","; 
			string sendDataEnc = CryptAES.getEncryptString(sendData);
			
			if(this.questManagerCs.resultWinFlg == GameCommonConf.GAME_WIN){
				//ローカルに保存。
				EncryptPlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_RESULT_KEY.ToString(), sendDataEnc); 
			}
			else{
				cache.set (Defs.CACHE_KEY.MAINGAME_DATA_RESULT_KEY.ToString(), sendDataEnc);			
			}
		}

		/// <summary>
		/// メインゲームのPOST リザルトの送信が終了したら
		/// </summary>
		IEnumerator MainGameResultDataSendEnd(){
			yield return StartCoroutine("MainGameResultDataSend");
			SingletonMonoBehaviour<UserInfoManager>.Instance.SyncServer();
			// Waits until the user info sync reports ready before leaving for Home.
			yield return StartCoroutine(SingletonMonoBehaviour<UserInfoManager>.Instance.WaitForReady(() => {}));
			StartCoroutine( MoveScene("Home") );
		}

		/// <summary>
		/// メインゲームのPOST リザルトの送信
		/// </summary>
		IEnumerator MainGameResultDataSend(){
			Cache cache = Cache.getInstance();			
			//クエスト結果の登録
			string resultStrEnc = (string)cache.get(Defs.CACHE_KEY.MAINGAME_DATA_RESULT_KEY.ToString());
			
			APIResult quest_game_result = null;
			yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.ExeQuestGameResult(
				resultStrEnc,
				(APIResult result) => {
					quest_game_result = result;
				}
				));
			// Unit data is only updated on an OK status; any other status leaves it unchanged.
			if(quest_game_result.apiStatus == APIResult.STATUS.OK){
				Dictionary<string, object> questGameResult = (Dictionary<string, object>)quest_game_result.data["quest_game_result"]; 
				List<object> encounteredUnitIds = (List<object>)questGameResult["encountered_unit_list"];
				SingletonMonoBehaviour<UnitModelManager>.Instance.UpdateUnitDataListInEncounteredUnitIds(encounteredUnitIds);
			}
		}
		
		IEnumerator MoveScene(string scene){
			// Waits 0.1 seconds before loading the named scene.
			yield return new WaitForSeconds(0.1f);			
			Application.LoadLevel(scene);
		}
	}
}
