/*
 * Drives one shared modal dialog: callers set the title, text, size and buttons through
 * CommonDialogButtonFrame, then call OpenDialog. OpenDialog sizes the background, shows only
 * buttons that have actions and fades in a blocking cover. A button press closes it through
 * CloseDialog, which resets the buttons and size; when the cover's reverse fade ends,
 * OnFinishAlphaAnimation clears the text and hides everything. isCoverContinue keeps the cover up
 * across a close so another dialog can follow.
 */
using UnityEngine;

public class CommonDialog : SingletonMonoBehaviour<CommonDialog> {
	[SerializeField]
	protected UIScrollView mainContainer;
	[SerializeField]
	protected UILabel title;
	
	[SerializeField]
	protected UILabel textOnlyContent;
	[SerializeField]
	protected CommonDialogButtonFrame buttonFrame;
	[SerializeField]
	protected TweenAlpha coverAlpha;
	[SerializeField]
	protected BoxCollider coverCollider;
	public int height = 0;
	public int width = 0;
	private static int DEFAULT_WIDTH = 550;
	private static int DEFAULT_HEIGHT = 450;
	private bool coverContinue = false;
	private SlideAnimation slideAnimation;
	
	/// <summary>
	/// Setting this to false starts the cover fade-out at once, and the end of that fade hides the
	/// dialog.
	/// </summary>
	public bool isCoverContinue{
		get { return coverContinue; }
		set { 
			coverContinue = value;
			if (!coverContinue){
				coverAlpha.PlayReverse();
			}
		}
	}
	
	public void PlayReverse(){
		coverAlpha.PlayReverse();
	}
	
	public CommonDialogButtonFrame button
	{
		get {
			return buttonFrame;
		}
	}
	
	public string Title
	{
		set
		{
			title.text = value;
		}
	}
	
	public string ContentText
	{
		set
		{
			textOnlyContent.alignment = NGUIText.Alignment.Center;
			textOnlyContent.text = value;
		}
	}

	public string ContentTextLeftAlign
	{
		set
		{
			textOnlyContent.alignment = NGUIText.Alignment.Left;
			textOnlyContent.text = value;
		}
	}
	
	/// <summary>
	/// Only stored; the size reaches the sprite on the next OpenDialog.
	/// </summary>
	public void SetSize(int width, int height) {
		this.width = width;
		this.height = height;
	}

	public void OpenDialog()
	{
		textOnlyContent.gameObject.SetActive(true);
		this.gameObject.SetActive(true);
		GetComponent<UISprite>().color = Color.white;
		coverCollider.enabled = true;
		GetComponent<UISprite>().width = width;
		GetComponent<UISprite>().height = height;
		buttonFrame.Reposition();
		slideAnimation.openAnimation();
		coverAlpha.PlayForward();
		title.ResetAnchors();
		textOnlyContent.ResetAnchors();
		
		textOnlyContent.ResizeCollider();
		
		// When the text fits inside the scroll panel, the scroll bar is hidden and dragging is
		// disabled; otherwise both are enabled and the view goes back to the start.
		if(mainContainer.panel.height > textOnlyContent.height){
			mainContainer.ResetPosition();
			mainContainer.verticalScrollBar.gameObject.SetActive(false);
			mainContainer.enabled = false;
		}else{
			mainContainer.verticalScrollBar.gameObject.SetActive(true);
			mainContainer.enabled = true;
			mainContainer.ResetPosition();
		}
	}

	public void CloseDialog()
	{
		slideAnimation.closeAnimation();
		buttonFrame.Reset();
		// Restores the default 550 by 450 so the next dialog does not inherit a custom size.
		SetSize(DEFAULT_WIDTH, DEFAULT_HEIGHT);
		if (!coverContinue){
			coverAlpha.PlayReverse();
		}
	}
	
	private void OnFinishAlphaAnimation(){
		// Runs after either fade direction; only the end of the fade-out hides the dialog.
		if (coverAlpha.direction == AnimationOrTween.Direction.Reverse){
			coverCollider.enabled = false;
			textOnlyContent.text = string.Empty;
			this.gameObject.SetActive (false);
			textOnlyContent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 所持ユニット上限超過チェック(顕現ボックスへのお誘い付)
	/// </summary>
	public bool CheckUnitBoxExceed(bool isIncludeUnitMax)
	{
		// Returns false without any dialog whenever the API interruption status is not OK.
		if (SingletonMonoBehaviour<APIManager>.Instance.GetInterruptionStatus() != APIResult.STATUS.OK)
		{
			return false;
		}

		bool isExceed = false;
		// With isIncludeUnitMax the count is lowered by one before comparing. Example with UnitMax
		// 100: 100 units is over the limit, but with the flag it becomes 99 and is not.
		int targetUnitCount = SingletonMonoBehaviour<UnitDataManager>.Instance.UserUnitCount;
		if (isIncludeUnitMax)
		{
			targetUnitCount--;
		}

		if (targetUnitCount >= SingletonMonoBehaviour<UserInfoManager>.Instance.UnitMax)
		{
			//上限オーバーしている場合はダイアログ表示
			SetSize(600, 200);
			title.text = "ユニット上限オーバー";
			ContentText = "所持ユニット数の上限をオーバーしています。\n合成か売却でユニット数を減らすか、\nユニット上限を拡張して下さい。 ";
			button.SetButton(0, "拡張する", () => {
				SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.ShopUnitBox);
			});
			button.SetButton(1, "合成", () => {
				// The merge and sell choices drop the cached unit selection before switching
				// scenes.
				Cache.getInstance().remove(Defs.CACHE_KEY.UNIT_SELECTED_LIST);
				SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.UnitPowerupBase);
			});
			button.SetButton(2, "売却", () => {
				Cache.getInstance().remove(Defs.CACHE_KEY.UNIT_SELECTED_LIST);
				SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.UnitSell);
			});
			OpenDialog();
			isExceed = true;
		}
		
		return isExceed;
	}
	
	#region Held Event
	
	void Awake ()
	{
		base.Awake();
		slideAnimation = GetComponent<SlideAnimation>();
		// The fade callback is registered once here, so every later fade end goes to
		// OnFinishAlphaAnimation.
		coverAlpha.SetOnFinished(new EventDelegate.Callback(OnFinishAlphaAnimation));
		SetSize(DEFAULT_WIDTH, DEFAULT_HEIGHT);
	}
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
	
	#endregion
	
}
