/*
 * Checks maintenance status on Start or on demand. With no user id it goes straight to the Title
 * scene. Otherwise it shows a loading icon and asks the API. The callback returns to Title when
 * the status is OK, or shows the server message while maintenance continues.
 */
using UnityEngine;
using System.Collections;

public class Maintenance : MonoBehaviour {
	public GameObject ObjLoading;
	public UILabel LblTime;
	public UILabel LblExpla;
	private bool exclusiveFlg;
	
	/* Use this for initialization */
	void Start () {
		MaintenanceCheck ();
	}
	
	public void MaintenanceCheck () {
		StartCoroutine(CheckMaintenance());
	}
	
	IEnumerator CheckMaintenance(){
		
		// Blocks overlapping checks. The flag is cleared only inside the callback.
		if(exclusiveFlg){
			yield break;
		}
		exclusiveFlg = true;
		
		if (User.GetUserId ().Length == 0) {
			UnityEngine.Application.LoadLevel ("Title");
			yield break;
		}
		
		// ローディングアイコン表示
		ObjLoading.SetActive (true);
		yield return StartCoroutine(APIManager.Instance.GetMaintenanceStatus(MaintenanceCallback));
		// ローディングアイコン非表示
		ObjLoading.SetActive (false);
		
	}
	
	private void MaintenanceCallback (APIResult result){
		exclusiveFlg = false;	
		if (result.apiStatus == APIResult.STATUS.OK) {
			UnityEngine.Application.LoadLevel ("Title");	
		} else if (result.apiStatus == APIResult.STATUS.MAINTENANCE) {
			LblTime.text = result.apiMessage;
		}
	}
}
