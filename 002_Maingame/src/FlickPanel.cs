/*
 * Snaps a scroll view to whole pages after each drag and reports the resulting page. Start caches
 * the scroll view and panel, then precomputes, for each 1-based page, the normalized drag amounts
 * of its previous and next pages. Each frame, watchFlickPanel waits for a drag to end. It compares
 * the panel's clip offset with the value saved after the last snap, and either steps one page or
 * snaps back. The page number then goes to SendTarget through SendMessage with SendMethod.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlickPanel : MonoBehaviour
{
    public GameObject ScrollViewObject;

    public GameObject SendTarget;

    public string SendMethod;

    public int PanelCount;

    private UIScrollView co_uiscrollview;

    private UIPanel co_uipanel;

    /// <summary>
    /// Current page, 1-based, kept between 1 and PanelCount.
    /// </summary>
    private int now_panel = 1;

    /// <summary>
    /// Smallest clip offset change that counts as a flick.
    /// </summary>
    private float flick_range = 70f;

    private float now_clip_offset;

    private float next_offset;

    private bool move_stby;

    private Dictionary<int, float> prev_offset_list;

    private Dictionary<int, float> next_offset_list;

    private void Start()
    {
        next_offset_list = new Dictionary<int, float>();
        prev_offset_list = new Dictionary<int, float>();
        co_uiscrollview = ScrollViewObject.GetComponent<UIScrollView>();
        co_uipanel = ScrollViewObject.GetComponent<UIPanel>();
        makeOffsetList();
    }

    private void Update()
    {
        watchFlickPanel();
    }

    private void watchFlickPanel()
    {
        int panel = 0;
        if (co_uiscrollview.isDragging)
        {
            move_stby = true;
        }
        if (move_stby && !co_uiscrollview.isDragging)
        {
            move_stby = false;
            float clipOffset = now_clip_offset;
            // An offset that grew by at least flick_range moves forward, and one that shrank by as
            // much moves back. Anything smaller keeps next_offset, so the view snaps back to the
            // current page.
            if (clipOffset - co_uipanel.clipOffset.x <= 0f - flick_range)
            {
                next_offset = next_offset_list[now_panel];
                if (now_panel < PanelCount)
                {
                    now_panel++;
                }
            }
            else if (clipOffset - co_uipanel.clipOffset.x >= flick_range)
            {
                next_offset = prev_offset_list[now_panel];
                if (now_panel > 1)
                {
                    now_panel--;
                }
            }
            print(next_offset);
            co_uiscrollview.SetDragAmount(next_offset, 1f, false);
            now_clip_offset = co_uipanel.clipOffset.x;
            panel = now_panel;
            if (panel > 0)
            {
                SendTarget.SendMessage(SendMethod, panel);
            }
        }
    }

    private void makeOffsetList()
    {
        // For PanelCount 3, step is 0.5, giving prev {1:0, 2:0, 3:0.5} and next {1:0.5, 2:1, 3:1}.
        // The end entries repeat a neighbour, so flicking past either end stays on the last page.
        float step = 1f / (float)(PanelCount - 1);
        float nextOffset = step;
        float prevOffset = 0f;
        for (int i = 1; i <= PanelCount; i++)
        {
            if (i == 1 || i == 2)
            {
                prev_offset_list[i] = prevOffset;
            }
            else
            {
                prevOffset += step;
                prev_offset_list[i] = prevOffset;
            }
            if (i == 1)
            {
                next_offset_list[i] = nextOffset;
            }
            else if (i == PanelCount)
            {
                next_offset_list[i] = next_offset_list[i - 1];
            }
            else
            {
                nextOffset += step;
                next_offset_list[i] = nextOffset;
            }
        }
    }
}
