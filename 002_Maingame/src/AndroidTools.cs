/*
 * Copies a string to the Android system clipboard as plain text, using the current Unity activity
 * through JNI.
 */
using UnityEngine;

public class AndroidTools
{
	public AndroidTools ()
	{
	}

	public static void SetClipBord(string exportData){
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
	 	AndroidJavaObject activity = unityPlayer.GetStatic <AndroidJavaObject>("currentActivity");
	    // The clipboard service is fetched and written inside a runnable posted to the activity's
	    // UI thread, not on Unity's calling thread.
	    activity.Call("runOnUiThread", new AndroidJavaRunnable (delegate {
	 		AndroidJavaObject ClipService = activity.Call<AndroidJavaObject>("getSystemService","clipboard");
	 		AndroidJavaClass ClipData = new AndroidJavaClass("android.content.ClipData");
	 		AndroidJavaObject set = ClipData.CallStatic<AndroidJavaObject>("newPlainText","simple text", exportData);
	 		ClipService.Call("setPrimaryClip", set);
	 	}));
	}
}
