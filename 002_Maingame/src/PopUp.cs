/*
 * Bounces the object once every frameInterval (180) frames. For popupPeakFrameCount (18) frames it
 * follows a sine arch up to popupHeight above its Awake position and then lands back on it; delay
 * shifts the phase.
 */
using UnityEngine;

public class PopUp : MonoBehaviour {

	public int delay = 0;
	Vector3 original;

	int frameInterval = 180;
	int popupPeakFrameCount = 18;
	public float popupHeight = 4f;
	Vector3 offset = Vector3.zero;

	void Awake () {
		original = transform.localPosition;
	}
	
	void Update () {
		// Example: with delay 10 at frame 195, (195+180-10)%180 = 5, so the object is 5 frames
		// into its arch.
		int frameCount = (Time.frameCount + frameInterval - delay) % frameInterval;
		if (frameCount <= popupPeakFrameCount) {
			offset.y = popupHeight * Mathf.Sin(Mathf.PI * frameCount / popupPeakFrameCount);
			transform.localPosition = original + offset;

		}
	}
}
