/*
 * Copies the text asset into the label and resets the scroll view.
 */
using UnityEngine;

public class CreditView : MonoBehaviour
{
	public TextAsset text;
	public UILabel showText;
	public UIScrollView uiScrollView;


	// Use this for initialization
	void Start()
	{
		showText.text = text.text;
		uiScrollView.ResetPosition();
	}

}
