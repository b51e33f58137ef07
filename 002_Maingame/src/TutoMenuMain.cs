/*
 * Persistent singleton that owns the menu frame (header, footer, telop, loading indicators) and a
 * particle object, and runs every screen change. Screens are loaded additively. callScene holds
 * the new scene's activation, closes the current root, moves a six-slot ring of history forward,
 * then activates the new scene and sends it Open. pushScene with args caches them under MENU_MAIN
 * plus "from/to" screen names, which GetMessages rebuilds after the move to read them back.
 * isSceneCalling keeps one transition running at a time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TutoMenuMain : SingletonMonoBehaviour<TutoMenuMain>
{
    /// <summary>
    /// Each name must match a scene file and that scene's root GameObject name, since ToString is
    /// used to load, find and parse screens.
    /// </summary>
    public enum Scenes
    {
        Home = 0,

		TutoRule = 1,
		TutoCharaSelect = 3,
		TutoStage1 = 5,
		TutoSupporter1 = 6,
		TutoTeamConfirm1 = 7,
		TutoUnit1 = 8,
		TutoTeamBuild = 9,
		TutoStage2 = 10,
		TutoSupporter2 = 11,
		TutoTeamConfirm2 = 12,
		TutoUnit2 = 16,
		TutoUnitPowerupBase = 17,
		TutoUnitPowerup1 = 18,
		TutoUnitPowerupMaterial = 19,
		TutoUnitPowerup2 = 20,
		TutoUnitPowerupResult = 21,
		TutoStage3 = 22,
		TutoSupporter3 = 23,
		TutoTeamConfirm3 = 24,
		TutoGachaTop = 27,
		TutoGacha = 28,
		TutoSupporterDetail = 29,
		TutoMainGameDebug = 30,
		TutoMainGameBoot = 31,
		TutoMainGameResult = 32,
		TutoMainGameResultUnit = 33,
		TutoFinish = 999,
		TutoUnitPowerupAnim = 1001,

        None = -1,
        Debug = 999999999
    }

	public GameObject particlePrefab;

	public GameObject framePrefab;
	private MenuFrame frameRoot;

	/// <summary>
	/// History wraps: index 5 is followed by 0, so only the last six screens are kept.
	/// </summary>
	private const int HISTORY_BUFFER_SIZE = 6;
	private int currentScene = 0;
	private Scenes[] sceneHistory = new Scenes[HISTORY_BUFFER_SIZE];

    private bool destroyFlg = false;

	private bool headerVisibility = true;  //ヘッダーの現在の状態 表示のとき true
	private bool footerVisibility = true;  //フッターの現在の状態 表示のとき true

	public override void Awake()
	{
		Application.backgroundLoadingPriority = ThreadPriority.Low;

		// The object survives scene loads, so the frame and history persist across every screen.
		DontDestroyOnLoad(gameObject);
		base.Awake();

		// A valid instance builds the frame and particles once, reusing children found by prefab
		// name; any other instance deactivates its copies.
		if(isValidInstance){
			// アイテムとかは生成済みであれば、生成しない。
			if(!gameObject.transform.FindChild(framePrefab.name)){

				var tmp = (GameObject)Instantiate(framePrefab);
				// Renamed to the prefab name so later FindChild lookups by that name find it.
				tmp.name = framePrefab.name;
				tmp.transform.parent = gameObject.transform;
				frameRoot = tmp.GetComponent<MenuFrame>();

				// Starts header and footer in the state held by the visibility flags, which later
				// calls compare against.
				frameRoot.header.SendMessage(headerVisibility ? "openAnimation" : "closeAnimation");
				frameRoot.footer.SendMessage(footerVisibility ? "openAnimation" : "closeAnimation");

			}
			else {
				frameRoot = gameObject.transform.FindChild(framePrefab.name).GetComponent<MenuFrame>();
			}
			
			if(!gameObject.transform.FindChild(particlePrefab.name)){
				var tmp = (GameObject)Instantiate(particlePrefab);
				tmp.transform.parent = gameObject.transform;
				tmp.name = particlePrefab.name;
			}
		}
		else {
			if(gameObject.transform.FindChild(framePrefab.name)){
				gameObject.transform.FindChild(framePrefab.name).gameObject.SetActive(false);
			}
			if(gameObject.transform.FindChild(particlePrefab.name)){
				gameObject.transform.FindChild(particlePrefab.name).gameObject.SetActive(false);
			}
		}
	}

	void Start()
	{
		if(Application.isPlaying){
			try
			{
	            // The loaded level name seeds history slot 0; if the name is not a Scenes member,
	            // the catch logs it and the slot keeps its default Home.
	            sceneHistory[currentScene] = (Scenes)Enum.Parse(typeof(Scenes), Application.loadedLevelName);
				sceneHistory[HISTORY_BUFFER_SIZE - 2] = Scenes.None;
			}
			catch (ArgumentException e)
			{
				Lg.d("there is no Scene name in the \"TutoMenuMain.Scenes\" please check the scene name:" + Application.loadedLevelName + " " + e.ToString());
			}
		}

		AudioManager.Instance.PlayBGM("main", true);

	}

	/// <summary>
	/// トータルコインのテキスト操作
	/// </summary>
	/// <value>The header wallet.</value>
	public string HeaderWallet {
		// Works only where Awake set frameRoot, that is on a valid instance.
		get{ return this.frameRoot.header.GetComponent<Header>().WalletText; }
		set{ this.frameRoot.header.GetComponent<Header>().WalletText = value; }
	}


	/// <summary>
	/// パーティクルを操作
	/// </summary>
	/// <value>The set active particle.</value>
	public void SetActiveParticle(bool act)
	{
		gameObject.transform.FindChild(particlePrefab.name).gameObject.SetActive(act);
	}

	/// <summary>
	/// ローディングアイコンを表示.
	/// </summary>
	public void ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE type)
	{
		// The indicator list is indexed by the enum's integer value.
		frameRoot.loadingIndicator[(int)type].SetActive(true);
	}
	
	/// <summary>
	/// ローディングアイコンを隠す
	/// </summary>
	public void HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE type)
	{
		frameRoot.loadingIndicator[(int)type].SetActive(false);
	}

	/// <summary>
	/// ローディングアイコンの状態を取得します（逐次用）
	/// </summary>
	/// <value><c>true</c> if this instance is show loading indicator; otherwise, <c>false</c>.</value>
	/// <returns><c>true</c>, if show loading indicator, <c>false</c> otherwise.</returns>
	public bool isShowLoadingIndicator
	{
		get{ return frameRoot.loadingIndicator[(int)Defs.LOADING_INDICATOR_TYPE.STANDARD].activeSelf; }
		set{ frameRoot.loadingIndicator[(int)Defs.LOADING_INDICATOR_TYPE.STANDARD].SetActive(value);}
	}

	/// <summary>
	/// ヘッダの表示／非表示を切り替え
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void showHeader(bool flag)
	{
		// The animation is sent only when visibility changes, so repeated calls do not replay it.
		if(this.headerVisibility != flag){
			this.headerVisibility = flag;

			//trueならopenAnimation
			//falseならcloseAnimation
			this.frameRoot.header.SendMessage(flag ? "openAnimation" : "closeAnimation");
		}
	}

	/// <summary>
	/// フッタの表示／非表示を切り替え
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void showFooter(bool flag)
	{
		if(this.footerVisibility != flag){
			this.footerVisibility = flag;

			//trueならopenAnimation
			//falseならcloseAnimation
			this.frameRoot.footer.SendMessage(flag ? "openAnimation" : "closeAnimation");
			// The telop follows the footer's visibility, not the header's.
			this.frameRoot.telop.gameObject.SetActive(flag);
		}
	}

	/// <summary>
	/// Finds the screen root by its Scenes name, sends it Close, gives it 0.2 s, then destroys it;
	/// the loop repeats while a root with that name is still found.
	/// </summary>
	private IEnumerator closeScene(Scenes target)
	{
		GameObject prevSceneRoot = null;
		while ((prevSceneRoot = GameObject.Find(target.ToString())))
		{
			prevSceneRoot.SendMessage("Close");
			yield return new WaitForSeconds(0.2f);
			Destroy(prevSceneRoot);
		}
	}

	public void historyBack()
	{ }

	public Scenes GetPreviousScene()
	{
		// Steps back one slot with wrap-around; for example currentScene 0 reads slot 5.
		int tempCurrentScene = currentScene - 1;
		if(tempCurrentScene < 0){
			tempCurrentScene = HISTORY_BUFFER_SIZE - 1;
		}
		return sceneHistory[tempCurrentScene];
	}

	public Scenes GetCurrentScene()
	{
		return sceneHistory[currentScene];
	}

	/// <summary>
	/// 直前の画面からのメッセージを取得する.
	/// </summary>
	/// <returns>The messages.</returns>
	public object GetMessages()
	{
		//push時に保存したデータを取得
		int tempCurrentScene = currentScene - 1;
		if(tempCurrentScene < 0){
			tempCurrentScene = HISTORY_BUFFER_SIZE - 1;
		}
		// After pushScene(TutoStage1, args) from TutoCharaSelect, previous and current are those
		// two, so this key matches the one stored at push time.
		String _key = Defs.CACHE_KEY.MENU_MAIN.ToString() + sceneHistory[tempCurrentScene].ToString() + "/" + sceneHistory[currentScene].ToString();
		return Cache.getInstance().get(_key);
	}

	/// <summary>
	/// ヒストリスタックを含めたシーン遷移を行います。
	/// 最低でも2つのスタックを指定する必要があります。（念のため）
	/// </summary>
	/// <param name="nextScenes">Next scenes.</param>
	public void pushSceneWithHistory(Scenes[] nextScenes, object args)
	{
		int _length = nextScenes.Length;
		// Fewer than two screens throws, because the last two entries name the key's from and to
		// screens.
		if(_length < 2){
			throw new Exception("too few scene. at minumum 2 scenes required.");
		}
		//現在の画面(nextScenes[_length - 2]) と 次の画面(nextScenes[_length - 1]) のペアをキーにして、args を格納
		String _key = Defs.CACHE_KEY.MENU_MAIN.ToString() + nextScenes[_length - 2].ToString() + "/" + nextScenes[_length - 1].ToString();
		Cache.getInstance().set(_key, args);

		pushSceneWithHistory(nextScenes);
	}

	/// <summary>
	/// ヒストリスタックを含めたシーン遷移を行います。
	/// 最低でも2つのスタックを指定する必要があります。（念のため）
	/// </summary>
	/// <param name="nextScenes">Next scenes.</param>
	public void pushSceneWithHistory(Scenes[] nextScenes)
	{

		int _length = nextScenes.Length;

		// Closes the screen shown now before the listed screens are written into history.
		StartCoroutine (closeScene (sceneHistory [currentScene]));

		// All but the last entry go straight into history; with three screens from index 2, slots
		// 3 and 4 are filled and callScene puts the last in slot 5.
		for (int i = 0; i < _length - 1; i++) {
			currentScene = ++currentScene % HISTORY_BUFFER_SIZE;
			sceneHistory[currentScene] = nextScenes[i];
		}

		pushSceneInternal(nextScenes[_length - 1]);
	}

	public void pushScene(Scenes nextScene, object args)
	{
		//現在の画面(sceneHistory[currentScene]) と 次の画面(nextScene) のペアをキーにして、args を格納
		String _key = Defs.CACHE_KEY.MENU_MAIN.ToString() + sceneHistory[currentScene].ToString() + "/" + nextScene.ToString();
		Cache.getInstance().set(_key, args);
		
		pushSceneInternal(nextScene);

	}
	
	/// <summary>
	/// 遷移先のシーンを設定.
	/// </summary>
	/// <param name="resumeScene">Resume scene.</param>
	public void ResumeScene(Scenes resumeScene)
	{
		// None means no resume target, so the stored value is left as it was.
		if (resumeScene != Scenes.None) 
		{
			PlayerPrefs.SetString(Defs.TUTO_PLAYER_PREFS_KEY.RESUME_SCENE.ToString(), resumeScene.ToString());
		}		
	}

	public void pushScene(Scenes nextScene)
	{
		pushSceneInternal(nextScene);
	}

	private void pushSceneInternal(Scenes nextScene)
	{
		StartCoroutine (callScene (nextScene));
	}
	
	public bool isSceneCalling{
		get;
		private set;
	}
	
	private IEnumerator callScene(Scenes nextScene)
	{
		
		// A push made while another is loading is dropped, not queued.
		if(isSceneCalling) {
			yield break;
		}

		isSceneCalling = true;

		// Pushing the screen already shown does nothing.
		if (sceneHistory [currentScene] == nextScene)
		{
			isSceneCalling = false;
			yield break;
		}

		var ao = Application.LoadLevelAdditiveAsync(nextScene.ToString());
		
		if(ao == null){
			isSceneCalling = false;
			yield break;
		}

		ao.priority = 0;
		// The load is held so the old screen can be closed and history updated before the new
		// scene activates.
		ao.allowSceneActivation = false;

		yield return StartCoroutine(closeScene(sceneHistory[currentScene]));

		// Moves to the next ring slot, for example 5 to 0.
		currentScene = ++currentScene % HISTORY_BUFFER_SIZE;
		sceneHistory[currentScene] = nextScene;

		ao.allowSceneActivation = true;

		yield return ao;

		// Open is sent to the new root found by the same enum name.
		GameObject go = GameObject.Find(nextScene.ToString());

		if (go != null)
			go.SendMessage("Open");

		isSceneCalling = false;
	}

	/// <summary>
	/// Waits delay seconds, then frees assets no longer referenced.
	/// </summary>
	private IEnumerator unloadUnusedAssets(float delay){
		yield return new WaitForSeconds(delay);
		Resources.UnloadUnusedAssets();
	}

    public bool isDestroy {
        get { return destroyFlg; }
        set { destroyFlg = value; }
    }

    /// <summary>
    /// Tears down the manager in steps: it destroys the APIManager object, waits 0.5 s, destroys
    /// the frame child, waits 0.5 s, then destroys itself, with isDestroy true throughout.
    /// </summary>
    public IEnumerator SlowDestroy() {
        isDestroy = true;

        float wait = 0.5f;
        Transform tmpTransform = null;

        if (APIManager.Instance.gameObject != null) {
            Destroy(APIManager.Instance.gameObject);
        }
        yield return new WaitForSeconds(wait);
        
        tmpTransform = gameObject.transform.FindChild(framePrefab.name);

        if (tmpTransform != null) {
            Destroy(tmpTransform.gameObject);
        }

        yield return new WaitForSeconds(wait);

        Destroy(gameObject);
        isDestroy = false;
    }
}
