/*
 * Coordinates selling the selected units through a fading cover and two confirmation frames: the
 * plain sell caution, then a rarity caution if rare units are included and the first frame is
 * accepted. The sale runs in UnitListView.DoSellUnit. When it completes, the cover fades out, the
 * sell sound plays, the in-progress flag clears, and the frame that asked is closed.
 * isDoingSellUnit blocks a second sale and both cancel buttons while a sale runs.
 */
using UnityEngine;

public class UnitSellCautionDialog : SingletonMonoBehaviour<UnitSellCautionDialog>
{
    [SerializeField] protected ThumbnailButton[] thumbnails;
    [SerializeField] protected TweenAlpha cover;
    [SerializeField] protected UnitSellRarityCautionDialogFrame rarityCautionDialog;
    [SerializeField] protected UnitSellCautionDialogFrame sellCautionDialog;
    [SerializeField] protected UnitListView unitListView;
    private bool isDoingSellUnit = false;

    // Use this for initialization
    private void Start()
    {
        cover.SetOnFinished(new EventDelegate.Callback(OnFinishAnimation));
        cover.gameObject.SetActive(false);
    }

    private void OnFinishAnimation()
    {
        // The cover is deactivated only after the fade-out, so its active state tells
        // ShowCautionDialog that a dialog is already up.
        if (cover.direction == AnimationOrTween.Direction.Reverse) {
            cover.gameObject.SetActive(false);
        }
    }

    public void ShowCautionDialog()
    {
        // Calls are ignored while the cover is active, including during its fade-out.
        if (cover.gameObject.activeSelf) {
            return;
        }
        this.gameObject.SetActive(true);
        cover.gameObject.SetActive(true);
        cover.ResetToBeginning();
        cover.PlayForward();

        sellCautionDialog.ShowDialog();
    }

    private void DoSellUnit(System.Action postProc)
    {
        if (isDoingSellUnit) {
            return;
        }
        isDoingSellUnit = true;

        unitListView.DoSellUnit(() => {
            cover.PlayReverse();
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(DefsSound.SE.Sell);
            isDoingSellUnit = false;
            postProc();
        });
    }

    public void OnOkSellCautionDialog()
    {
        // isShowDialog also fills the rarity frame's thumbnails, so it must run before that
        // frame's ShowDialog.
        if (rarityCautionDialog.isShowDialog()) {
            sellCautionDialog.HideDialog();
            rarityCautionDialog.ShowDialog();
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(DefsSound.SE.Button);
        } else {
            DoSellUnit(() => {
                sellCautionDialog.HideDialog();
            });
        }
    }

    public void OnOkRarityCautionDialog()
    {
        DoSellUnit(() => {
            rarityCautionDialog.HideDialog();
        });
    }

    public void OnCancelSellCautionDialog()
    {
        if (isDoingSellUnit) {
            return;
        }

        cover.PlayReverse();
        sellCautionDialog.HideDialog();
    }

    public void OnCancelRarityCautionDialog()
    {
        if (isDoingSellUnit) {
            return;
        }

        cover.PlayReverse();
        rarityCautionDialog.HideDialog();
    }
}
