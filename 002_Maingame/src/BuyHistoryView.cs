/*
 * Shows the player's currency balance as total, paid and free counts, read once from the
 * UserInfoManager singleton in Start. The panel is shown and hidden by moving its own transform:
 * local position (0, 0) puts it in view and (0, 2000) moves it off, so it starts hidden until
 * ShowDialog is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyHistoryView : MonoBehaviour {
	
	public GameObject ObjBlackBack;

	public GameObject ObjDialog;
	public GameObject ObjDialogHeadText;
	public GameObject ObjDialogText;
	
	public GameObject ObjPossessionsText;
	public GameObject ObjBuyNumText;
	public GameObject ObjFreeNumText;
	
	
	public GameObject ObjOkButton;
	
	private Dictionary<string, object>		_myUserInfo;

	void Start () {	//--- 起動
		
		// The labels are set only here, so balance changes while this object exists do not update
		// them.
		ObjPossessionsText.GetComponent<UILabel>().text = "現在の所持数：" + SingletonMonoBehaviour<UserInfoManager>.Instance.UserWallet + "個";
		ObjBuyNumText.GetComponent<UILabel>().text = "購入分：" + SingletonMonoBehaviour<UserInfoManager>.Instance.UserWalletPay + "個";
		ObjFreeNumText.GetComponent<UILabel>().text = "無料配布分：" + SingletonMonoBehaviour<UserInfoManager>.Instance.UserWalletFree + "個";
		
		
		
		HideDialog();
	}
		
	public void PushOk(){	//--- OKボタン
		HideDialog();
	}
	
	public void ShowDialog () {
		
		Vector3 vPos = this.transform.localPosition;
		vPos.x = 0;
		vPos.y = 0;
		this.transform.localPosition = vPos;
	}
	
	public void HideDialog () {
		
		Vector3 vPos = this.transform.localPosition;
		vPos.x = 0;
		vPos.y = 2000;
		this.transform.localPosition = vPos;
	}
}
