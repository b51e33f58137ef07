/*
 * Clicking a banner opens the event detail scene with its stored key.
 */
using UnityEngine;

public class Banner : MonoBehaviour {

	public string stringKey = string.Empty;
	
	void OnClick ()
	{
		SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.EventDetail , stringKey);
	}
}
