/*
 * Fills and slides in a help panel. data[0] becomes the title and data[1] and data[2] are joined
 * as the body, so callers must pass at least three entries. CloseDialog slides the panel out.
 */
using UnityEngine;
using Facebook.MiniJSON;
using Modal;

public class HelpDialog : SingletonMonoBehaviour<HelpDialog>
{
	[SerializeField] protected UILabel title;
	[SerializeField] protected UILabel text1;
	[SerializeField] UIScrollView scrollView;
	private bool isShow;

	public void CloseDialog()
	{
		isShow = false;
		SlideAnimation anime = this.GetComponent<SlideAnimation>();
		anime.closeAnimation();
	}
	
	public void OpenDialog(string[] data)
	{	
		if (isShow) {
			CloseDialog();
			return;
		
		}
		scrollView.ResetPosition();
		
		title.text = data[0];
		text1.text = data[1] +data[2];
		SlideAnimation anime = this.GetComponent<SlideAnimation>();
		anime.openAnimation();
	}
}
