/*
 * Thumbnail button for a power-up material that adds an element frame, a lame sprite, a max-level
 * flash, rarity stars and a plus marker to ThumbnailButton. OnUnitSet shows or hides these from
 * the assigned unit dictionary before calling setUnitThumbnail.
 */
using UnityEngine;
using System;


public class MaterialButton : ThumbnailButton
{

    /// <summary>
    /// Indexed by element_id - 1 for elements 1 to 5, so this array and lameName each need at least
    /// five entries.
    /// </summary>
    [SerializeField]
    protected string[] frameName;

    [SerializeField]
    protected string[] lameName;

    [SerializeField]
    protected UISprite unitFrame;

    [SerializeField]
    protected UISprite lame;

    [SerializeField]
    protected GameObject flashEffect;

    [SerializeField]
    protected GameObject plus;

    [SerializeField]
    protected RarityStar rarityStar;

	private void Awake()
	{
        if (lame != null)
        {
			lame.gameObject.SetActive(false);
        }
	}

    protected override void OnUnitSet()
    {
        // A missing unit or a negative m_unit_id clears the slot and hides every decoration except
        // the plus marker.
        if (unit == null || Convert.ToInt32(unit["m_unit_id"]) < 0)
        {
            resetThumbnail();
            unitFrame.gameObject.SetActive(false);
            lame.gameObject.SetActive(false);
            flashEffect.SetActive(false);
            rarityStar.gameObject.SetActive(false);
            return;
        }
        GetComponent<UISprite>().color = Color.white;
        // パラメータ
        int level = Convert.ToInt32(unit["level"]);
        int level_max = Convert.ToInt32(unit["level_max"]);
        int element = Convert.ToInt32(unit["element_id"]);
        int rarity = Convert.ToInt32(unit["rarity"]);
        // 0: custom/dummy 枠, 6: n/a 属性なし
        bool customShowed = (element > 0 && element < 6);

        // Lame appears only for elements 1 to 5 at rarity 3 or higher; the flash marks a unit at
        // its level cap.
        lame.gameObject.SetActive(customShowed && rarity > 2);
        unitFrame.gameObject.SetActive(customShowed);
        flashEffect.SetActive(level == level_max);
        rarityStar.rarity = rarity;
        rarityStar.gameObject.SetActive(true);

        if (customShowed)
        {
            lame.spriteName = lameName[element - 1];
            unitFrame.spriteName = frameName[element - 1];
        }

        setUnitThumbnail();
    }

    public bool isShowPlus
    {
        get
        {
            return plus.activeSelf;
        }
        set
        {
            plus.SetActive(value);
        }
    }
}
