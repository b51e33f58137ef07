using UnityEngine;

/// <summary>
/// チームビルド画面のタイトル
/// </summary>
public class TitleTeamConfirm : MonoBehaviour 
{
    public UILabel lblTitle;
	
	// Use this for initialization
	void Awake () 
	{
	}
	/// <summary>
	/// Sets the fixed title for this screen.
	/// </summary>
	void Start () 
	{
		lblTitle.text = "チーム確認";
	}
}
