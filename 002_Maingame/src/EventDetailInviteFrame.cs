/*
 * Invite block that shows the player's screen id for copying or sharing, and sends another
 * player's id to the invite API. Awake disables both buttons. Copy is enabled once UserInfoManager
 * reports ready, and send only while the typed id has the full formatted length.
 */
using UnityEngine;

public class EventDetailInviteFrame : MonoBehaviour {
	[SerializeField]
	protected UILabel myUserid;
	[SerializeField]
	protected UIInput othersUserID;
	[SerializeField]
	protected UIButton sendButton;
	[SerializeField]
	protected UILabel sendButtonLabel;
	[SerializeField]
	protected EventDetailItem itemTop;
	[SerializeField]
	protected Transform bottomTransform;
	[SerializeField]
	protected UIButton copyButton;

	public bool isInviting = false;

	/// <summary>
	/// Each share method fills {0} with the player's screen id taken from the label.
	/// </summary>
	const string InviteTextFormat = "【パズルRPGマジカルフリック】\n招待IDを入力すれば、ゲームスタート時にボーナスを受け取れるよ！\n招待ID:{0}\n■マジカルフリック公式サイト\nhttps://game-site.example";

	void Awake() {
		copyButton.isEnabled = false;
		sendButton.isEnabled = false;
		sendButtonLabel.color = Color.gray;
	}

	void readyToStart() {
		myUserid.text = SingletonMonoBehaviour<UserInfoManager>.Instance.ScreenID;
		copyButton.isEnabled = true;
	}

	void Start() {
		StartCoroutine(SingletonMonoBehaviour<UserInfoManager>.Instance.WaitForReady(readyToStart));
	}

	public void SetAnchor(Transform target) {
		itemTop.SetAnchor(target);
	}

	public Transform anchorTarget {
		get {
			return bottomTransform;
		}
	}

	public void OnChangeOthersInviteID() {
		// An empty field returns early and leaves the send button as it was.
		if (othersUserID.value.Length == 0) {
			return;
		}

		string inputText = othersUserID.value;
		inputText = inputText.Replace(".", string.Empty);
		string outputText = string.Empty;
		int charactorCount = 0;
		for (int position = 0; position < inputText.Length; position++) {
			if ('0' <= inputText[position] && inputText[position] <= '9') {
				charactorCount++;
				outputText += inputText[position];
				if (charactorCount % 3 == 0) {
					outputText += '.';
				}
			}
		}
		if (outputText.EndsWith(".")) {
			outputText = outputText.Substring(0, outputText.Length - 1);
		}

		othersUserID.value = outputText;

		bool isOn = (outputText.Length == 11);
		sendButton.isEnabled = isOn;
		sendButtonLabel.color = isOn ? Color.white : Color.gray;
	}

	public void OnClickSendInviteID() {
		// Blocks repeat taps while a request is out. The callback clears the flag for every
		// status, including ones that open no dialog.
		if (isInviting) {
			return;
		}

		isInviting = true;
		// This local copies the input text at tap time and shadows the field of the same name.
		string othersUserID = this.othersUserID.value;
		StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.InvitePresent(othersUserID, (result) => {
			if (result.apiStatus == APIResult.STATUS.NG) {
				SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(600, 300);
				SingletonMonoBehaviour<CommonDialog>.Instance.Title = "エラー";
				SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = "\n\n\n" + result.apiMessage;
				SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton("OK");
				SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();
			} else if (result.apiStatus == APIResult.STATUS.OK) {
				SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(600, 300);
				SingletonMonoBehaviour<CommonDialog>.Instance.Title = "招待";
				SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = "\n\n" + result.apiMessage;
				SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton("OK");
				SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();
			}

			isInviting = false;
		}));
	}

	public void OnClickCopy() {
		// Copies the label, which holds the screen id only after readyToStart has run.
		Clipboard.text = myUserid.text;
	}

	public void OnClickTwitter() {
		string header = "https://twitter.com/intent/tweet?&text=";
		string sendUrl =
			header + WWW.EscapeURL(string.Format(InviteTextFormat, myUserid.text));

		Application.OpenURL(sendUrl);
	}

	public void OnClickFacebook() {
		string header = "https://twitter.com/intent/tweet?&text=";
		string sendUrl = 
			header + WWW.EscapeURL(string.Format(InviteTextFormat, myUserid.text));

		Application.OpenURL(sendUrl);
	}

	public void OnClickLine() {
		string sendUrl = "http://line.me/R/msg/text/?" +
			WWW.EscapeURL(string.Format(InviteTextFormat, myUserid.text));

		Application.OpenURL(sendUrl);
	}

	public void OnClickMail() {
		string sendUrl = "mailto:?subject=【パズルRPGマジカルフリック】&body=" + string.Format(InviteTextFormat, myUserid.text);

		Application.OpenURL(sendUrl);
	}
}
