using UnityEngine;

/// <summary>
/// Loaded only to step straight back, which makes the previous scene rebuild.
/// </summary>
public class PresentReload : MonoBehaviour {

	// Use this for initialization
	void Start () {
		SingletonMonoBehaviour<MenuMain>.Instance.historyBack();
	}
}
