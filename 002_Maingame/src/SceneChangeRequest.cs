/*
 * nextScene pushes the configured scene onto MenuMain, with no argument and no click guard.
 */
using UnityEngine;

public class SceneChangeRequest : MonoBehaviour {

	public MenuMain.Scenes scene;

	public void nextScene () {
		MenuMain.Instance.pushScene(scene);
	}

}
