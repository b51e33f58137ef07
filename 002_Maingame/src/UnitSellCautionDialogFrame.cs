/*
 * Lists the selected units from Cache in thumbnail slots and shows their summed price, using the
 * label's original text, captured in Awake, as the format string. It then slides the frame open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UnitSellCautionDialogFrame : MonoBehaviour
{
    [SerializeField] protected ThumbnailButton[] thumbnails;
    [SerializeField] protected SlideAnimation slideAnimation;
    [SerializeField] protected UILabel label;
    private string template;

    public void HideDialog()
    {
        slideAnimation.closeAnimation();
    }

    public void ShowDialog()
    {
        var unitList = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_SELECTED_LIST) as List<Dictionary<string, object>>;
        int i = 0;
        int sumPrice = 0;
        foreach (var it in unitList) {
            sumPrice += Convert.ToInt32(it["price"]);
            // There must be no more selected units than thumbnails. For example, prices 100 and
            // 250 fill two slots and put 350 into {0}; later slots are cleared.
            thumbnails[i++].UnitData = it;
        }
        label.text = string.Format(template, sumPrice);

        for (int j = i; j < thumbnails.Length; ++j) {
            thumbnails[j].UnitData = null;
        }

        slideAnimation.openAnimation();
    }

    void Awake()
    {
        this.template = this.label.text;
    }
}
