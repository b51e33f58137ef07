/*
 * Wraps a native Android advertising and lifetime-value tracking library through JNI, behind one
 * shared instance. InitAdvertise must run first, because InitLtv passes the ad manager it creates
 * into the LTV manager.
 */
using UnityEngine;

public class Advertise {
	static AndroidJavaObject artAd;
	static AndroidJavaObject artLtv;

	Advertise() {
	}
	
	/// <summary>
	/// The private constructor and this eager static field keep the instance single, although both
	/// Java handles are static anyway.
	/// </summary>
	private static readonly Advertise _instance = new Advertise();
	public static Advertise Instance {
		get {
			return _instance;
		}
	}

	public void InitAdvertise () {
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject activity = unityPlayer.GetStatic <AndroidJavaObject>("currentActivity"); 
		AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
		
		//メインのアクティビティに対して、jp.ART.android.ArtAdManager.javaの処理を呼び出します。
		artAd =
			new AndroidJavaObject("jp.ART.android.ArtAdManager", context);
		// A conversion is reported right after the ad manager is created, so each InitAdvertise
		// call sends one.
		artAd.Call("sendConversion", "mgf://");		
	}

	public void InitLtv () {
		artLtv = null;
		// Depends on artAd being set. SendLtv and SendLtvWithPrice in turn need this object, so
		// call InitLtv before them.
		artLtv =
			new AndroidJavaObject("jp.ART.android.ArtLtvManager", artAd);
	}

	public void SendLtv (int id) {
		artLtv.Call("sendLtvConversion", id);
	}

	public void SendLtvWithPrice (int id, int price) {
		// The price is attached as a parameter just before sending, so it travels with this
		// conversion id.
		artLtv.Call("addParam", "_price", price);
		artLtv.Call("sendLtvConversion", id);
	}
}
