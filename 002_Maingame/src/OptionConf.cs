/*
 * Toggle for one on/off option, chosen by confType in the inspector. Start maps the type to a
 * PlayerPrefs key and places the slider from the stored value. A click flips the value locally,
 * applying audio settings for BGM and SE. For push notifications the value changes only after the
 * API accepts it. _exclusiveFlg blocks a click while a change is in progress, and each change
 * calls Slide once so this flag and the slider's flag stay in step.
 */
using UnityEngine;
using System.Collections;

public class OptionConf : MonoBehaviour {
	[SerializeField]
	private ConfType confType;
	[SerializeField]
	private GameObject ObjSlide;
	
	private Defs.PLAYER_PREFS_KEY _playerPrefsKey = Defs.PLAYER_PREFS_KEY.CONF_SYS_BGM;
	private bool _exclusiveFlg;
	private int _flag = 1;
	
	private enum ConfType : int {
		BGM,
		SE,
		PUSH,
		ELEM,
		SKILL,
		ALLATK
	}

	// Use this for initialization
	void Start () {
		switch (confType) {
		case ConfType.BGM:
			_playerPrefsKey = Defs.PLAYER_PREFS_KEY.CONF_SYS_BGM;
			break;
		case ConfType.SE:
			_playerPrefsKey = Defs.PLAYER_PREFS_KEY.CONF_SYS_SE;
			break;
		case ConfType.PUSH:
			_playerPrefsKey = Defs.PLAYER_PREFS_KEY.CONF_SYS_PUSH;
			break;
		case ConfType.ELEM:
			_playerPrefsKey = Defs.PLAYER_PREFS_KEY.CONF_GAME_SHOW_ELEM;
			break;
		case ConfType.SKILL:
			_playerPrefsKey = Defs.PLAYER_PREFS_KEY.CONF_GAME_SHOW_SKILL;
			break;
		case ConfType.ALLATK:
			_playerPrefsKey = Defs.PLAYER_PREFS_KEY.CONF_GAME_SHOW_ALLATK;
			break;
		}

		// GetInt returns 0 for a missing key, so an option never saved starts OFF despite the
		// field's initial 1.
		_flag =  PlayerPrefs.GetInt(_playerPrefsKey.ToString());

		ObjSlide.GetComponent<OptionSlide>().InitPosition(_flag);
	}
	
	private void OnClick() {
		if (_exclusiveFlg){
			return;
		}
		
		// プッシュ通知
		if(confType == ConfType.PUSH){
			// プッシュ通知はAPI経由
			StartCoroutine("SetPush");
		} else {
		_exclusiveFlg = true;
		// A stored 0 becomes 1, and any other value becomes 0.
		if (_flag == 0) {
			PlayerPrefs.SetInt (_playerPrefsKey.ToString (), 1);
			_flag = 1;
		} else {
			PlayerPrefs.SetInt (_playerPrefsKey.ToString (), 0);
			_flag = 0;
		}
		// 設定処理
		// BGM
		if(confType == ConfType.BGM){
			// Called after the new value has been saved. BGM then resumes the last track when
			// turned on, or stops when turned off.
			SingletonMonoBehaviour<AudioManager>.Instance.LoadConf();
			if(_flag == 1){
				SingletonMonoBehaviour<AudioManager>.Instance.PlayLastCallBGM();
			}else{
				SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
			}
		// SE
		}else if(confType == ConfType.SE){
			SingletonMonoBehaviour<AudioManager>.Instance.LoadConf();
		}
		
		ObjSlide.GetComponent<OptionSlide>().Slide();
		_exclusiveFlg = false;
		}
	}
	
	/**
	 * プッシュ通知
	 */
	private IEnumerator SetPush(){
		
		// 通信回数先行制御.
		_exclusiveFlg = true;
		int tmpFlag = 0;
		// Requests the opposite of the current flag; for example, a flag of 1 sends "0".
		if (_flag == 0) {
			tmpFlag = 1;
		} else {
			tmpFlag = 0;
		}
		APIResult ret = null;
		yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.SetPushStatus(tmpFlag.ToString(),(APIResult result) => {
			ret = result;
		}));
		// On any status other than OK nothing is saved and the slider stays where it is.
		if (ret.apiStatus == APIResult.STATUS.OK) {
			PlayerPrefs.SetInt (_playerPrefsKey.ToString (), tmpFlag);
			_flag = tmpFlag;
			ObjSlide.GetComponent<OptionSlide>().Slide();
		}
		_exclusiveFlg = false;
	}
}
