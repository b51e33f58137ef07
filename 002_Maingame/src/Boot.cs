/*
 * Runs the boot scene. Awake sets the frame rate and clears two APIManager caches. Start then
 * creates or authenticates the user, fetches boot info and hands it to LoadBootData. LoadBootData
 * activates the data managers, keeps them across scene loads, copies optional boot fields into
 * Cache and PlayerPrefs, and either jumps to the asset-bundle scene or loads thumbnail atlases
 * through SetAssetBundleData. Start then reads the user's tutorial state and saved main-game data
 * to choose the tutorial, the main-game resume scene or Home. _nextScene is shared by both
 * coroutines, and a fatal error dialog ends the sequence at each failed step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Boot : MonoBehaviour
{
    public GameObject ObjLoading = null;
    /// <summary>
    /// Manager objects start inactive and are switched on in LoadBootData, which then waits for
    /// each singleton to report ready.
    /// </summary>
    public GameObject ObjUnitDataManager = null;
    public GameObject ObjUserInfoManager = null;
	
	//遷移先のシーン
	private enum NEXT_SCENE { Title, TutoRule, Home, MainGameBoot, LoadAssetBundle }

	/// <summary>
	/// Handle of the bundle download in progress, disposed and cleared after each bundle or on
	/// error.
	/// </summary>
	WWW www = null;
	/// <summary>
	/// Starts as Home. LoadBootData may change it to LoadAssetBundle, and each final branch of
	/// Start assigns it again before loading.
	/// </summary>
	private string _nextScene = NEXT_SCENE.Home.ToString() ;

	/// <summary>
	/// Descriptors with url and version keys, read back from the thumbnail JSON saved in
	/// PlayerPrefs.
	/// </summary>
	private List<object> assetBundleList = null;

	/// <summary>
	/// When true and there is no stored AUTH_CODE, Start calls TutorialSetInitData and the tutorial
	/// branch is bypassed.
	/// </summary>
	private bool _tutorialSkip = false;
	/// <summary>
	/// Set in Start; gotoMainGame and gotoMainGameResult together route a returning user to
	/// MainGameBoot.
	/// </summary>
	private bool gotoTutorial, gotoMainGame, gotoMainGameResult;



	/*
	*  起動シーン
	*/
	void Awake ()
	{
		// Asks Unity to render at 60 frames per second.
		Application.targetFrameRate = 60 ;
		// Awake runs before Start, so both APIManager caches are already cleared when the boot
		// requests begin.
		SingletonMonoBehaviour<APIManager>.Instance.ClearUnitBookListCache ();
		SingletonMonoBehaviour<APIManager>.Instance.ClearUserInfoCache ();
	}

	IEnumerator Start()
    {
		//続きからのデータ
		string resumeScene = PlayerPrefs.GetString(Defs.TUTO_PLAYER_PREFS_KEY.RESUME_SCENE.ToString());

		//アクセストークン保存の有無を見て初回起動かどうか
		gotoTutorial = string.IsNullOrEmpty(PlayerPrefs.GetString("AUTH_CODE"));

		//ユーザー新規登録　認証と同時にユーザー情報を取得
		yield return StartCoroutine(GetComponent<UserCreate>().CreateUserExec());
		// An empty user id after CreateUserExec means no user could be created or authenticated,
		// for example during maintenance, so boot stops after the fatal dialog.
		if(User.GetUserId().Length == 0)
		{
			//メンテナンス中はユーザー情報も取れないため
			SingletonMonoBehaviour<APIManager>.Instance.OpenFatalErrorDialog ();
			//ここで回収されないエラーが起きた場合は止める

			yield break;
		}

		//チュートリアルスキップ処理
		if(_tutorialSkip && gotoTutorial)
		{
			// Runs only on a first launch with the skip flag set; its result goes to an empty
			// callback and is ignored.
			yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.TutorialSetInitData(TutorialSetInitDataResponce));
		}

		// Non-empty encrypted entries mean a main game's settings or result data were saved and
		// remain, which sends the user to MainGameBoot.
		gotoMainGame = !string.IsNullOrEmpty(EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_CONF.ToString()));
		gotoMainGameResult = !string.IsNullOrEmpty(EncryptPlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.MAINGAME_DATA_RESULT_KEY.ToString()));


		// Filled inside the callback, so it is only read after the GetBootInfo coroutine has
		// finished.
		APIResult ret = null;
		//起動に必要な情報をもらう
		yield return StartCoroutine( SingletonMonoBehaviour<APIManager>.Instance.GetBootInfo( (APIResult result) =>
		{
			ret = result;
		} ) );

		//正常でない場合
        if (ret.apiStatus != APIResult.STATUS.OK && ret.apiStatus != APIResult.STATUS.RETRY)
        {
			// Failures other than OK and RETRY always stop boot, and the fatal dialog opens only
			// when the interruption status is OK. A RETRY result goes on to LoadBootData like OK.
			if(SingletonMonoBehaviour<APIManager>.Instance.GetInterruptionStatus() == APIResult.STATUS.OK)
			{
				//途中抜け
				SingletonMonoBehaviour<APIManager>.Instance.OpenFatalErrorDialog ();
			}
			yield break;
		}else
        {
			//正常の場合
            yield return StartCoroutine(LoadBootData(ret));
        }

		// Only an explicitly null tutclr_time counts as not cleared; a missing key leaves the user
		// treated as having finished the tutorial.
		bool tutoClear = true ;

		//続きが必要か
		APIResult retUser = null;
		yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetMyUserInfo((APIResult result) =>
		{
			retUser = result;
		}));
		if(retUser.apiStatus != APIResult.STATUS.OK)
		{
			SingletonMonoBehaviour<APIManager>.Instance.OpenFatalErrorDialog ();
			yield break;
		}
		// Assumes the response carries a user_info dictionary; a missing key or another type
		// throws here.
		Dictionary<string, object> userInfo = (Dictionary<string, object>)retUser.data["user_info"];


		if(userInfo.ContainsKey("tutclr_time"))
		{
			if(userInfo["tutclr_time"] == null)
			{
				tutoClear = false;
			}
		}


		//チュートリアル完了済みの場合は、ホームへ
		//それ以外はチュートリアルへ
		if(!_tutorialSkip && !tutoClear)
		{
			//resumeSceneをセット
			if(resumeScene.Length > 0 &&  resumeScene != "TutoFinish")
			{
				// Resumes the saved tutorial scene unless nothing is saved or the saved scene is
				// TutoFinish, which starts over at TutoRule.
				_nextScene = resumeScene;
			}
			else
			{
				_nextScene = NEXT_SCENE.TutoRule.ToString();
			}
			AsyncOperation ao = Application.LoadLevelAsync(_nextScene);
			// Activation is held back so the scene keeps loading in the background for at least
			// one second before it is shown.
			ao.allowSceneActivation = false;
			yield return  new WaitForSeconds(1);
			ao.allowSceneActivation = true;
			yield return ao;
		}
		else if( gotoMainGame ||  gotoMainGameResult )
		{
			//メインゲーム再開
			_nextScene = NEXT_SCENE.MainGameBoot.ToString();
			AsyncOperation ao = Application.LoadLevelAsync(_nextScene);
			ao.allowSceneActivation = false;
			yield return  new WaitForSeconds(1);
			ao.allowSceneActivation = true;
			yield return ao;
		}
		else
		{

			//ホームへ
			_nextScene = NEXT_SCENE.Home.ToString();
			AsyncOperation ao = Application.LoadLevelAsync(_nextScene);
			ao.allowSceneActivation = false;
			yield return  new WaitForSeconds(2);  //演出時間確保のためのWait
			ao.allowSceneActivation = true;
			yield return ao;
		}
	}


		
	//起動情報から必要なデータをロードする
	//起動情報が必要なマネージャのインスタンス、データ保持
	private IEnumerator LoadBootData(APIResult data)
	{
		// boot_ver is read with the indexer, so the response must include it; the other fields
		// below are optional.
		Dictionary<string, object> 	bootData = (Dictionary<string, object>)data.data["result"];

		string bootVer = bootData["boot_ver"].ToString();
		PlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.BOOT_VER.ToString(), bootVer);

		// UnitDataManager is made ready before UserInfoManager is activated; each wait finishes
		// only when its manager signals ready.
		this.ObjUnitDataManager.SetActive(true);
		yield return StartCoroutine(SingletonMonoBehaviour<UnitDataManager>.Instance.WaitForReady(() =>
		{
			// NOP
		}));

		this.ObjUserInfoManager.SetActive(true);
		yield return StartCoroutine(SingletonMonoBehaviour<UserInfoManager>.Instance.WaitForReady(() =>
		{
			// NOP
		}));

		// 各マネージャをゲーム中保持するためのDontDestroy
		DontDestroyOnLoad (SingletonMonoBehaviour<UnitDataManager>.Instance.gameObject);
		// Both manager objects survive later scene loads, so their data stays available after
		// boot.
		DontDestroyOnLoad (SingletonMonoBehaviour<UserInfoManager>.Instance.gameObject);



		//ログインボーナスはキャッシュにそのまま入れる
		Dictionary<string, object> tmpDic;

		// Optional fields are copied only when present. Information and supporter text are also
		// skipped when empty, which leaves any earlier cached value in place.
		if(bootData.ContainsKey("login_bonus"))
		{
			tmpDic = (Dictionary<string, object>)bootData["login_bonus"];
			Cache.getInstance().set(Defs.CACHE_KEY.BOOT_LOGIN_BONUS, tmpDic);
		}

		//お知らせ情報はキャッシュに保存
		string tmpString;
		if(bootData.ContainsKey("information"))
		{
			tmpString = bootData["information"].ToString();
			if(tmpString.Length > 0)
			{
				Cache.getInstance().set(Defs.CACHE_KEY.BOOT_INFORMATION, tmpString);
			}
		}

		//サポーター情報はキャッシュに保存
		if(bootData.ContainsKey("supporter_info"))
		{
			tmpString = bootData["supporter_info"].ToString();
			if(tmpString.Length > 0)
			{
				Cache.getInstance().set(Defs.CACHE_KEY.BOOT_SUPPORTER, tmpString);
			}
		}

		//v4_0 asset_bundle
		if(bootData.ContainsKey("asset_bundle"))
		{
			tmpDic = (Dictionary<string, object>)bootData["asset_bundle"];
			// A hash of the re-serialized asset_bundle data is compared with the saved one. If
			// nothing is saved, as on a first launch, or the hashes differ, the new hash is stored
			// and the next scene becomes LoadAssetBundle.
			string newHashString = ResourceManager.GetHash (MiniJSON.Json.Serialize(tmpDic));
			string currentHashString = PlayerPrefs.GetString (Defs.PLAYER_PREFS_KEY.ASSET_BUNDLE_HASH.ToString ());
			if (currentHashString.Length <= 0 || newHashString != currentHashString) {
				//Thumbnail Update Needed.
				PlayerPrefs.SetString (Defs.PLAYER_PREFS_KEY.ASSET_BUNDLE_HASH.ToString (), newHashString);
				_nextScene = NEXT_SCENE.LoadAssetBundle.ToString();
			}

			// asset_bundle must contain ui, and a non-empty ui must contain thumbnail. An empty
			// thumbnail list leaves the previously saved JSON untouched.
			Dictionary<string, object> tmpUi = (Dictionary<string, object>)tmpDic["ui"];
			if(tmpUi.Count > 0)
			{
				List<object> thumbnailData = (List<object>)tmpUi["thumbnail"];
				if (thumbnailData.Count > 0)
				{
					PlayerPrefs.SetString(Defs.PLAYER_PREFS_KEY.ASSET_BUNDLE_UI_THUMBNAIL.ToString(), MiniJSON.Json.Serialize(thumbnailData));
				}
			}


		}


		//telop
		if(bootData.ContainsKey("telop"))
		{
			tmpDic = (Dictionary<string, object>)bootData["telop"];
			Cache.getInstance().set(Defs.CACHE_KEY.BOOT_TELOP, tmpDic);
		}


		//ユニット画像のバージョン
		if(bootData.ContainsKey("img_cache_ver"))
		{
			string ver = (string)bootData["img_cache_ver"];
			Cache.getInstance().set(Defs.CACHE_KEY.BOOT_UNIT_IMG_VERSION, ver);
		}

		//招待広告表示フラグ
		if(bootData.ContainsKey("is_invite_view"))
		{
			// The cast requires a boxed Int64, the type MiniJSON gives JSON integers; only the
			// value 1 turns the invite display on.
			bool isDisplayedInvite = ((Int64)bootData ["is_invite_view"] == 1 ) ? true : false;
			Cache.getInstance().set(Defs.CACHE_KEY.BOOT_IS_DISPLAYED_INVITE, isDisplayedInvite);
		}


		// When the bundles changed, the LoadAssetBundle scene is loaded at once; otherwise the
		// saved thumbnail bundles are loaded here.
		if(_nextScene == NEXT_SCENE.LoadAssetBundle.ToString())
		{
			Application.LoadLevel(_nextScene);
		}
		else
		{
			yield return StartCoroutine (SetAssetBundleData ());
		}
		yield return null;
	}

	//asset_bundle情報保存時、適用を行う
	private IEnumerator SetAssetBundleData() {
		// Relies on a thumbnail list saved by this or an earlier boot.
		string json = PlayerPrefs.GetString (Defs.PLAYER_PREFS_KEY.ASSET_BUNDLE_UI_THUMBNAIL.ToString ());
		assetBundleList = (List<object>)MiniJSON.Json.Deserialize (json);
		// LoadFromCacheOrDownload needs Unity's cache system to be ready, so this waits frame by
		// frame until it is.
		while (!Caching.ready) {
			yield return null;
		}
		// pos is 1-based and names the asset: the first entry loads units001, the twelfth
		// units012.
		int pos = 0;
		List<UIAtlas> atlaslist = new List<UIAtlas> ();
		foreach (Dictionary<string, object> assetInfo in assetBundleList) {
			pos++;			
			string url = Convert.ToString( assetInfo ["url"] );
			int version = Convert.ToInt32 (assetInfo ["version"]);

            // A bundle whose url and version are already cached is read from disk; a new version
            // number forces a download.
            www = WWW.LoadFromCacheOrDownload (url, version) ;
            yield return www;
            if (www.error != null) {
                // A failed download shows the fatal error dialog and stops the boot, so the atlas
                // list is never cached.
                www.Dispose ();
                www = null;
                SingletonMonoBehaviour<APIManager>.Instance.OpenFatalErrorDialog ();
                StopAllCoroutines ();
                yield break;
            }
            AssetBundle bundle = www.assetBundle;
            AssetBundleRequest request = bundle.LoadAsync("units" + pos.ToString("000"), typeof(UIAtlas));
            yield return request;
			//ユニットのアイコンセット
			atlaslist.Add ( (UIAtlas)request.asset );

            bundle.Unload(false);	//NGUIのAtlas内のTextureへの参照は切ってはならない
            www.Dispose ();	//ようやく解放可能
			www = null;
        }

		//アイコンセットAtlas状態
		Cache.getInstance().set(Defs.CACHE_KEY.UNIT_THUMBNAIL_ATLAS, atlaslist);
	}

    /// <summary>
    /// Any status other than OK loads the Maintenance scene and destroys the AudioManager object.
    /// </summary>
    void MaintenanceCallback(APIResult result)
    {
        if(result.apiStatus != APIResult.STATUS.OK)
        {
            Application.LoadLevel("Maintenance");
			Destroy (SingletonMonoBehaviour<AudioManager>.Instance.gameObject);
        }
    }

	/// <summary>
	/// Callback for TutorialSetInitData; its body is empty, so the result is discarded.
	/// </summary>
	void TutorialSetInitDataResponce(APIResult result)
	{

	}
}
