using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One unit of UnitListView: the material thumbnail with the value of the current sort order and,
/// when picked for selling or power-up, its pick number. A tap hands it to the list.
/// </summary>
public class ListItemUnit : MaterialButton
{
	[SerializeField]
	protected UILabel sortValue;		// 並び順の値
	[SerializeField]
	protected UILabel selectedNumber;	// 選択順
	[SerializeField]
	protected GameObject teamMark;		// 編成中

	private UnitListView parent;

	/// <summary>
	/// Shows the unit at unitData as the parent list currently sorts and selects it.
	/// </summary>
	public void SetUnit(Dictionary<string, object> unitData, UnitListView parent)
	{
		this.parent = parent;
		UnitData = unitData;
		unit = unitData;	// MaterialButton clears the record of the "to unit box" card (m_unit_id -1); the team frame reads it
		sortValue.text = UnitCollection.UnitStringForSortType(unitData, parent.SortType);
		object selected;
		selectedNumber.text = unitData.TryGetValue(UnitListView.LOCAL_KEY_UNIT_SELECTED, out selected) ? Convert.ToString(selected) : string.Empty;
		teamMark.SetActive(UnitModel.GetIntegerForKey(unitData, "is_team") != 0);
		// While a team is built, the mark follows the team shown (cached by TeamBuildScrollView), and a unit
		// that costs more than that team has left is greyed.
		List<ThumbnailButton> team = parent.listType == UnitListView.TYPE.TEAM_BUILD ? Cache.getInstance().get(Defs.CACHE_KEY.UNIT_TEAM_LIST) as List<ThumbnailButton> : null;
		if (team != null && unitId > 0) {
			teamMark.SetActive(team.Exists(member => member.UniqueUnitID == uniqueUnitId));
			if (UnitModel.GetIntegerForKey(unitData, "cost") > Convert.ToInt32(Cache.getInstance().get(Defs.CACHE_KEY.UNIT_TEAM_REMAIN_COST))) {
				GetComponent<UISprite>().color = Color.gray;
			}
		}
	}

	void OnClick()
	{
		parent.selectUnit(this);
	}
}
