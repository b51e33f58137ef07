/*
 * Fills the team status panel of the unit build screen with text. Start writes the fixed captions,
 * and callers push each value in through the setters. Values arrive already formatted as strings,
 * so nothing here computes them. changeTeamNum and setTeamText both write lblTeamText, in two
 * different formats.
 */
using UnityEngine;
using MiniJSON;

public class StatusUnitBuild : MonoBehaviour {
	public UILabel lblLederSkl;
	public UILabel lblLederSklExpla;
	public UILabel lblLederText;
	public UILabel lblTeamText;
	public UILabel lblSubText;

	public UILabel lblCharaStatus;
	

	public UILabel lblRecoverTitle;
	public UILabel lblRecoverNum;
	
	public UILabel lblElemTitle1;
	public UILabel lblElemTitle2;
	public UILabel lblElemTitle3;
	public UILabel lblElemTitle4;
	public UILabel lblElemTitle5;
	
	public UILabel lblElemNum1;
	public UILabel lblElemNum2;
	public UILabel lblElemNum3;
	public UILabel lblElemNum4;
	public UILabel lblElemNum5;
	
	public UILabel lblTotalCostTitle;
	public UILabel lblTotalCostNum;
	public UILabel lblTotalHpTitle;
	public UILabel lblTotalHpNum;
	
	
	
	void Awake () 
	{
		
	}
    // Use this for initialization
	void Start () 
	{
		lblLederText.text = "リーダー";
		lblSubText.text = "サブ";
		lblRecoverTitle.text = "回復力";
		
		lblElemTitle1.text = "攻撃力";
		lblElemTitle2.text = lblElemTitle1.text;
		lblElemTitle3.text = lblElemTitle1.text;
		lblElemTitle4.text = lblElemTitle1.text;
		lblElemTitle5.text = lblElemTitle1.text;
		
		
		
		lblTotalCostTitle.text = "合計コスト";
		lblTotalHpTitle.text = "合計HP";
	}
	
	public void setLederSkl( string text ) {
		// The caller passes only the skill name; the "リーダースキル：" prefix is added here.
		lblLederSkl.text = "リーダースキル："+text;
	}
	
	public void setLederSklExpla( string text ) {
		lblLederSklExpla.text = text;
	}
	
	public void setBackground( string paramSpriteName ) {
		// Swaps the sprite of the UISprite on this same GameObject, which must have that
		// component.
		base.gameObject.GetComponent<UISprite> ().spriteName = paramSpriteName;
	}
	
	public void setTeamText( string text ){
		lblTeamText.text = "チーム　" + text;
	}
	
	public void setRecoverNum( string text ){
		lblRecoverNum.text = text;
	}
	
	public void setElemNum1( string text ){
		lblElemNum1.text = text;
	}
	public void setElemNum2( string text ){
		lblElemNum2.text = text;
	}
	public void setElemNum3( string text ){
		lblElemNum3.text = text;
	}
	public void setElemNum4( string text ){
		lblElemNum4.text = text;
	}
	public void setElemNum5( string text ){
		lblElemNum5.text = text;
	}
	
	public void setTotalCostNum( string text ){
		lblTotalCostNum.text = text;
	}
	
	public void setTotalHpNum( string text ){
		lblTotalHpNum.text = text;
	}
	
	// チーム枚数の変更
	public void changeTeamNum(long team_num) {
		// Overwrites any text from setTeamText with a count such as "3/" followed by
		// Defs.DECK_MAX.
		lblTeamText.text = team_num + "/" + Defs.DECK_MAX;
	}
}
