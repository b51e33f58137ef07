/*
 * Waits until UserInfoManager is ready, then overwrites the wallet with the inspector fakeWallet
 * value and notifies listeners.
 */
using UnityEngine;
using System.Collections;

public class TutoFakeWallet : MonoBehaviour {
	
	[SerializeField]
	protected int fakeWallet;
	// Use this for initialization
	IEnumerator Start () {
		
		//データ構築中走る
		yield return StartCoroutine(UserInfoManager.Instance.WaitForReady(() => {

			}));
		
		UserInfoManager.Instance.UserWallet = fakeWallet;
		UserInfoManager.Instance.NotifyAllListener();
	}
}
