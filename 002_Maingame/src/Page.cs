using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A page of UnitListView: five rows of unit items, taken from UnitListItemPool and pointed at rows
/// No*5 to No*5+4 of the list; releaseResources gives the items back to the pool.
/// </summary>
public class Page
{
	private const int ROWS = 5;			// 1ページの行数
	private const float ROW_HEIGHT = 115f;	// 行の高さ
	private const float COLUMN_WIDTH = 120f;	// 列の幅

	private UnitListView parent;
	private ListItemUnit[] items;
	private int pageno;

	public Page(int pageno, UnitListView parent)
	{
		this.parent = parent;
		items = new ListItemUnit[ROWS * parent.max_column_size];
		for (int i = 0; i < items.Length; i++) {
			GameObject go = SingletonMonoBehaviour<UnitListItemPool>.Instance.GetItem();
			go.transform.parent = parent.gameObject.transform;
			go.transform.localScale = Vector3.one;
			items[i] = go.GetComponent<ListItemUnit>();
		}
		updatePage(pageno);
	}

	/// <summary>
	/// Items past the end of the list are hidden. Rows are ROW_HEIGHT apart from y = 0 down, and
	/// the columns are centred on x = 0, as the list's placeholder is laid out.
	/// </summary>
	private void updatePage(int value)
	{
		pageno = value;
		int columns = parent.max_column_size;
		for (int k = 0; k < items.Length; k++) {
			int i = pageno * items.Length + k;
			GameObject go = items[k].gameObject;
			if (i >= parent.UnitList.Count) {
				go.SetActive(false);
				continue;
			}
			go.SetActive(true);
			go.transform.localPosition = new Vector3((i % columns - (columns - 1) / 2f) * COLUMN_WIDTH, -(i / columns) * ROW_HEIGHT, 0f);
			items[k].SetUnit((Dictionary<string, object>)parent.UnitList[i], parent);
		}
	}

	public int No {
		set {
			// Scrolling sets the same number again and again; only a new one refills the items.
			if (pageno != value) {
				updatePage(value);
			}
		}
	}

	public void forceUpdate()
	{
		updatePage(pageno);
	}

	public void releaseResources()
	{
		foreach (ListItemUnit item in items) {
			SingletonMonoBehaviour<UnitListItemPool>.Instance.ReturnItem(item.gameObject);
		}
	}
}
