/*
 * Sets up the title screen: it hides the contact button for a user with no id, shows a version
 * label, and writes default settings if the resume-scene key has never been saved. Start begins
 * BGM and sends an LTV event. pushStart loads the Boot scene.
 */
using UnityEngine;

/// <summary>
/// タイトル画面の処理
/// </summary>
public class Title : MonoBehaviour 
{

	//	rendererがActiveだと3D空間が表示されるため
	public GameObject foregroundCamera;
	
	//	バージョン
	public UILabel LblVersion;
	
	// Contactボタン
	public GameObject ObjContactButton;

	// Use this for initialization
	void Awake () 
	{
		// 未登録ならContactボタン表示しない
		if(User.GetUserId().Length == 0)
		{
			ObjContactButton.SetActive (false);
		}

		// "a1.0.4" loses its first character to become "1.0.4", which is shown as "Ver1.0.4".
		string version = "a1.0.4";
	
		// irregularization
		version = version.Remove(0, 1);
		version = "Ver" + version;
	
		//	表示
		LblVersion.text = version;
		
		// タイトル画面突入時にやり直しシーン情報を初期化(1度も保存されていなかったら初期化)
		string resume_scene_text = PlayerPrefs.GetString(Defs.TUTO_PLAYER_PREFS_KEY.RESUME_SCENE.ToString());
		// An empty string means the key was never saved, so this branch runs only on a first
		// launch or after the key is cleared.
		if (resume_scene_text.Length <= 0) {
			this.InitPlayerConf();
		}
	}

	// Use this for initialization
	void Start () 
	{
		// bgmスタート(iOSのみ、Androidだと最初のゲームシーンからログイン処理中にisLoadしないため失敗する)
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("main", true);	//	融合スタート時に一回音が鳴る
		// Keeps the AudioManager object alive when later scenes load, so the BGM started here is
		// not cut off by a scene change.
		DontDestroyOnLoad (SingletonMonoBehaviour<AudioManager>.Instance);
		
		// LTVDATA 初期化
		Advertise.Instance.InitLtv();
		// LTVDATA 送信
		Advertise.Instance.SendLtv((int)Defs.CVPOINT_ID.DAU);
	}
	
	/// <summary>
	/// push-start-button
	/// </summary>
	public void pushStart()
	{
		// カメラが透明なのでDestroy
		Destroy(foregroundCamera);
	
		// The foreground camera is destroyed first so it is not carried into the next scene.
		Application.LoadLevel ("Boot");
	}
	
	/// <summary>
	/// push-contact-button
	/// </summary>
	public void pushOpenContact()
	{
		SingletonMonoBehaviour<APIManager>.Instance.OpenContact();
	}
	
	/// <summary>
	/// InitPlayerConf
	/// </summary>
	private void InitPlayerConf() {
		PlayerPrefs.SetInt(Defs.PLAYER_PREFS_KEY.CONF_SYS_BGM.ToString(), 1);
		PlayerPrefs.SetInt(Defs.PLAYER_PREFS_KEY.CONF_SYS_SE.ToString(), 1);
		PlayerPrefs.SetInt(Defs.PLAYER_PREFS_KEY.CONF_SYS_PUSH.ToString(), 1);
		PlayerPrefs.SetInt(Defs.PLAYER_PREFS_KEY.CONF_GAME_SHOW_ELEM.ToString(), 1);
		PlayerPrefs.SetInt(Defs.PLAYER_PREFS_KEY.CONF_GAME_SHOW_SKILL.ToString(), 1);
		PlayerPrefs.SetInt(Defs.PLAYER_PREFS_KEY.CONF_GAME_SHOW_ALLATK.ToString(), 1);
	}
}
