/*
 * Decides at boot whether to resume an interrupted result, resume or abandon an interrupted game,
 * or start a new quest. Start checks encrypted prefs for a saved result first and then for a saved
 * game configuration, and either case hands control to a dialog whose buttons call
 * GotoMainGameResult, GotoMaingame, GotoEnd or GotoHome. With nothing saved it clears the
 * saved-game prefs, requests the quest from the server, caches the reply, preloads textures and
 * calls GotoMaingame to load the MainGame scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainGameBoot : MonoBehaviour
{
	bool MaingGameChek = false;
	/// <summary>
	/// True when the encrypted MAINGAME_CONF pref is non-empty, meaning an interrupted game was
	/// saved.
	/// </summary>
	bool gotoMainGame = false;
	/// <summary>
	/// True when a saved result key exists; it is checked before gotoMainGame, so it takes
	/// precedence.
	/// </summary>
	bool gotoMainGameResult;
	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, so the yields below wait on server calls and
	/// downloads without blocking the frame.
	/// </summary>
	IEnumerator Start()
	{
		gotoMainGameResult = !string.IsNullOrEmpty(EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_RESULT_KEY.ToString()));
		gotoMainGame = !string.IsNullOrEmpty(EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_CONF.ToString()));

		//中断されたゲーム結果が存在したら、再開するか確認する
		if (gotoMainGameResult) {

            // Yes goes to the result scene and leaves the saved data in place; No deletes all
            // saved-game prefs through GotoHome.
            SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(550, 250);
            SingletonMonoBehaviour<CommonDialog>.Instance.Title = "ゲーム結果が中断されました";
            SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = "\n前回中断されたゲームを\n再開しますか？";
            SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton(0, "はい", GotoMainGameResult);
            SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton(1, "いいえ", GotoHome);
            SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();

            // Ends Start here; the flow continues only from whichever dialog button the player
            // presses.
            yield break;
		}
		
		//中断されたゲームが存在したら、再開するか確認する
		if (gotoMainGame) {

			// Every one of the twelve keys read in TempDataCheck must be non-empty; one missing
			// key sends the player to the inconsistency dialog instead of the resume prompt.
			MaingGameChek = TempDataCheck();

			if(MaingGameChek == true){

                SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(550, 250);
                SingletonMonoBehaviour<CommonDialog>.Instance.Title = "ゲームが中断されました";
                SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = "\n前回中断されたゲームを\n再開しますか？";
                // Yes calls GotoMaingame directly, skipping the quest request and downloads below;
                // No calls GotoEnd, which reports the run to the server before going home.
                SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton(0, "はい", GotoMaingame);
                SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton(1, "いいえ", GotoEnd);
                SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();

                yield break;

			}else{

                // With inconsistent saved data, the dialog offers one button, which clears the
                // saved data and returns home.
                SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(550, 250);
                SingletonMonoBehaviour<CommonDialog>.Instance.Title = "ゲームが中断されました";
                SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = "\n中断データに不整合が起きた為タイトルに戻ります。";
                SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton(0, "はい", GotoHome);
                SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();

				yield break;
			}

		}

        SingletonMonoBehaviour<MenuMain>.Instance.ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY_WITH_TIPS);
        
        // ゲーム起動時には一時情報エリア削除
        TempDataDelete();


        // Lowers the thread priority Unity uses for background asset loading while the textures
        // below are fetched.
        Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;

        // ローカルからステージIDを取得.
        Dictionary<string, object> stage_data = Cache.getInstance().get(Defs.CACHE_KEY.SELECT_STAGE_DATA.ToString()) as Dictionary<string, object>;
        // stage_id stays 0 when the key is absent; Convert.ToInt32 accepts a boxed int, long or
        // numeric string, e.g. 12L becomes 12.
        int stage_id = 0;
        object stage_id_temp;
        if (stage_data.TryGetValue("stage_id", out stage_id_temp))
        {
            stage_id = System.Convert.ToInt32(stage_id_temp);
        }

        // leader_unit must exist and hold string mid and u_unit_id; a missing key throws
        // KeyNotFoundException and a non-string value throws InvalidCastException.
        Dictionary<string, object> supporterData = Cache.getInstance().get(Defs.CACHE_KEY.SELECT_SUPPORTER_DATA.ToString()) as Dictionary<string, object>;
        Dictionary<string, object> supporterLeaderUnit = supporterData["leader_unit"] as Dictionary<string, object>;
        string supportersMid = (string)supporterLeaderUnit["mid"];
        string supportersUUnitId = (string)supporterLeaderUnit["u_unit_id"];

        // quest_game is set inside the callback; yielding on the nested coroutine waits for
        // GetQuestGame to finish before the status is read.
        APIResult quest_game = null;
        yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetQuestGame(stage_id, supportersMid, supportersUUnitId, result =>
			{
				quest_game = result;
			}));

		if(quest_game.apiStatus == APIResult.STATUS.OK){

			// Stores the active team and the whole API result in the cache under SELECT_TEAM_DATA
			// and MAINGAME_DATA before the scene changes.
			Cache.getInstance().set(Defs.CACHE_KEY.SELECT_TEAM_DATA.ToString(), SingletonMonoBehaviour<UnitDataManager>.Instance.GetActiveTeam().TeamData);
			Cache.getInstance().set(Defs.CACHE_KEY.MAINGAME_DATA.ToString(), quest_game);

			// 画像取得-背景画像TopLeft
			var questGamesConfData = (Dictionary<string, object>)quest_game.data["quest_games_conf"];
			// Each background URL goes into prefs only after its download coroutine finishes; both
			// URLs are among the keys TempDataCheck requires for a resume.
			string image_back_url = (string)questGamesConfData["bg_back_url"];
			// ※ApiDefineで使用しているため空チェック不要
			yield return StartCoroutine(ResourceManager.GetTextureWithVersion(image_back_url, imgCheckCallBack));
			EncryptPlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_BKIMG_URL_BACK.ToString(), image_back_url);

			// 画像取得-背景画像BottomRight
			string image_front_url = (string)questGamesConfData["bg_front_url"];
			// ※ApiDefineで使用しているため空チェック不要
			yield return StartCoroutine(ResourceManager.GetTextureWithVersion(image_front_url, imgCheckCallBack));
			EncryptPlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_BKIMG_URL_FRONT.ToString(), image_front_url);

			//------------------------------------------------------------------------
			var questGamesEnemy = (Dictionary<string, object>)quest_game.data["quest_games_enemy"];
			// Downloads each enemy's unit texture one at a time across every area; enemies without
			// m_unit_id are skipped, and every entry must be a dictionary or the foreach cast
			// throws.
			var questGameAreaData = (List<object>)questGamesEnemy["area_list"];
			foreach (Dictionary<string, object> areaData in questGameAreaData)
			{
				var enemyList = (List<object>)areaData["enemy_list"];
				foreach(Dictionary<string, object> enemy in enemyList)
				{
					object mUnitId;
					if (enemy.TryGetValue("m_unit_id", out mUnitId))
					{
						yield return StartCoroutine(ResourceManager.GetUnitTexture(System.Convert.ToInt32(mUnitId), imgCheckCallBack));
					}
				}
			}

			//------------------------------------------------------------------------
			//メインゲーム開始
			GotoMaingame();
		}else if(quest_game.apiStatus == APIResult.STATUS.NG){
			// Only OK and NG are handled; on NG the indicator is hidden and the server message is
			// shown, or a fixed failure text when the message is empty.
			SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY_WITH_TIPS);
			string error_text = quest_game.apiMessage;
			if (error_text.Length == 0)
			{
				error_text = "データ取得に失敗しました";
			}

            SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(550, 250);
            SingletonMonoBehaviour<CommonDialog>.Instance.Title = string.Empty;
            SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = error_text;
            SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton(0, "はい", GotoHome);
            SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();
        }
    }

	/// <summary>
	/// 画像表示判定.
	/// </summary>
	/// <param name="tex">Tex.</param>
	public void imgCheckCallBack(Texture2D tex)
	{
	}

    /// <summary>
    /// ゲーム結果表示へ遷移する
    /// </summary>
    public void GotoMainGameResult()
    {
        SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.MainGameResult);
    }

	public void GotoMaingame(){
		// Started by method name, so the string must match GotoMaingameExec exactly.
		StartCoroutine("GotoMaingameExec");
	}


	/// <summary>
	/// Shows the indicator for two seconds of scaled time, then destroys the audio and menu
	/// singletons and loads MainGame; MenuMain is destroyed before Application.LoadLevel runs.
	/// </summary>
	public IEnumerator GotoMaingameExec(){

		SingletonMonoBehaviour<MenuMain>.Instance.ShowLoadingIndicator (Defs.LOADING_INDICATOR_TYPE.JERRY_WITH_TIPS);

		yield return new WaitForSeconds(2);
		
		SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator (Defs.LOADING_INDICATOR_TYPE.JERRY_WITH_TIPS);

		// バトル時のBGM再生にて.
		if (GameObject.Find("AudioManager") != null)
		{
            // GameObject.Find by name guards this destroy, so nothing is destroyed when no object
            // named AudioManager exists.
            Destroy(SingletonMonoBehaviour<AudioManager>.Instance.gameObject);
		}
						
		// メインメニューを破棄して遷移する
		Destroy(SingletonMonoBehaviour<MenuMain>.Instance.gameObject);
		if (GameObject.Find("HideSide") != null)
		{
            SingletonMonoBehaviour<HideSide>.Instance.SetActive(false);
        }
		
		//シーン遷移
		Application.LoadLevel("MainGame");
	}

	/// <summary>
	/// ゲーム中断データ不整合修正。クエストを失敗が返された場合の処理。
	/// </summary>
	public void GotoEnd()
	{
        StartCoroutine("GotoEndExec");
	}

	/// <summary>
	/// Reports the interrupted run to the server with every counter at 0, then clears the saved
	/// data and goes home whatever the reply.
	/// </summary>
	public IEnumerator GotoEndExec()
	{
		//ゲームを失敗して終了しても、スコアを保存する
		string quest_key = EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_QUEST_KEY.ToString());
		
		string resultStr = string.Empty;
		// Builds a comma-terminated key:value list, e.g. quest key abc gives
		// id:abc,status:5,area:0,total_combo:0,max_combo:0,total_chain:0,max_chain:0,max_panel:0,total_turn:0,
		// before AES encryption.
		resultStr = resultStr + "id:" + quest_key + ",";
		resultStr = resultStr + "status:" + 5 + ",";	
		resultStr += "area:0,";
		resultStr += "total_combo:0,";
		resultStr += "max_combo:0,";
		resultStr += "total_chain:0,";
		resultStr += "max_chain:0,";
		resultStr += "max_panel:0,";
		resultStr += "total_turn:0,";

		string resultStrEnc = CryptAES.getEncryptString(resultStr);

		APIResult quest_game_result = null;
		yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.ExeQuestGameResult(resultStrEnc, result =>
		{
				quest_game_result = result;
		}));
        
        // A non-OK status skips the encountered-unit update, but the saved data is still deleted
        // and the player still goes home.
        if (quest_game_result.apiStatus == APIResult.STATUS.OK)
        {
            
            var questGameResult = (Dictionary<string, object>)quest_game_result.data["quest_game_result"];
           
            var encounteredUnitIds = (List<object>)questGameResult["encountered_unit_list"];
			SingletonMonoBehaviour<UnitModelManager>.Instance.UpdateUnitDataListInEncounteredUnitIds(encounteredUnitIds);
        }


		TempDataDelete();

		SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.Home);
	}

	/// <summary>
	/// ゲーム中断データ不整合修正。ホームへ遷移.
	/// </summary>
	public void GotoHome()
	{
		//メインゲーム中断データ削除
		TempDataDelete();
		
		SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.Home);

	}


	/// <summary>
	/// Checks the temporary data.
	/// </summary>
	/// <returns><c>true</c>, if all temporary data exists, <c>false</c> otherwise.</returns>
	private bool TempDataCheck()
	{
		// Starts true and turns false on any empty or missing key, with no early return;
		// MAINGAME_ENEMY and MAINGAME_DATA_RESULT_KEY are not checked.
		bool check = true;

		if (string.IsNullOrEmpty(EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_CONF.ToString()))){
			check = false;
		}

		if (string.IsNullOrEmpty(EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_PLAYER.ToString()))){
			check = false;
		}

		if (string.IsNullOrEmpty(EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_QUEST_KEY.ToString()))){
			check = false;
		}

		if (string.IsNullOrEmpty(EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_TEMP_SAVE.ToString()))){
			check = false;
		}

		if (string.IsNullOrEmpty(EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_BKIMG_URL_BACK.ToString()))){
			check = false;
		}

		if (string.IsNullOrEmpty(EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_BKIMG_URL_FRONT.ToString()))){
			check = false;
		}

		if (string.IsNullOrEmpty(EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_START.ToString()))){
			check = false;
		}

		if (string.IsNullOrEmpty(EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_ATTACK.ToString()))){
			check = false;
		}

		if (string.IsNullOrEmpty(EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_DEFENSE.ToString()))){
			check = false;
		}

		if (string.IsNullOrEmpty(EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_RECOVER.ToString()))){
			check = false;
		}

		if (string.IsNullOrEmpty(EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_ITEM_DROP_NUM.ToString()))){
			check = false;
		}
		
		if (string.IsNullOrEmpty(EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_MONEY_NUM.ToString()))){
			check = false;
		}
		
		return check;
	}
	
	/// <summary>
	/// Deletes the temporary data.
	/// </summary>
	private void TempDataDelete()
	{
		// Deletes through PlayerPrefs directly: the twelve checked keys plus MAINGAME_ENEMY and
		// MAINGAME_DATA_RESULT_KEY.
		PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_CONF.ToString());
		PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_ENEMY.ToString());
		PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_PLAYER.ToString());
		PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_QUEST_KEY.ToString());
		PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_TEMP_SAVE.ToString());
		PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_BKIMG_URL_BACK.ToString());
		PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_BKIMG_URL_FRONT.ToString());
		PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_START.ToString());
		PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_ATTACK.ToString());
		PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_DEFENSE.ToString());
		PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_SKILL_CONDITION_RECOVER.ToString());
		PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_ITEM_DROP_NUM.ToString());
		PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_MONEY_NUM.ToString());
		PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_RESULT_KEY.ToString());

		// PlayerPrefs.Save writes the deletions to disk at once instead of waiting for the
		// application to quit.
		PlayerPrefs.Save();

		return;
	}

}
