/*
 * Button on the character list that passes its inspector-set ListPos to
 * TutoCharaSelectView.PushSelect when clicked.
 */
using UnityEngine;

public class TutoCharaSelectList : MonoBehaviour 
{
	//選択画面管理
	public GameObject ObjCharaSelectView;

	//遷移フラグ
	public int ListPos;

	//ボタン押下時
	private void OnClick()
	{
		ObjCharaSelectView.GetComponent<TutoCharaSelectView>().PushSelect(ListPos);
	}
}
