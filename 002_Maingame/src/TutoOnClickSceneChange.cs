/*
 * Scene-change button. On click it clears the listed cache keys, then pushes the configured scene
 * through TutoMenuMain, passing argument when it is non-null, and writes resumeScene unless that
 * is None.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// シーン遷移を行うボタンに設定する。
/// pushScene のデフォルトは Scenes.Home なのでシーン名を明示的に指定してください。
/// </summary>
public class TutoOnClickSceneChange : MonoBehaviour
{
	[SerializeField]
	protected TutoMenuMain.Scenes scene;
	[SerializeField]
	protected object argument;

	/// <summary>
	/// Set and cleared within one call, because pushScene only starts a coroutine; blocking taps
	/// during the change itself falls to TutoMenuMain's isSceneCalling.
	/// </summary>
	private bool isClicked;	//2連続でクリックされるのと、シーン遷移中にクリックされるのを防ぐ.

	[SerializeField]
	protected TutoMenuMain.Scenes resumeScene = TutoMenuMain.Scenes.None;		//遷移先のシーンを設定

	[SerializeField]
	protected List<Defs.CACHE_KEY> onClickClearCache = new List<Defs.CACHE_KEY>();
	
	/// <summary>
	/// 遷移先のシーン名を指定します。
	/// </summary>
	/// <param name="scene">シーン名.</param>
	public void SetScene(TutoMenuMain.Scenes scene)
	{
		this.scene = scene;
	}
	
	void OnClick()
	{
		if (isClicked)
		{
			return;
		}
		
		isClicked = true;

		foreach (Defs.CACHE_KEY key in onClickClearCache) {
			Cache.getInstance().remove(key.ToString());
		}
		// A non-null argument uses the caching overload, so the target screen can read it with
		// GetMessages.
		if(argument != null) {
			TutoMenuMain.Instance.pushScene(this.scene, argument);
		} else {
			TutoMenuMain.Instance.pushScene(this.scene);
		}
		
		if (resumeScene != TutoMenuMain.Scenes.None)
		{
			TutoMenuMain.Instance.ResumeScene(resumeScene);	//遷移先のシーンを設定
		}
		
		isClicked = false;
	}
}
