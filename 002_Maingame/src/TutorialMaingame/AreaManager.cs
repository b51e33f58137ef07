/*
 * Runs the tutorial quest background. Awake fetches the back and front textures and applies them
 * in callbacks, and setAreaBackground reads the boss area ID from quest config and starts BGM.
 * moveBackgraund picks a boss intro, clear screen or normal scroll for an area ID and sets flags.
 * Update watches the animation flags on Area and AreaMoveCheck and clears _isNormal, _isBoss and
 * _isClear, then _isMove once all three are false. Static shake helpers are each gated by a static
 * flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QuestManager = Maingame.QuestManager;

namespace TutorialMaingame{

public class AreaManager : MonoBehaviour {
	[SerializeField]
    private QuestManager questManagerCs;
	[SerializeField]
    private GameDataAPI gameDataApi;
	private int _backgroundID;
	public GameObject _areaBase;
	public GameObject _areaMove;
	public GameObject _areaBoss;
	public GameObject _areaClear;
	public GameObject _areaGameOver;
	public GameObject _areaBattleAreaStrObj;

	public bool _isMove {get;set;}
	public Area AreaCsBase;
	private string _baseImage;
	private Sprite _baseImageSprite;
	private GameObject _baseImageObj;
	private GameObject _tempBaseObj;
	
	public Area AreaCsMove;
	private string _moveImage;
	private Sprite _moveImageSprite;
	private GameObject _moveImageObj;
	private GameObject _tempMoveObj;

	/// <summary>
	/// Assigned only on the boss path of moveBackgraund, so Update skips boss handling until a boss
	/// area is reached.
	/// </summary>
	private AreaMoveCheck AreaBossCs;
	private GameObject _bossImageObj;
	
	private AreaMoveCheck AreaClearCs;
	private GameObject _clearImageObj;

	private GameObject _gameOverImageObj;
	public bool _isNormal;
	public bool _isBoss;
	public bool _isClear;

	public int _bossAreaId {get; private set;}
	private int _endAreaId;

    private Sprite[] _bkSprites;
    private BattleArea _battleArea;
    private int _type_id;
    private int _sub_type_id;
    /// <summary>
    /// Both flags are reset to true in Awake; each shake helper clears its gate so a shake fires
    /// once per reset.
    /// </summary>
    public static bool ShakeEnablePlayerAttack { get; set; }
    public static bool ShakeEnableEnemyAttack { get; set; }
    
    void Awake()
    {
		_isNormal = false;
		_isBoss = false;
		_isClear = false;
        ShakeEnablePlayerAttack = true;
        ShakeEnableEnemyAttack = true;

		string _bkImageURL;

		_bkImageURL = gameDataApi.GetQuestAreaImageBackUrl();
		
		StartCoroutine(ResourceManager.GetTextureWithVersion(
			_bkImageURL,(tex) => { textureBaseCallback(tex); }
			)
		);

		string _moveImageURL;
		
		_moveImageURL = gameDataApi.GetQuestAreaImageFrontUrl();
		
		StartCoroutine(ResourceManager.GetTextureWithVersion(
			_moveImageURL,(tex) => { textureMoveCallback(tex); }
			)
		);
    }

    void Start()
    {
		_bossImageObj = _areaBoss.transform.FindChild("AreaBossSprite").gameObject;
        _battleArea = _areaBattleAreaStrObj.GetComponent<BattleArea>();

		_clearImageObj = _areaClear.transform.FindChild("AreaClearSprite").gameObject;
		AreaClearCs = _clearImageObj.GetComponent<AreaMoveCheck>();
	}

	void Update () {

		// AreaCsMove's flag is cleared only by its BackColorDefault, so a normal move counts as
		// running until that is called.
		if(	AreaCsMove != null &&
			AreaCsMove._isAreaAnimation == false &&
			_isNormal == true){

			_isNormal = false;
		}

		// Once the boss animation reports done, the boss sprite is hidden and boss BGM starts.
		if(	AreaBossCs != null &&
			AreaBossCs._isAreaAnimation == false && 
			_isBoss ==true){
			
			_bossImageObj.SetActive(false);

			BGM_Boss();

			_isBoss = false;
		}

		if(	AreaClearCs != null &&
		   AreaClearCs._isAreaAnimation == false && 
		   _isClear == true){

		   	_isClear = false;
		}


		// _isMove stays true while any of the three area states is still active.
		if(!_isClear && !_isBoss && !_isNormal){
			_isMove = false;
		}


	}

	public bool setAreaBackground(Dictionary<string, object> questGamesConfData){
		
		bool _successFlag = true;
		
		// Must run before moveBackgraund; for example boss_area_id 3 gives end area 4, so area 3
		// is the boss, 4 the clear and 1 to 2 normal.
		_bossAreaId = System.Convert.ToInt32(questGamesConfData["boss_area_id"]);
		_endAreaId = _bossAreaId + 1;
        _type_id = System.Convert.ToInt32(questGamesConfData["type_id"]);
        _sub_type_id = System.Convert.ToInt32(questGamesConfData["sub_type_id"]);

		BGM_Start();
		
		return _successFlag;
	}

    public void BGM_Start()
    {
        // Type 0 plays quest1; otherwise sub type 1 or 2 plays quest2, and any other sub type
        // plays quest3.
        if (_type_id == 0)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("quest1", true);
        }
        else if (_sub_type_id == 1 )
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("quest2", true);
        }
        else if (_sub_type_id == 2)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("quest2", true);
        }
        else
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("quest3", true);
        }
    }

    public void BGM_Boss()
    {
        // Same branches as BGM_Start, using the boss tracks.
        if (_type_id == 0)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("boss1", true);
        }
        else if (_sub_type_id == 1)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("boss2", true);
        }
        else if (_sub_type_id == 2)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("boss2", true);
        }
        else
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("boss3", true);
        }
    }

	public void textureMoveCallback(Texture2D tex)
	{
		// The sprite child is looked up when the download finishes, so _areaMove must already have
		// an AreaSprite child.
		_moveImageObj = _areaMove.transform.FindChild("AreaSprite").gameObject;

		_moveImageObj.renderer.material.mainTexture = tex;
		
	}
	public void textureBaseCallback(Texture2D tex)
	{
		_baseImageObj = _areaBase.transform.FindChild("AreaSprite").gameObject;

		_baseImageObj.renderer.material.mainTexture = tex;

	}



	public bool moveBackgraund(int areaID, string type){
		
		_isMove = true;
		
		// The boss area plays its intro, stops BGM and plays the boss sound; Update starts the
		// boss BGM when the intro ends.
		if(_bossAreaId == areaID){
			
			_isBoss = true;
			
			_areaBoss.SetActive(true);
			_bossImageObj.GetComponent<Animation>().Play();
			AreaBossCs = _bossImageObj.GetComponent<AreaMoveCheck>();
			
            SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("boss");
			
			return true;
		}
		else if(_endAreaId == areaID){
			
			_isClear = true;
			_areaClear.SetActive(true);

			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgmQuestClear", true);
			return true;
		}
		
		
		
		
		if(_endAreaId != areaID){
			
			// The "start" type skips the scroll and forward sound, but still shows the battle
			// label.
			if(type != "start"){
				_isNormal =true;
				AreaCsMove.moveBackground();
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("forward");
				
			}
			
			// With area 2 and boss area 3, the label reads "Battle 2/3".
			_battleArea.SetBattleAreaStart("Battle " + areaID + "/" + _bossAreaId);
			_areaBattleAreaStrObj.SetActive(true);
			
		}
		
		return true;
		
	}

	public bool GetIsEndArea(int areaID)
	{
		bool result = false;
		if (_endAreaId == areaID)
		{
			result = true;
		}

		return result;
	}

	/// <summary>
	/// Plays the non-looping game-over BGM, shows the overlay and waits until the GameOver
	/// animation stops, so a caller can yield on it.
	/// </summary>
	public IEnumerator GameOverView()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgmGameOver", false);

		_areaGameOver.SetActive(true);

		_gameOverImageObj = _areaGameOver.transform.FindChild("GameOver").gameObject;

        while (_gameOverImageObj.animation.isPlaying)
		{
			yield return null;
		}
	}

    /// <summary>
    /// Hides the game-over, clear and boss overlays; the battle label is left as it is.
    /// </summary>
    public void AreaReset()
	{
		_areaGameOver.SetActive(false);
		_areaClear.SetActive(false);
		_areaBoss.SetActive(false);
	}

    /// <summary>
    /// Shakes every BackGroundSprite-tagged object along x while ShakeEnablePlayerAttack is true.
    /// </summary>
    public static void ViewShakeByPlayerAttack(float x, float time)
    {
        if (ShakeEnablePlayerAttack)
        {
            GameObject[] backGround = GameObject.FindGameObjectsWithTag("BackGroundSprite");
            foreach (GameObject go in backGround)
            {
                iTween.ShakePosition(go, iTween.Hash("x", x, "time", time));
            }
            ShakeEnablePlayerAttack = false;
        }
    }

    /// <summary>
    /// Shakes the main camera along y while ShakeEnableEnemyAttack is true.
    /// </summary>
    public static void ViewShakeByPlayerEnemy(float y, float time)
    {
        if (ShakeEnableEnemyAttack)
        {
            iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y", y, "time", time));
            ShakeEnablePlayerAttack = false;
        }
    }
	}
}
