/*
 * Drives the quest background between battles: it loads the back and front area textures, plays
 * the normal, boss, clear and game-over presentations, chooses BGM and shakes the view.
 * setAreaBackground must run first to store the boss area and music ids. moveBackgraund then picks
 * a presentation by area id and sets that presentation's flag plus _isMove. Update polls the
 * animation flags of the Area and AreaMoveCheck components, clearing each flag when its animation
 * ends and clearing _isMove once all are clear.
 */
using UnityEngine;
using System.Collections;
using Maingame;
using System.Collections.Generic;

namespace Maingame
{
	///	<summary>
	///	背景のエリアを管理する
	///	</summary>
	//=========================================================
	public class AreaManager : MonoBehaviour
	{
		[SerializeField] private QuestManager questManagerCs;
		[SerializeField] private GameDataAPI gameDataApi;

		public bool _isMove
		{
			get;
			set;
		}

		/// <summary>
		/// Area id where the boss appears; the area after it is treated as the end (clear) area.
		/// </summary>
		public int _bossAreaId
		{
			get;
			private set;
		}

		/// <summary>
		/// Each shake flag is a one-shot gate: the shake methods clear it, and Awake here sets both
		/// to true.
		/// </summary>
		public static bool ShakeEnablePlayerAttack
		{
			get;
			set;
		}
		
		public static bool ShakeEnableEnemyAttack
		{
			get;
			set;
		}

		//背景ID
		private int _backgroundID;

		//エリアを動かすオブジェクトたち
		//要求通り
		public GameObject _areaBase;

		//　動かす
		public GameObject _areaMove;

		//高速で動かす
		public GameObject _areaBoss;

		//終わった時に動かす
		public GameObject _areaClear;

		//負けたときに動かす
		public GameObject _areaGameOver;

		//次回のバトルのエリアの文字数表示
		public GameObject _areaBattleAreaStrObj;
		
		public Area AreaCsBase;
		private string _baseImage;

		//生成する背景のimage
		//ベース背景
		private Sprite _baseImageSprite;
		
		//生成する背景のimageのオブジェクト
		private GameObject _baseImageObj;

		//生成するImageのオブジェクト
		private GameObject _tempBaseObj;

		public Area AreaCsMove;

		private string _moveImage;

		//生成する背景のimage
		//動くもの
		private Sprite _moveImageSprite;

		//生成する背景のimageオブジェクト
		private GameObject _moveImageObj;

		//生成するImageのオブジェクト
		private GameObject _tempMoveObj;

		//ボスの名前が出てきて、横に色がつく画像演出
		private AreaMoveCheck AreaBossCs;

		//ボスの時の演出の画像
		private GameObject _bossImageObj;

		//AreaMoveCheck
		private AreaMoveCheck AreaClearCs;

		//クリア画像のオブジェクト
		private GameObject _clearImageObj;

		//ゲームオーバー画像のオブジェクト
		private GameObject _gameOverImageObj;

		//動いているか判定。

		//normalエリアが動いているか
		public bool _isNormal;

		//bossが動いているか
		public bool _isBoss;

		//clearが動いているか
		public bool _isClear;

		/// <summary>
		/// Always _bossAreaId + 1, set in setAreaBackground.
		/// </summary>
		private int _endAreaId;

		//複数の背景
		private Sprite[] _bkSprites;

		//戦闘範囲を表示するテキストに関する処理
		private BattleArea _battleArea;
		
		//ザコ敵かボスのIDを格納する変数
		private int _type_id;
		private int _sub_type_id;

		//初期化
		private void Awake()
		{
			_isNormal = false;
			_isBoss = false;
			_isClear = false;
			ShakeEnablePlayerAttack = true;
			ShakeEnableEnemyAttack = true;
						
			string baseImageUrl = gameDataApi.GetQuestAreaImageBackUrl();
			// Both texture loads run asynchronously, and each callback puts its texture on the
			// "AreaSprite" child of its area object whenever it finishes.
			StartCoroutine(ResourceManager.GetTextureWithVersion(baseImageUrl, textureBaseCallback));

			string moveImageUrl = gameDataApi.GetQuestAreaImageFrontUrl();
			StartCoroutine(ResourceManager.GetTextureWithVersion(moveImageUrl, textureMoveCallback));
		}

		private void Start()
		{

			_bossImageObj = _areaBoss.transform.FindChild("AreaBossSprite").gameObject;			

			_battleArea = _areaBattleAreaStrObj.GetComponent<BattleArea>();

			_clearImageObj = _areaClear.transform.FindChild("AreaClearSprite").gameObject;
			AreaClearCs = _clearImageObj.GetComponent<AreaMoveCheck>();
		}

		//エリアの画像が消えているかを判定。
		//判定してボスが出た時は音楽がボスの音楽に変更。
		private void Update()
		{
			if(AreaCsMove != null && !AreaCsMove._isAreaAnimation && _isNormal)
			{
				_isNormal = false;
			}
			// AreaBossCs is null until the first boss move, so this branch is skipped before then.
			// When the boss animation ends, it hides the boss image and switches to the boss
			// music.
			if(AreaBossCs != null && !AreaBossCs._isAreaAnimation && _isBoss) 
			{
				_bossImageObj.SetActive(false);
				BGM_Boss();
				_isBoss = false;
			}

			if(AreaClearCs != null && !AreaClearCs._isAreaAnimation && _isClear)
			{
				_isClear = false;
			}

			if(_isClear == false && _isBoss == false && _isNormal == false)
			{
				_isMove = false;
			}
		}

