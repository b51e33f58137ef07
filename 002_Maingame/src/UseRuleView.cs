using UnityEngine;

public class UseRuleView : MonoBehaviour
{
	public TextAsset	textFile;
	public UILabel		showText;

	// Use this for initialization
	void Start () 
	{
		// The terms text asset is shown as it is, with no formatting.
		showText.text	=	textFile.text;
	}
}
