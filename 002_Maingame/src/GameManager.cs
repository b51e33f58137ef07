using UnityEngine;

/// <summary>
/// Scene controller that can load the title scene.
/// </summary>
public class GameManager : SingletonMonoBehaviour<GameManager> {
	enum Scenes {
		BOOT, 	//スプラッシュ
		MOVIE, 	//ムービー
		TITLE, 	//タイトル
		GAME,	//ゲーム開始直後、フレンド選択直前
		MAIN,
	};
	
	public GameManager() {
		// do nothing
	}
	
	public override void Awake()
	{
		// set params.
		base.Awake();
	}
		
	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
	}
	
	public void SomethingMethod() {
		Debug.Log ("called SomethingMethod");
	}
	
	public void CallTitleScene() {
		Application.LoadLevel ("Title");
	}
}
