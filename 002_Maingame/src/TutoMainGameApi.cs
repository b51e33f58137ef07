using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The tutorial battle's server calls, run from the screens' TutoScene onStart: Boot (screen TutoMainGameBoot)
/// fetches the battle of TUTORIAL_MAINGAME_ID and loads it; SendResult (scene TutoMainGameResult) sends its result.
/// </summary>
public class TutoMainGameApi : MonoBehaviour
{
	public void Boot()
	{
		StartCoroutine(BootRoutine());
	}

	public void SendResult()
	{
		StartCoroutine(SendResultRoutine());
	}

	private IEnumerator BootRoutine()
	{
		string key = Defs.TUTO_PLAYER_PREFS_KEY.TUTORIAL_MAINGAME_ID.ToString();
		// The first battle comes before TutoCharaSelectView saves the next one.
		if (PlayerPrefs.GetString(key).Length == 0) {
			PlayerPrefs.SetString(key, Defs.TUTORIAL_MAINGAME_START.ToString());
		}
		TutoMenuMain.Instance.ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);
		APIResult game = null;
		yield return StartCoroutine(APIManager.Instance.TutorialGetQuestGame(System.Convert.ToInt32(PlayerPrefs.GetString(key)), result => {
			game = result;
		}));
		if (game.apiStatus != APIResult.STATUS.OK) {
			yield break;
		}
		Cache.getInstance().set(Defs.CACHE_KEY.SELECT_TEAM_DATA.ToString(), UnitDataManager.Instance.GetActiveTeam().TeamData);
		// A battle without a chosen supporter has none.
		if (Cache.getInstance().get(Defs.CACHE_KEY.SELECT_SUPPORTER_DATA.ToString()) == null) {
			Cache.getInstance().set(Defs.CACHE_KEY.SELECT_SUPPORTER_DATA.ToString(), new Dictionary<string, object>());
		}
		Cache.getInstance().set(Defs.CACHE_KEY.MAINGAME_DATA.ToString(), game);
		// A battle left by a restart is played again from its start.
		PlayerPrefs.DeleteKey(Defs.PLAYER_PREFS_KEY.MAINGAME_CONF.ToString());
		Application.LoadLevel("TutoMainGame");
	}

	private IEnumerator SendResultRoutine()
	{
		APIResult sent = null;
		yield return StartCoroutine(APIManager.Instance.TutorialGetQuestGameResult(System.Convert.ToInt32(PlayerPrefs.GetString(Defs.TUTO_PLAYER_PREFS_KEY.TUTORIAL_MAINGAME_ID.ToString())), result => {
			sent = result;
		}));
		if (sent.apiStatus == APIResult.STATUS.OK) {
			UserInfoManager.Instance.SyncServer();
			UnitDataManager.Instance.refreshUserUnit();
		}
	}
}
