/*
 * Shows one line of character status text on the character box label.
 */
using UnityEngine;

public class CharaBoxUnitBuild : MonoBehaviour {

	public UILabel lblCharaStatus;

	public void setCharaStatus( string text ){
		lblCharaStatus.text = text;
	}
}
