/*
 * Copies the text asset into the label, then resets the scroll view position.
 */
using UnityEngine;

public class PrivacyPolicy : MonoBehaviour {
	public TextAsset text;
	public UILabel showText;
	public UIScrollView uiScrollView;

	// Use this for initialization
	void Start () {
		showText.text = text.text;
		uiScrollView.ResetPosition();
	}
}
