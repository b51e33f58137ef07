/*
 * On click, opens url through Application.OpenURL, and does nothing when url is null or empty.
 */
using UnityEngine;

public class OnClickOpenURL : MonoBehaviour {
	public string url;

	void OnClick() {
		if (!string.IsNullOrEmpty(url))
			Application.OpenURL(url);
	}
}
