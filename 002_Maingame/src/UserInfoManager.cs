/*
 * Caches the player's profile dictionary fetched from the server and exposes its fields as typed
 * properties that read and write that dictionary directly. SyncServer requests the profile; on
 * success apiCallback stores it, records the stamina count and the server time it was last spent,
 * marks the data ready and notifies every registered listener. Stamina is not kept as a live
 * count: StaminaCurrent recomputes it from elapsed server time on each read. Getters need
 * userInfo, so callers wait through WaitForReady or a listener.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;

public class UserInfoManager : SingletonMonoBehaviour<UserInfoManager>
{
	/*HTTPからゲットしたデータ保持場所*/
	System.Collections.Generic.Dictionary<string, System.Object> userInfo = null;
	/// <summary>
	/// Server-time moment of the last stamina use; null means no recovery time is counted.
	/// </summary>
	System.DateTime? staminaUsedTime = null;
	/// <summary>
	/// Stamina at the last sync, from which the current value is derived.
	/// </summary>
	int orgStamina = 0;
	bool isInitialized = false;
	
	public string UserName {
		get {
			// Like the other plain getters, this reads userInfo directly and throws before the
			// first successful sync.
			return Convert.ToString (userInfo ["nickname"]);
		}   
		set {
			userInfo ["nickname"] = value;
		}
	}
	public string ScreenID {
		get {
			return Convert.ToString (userInfo ["screen_id"]);
		}   
	}
	public int FriendPoint {
		get {
			return Convert.ToInt32 (userInfo ["gacha_pt"]);
		}   
		set {
			userInfo ["gacha_pt"] = value;
		}
	}
	public int UserRank {
		get {
			return Convert.ToInt32 (userInfo ["level"]);
		}   
		set {
			userInfo ["level"] = value;
		}
	}
	public int UserMoney {
		get {
			return Convert.ToInt32 (userInfo ["money"]);
		}   
		set {
			userInfo ["money"] = value;
		}
	}
	public int UserWallet {
		get {
			return Convert.ToInt32 (userInfo ["wallet"]);
		}   
		set {
			userInfo ["wallet"] = value;
		}
	}
	public int UserWalletPay {
		get {
			return Convert.ToInt32 (userInfo ["wallet_pay"]);
		}   
		set {
			userInfo ["wallet_pay"] = value;
		}
	}
	public int UserWalletFree {
		get {
			return Convert.ToInt32 (userInfo ["wallet_free"]);
		}   
		set {
			userInfo ["wallet_free"] = value;
		}
	}
	/* ユーザー自身の経験値と、次に上がるまでの残り経験値*/
	public int Exp {
		get {
			return Convert.ToInt32 (userInfo ["exp"]);
		}
		set {
			userInfo ["exp"] = value;
		}
	}
	public int CurrentLevelExp {
		get {
			System.Object value;
			// level_exp may be absent, and 0 is returned then.
			if (userInfo.TryGetValue ("level_exp", out value)) {
				return Convert.ToInt32 (value);
			} else {
				return 0;
			}
			
		}
		set {
			userInfo ["level_exp"] = value;
		}
	}
	public int NextExp {
		get {
			return Convert.ToInt32 (userInfo ["next_exp"]);
		}
		set {
			userInfo ["next_exp"] = value;
		}
	}
	public int TeamCostMax {
		get {
			return Convert.ToInt32 (userInfo ["team_cost"]);
		}
		set {
			userInfo ["team_cost"] = value;
		}
	}
	public int UnitMax {
		get {
			return Convert.ToInt32 (userInfo ["unit_max"]);
		}
		set {
			userInfo ["unit_max"] = value;
		}
	}
	public int UnitBoxLimit {
		get {
			return Convert.ToInt32 (userInfo ["unit_limit"]);
		}
	}
	/* スタミナ現在値の計算はここ 回復分の時間は（コールしたときに)適宜足している
	 */
	public int StaminaCurrent {
		get {
			// Example: with a 180 s interval and 400 s elapsed, 2 points recover; the sum with
			// orgStamina is clamped to 0..StaminaMax and written back to action_pt.
			int recoveredStamina = Math.Max( (int)StaminaErapsedTime.TotalSeconds / Defs.STAMINA_HEALING_INTERVAL, 0);
			userInfo["action_pt"] = Math.Max(Math.Min(orgStamina + recoveredStamina,StaminaMax),0);
			return Convert.ToInt32(userInfo ["action_pt"]);
		}   
		set {
			userInfo ["action_pt"] = value;
		}
	}
	public int StaminaRemainTime {
		get {
			// Seconds elapsed within the current recovery interval, less one when non-zero; 400 s
			// with a 180 s interval gives 39.
			int elapsedSecond = (int)StaminaErapsedTime.TotalSeconds % Defs.STAMINA_HEALING_INTERVAL;
			if( elapsedSecond > 0 ) {
				elapsedSecond --;
			}
			return elapsedSecond;
		}
	}
	public TimeSpan StaminaErapsedTime {
		get {
			TimeSpan res = TimeSpan.Zero;
			if( staminaUsedTime.HasValue ) {
				// Zero when no use time is known; otherwise server-based current UTC minus the
				// recorded use time.
				res = SingletonMonoBehaviour<APIManager>.Instance.UtcNowDateTimeOnServer - staminaUsedTime.Value;
			}
			return res;
		}
	}
	public int Remain {
		get {
			// Uses stamina at the last sync and ignores recovery since then.
			return (StaminaMax - orgStamina);
		}
	}
	public int StaminaMax {
		get {
			return Convert.ToInt32 (userInfo ["action_max"]);
		}   
		set {
			userInfo ["action_max"] = value;
		}
	}
	public System.DateTime? StaminaUsedTime {
		get {
			return staminaUsedTime;
		}
		set {
			staminaUsedTime = value;
		}
	}
	
	/*リスナ呼び出し*/
	List<System.Action<UserInfoManager>> updateListenerList = new List<System.Action<UserInfoManager>>();
	/*public メソッド*/
	/*全リスナの呼び出し*/
	public void NotifyAllListener() {
		updateListenerList.ForEach( (System.Action<UserInfoManager> action)=>{
			action(this);
		});
	}
	/*UserデータをHTTPで取ってきた時のコールバック*/
	void apiCallback(APIResult result) {
		if (result.apiStatus == APIResult.STATUS.RETRY) {
			SingletonMonoBehaviour<APIManager>.Instance.RetryObject = gameObject;
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog ( () => 
				{
					SingletonMonoBehaviour<APIManager>.Instance.SendRetry();
				}
				, () =>
				{
					// Cancelling the retry returns to the Title scene.
					Application.LoadLevel( "Title");
				}
			);
			return;
		}
		if (result.apiStatus == APIResult.STATUS.OK) {
			// The new profile replaces userInfo wholesale.
			userInfo = (Dictionary<string, System.Object>)result.data["user_info"];
			orgStamina = Convert.ToInt32(userInfo ["action_pt"]);
			// A null action_time leaves staminaUsedTime null, so no recovery is added.
			if (userInfo ["action_time"] != null) {
				staminaUsedTime = SingletonMonoBehaviour<APIManager>.Instance.GetUtcDateTimeOnServer(Convert.ToString(userInfo ["action_time"]));
			} else {
				staminaUsedTime = null;
			}
			// Set before notifying, so listeners and WaitForReady see the ready state.
			isInitialized = true;
			NotifyAllListener();
		}
	}
	public IEnumerator WaitForReady(System.Action callback) {
		Lg.d ("isInitialized=" + isInitialized);
		while(isInitialized == false) {
			yield return new WaitForSeconds(0.1f);
		}
		if (callback != null) {
			callback ();
		}
	}
	/*Userデータをサーバーから取ってくる*/
	public void SyncServer() {
		// Dropping the ready flag first makes WaitForReady callers wait for the fresh profile.
		isInitialized = false;
		SingletonMonoBehaviour<APIManager>.Instance.ClearUserInfoCache();
		StartCoroutine (SingletonMonoBehaviour<APIManager>.Instance.GetMyUserInfo ( apiCallback ) );
	}
	/* リスナの登録・解除メソッド */
	public void registerUpdateListner( System.Action<UserInfoManager> listener ) {
		updateListenerList.Add (listener);
		// A listener registered after loading is called at once with the current data.
		if (isInitialized) {
			listener (this);
		}
	}
	public void unregisterUpdateListner( System.Action<UserInfoManager> listener ) {
		// List.Remove removes only the first matching delegate.
		updateListenerList.Remove (listener);
	}
	/* wallet有償と無償を計算する場合は、やはり無償を削ってから有償を減らす(本仕様として)*/
	public void GainWallet( int gainWallet ) {
		// Takes the amount from free units first and the rest from paid; free 3, paid 10 and
		// amount 5 give free 0, paid 8, and the wallet total drops by 5.
		int tmpWalletFree = UserWalletFree - gainWallet;
		if( tmpWalletFree < 0 ) {
			UserWalletFree = 0;
			UserWalletPay = UserWalletPay + tmpWalletFree;
		} else {
			UserWalletFree = tmpWalletFree;
		}
		UserWallet = UserWallet - gainWallet;
	}
	void Start() {
		initRoutine ();
	}
	void initRoutine() {
		SyncServer();
	}
	public void RetryRequest () {
		// Re-requests the whole profile from the server.
		initRoutine ();
	}
}
