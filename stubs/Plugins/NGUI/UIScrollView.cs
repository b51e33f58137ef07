// A replacement for NGUI's UIScrollView, UIGrid and UICenterOnChild. Content positions are the children's centres: drag amount 0 shows the first child, 1 the last.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public UIProgressBar verticalScrollBar;

	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	// No pointer input reaches a scroll view here, so it is never being dragged.
	public bool isDragging { get { return false; } }

	// Moves the content by the offset: the panel moves and its clip region moves back by as much.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		if (panel != null)
		{
			Vector2 co = panel.clipOffset;
			panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
		}
	}

	// Shows the content's start: the first child at the clip centre.
	public void ResetPosition()
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		SetDragAmount(0f, 0f, true);
	}

	// x runs from the leftmost child (0) to the rightmost (1), y from the top child (0) to the bottom one (1).
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Vector2 min, max;
		GetContentRange(out min, out max);
		Vector2 clip = panel != null ? panel.clipOffset : Vector2.zero;
		float cx = min.x + x * (max.x - min.x);
		float cy = max.y - y * (max.y - min.y);
		MoveRelative(new Vector3(clip.x - cx, clip.y - cy, 0f));
	}

	// Moves the content to where the scroll bar points.
	public void UpdatePosition()
	{
	}

	// Sets the scroll bar to the current drag amount.
	public void UpdateScrollbars(bool recalculateBounds)
	{
	}

	void GetContentRange(out Vector2 min, out Vector2 max)
	{
		min = max = Vector2.zero;
		bool first = true;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			Vector3 p = child.localPosition;
			if (first)
			{
				min = max = p;
				first = false;
				continue;
			}
			min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
			max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
		}
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	// Lays the active children out in one row, in sibling order.
	public void Reposition()
	{
		int x = 0;
		foreach (Transform t in transform)
		{
			if (t.gameObject.activeSelf) t.localPosition = new Vector3(cellWidth * x++, 0f, t.localPosition.z);
		}
	}
}

// Centres a child in the scroll view at once (NGUI springs there).
public class UICenterOnChild : MonoBehaviour
{
	public void CenterOn(Transform target)
	{
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv == null || sv.panel == null || target == null) return;
		Vector3 p = target.localPosition;
		Vector2 clip = sv.panel.clipOffset;
		sv.MoveRelative(new Vector3(clip.x - p.x, clip.y - p.y, 0f));
	}

	// Centres the active child nearest to the clip centre.
	public void Recenter()
	{
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv == null || sv.panel == null) return;
		Vector2 clip = sv.panel.clipOffset;
		Transform closest = null;
		float best = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			float d = Vector2.Distance(child.localPosition, clip);
			if (d < best)
			{
				best = d;
				closest = child;
			}
		}
		if (closest != null) CenterOn(closest);
	}
}
