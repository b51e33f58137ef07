using UnityEngine;

/// <summary>
/// A notice with an open/close pair; isActive is what OnOk checks.
/// </summary>
public class NoticeDialog : MonoBehaviour {
	
	[SerializeField]
	protected TweenAlpha background;

	[SerializeField]
	protected SlideAnimation noticeFrame;

	public bool isActive = false;

	// Use this for initialization
	void Start () {
	
	}
	
	public void showAnimation(){
		
		print("showAnimation");
		// Opening plays the tweens forward, so a notice hidden before shows again.
		gameObject.SetActive(true);
		background.PlayForward();
		noticeFrame.openAnimation();
		isActive = true;
	}

	public void hideAnimation(){
		background.PlayReverse();
		noticeFrame.closeAnimation();
		isActive = false;
	}
}
