/*
 * Decides whether selling needs a rarity warning and prepares that warning's thumbnails. Showing
 * and hiding the frame are slide animations.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UnitSellRarityCautionDialogFrame : MonoBehaviour
{
    [SerializeField] protected ThumbnailButton[] thumbnails;
    [SerializeField] protected SlideAnimation slideAnimation;
    [SerializeField] protected int rarity_threshold = 3;

    public bool isShowDialog()
    {
        var unitList = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_SELECTED_LIST) as List<Dictionary<string, object>>;
        int i = 0;
        foreach (var it in unitList) {
            int rarity = Convert.ToInt32(it["rarity"]);
            // Units at or above rarity_threshold (3 by default) fill slots in order. For example,
            // rarities 2, 3 and 5 fill slots 0 and 1, clear the rest, and return true.
            if (rarity >= rarity_threshold) {
                thumbnails[i++].UnitData = it;
            }
        }

        for (int j = i; j < thumbnails.Length; ++j) {
            thumbnails[j].UnitData = null;
        }

        return i > 0;
    }

    public void HideDialog()
    {
        slideAnimation.closeAnimation();
    }

    public void ShowDialog()
    {
        slideAnimation.openAnimation();
    }
}
