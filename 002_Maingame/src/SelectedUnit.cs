/*
 * Floating copy of a unit picked from the list, shown over the item and then tweened into a team
 * slot. SetUnit places and shows it. moveTo plays the position and scale tweens and stores a
 * callback. OnAnimationFinished runs that callback, hides the object and releases the list's
 * exclusive selection. While isAnimated is false, a press or a scroll just hides it.
 */
using UnityEngine;

public class SelectedUnit : ThumbnailButton
{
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
    protected UnitListView unitListView;

    [SerializeField]
    protected RarityStar rarityStar;

    private TweenPosition tweenPosition;

    private TweenScale[] tweenScale;

    private bool isAnimated;

    private System.Action action;

    /// <summary>
    /// Element ids 1 to 5 pick frame and lame sprites at index elementId - 1, so each array needs
    /// five entries. The lame also requires rarity above 2, and the flash shows only at maximum
    /// level.
    /// </summary>
    protected override void OnUnitSet()
    {
        if (unit == null)
        {
            return;
        }
        int level = System.Convert.ToInt32(unit["level"]);
        int levelMax = System.Convert.ToInt32(unit["level_max"]);
        int elementId = System.Convert.ToInt32(unit["element_id"]);
        int rarity = System.Convert.ToInt32(unit["rarity"]);
        bool active = elementId > 0 && elementId < 6;
        lame.gameObject.SetActive(elementId > 0 && elementId < 6 && rarity > 2);
        unitFrame.gameObject.SetActive(active);
        flashEffect.SetActive(level == levelMax);
        rarityStar.rarity = rarity;
        if (elementId > 0 && elementId < 6)
        {
            lame.spriteName = lameName[elementId - 1];
            unitFrame.spriteName = frameName[elementId - 1];
        }
        setUnitThumbnail();
    }

    /// <summary>
    /// Units with a negative UnitID are ignored. Otherwise the list item's world position is scaled
    /// by 480 to place this object, and the first scale tween replaces the second.
    /// </summary>
    public void SetUnit(ListItemUnit unititem)
    {
        if (unititem.UnitID >= 0)
        {
            base.gameObject.SetActive(true);
            UnitData = unititem.UnitData;
            base.gameObject.transform.localPosition = unititem.gameObject.transform.position * 480f;
            tweenScale[0].enabled = true;
            tweenScale[1].enabled = false;
        }
    }

    /// <summary>
    /// The position tween stays off until moveTo, and its finish event drives OnAnimationFinished.
    /// </summary>
    private void Awake()
    {
        tweenPosition = GetComponent<TweenPosition>();
        tweenScale = GetComponents<TweenScale>();
        tweenPosition.enabled = false;
        tweenPosition.SetOnFinished(OnAnimationFinished);
    }

    /// <summary>
    /// Expects moveTo to have stored action; the callback runs before the object is hidden.
    /// </summary>
    public void OnAnimationFinished()
    {
        action();
        base.gameObject.SetActive(false);
        if (unitListView != null)
        {
            unitListView.SelectExclusive = false;
        }
        isAnimated = false;
    }

    public void OnScroll()
    {
        if (!isAnimated)
        {
            base.gameObject.SetActive(false);
        }
    }

    public void moveTo(Vector3 targetPos, System.Action action)
    {
        isAnimated = true;
        if (unitListView != null)
        {
            unitListView.SelectExclusive = true;
        }
        tweenPosition.from = base.transform.localPosition;
        tweenPosition.to = targetPos;
        tweenPosition.enabled = true;
        tweenPosition.ResetToBeginning();
        this.action = action;
        tweenScale[0].enabled = false;
        tweenScale[1].enabled = true;
        tweenScale[1].ResetToBeginning();
        tweenScale[1].PlayForward();
        tweenPosition.PlayForward();
    }

    private void OnPress(bool isDown)
    {
        if (isDown && !isAnimated)
        {
            base.gameObject.SetActive(false);
        }
    }
}
