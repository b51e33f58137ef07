/*
 * A slide-in dialog that shows a title and scrollable text; while isShow is set, OpenDialog closes
 * it instead.
 */
using UnityEngine;

public class QuestionDialog : SingletonMonoBehaviour<QuestionDialog> {

	[SerializeField]
	protected UILabel title = null;

	[SerializeField]
	protected UILabel text1 = null;

	[SerializeField]
	private UIScrollView scrollView;

	private bool isShow = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void CloseDialog() {

		isShow = false;
		GetComponent<SlideAnimation> ().closeAnimation ();
	}

	/// <summary>
	/// data needs at least three entries: [0] is the title, and [1] and [2] are joined as the body.
	/// </summary>
	public void OpenDialog(string[] data) {

			//二度押したら閉じる
		if (isShow) {
			CloseDialog ();
			return;
		}

		scrollView.ResetPosition ();
		title.text = data [0];
		text1.text = data [1] + data [2];

		GetComponent<SlideAnimation> ().openAnimation ();
	}
}