		//背景のセットアップ
		//questManagerで外から呼ばれる。ボスが出てくるエリアだとtrueを返す
		public bool setAreaBackground(Dictionary<string,object> questGamesConfData)
		{
			// This flag never changes, so the method always returns true.
			bool gameBossCountFlg = true;

			_bossAreaId = System.Convert.ToInt32(questGamesConfData["boss_area_id"]);
			_endAreaId = _bossAreaId + 1;
			_type_id = System.Convert.ToInt32(questGamesConfData["type_id"]);
			_sub_type_id = System.Convert.ToInt32(questGamesConfData["sub_type_id"]);
			
			BGM_Start();

			return gameBossCountFlg;			
		}

		/// <summary>
		/// Type id 0 always plays quest1. Otherwise sub-type 1 or 2 plays quest2 and anything else
		/// plays quest3; for example, type 1 with sub-type 2 gives quest2.
		/// </summary>
		public void BGM_Start()
		{
			//クエストのIDを入れる変数を作って、条件に応じた音楽を動かす。
			if (_type_id == 0)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("quest1",true);
			}
			else if (_sub_type_id == 1)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("quest2",true);
			}
			else if (_sub_type_id == 2)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("quest2",true);
			}
			else 
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("quest3",true);
			}

		}
		

		/// <summary>
		/// Uses the same selection as BGM_Start, with boss1, boss2 and boss3.
		/// </summary>
		public void BGM_Boss()
		{
			if (_type_id == 0)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("boss1",true);
			}
			else if (_sub_type_id == 1)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("boss2",true);
			}
			else if (_sub_type_id == 2)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("boss2",true);
			}
			else 
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("boss3",true);
			}
		}


		//texture完了
		public void textureMoveCallback(Texture2D tex)
		{
			_moveImageObj = _areaMove.transform.FindChild("AreaSprite").gameObject;
			_moveImageObj.renderer.material.mainTexture = tex;
		}

		public void textureBaseCallback(Texture2D tex)
		{
			_baseImageObj = _areaBase.transform.FindChild("AreaSprite").gameObject;
			_baseImageObj.renderer.material.mainTexture = tex;
		}

		//背景を移動
		//areaIDによってボスが出てくる演出に変わる。
		public bool moveBackgraund(int areaID, string type)
		{
			// With boss id 5, area 5 plays the boss presentation, area 6 the clear one and lower
			// areas the normal move. Update clears _isMove only after every presentation flag is
			// false.
			_isMove = true;

			//ボスの演出の時
			if(_bossAreaId == areaID)
			{
				_isBoss = true;
				_areaBoss.SetActive(true);
				_bossImageObj.GetComponent<Animation>().Play();
				AreaBossCs = _bossImageObj.GetComponent<AreaMoveCheck>();
				SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("boss");
			}
			//最後の演出の時
			else if(_endAreaId == areaID)
			{
				_isClear = true;
				_areaClear.SetActive(true);
				SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgmQuestClear", true);
			}
			//それ以外
			//normalアニメーションを動かす
			else if(_endAreaId != areaID)
			{
				// Reached for every area other than the boss and end ids. Type "start" skips the
				// scroll and sound but still shows the label, e.g. "Battle 3/5".
				if(type != "start") {
					_isNormal = true;
					AreaCsMove.moveBackground();					
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("forward");
				}
				_battleArea.SetBattleAreaStart("Battle " + areaID + "/" + _bossAreaId);
				_areaBattleAreaStrObj.SetActive(true);
			}

			return true;
		}

		//最後のエリアかを識別する
		public bool GetIsEndArea(int areaID)
		{
			bool _isEndArea = false;

			if(_endAreaId == areaID)
			{
				_isEndArea = true;
			}
			return _isEndArea;
		}

		//ゲームが終わった時の演出
		public IEnumerator GameOverView()
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgmGameOver", false);

			_areaGameOver.SetActive(true);
			_gameOverImageObj = _areaGameOver.transform.FindChild("GameOver").gameObject;
			// Waits one frame at a time until the game-over animation stops; callers yield on this
			// coroutine.
			while(_gameOverImageObj.animation.isPlaying == true)
			{
				yield return null;
			}
		}

		//リトライの時
		//アニメーションしているオブジェクトたちを消しておく。
		public void AreaReset()
		{
			// Hides all three presentation objects so a retry starts without them.
			_areaGameOver.SetActive(false);
			_areaClear.SetActive(false);
			_areaBoss.SetActive(false);
		}

		//Continueの時の音楽
		public void PlaySoundOfContinue(int nowAreaId)
		{
			// Resuming in the boss area restores the boss music; any other area restores the quest
			// music.
			if(_bossAreaId == nowAreaId)
			{
				BGM_Boss();
			}
			else {
				BGM_Start();
			}
		}

		public static void ViewShakeByPlayerAttack(float x, float time)
		{
			if (AreaManager.ShakeEnablePlayerAttack) {
				// Shakes every object tagged BackGroundSprite on x, then keeps the gate closed
				// until something sets ShakeEnablePlayerAttack to true again.
				GameObject[] backGround = GameObject.FindGameObjectsWithTag("BackGroundSprite");
				foreach (var o in backGround) {
					iTween.ShakePosition(o, iTween.Hash("x", x, "time", time));
				}
				AreaManager.ShakeEnablePlayerAttack = false;
			}
		}

		public static void ViewShakeByPlayerEnemy(float y, float time)
		{
			if (AreaManager.ShakeEnableEnemyAttack) {
				// Shakes the main camera on y while the enemy shake gate is open.
				iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y", y, "time", time));
				AreaManager.ShakeEnablePlayerAttack = false;
			}
		}
	} //end class AreaManager
} //end namespace Maingame
