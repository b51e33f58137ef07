/*
 * Warns before a power-up composition when a selected material has a rarity at or above
 * rarity_threshold, or when the base unit is already at level_max. CheckAndShowDialog runs the
 * rarity check first, and the short-circuit leaves the level check to OnOk. OnOk closes the rarity
 * dialog and then either opens the level dialog or starts UnitPowerupView.DoPowerupComposition.
 * Both dialogs share one cover fade, which is hidden again after it plays in reverse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PowerupCautionDialog : MonoBehaviour
{

    [SerializeField]
    protected ThumbnailButton[] thumbnails;

    [SerializeField]
    protected ThumbnailButton baseUnit;

    [SerializeField]
    protected TweenAlpha cover;

    [SerializeField]
    protected SlideAnimation rarityCheckDialog;

    [SerializeField]
    protected SlideAnimation levelCheckDialog;

    [SerializeField]
    protected UnitPowerupView unitPowerupView;

    // レアリティを確認する閾値
    [SerializeField]
    protected int rarity_threshold = 3;

    private int itemCount = 0;

    /// <summary>
    /// Records whether the rarity dialog opened, so the level dialog does not restart a cover fade
    /// that is already showing.
    /// </summary>
    private bool isShowRarityCheckDialog = false;

    private void Awake()
    {
        cover.SetOnFinished(new EventDelegate.Callback(OnFinishAnimation));
    }

    // Use this for initialization
    private void Start()
    {
        cover.gameObject.SetActive(false);
    }

    private void OnFinishAnimation()
    {
        // The cover is hidden only after fading out; the forward fade leaves it visible.
        if (cover.direction == AnimationOrTween.Direction.Reverse)
        {
            cover.gameObject.SetActive(false);
        }
    }

    void openRarityCheckDialog()
    {
        gameObject.SetActive(true);
        cover.gameObject.SetActive(true);
        cover.ResetToBeginning();
        cover.PlayForward();
        rarityCheckDialog.openAnimation();
    }

    void openLevelCheckDialog()
    {
        gameObject.SetActive(true);
        if (isShowRarityCheckDialog == false)
        {
            cover.gameObject.SetActive(true);
            cover.ResetToBeginning();
            cover.PlayForward();
        }
        levelCheckDialog.openAnimation();
    }

    public bool checkRarity()
    {
        List<Dictionary<string, object>> selectedMaterialList
            = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_SELECTED_LIST) as List<Dictionary<string, object>>;

        itemCount = 0;
        // The selected list must be in Cache, and thumbnails needs one entry for each material
        // that meets the threshold.
        foreach (Dictionary<string, object> info in selectedMaterialList)
        {
            int rarity = Convert.ToInt32(info["rarity"]);
            if (rarity_threshold <= rarity)
            {
                thumbnails[itemCount++].UnitData = info;
            }
        }

        isShowRarityCheckDialog = itemCount > 0;

        if (isShowRarityCheckDialog)
        {
            openRarityCheckDialog();
        }

        return isShowRarityCheckDialog;
    }

    public bool checkLevel()
    {
        Dictionary<string, object> baseInfo
            = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_POWERUP_BASE) as Dictionary<string, object>;

        bool isShowCheckDialog = Convert.ToInt32(baseInfo["level_max"]) == Convert.ToInt32(baseInfo["level"]);

        if (isShowCheckDialog)
        {
            baseUnit.UnitData = baseInfo;
            openLevelCheckDialog();
        }

        return isShowCheckDialog;
    }

    public bool CheckAndShowDialog()
    {
        bool isShowCheckDialog = checkRarity() || checkLevel();
        // Deactivates the whole dialog when neither warning applies.
        gameObject.SetActive(isShowCheckDialog);
        return isShowCheckDialog;
    }

    public void OnOk()
    {
        rarityCheckDialog.closeAnimation();
        // The level warning, skipped while the rarity dialog was up, is checked now; composition
        // starts only if it does not apply.
        if (!checkLevel())
        {
            unitPowerupView.DoPowerupComposition();
        }
    }

    public void OnCancelButton()
    {
        // Closing both dialogs handles whichever one is open.
        cover.PlayReverse();
        rarityCheckDialog.closeAnimation();
        levelCheckDialog.closeAnimation();
    }
}
