/*
 * Shows a unit's thumbnail on a UISprite and opens its detail scene on a long press. Assigning
 * UnitData reads the ids and book status, then OnUnitSet polls SetThumbnailInternal until the
 * object and sprite are active, starts the load and stops polling. Assigning null first calls
 * resetThumbnail, which restores the atlas and sprite captured in Awake. OnPress records where and
 * when a press began, and Update decides whether it has become a long press.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ThumbnailButton : MonoBehaviour
{
    [SerializeField]
    protected bool canLongPress = true;

    [SerializeField]
    protected UISprite sprite;

    /// <summary>
    /// -1 in both ids means no unit is assigned.
    /// </summary>
    protected int unitId = -1;
    protected long uniqueUnitId = -1;
    protected bool isPressed;
    private float longPressThreshhold = Defs.THUMBNAIL_ICON_LONG_PRESS_INTERVAL;
    protected UnitDataManager.State state = UnitDataManager.State.UNKNOWN;

    [SerializeField]
    protected Dictionary<string, object> unit;
    private float longPressStart;
    private Vector3 longPressStartPosition;

    // resetThumbnailを呼んだ時に戻す画像
    private UIAtlas initialAtlas;
    private string initialSprite;

    public int UnitID
    {
        get { return this.unitId; }
    }

    public long UniqueUnitID
    {
        get { return this.uniqueUnitId; }
    }

    public Dictionary<string, object> UnitData
    {
        get
        {
            return this.unit;
        }
        set
        {
            if (value == null)
            {
                resetThumbnail();
                OnUnitSet();
            }
            else
            {
                // NOTE: To avoid obsolete UnitData thumbnail.
                CancelInvoke("SetThumbnailInternal");

                this.unit = value;
                // The dictionary must hold m_unit_id, u_unit_id and book_status; a missing key
                // makes the indexer throw.
                this.unitId = Convert.ToInt32(unit["m_unit_id"]);
                this.uniqueUnitId = Convert.ToInt64(unit["u_unit_id"]);
                this.state = (UnitDataManager.State)Convert.ToInt32(unit["book_status"]);
                OnUnitSet();
            }

        }
    }

    protected void setUnitThumbnail()
    {
        // The first call runs at once, then every 0.025 s until SetThumbnailInternal or
        // resetThumbnail cancels it.
        InvokeRepeating("SetThumbnailInternal", 0f, 0.025f);
    }

    protected void SetThumbnailInternal()
    {
        // activeSelf checks only each object's own flag, not its parents', so polling can stop
        // even while a parent is still inactive.
        if (gameObject.activeSelf &&
            sprite.gameObject.activeSelf)
        {
            StartCoroutine(ResourceManager.SetThumbnail(unitId, sprite, null));
            CancelInvoke("SetThumbnailInternal");
        }
    }

    /// <summary>
    /// Subclasses can override this to react when a unit is set or cleared; the base version only
    /// starts the thumbnail polling.
    /// </summary>
    virtual protected void OnUnitSet()
    {
        setUnitThumbnail();
    }

    public void resetThumbnail()
    {
        CancelInvoke("SetThumbnailInternal");
        this.unitId = -1;
        this.uniqueUnitId = -1;
        this.unit = null;

        sprite.atlas = initialAtlas;
        sprite.spriteName = initialSprite;
    }


    void OnPress(bool isDown)
    {
        isPressed = isDown;
        if (isPressed)
        {
            longPressStart = Time.time;
            longPressStartPosition = gameObject.transform.position;
        }
    }

    void OnLongPress()
    {
        if (state == UnitDataManager.State.KNOWN)
        {
            // Checking for a MenuMain in the scene avoids calling MenuMain.Instance when none
            // exists.
            if (unit != null && FindObjectOfType<MenuMain>() != null)
            {
                MenuMain.Instance
                    .pushScene(MenuMain.Scenes.SupporterDetail,
                               UnitModelManager.Instance.GetModelByData(unit));
            }
        }

    }

    void Awake()
    {
        if (sprite == null)
        {
            sprite = GetComponent<UISprite>();
        }

        initialAtlas = sprite.atlas;
        initialSprite = sprite.spriteName;
    }

    void Update()
    {
        // ロングタップ                
        if (canLongPress && isPressed &&
            System.Math.Abs(longPressStartPosition.y - gameObject.transform.position.y) < 0.01)
        {
            if (Time.time - longPressStart > longPressThreshhold)
            {
                // Clearing isPressed makes OnLongPress fire once per press, even if the finger is
                // held longer.
                isPressed = false;
                OnLongPress();
            }
        }
        else
        {
            // Any frame that fails the check ends the press, so a new OnPress is needed to start
            // timing again.
            isPressed = false;
        }
    }
}
