// A replacement for the CameraFade script: nothing is drawn; after the delay and the fade's duration of game time, the finish callback runs.
using System;
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	static CameraFade mInstance;

	float mRemaining;
	Action mOnFinish;

	public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration)
	{
		StartAlphaFade(newScreenOverlayColor, isFadeIn, fadeDuration, 0f, null);
	}

	// A new fade replaces the one under way.
	public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay, Action OnFadeFinish)
	{
		if (mInstance == null) mInstance = new GameObject("CameraFade").AddComponent<CameraFade>();
		mInstance.mRemaining = fadeDelay + fadeDuration;
		mInstance.mOnFinish = OnFadeFinish;
		mInstance.enabled = true;
	}

	protected void Update()
	{
		mRemaining -= Time.deltaTime;
		if (mRemaining > 0f) return;
		enabled = false;
		Action onFinish = mOnFinish;
		mOnFinish = null;
		if (onFinish != null) onFinish();
	}
}
