/*
 * Shows a text asset in a scroll view. The contact button slides this page and the PageTitle
 * header out, opens the contact screen, and one second later pushes the ContactPre scene.
 */
using System.Collections;
using UnityEngine;

public class ContactView : MonoBehaviour
{
	public TextAsset text;
	public UILabel showText;
	public UIScrollView uiScrollView;

	/// <summary>連打排他制御用フラグ（true:実行中）</summary>
	bool exclusiveFlg = false;
	// Use this for initialization
	void Start()
	{
		showText.text = text.text;
		uiScrollView.ResetPosition();
	}

	public void PushOpenContact()
	{
		if (exclusiveFlg)
			return;

		// Nothing here clears this flag, so the button acts once per instance of the view.
		exclusiveFlg = true;

		//画面を非表示へスライド
		GetComponent<SlideAnimation>().closeAnimation();
		//ヘッダーをスライド
		GameObject.Find("PageTitle").GetComponent<SlideAnimation>().closeAnimation();
		//問い合わせを開く
		SingletonMonoBehaviour<APIManager>.Instance.OpenContact();


		StartCoroutine("OpenContactPre");
	}

	IEnumerator OpenContactPre()
	{
		yield return new WaitForSeconds(1f);

		SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.ContactPre);
	}
}
