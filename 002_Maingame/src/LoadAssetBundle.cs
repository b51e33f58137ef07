/*
 * Downloads the thumbnail atlas bundles listed as JSON in PlayerPrefs, caches the atlases, then
 * picks the next scene from the user's tutorial state. Awake parses the list and returns to Boot
 * when it is empty. Start walks the list and shares the current WWW with Update for the progress
 * display, then calls the user-info API to choose Title, a tutorial scene or Home.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class LoadAssetBundle : MonoBehaviour {

	[SerializeField] protected UILabel progressText;
	[SerializeField] protected Transform progressBar;

	/// <summary>
	/// Each entry is a dictionary with "url" and "version" keys.
	/// </summary>
	private List<object> assetBundleList;
	/// <summary>
	/// Non-null only while a download is running; Update draws progress only then.
	/// </summary>
	private WWW www;
	private int currentDownload;
	private Vector3 progressScale = Vector3.one;
	private bool _tutorialSkip;

	// Use this for initialization
	void Awake() {
		
		string asset_bundle_list_ui_thumbnail = PlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.ASSET_BUNDLE_UI_THUMBNAIL.ToString());
		
		assetBundleList = (List<object>)Json.Deserialize(asset_bundle_list_ui_thumbnail);
				
		if(assetBundleList.Count <= 0)
			Application.LoadLevel("Boot");
		
	}
	
	private IEnumerator Start() {
		
		//キャッシュ初期化できるまで待機
		while (!Caching.ready)
			yield return null;

		#region Load UIAtlas
		
		int pos = 0;
				
		List<UIAtlas> atlaslist = new List<UIAtlas>();
		
		foreach(Dictionary<string,object> assetInfo in assetBundleList) {

			pos++;
			currentDownload++;
			
			string url = System.Convert.ToString(assetInfo["url"]);
			
			int version = System.Convert.ToInt32(assetInfo["version"]);

			www = WWW.LoadFromCacheOrDownload(url, version);

			yield return www;
			
			// A failed download shows the fatal error dialog and stops here, so no scene change
			// happens after it.
			if (www.error != null) {
				www.Dispose();
				www = null;
				SingletonMonoBehaviour<APIManager>.Instance.OpenFatalErrorDialog();
				yield break;
			}

			AssetBundle bundle = www.assetBundle;

			// pos is 1-based, so the first bundle loads the asset named "units001" and the second
			// "units002".
			AssetBundleRequest request = bundle.LoadAsync("units" + pos.ToString("000"), typeof(UIAtlas));
		
			yield return request;
			
			atlaslist.Add((UIAtlas)request.asset);
			
			// false unloads the bundle data but keeps the loaded atlas alive in the list.
			bundle.Unload( false );

			www.Dispose();
			www = null;
			
		}
		
		// DebugGame fills the same cache key, and other code reads the atlases from there.
		Cache.getInstance().set(Defs.CACHE_KEY.UNIT_THUMBNAIL_ATLAS, atlaslist);
		
		#endregion
		//API実装デバッグ用、エンディング終えてるか否か
		bool tutoClear = true;
		
		APIResult retUser = null;
		string resumeScene = PlayerPrefs.GetString(Defs.TUTO_PLAYER_PREFS_KEY.RESUME_SCENE.ToString());		

		yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetMyUserInfo( result => { retUser = result; } ));

		if(retUser.apiStatus != APIResult.STATUS.OK) {
			// ユーザー情報取得エラー
			// チュートリアル終了フラグは確認できないので
			// 一旦、タイトルを表示してもらう
			AsyncOperation nextBoot = Application.LoadLevelAsync("Title");
			// Activation is held so the scene loads in the background for at least one second
			// before switching.
			nextBoot.allowSceneActivation = false;
			yield return new WaitForSeconds(1f);
			nextBoot.allowSceneActivation = true;
			yield return nextBoot;
		} else {
			Dictionary<string, object> userInfo = (Dictionary<string, object>)retUser.data["user_info"];

			//tutclr_timeのキーがあり値がnullの場合はチュートリアルを終えていない
			if(userInfo.ContainsKey("tutclr_time") && userInfo["tutclr_time"] == null) {
				tutoClear = false;
			}
			if(!_tutorialSkip && !tutoClear) { // スキップフラグ追加
				
				#region ResumeScene

				//前回チュートリアルを途中で終了した場合、前回終了したシーンから遷移する
				string nextScene = string.Empty;
				//ゲーム終了後リトライした場合退避させた情報が存在しないので
				//resumeSceneの値がnullかどうかをチェック。tutorialFinishである条件も追加
				if(resumeScene.Length > 0 && resumeScene != "TutoFinish")
				{
					nextScene = resumeScene;
				}
				//初回起動時、またはtutorialFinishの場合の条件
				else
				{
					nextScene = "TutoRule";
				}
				AsyncOperation nextBoot = Application.LoadLevelAsync(nextScene);
				nextBoot.allowSceneActivation = false;
				yield return new WaitForSeconds(1f);				
				nextBoot.allowSceneActivation = true;
				yield return nextBoot;
				#endregion

			} else { // チュートリアル終了
				AsyncOperation nextBoot = Application.LoadLevelAsync("Home");
				nextBoot.allowSceneActivation = false;
				CameraFade.StartAlphaFade(Color.black, false, 2.0f);
				yield return new WaitForSeconds(2.0f);
				nextBoot.allowSceneActivation = true;
				yield return nextBoot;
			}

		}
	}
	
	private void Update() {
		
		if(null == www)
			return;
			
		progressScale.x = www.progress;
		// For example, the second of five bundles at 0.375 progress shows "2/5 37.50%".
		progressText.text = currentDownload + "/" + assetBundleList.Count + " " + (www.progress * 100).ToString("F2") + "%";
		progressBar.localScale = progressScale;
	}
}
