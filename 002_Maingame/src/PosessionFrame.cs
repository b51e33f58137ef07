/*
 * Shows the user's unit count over the unit limit once both data managers are ready and the team
 * list has been fetched, and colours the count red when it is above the limit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PosessionFrame : MonoBehaviour
{
	[SerializeField]
	protected UILabel posession = null;
	
	// Use this for initialization
	private IEnumerator Start ()
	{
		yield return StartCoroutine(
							SingletonMonoBehaviour<UnitDataManager>.Instance.WaitForReady(()=>{})
						);
		yield return StartCoroutine(
							SingletonMonoBehaviour<UserInfoManager>.Instance.WaitForReady(()=>{})
						);
		// The team list result is not used; the call is only awaited.
		yield return StartCoroutine(
				SingletonMonoBehaviour<UnitDataManager>.Instance.GetTeamList( (List<UnitDataManager.Team> result)
														=> {
					}
				)
			);
	
		// 所持数の文章
		string possesionText;
		// 所持数がマックスを超えている
		if ( SingletonMonoBehaviour<UnitDataManager>.Instance.UserUnitCount > SingletonMonoBehaviour<UserInfoManager>.Instance.UnitMax )
		{
			// 赤色に文字列を置換
			possesionText = "[FF0000]" + SingletonMonoBehaviour<UnitDataManager>.Instance.UserUnitCount + "[FFFFFF]/" + SingletonMonoBehaviour<UserInfoManager>.Instance.UnitMax;
		}
		else
		{
			 // The red form is used only above the limit: 105 of 100 is red, while exactly 100 of
			 // 100 stays plain.
			 possesionText = SingletonMonoBehaviour<UnitDataManager>.Instance.UserUnitCount.ToString() + "/" + SingletonMonoBehaviour<UserInfoManager>.Instance.UnitMax;
		} 
		
		// 表示
		posession.text = possesionText;
	}
}
