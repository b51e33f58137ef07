/*
 * Drives the book-drop gacha animation. Awake reads the gacha result and unit list from the cache,
 * falling back to generated fake units, and picks one of two book layouts at random. It gives each
 * book a sprite by rarity and rolls the optional character and rare effects; normal draws start
 * the animation at once. Update waits for a flick, and 11.5 seconds later a touch or click fades
 * into the next scene. That scene is GachaAnim2 for a single unit and GachaResult otherwise. The
 * AudioTrigger methods stay silent when the SE setting is 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class GachaAnim : MonoBehaviour
{
	public bool isRare = false;
	public int rareRank = 0;

	public GameObject friendBG, rareBG, rareBG2;

	public GameObject[] stars;
	public GameObject[] rareEffect;

	public GameObject bookNormalRoot, bookVerticalRoot;

	public SpriteRenderer[] bookNormalMulti;
	public SpriteRenderer[] bookVerticalMulti;

	public GameObject flick;

	public Sprite[] spriteList;

	public GameObject[] singleBookEffect;

	public Animator jerryAnimation;

	public UIPlaySound gacha03;
	public UIPlaySound gacha05;
	public UIPlaySound gacha06;
	public UIPlaySound drop;

	private bool isChangeScene = false;

	//	フリック検知開始時刻
	//	&	ある程度再生されたのちフリックしたらNextシーンへ移動
	private bool isAnimStart;
	private float animStartTime;

	private FlickDetector flDetector;
	
	private string nextSceneName = "GachaResult";

	//	デバッグ用の個数
	public int debug_count = 10;
	private Dictionary<string,object> gachaResult = null;
	private List<object> unitList = null;

	int _seConf;

	// Use this for initialization
	void Awake ()
	{
		_seConf = PlayerPrefs.GetInt (Defs.PLAYER_PREFS_KEY.CONF_SYS_SE.ToString ());

		// The integer SE setting is used directly as the volume of every UIPlaySound on this
		// object.
		float seVolume = PlayerPrefs.GetInt (Defs.PLAYER_PREFS_KEY.CONF_SYS_SE.ToString ());
		UIPlaySound[] uips = this.GetComponents<UIPlaySound>();
		foreach(UIPlaySound uip in uips)
		{
			uip.volume = seVolume;
		}

		// ガチャの結果を取得 星出現演出で使う
		gachaResult = Cache.getInstance().get(Defs.CACHE_KEY.GACHA_RESULT) as Dictionary<string, object>;
		
		// アニメーション画面だけを確認したいとき用
		unitList = Cache.getInstance().get(Defs.CACHE_KEY.GACHA_RESULT_UNIT_LIST) as List<object>;

		// もしキャッシュが無ければ ダミー生成 かなり重要
		try {
			// With no cached result, indexing null throws NullReferenceException, which is caught
			// so isRare stays false.
			isRare = !Convert.ToString(gachaResult["gacha_type"]).Equals("NORMAL");
		} catch (NullReferenceException) {
		}
		
		// FakeData.createUnitList(debug_count).data["unit_list"] で
		// デバッグ用FakeData のリストを作成 これと本物ガチャが同じ構造
		if (unitList == null) unitList = (List<object>)FakeData.createUnitList(debug_count).data["unit_list"];

		//		普通背景と超レア背景の入れ替え
		friendBG.SetActive(!isRare);
		rareBG.SetActive(isRare);
		rareBG2.SetActive(isRare);

		//		2, 10連 本をどっちかにだけ表示
		if (UnityEngine.Random.value > 0.5f) {
			bookNormalRoot.SetActive(true);
			bookVerticalRoot.SetActive(false);
			setSprite(bookNormalMulti);
		} else {
			bookNormalRoot.SetActive(false);
			bookVerticalRoot.SetActive(true);
			setSprite(bookVerticalMulti);
		}

		//		星の入れ替え状態
		foreach (GameObject star in stars)
				star.SetActive(isRare);

		//	ノーマルの時のみここで再生開始
		if (!isRare) {
			flick.SetActive(false);
			StartAnimation();
		}

		//		フリック検知クラスを登録
		flDetector = flick.GetComponent<FlickDetector>();	
	}

	void Update(){
		//		フリックした
		if (flDetector.GetIsFlick() )
		{
			if(!isAnimStart)
			{
				isAnimStart=true;
				animStartTime=Time.time;
			}

			//	フリックから11.5秒過ぎてタッチしたらNextSceneへ移る
			if (!isChangeScene && Time.time> animStartTime+ 11.5f ) {						
				bool isTouchOrClick = Input.touchCount > 0 || Input.GetMouseButtonDown (0) ? true : false ;				
				if (isTouchOrClick) {					
					isChangeScene = true;	//	二度押し防止フラグ
					StartCoroutine("nextSceneCoroutine", 0.2f);
				}
			}
			
		}		

	}

	public void StartAnimation(){
		gameObject.GetComponent<Animator>().enabled=true;
		if(jerryAnimation.gameObject.activeSelf){
			jerryAnimation.SetTrigger("gr");
			// sgr is added on top of gr only for a rank above 4, and then only half the time.
			if(rareRank>4 && UnityEngine.Random.value>0.5) jerryAnimation.SetTrigger("sgr");
		}
	}

	public void nextScene(){
				
		if(!isChangeScene){
			isChangeScene = true;
			StartCoroutine("nextSceneCoroutine", 1f);
		}
	}
	
	IEnumerator nextSceneCoroutine(float waitTime){
		
		// Activation stays off until the wait ends, so the new scene loads behind the 0.5-second
		// white fade and replaces this one only afterwards.
		AsyncOperation ao = Application.LoadLevelAsync(nextSceneName);
		ao.allowSceneActivation = false;
		CameraFade.StartAlphaFade(Color.white, false, 0.5f, 0, () => {
		});		//	一瞬真っ白になって次画面へ

		yield return new WaitForSeconds(waitTime);

		//シーンの読み込みが完了してから、シーンを有効にする
		ao.allowSceneActivation = true;

		yield return ao;
	}


	private void setSprite(SpriteRenderer[] bookList)
	{
		for (var i = 0; i < bookList.Length; i++) {
			if (i < unitList.Count) {
				var unit = (Dictionary<string,object>)unitList[i];
				var rarity = Convert.ToInt32(unit["rarity"]);
				//レア度の高いユニットが出ていた場合は背景も変える
				rareRank = Mathf.Max(rareRank, rarity);
				//0:★1-2
				//1:★3-4
				//2:★5以上
				var atlasNameIndex = 0;
				// Sprite index by rarity: 1-2 give 0, 3-4 give 1, and 5 or more give 2. Rarity 4,
				// for example, picks spriteList[1].
				if (rarity >= 5)
					atlasNameIndex = 2;
				else if (rarity >= 3)
					atlasNameIndex = 1;
				bookList[i].sprite = spriteList[atlasNameIndex];
			} else {//出現させない場所は画面外へ
				bookList[i].transform.parent.localPosition= new Vector3(0,0,10000);
			}
		}
		
		// A single unit is cached for the next scene, its book gets force 300, and the target
		// scene switches to GachaAnim2.
		if (unitList.Count == 1) {
			Cache.getInstance().set(Defs.CACHE_KEY.GACHA_RESULT_UNIT, unitList[0]);
			bookList[0].transform.parent.GetComponent<BookAddforce>().force = 300;
			nextSceneName = "GachaAnim2";

			foreach (GameObject go in singleBookEffect)
				go.SetActive(true);
		}	
			// With rareRank 4 or more, the character appears on a 20% roll. rareEffect[1] needs
			// rank 5 and a 10% roll. rareEffect[0] needs rank 4, a 50% roll and rareEffect[1] off,
			// so at most one of the two effects shows.
			jerryAnimation.gameObject.SetActive(rareRank>=4 && (UnityEngine.Random.value>0.8));

			rareEffect[1].SetActive( rareRank>=5  && UnityEngine.Random.value>0.9);
			rareEffect[0].SetActive(!rareEffect[1].activeSelf && rareRank>=4 && UnityEngine.Random.value>0.5);
	}

	public void AudioTrigger1()
	{
		if (_seConf == 0) { return; }
		gacha03.Play();
	}

	public void AudioTrigger2()
	{
		if (_seConf == 0) { return; }
		gacha05.Play();
	}

	public void AudioTrigger3()
	{
		if (_seConf == 0) { return; }
		if( unitList.Count==1 ){
			drop.Play();
		} else {
			gacha06.Play();
		}
	}
}
