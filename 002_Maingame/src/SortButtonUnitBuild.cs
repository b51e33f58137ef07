/*
 * Drives a sort button's label, which shows a fixed default title once Start runs.
 */
using UnityEngine;

public class SortButtonUnitBuild : MonoBehaviour 
{
    public UILabel lblTitle;
	

	void Awake () 
	{
		
	}
    // Use this for initialization
	void Start () 
	{
        lblTitle.text = "攻撃力";
	}
	
	// ボタンタイトル設定
	public void setButtonTitle( string text ) {
		// A title set before Start runs is replaced by Start's default.
		lblTitle.text = text;
	}
}
