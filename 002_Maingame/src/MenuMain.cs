/*
 * Persistent menu controller that keeps a frame (background, header, footer, loading indicators)
 * and a particle object alive across scene loads. It moves between screens that are loaded
 * additively by their Scenes name. A six-slot ring buffer records the history, and currentScene is
 * its cursor. The push methods close the screen whose root object carries the current entry's name
 * and load the next one; the cursor advances only when callScene finishes. Arguments for a
 * transition are stored in Cache under a key built from the previous and next scene names, which
 * the target screen reads back through GetMessages.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MenuMain : SingletonMonoBehaviour<MenuMain> {

  /// <summary>
  /// Ring size used for every wrap of the cursor; it must equal the length of sceneHistory.
  /// </summary>
  const int HISTORY_BUFFER_SIZE = 6;
  /// <summary>
  /// Member names double as level names and root object names: Start parses loadedLevelName,
  /// callScene loads nextScene.ToString(), and closeScene finds "/" plus the name.
  /// </summary>
  public enum Scenes {
    Home        = 0,
	EventDetail = 1,
    Boot        = 2,
    Friend      = 10,
    FriendList  = 11,
    FriendConfirm= 12,
    FriendRegist= 13,
    FriendRegistList= 14,
    FriendSearch= 15,
    FriendApply= 16,
    FriendDelete= 17,
    FriendReload= 18,
    Present     = 20,
	PresentReload   = 21,
	Notice = 30,
    Quest       = 100,
	QuestSpecial = 101,
    Stage       = 110,
	StageSpecial = 111,
    Supporter   = 120,
    SupporterDetail = 130,
    TeamConfirm	= 140,
    SupporterApply = 150,
    Unit        = 200,
    TeamBuild   = 210,
    UnitPowerup = 220,
    UnitPowerupBase = 221,
    UnitPowerupMaterial = 222,
    UnitPowerupAnim = 223,
    UnitPowerupResult = 224,
    UnitEvolv   = 230,
    UnitEvolvBase = 231,
    UnitEvolvAnim = 232,
    UnitSell    = 240,
    UnitBox    = 250,
    Book        = 260,
    Shop        = 300,
    ShopBuyItem = 301,
    ShopStamina = 302,
    ShopUnitBox = 303,
    Gacha       = 400,
    GachaRecommend = 401,
    GachaProduction = 402,
    GachaResult = 403,
	GachaAnime2 = 404,
    OtherMenu   = 500,
    Option      = 510,
    OptionSystem= 511,
    OptionQuest = 512,
    ChangeDevice= 520,
    ChangeDeviceGuide = 521,
    ChangeDevicePublish = 522,
    Rule        = 530,
    UseRule     = 531,
    CopyRight   = 532,
		Credit = 533,
		UserInfo = 540,
		Support = 550,
		Question = 551,
		ContactPre = 552,
		Contact = 553,
		Settlement = 560,
		CommercialTransaction = 561,
		PrivacyPolicy = 562,
    MainGameResult = 600,
	MainGameResultScore = 601,
    MainGameResultUnit = 602,
	MainGameBoot = 603,
	LoginBonus = 700,
	Help = 800,
	CSV3 = 801,
	CSV2 = 802,
	Serial = 900,
    /// <summary>
    /// Marks an empty history slot; pushSceneInternal turns a request for None into Home.
    /// </summary>
    None        =  -1,
	Debug    = 999999999,
  }

  public GameObject particlePrefab;

  public GameObject framePrefab;

  private MenuFrame frameRoot;

  // メニュー遷移履歴
  private Scenes[] sceneHistory = {
    Scenes.None,
    Scenes.None,
    Scenes.None,
    Scenes.None,
    Scenes.None,
    Scenes.None,
  };

  //　遷移履歴管理
  private int currentScene;

  /// <summary>
  /// Backing field for isDestroy, which is true only while SlowDestroy is running.
  /// </summary>
  private bool destroyFlg;

  // 各種表示/非表示
  private bool bgVisibility = true;
  /// <summary>
  /// Header and footer start visible, so Awake plays their open animation. The show methods send a
  /// message only when the value changes.
  /// </summary>
  private bool headerVisibility = true;
  private bool footerVisibility = true;

  public override void Awake() {
	Application.backgroundLoadingPriority= ThreadPriority.Low;
    base.Awake();
    // Only the kept singleton instance survives loads and builds its children. It reuses children
    // found by prefab name, so a repeated Awake does not create duplicates.
    if (isValidInstance) {
      DontDestroyOnLoad(gameObject);
      GameObject obj;
      if (!gameObject.transform.FindChild(framePrefab.name)) {
        obj = Instantiate(framePrefab) as GameObject;
        obj.name = framePrefab.name;
        obj.transform.parent = gameObject.transform;
        frameRoot = obj.GetComponent<MenuFrame>();
        //背景表示
        frameRoot.bg.gameObject.SetActive(true);
        //ヘッダー・フッター表示.
        frameRoot.header.SendMessage(headerVisibility ? "openAnimation" : "closeAnimation");
        frameRoot.footer.SendMessage(footerVisibility ? "openAnimation" : "closeAnimation");
      } else {
        frameRoot = gameObject.transform.FindChild(framePrefab.name).GetComponent<MenuFrame>();
      }

      if (!gameObject.transform.FindChild(particlePrefab.name)) {
        obj = Instantiate(particlePrefab) as GameObject;
        obj.transform.parent = gameObject.transform;
        obj.name = particlePrefab.name;
      }
    } else {
    //前画面でUnityが体当たりしにかかる仕様
    if (gameObject.transform.FindChild(framePrefab.name)) {
      // An instance that is not kept deactivates its own frame and particle children, leaving only
      // the persistent instance's copies active.
      gameObject.transform.FindChild(framePrefab.name).gameObject.SetActive(false);
    	}
    if (gameObject.transform.FindChild(particlePrefab.name)) {
      gameObject.transform.FindChild(particlePrefab.name).gameObject.SetActive(false);
    	}
    }
  }
  void Start() {
    //おそらく、初回起動失敗で再起朝でStart()が二度呼ばれる事が原因だと思われる. どうやらscenesがNoneになっている事がある.
    if (Application.isPlaying) {
	      try {
		// Records the scene the game started in as the current history entry. A level name that is
		// not in Scenes throws ArgumentException, which is only logged, and the slot keeps its
		// previous value (None on a first run).
		sceneHistory[currentScene] = (Scenes)Enum.Parse(typeof(Scenes), Application.loadedLevelName);
	      } catch(ArgumentException e) {
		Lg.d("there is no Scene name in the \"MenuMain.Scenes\" please check the scene name:"+Application.loadedLevelName+" "+e.ToString());
	}
    }

    SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("main", true);
  }

  public void SetActiveParticle(bool act) {
        gameObject.transform.FindChild(particlePrefab.name).gameObject.SetActive(act);
  }
	
  /**
   * ローディングアイコン表示
   */
  public void ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE type) {
    // The type's integer value is used as an index into the frame's indicator array.
    frameRoot.loadingIndicator[(int)type].SetActive(true);
  }
  /**
   * ローディングアイコン非表示
   */
  public void HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE type) {
    frameRoot.loadingIndicator[(int)type].SetActive(false);
  }

  public bool isShowLoadingIndicator {
    get {
      // This property always reads and writes indicator index 1, regardless of the type used by
      // the Show and Hide methods.
      return frameRoot.loadingIndicator[1].activeSelf;
    }
    set {
      frameRoot.loadingIndicator[1].SetActive(value);
    }
  }

  public void showBg(bool flag) {
    // Compares with the cached flag, so repeated calls with the same value do nothing.
    if (bgVisibility != flag) {
      bgVisibility = flag;
      frameRoot.bg.gameObject.SetActive(flag);
    }
  }

  public void showHeader(bool flag) {
    if (headerVisibility != flag) {
      headerVisibility = flag;
      frameRoot.header.SendMessage(flag ? "openAnimation" : "closeAnimation");
    }
  }

  public void showFooter(bool flag) {
    if (footerVisibility != flag) {
      footerVisibility = flag;
      frameRoot.footer.SendMessage(flag ? "openAnimation" : "closeAnimation");
    }
  }

  /*
   * シーンファイルを非同期ロード
   */
  public bool isSceneLoading {
    get;
    private set;
  }

  private IEnumerator closeScene(Scenes target) {
    GameObject prevSceneRoot;
    // Loops because several roots may share the name. Each one is sent Close, given 0.1 s, then
    // destroyed. The extra frame lets the deferred Destroy take effect, so Find does not return
    // the same object again.
    while ((prevSceneRoot = GameObject.Find("/" + target.ToString())) != null) {
      prevSceneRoot.SendMessage("Close");
      yield return new WaitForSeconds(0.1f);
      Destroy(prevSceneRoot);
      yield return 0;
    }
  }

  public void historyBack() {
    if (isSceneLoading) {
      return;
    }
    // Starts closing the current screen at once; callScene later closes by name as well.
    StartCoroutine(closeScene(sceneHistory[currentScene]));

    // 直前のシーンを取得
    var prevCursor = currentScene == 0 ? (HISTORY_BUFFER_SIZE - 1) : (currentScene - 1);
    Scenes target = sceneHistory[prevCursor];

    // -2しておかないと、didEndCallSceneで+1される
    currentScene -= 2;
    if (currentScene < 0) {
      currentScene += HISTORY_BUFFER_SIZE;
    }

    pushSceneInternal(target); // 遷移先呼び出し
  }

  public Scenes GetPreviousScene(){
    int prevCursor = currentScene - 1;
    if (prevCursor < 0){
      prevCursor = HISTORY_BUFFER_SIZE - 1;
    }
	return sceneHistory[prevCursor];
  }
  
  public Scenes GetCurrentScene(){
	return sceneHistory[currentScene];
  }
  
  /// <summary>
  /// Returns what pushScene or pushSceneWithHistory stored. After a pushScene(Friend, args) from
  /// Home, the previous entry is Home and the current is Friend, which rebuilds the same
  /// Home/Friend key.
  /// </summary>
  public object GetMessages(){
	
    // 直前のシーンを取得
    int prevCursor = currentScene - 1;
    if (prevCursor < 0){
      prevCursor = HISTORY_BUFFER_SIZE - 1;
    }
    return Cache.getInstance().get(Defs.CACHE_KEY.MENU_MAIN + ""+ sceneHistory[prevCursor] + "/" + sceneHistory[currentScene]);
  }
  
  /*
   * 画面遷移管理付きで new を呼ぶ
   */
  public void pushSceneWithHistory(Scenes[] nextScenes, object args) {
    int lastCount = nextScenes.Length;
    // Needs at least two scenes, because the arguments are keyed by the last two, which become the
    // previous and current entries once the push ends.
    if(lastCount<2){
    	throw new Exception("too few scene. at minumum 2 scenes required.");
    }
    Cache.getInstance().set(Defs.CACHE_KEY.MENU_MAIN + ""+ nextScenes[lastCount-2] + "/" + nextScenes[lastCount-1] , args);
    pushSceneWithHistory(nextScenes);
  }
	
  public void pushSceneWithHistory(Scenes[] nextScenes) {
    int lastCount = nextScenes.Length;
    if (isSceneLoading) {
      return;
    }
    StartCoroutine(closeScene(sceneHistory[currentScene]));
    // Writes every scene except the last into history as if visited. Example: with the cursor at 2
    // and the list [Quest, Stage, Supporter], slot 3 becomes Quest and slot 4 becomes Stage, and
    // Supporter lands in slot 5 when its load finishes.
    for(int i=0;i<lastCount-1;i++){
      currentScene = (currentScene + 1) % HISTORY_BUFFER_SIZE;
      sceneHistory[currentScene] = nextScenes[i];
    }
    pushSceneInternal(nextScenes[lastCount-1]);
  }
	
  public void pushScene(Scenes nextScene, object args) {
    // Keyed with the current scene before the cursor moves, so the target sees it as the previous
    // entry in GetMessages.
    Cache.getInstance().set(Defs.CACHE_KEY.MENU_MAIN + ""+ sceneHistory[currentScene] + "/" + nextScene , args);
    pushSceneInternal(nextScene);
  }

  public void pushScene(Scenes nextScene) {
    pushSceneInternal(nextScene);
  }

  public void reloadScene() {
    Scenes nextScene = sceneHistory[currentScene];
    // Passes no callback, so the cursor and history stay unchanged while the current screen is
    // closed and loaded again.
    StartCoroutine (callScene (nextScene, null));
  }

  private void pushSceneInternal(Scenes nextScene) {
    if (nextScene == Scenes.None) {
      nextScene = Scenes.Home;
    }
    // Pushing the scene that is already current does nothing.
    if (sceneHistory[currentScene] != nextScene) {
      StartCoroutine(callScene(nextScene, () => {
	  	didEndCallScene(nextScene);
	}));
    }
  }
	
  private void didEndCallScene(Scenes nextScene){
    // Advances the cursor; after six pushes the oldest entry is overwritten.
    currentScene = (currentScene + 1) % HISTORY_BUFFER_SIZE;
    sceneHistory[currentScene] = nextScene;
  }
  
  /*
   * 画面遷移
   *
   * Friendなど unite*.unityでは FriendScene.unitywを遷移し、
   * それ以外のSceneからは FriendScene.prefabを呼ぶ
   *
   * Sceneによって遷移に戻りが必要かそうでないか。分かれる
   *
   * --経緯**
   * 基本画面遷移時はuniteXX.unityファイルのみを使うようにしたかったが
   * Friendなどは UserStatus.unityから他のシーンに遷移しない。
   * 理由としてFriendから戻ってきた際、スクロール位置を保存しておきたい。
   * また、マップやガチャなどは記録を残しておく必要がなく、履歴に残すと逆に
   * 挙動がおかしくなる。既にあるやり方を変えると修正工数がすごい掛かる
   */
  private IEnumerator callScene(Scenes nextScene, Action didEndCallSceneCallback) {
    // 連続した代入を防ぎ、割り込み操作されなくする
    if (isSceneLoading == false) {
      // シーンファイルの非同期ロード
      AsyncOperation op;
      // Nothing happens while another load is running or when no operation is returned.
      if ((op = Application.LoadLevelAdditiveAsync(nextScene.ToString())) != null) {
	isSceneLoading = true;
	op.priority = 0;
	// Activation is held until the old screen is closed and the history callback has run, so the
	// new scene's scripts see the updated current and previous entries.
	op.allowSceneActivation = false;

	// 現在表示中の画面を閉じる
	yield return StartCoroutine(closeScene(sceneHistory[currentScene]));
	if(didEndCallSceneCallback != null) {
		didEndCallSceneCallback ();
	}
	// Cleared before activation completes, so a new transition may start while this scene is still
	// finishing.
	isSceneLoading = false;

	op.allowSceneActivation = true;

	yield return op;
      }
    }
  }

  private IEnumerator unloadUnusedAssets(float delay) {
    yield return new WaitForSeconds(delay);
    Resources.UnloadUnusedAssets();
  }

  public bool isDestroy {
    get {
      return destroyFlg;
    }
    set {
      destroyFlg = value;
    }
  }

  /*
   * APIManager、フレーム、自身を順に破棄
   */
  public IEnumerator SlowDestroy() {
    // The flag stays true while objects are removed in order, 0.2 s apart: the API manager's
    // object, then the frame child, then this object.
    isDestroy = true;
    float wait = 0.2f;
    Transform tmpTransform = null;
    if (SingletonMonoBehaviour<APIManager>.Instance.gameObject != null) {
      Destroy(SingletonMonoBehaviour<APIManager>.Instance.gameObject);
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
