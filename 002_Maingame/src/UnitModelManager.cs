using System;
using System.Collections.Generic;

/// <summary>
/// Builds UnitModels from unit records, and holds the level-up table, the player's units and the
/// book that UnitDataManager hands over as each arrives from the server.
/// </summary>
public class UnitModelManager : SingletonMonoBehaviour<UnitModelManager>
{
	/*レベルアップマスタ(level_up_type → レベルごとの累積経験値)*/
	public Dictionary<int, List<int>> UnitLevelUpTable { get; set; }

	/*所持ユニット一覧*/
	public List<object> UserUnitDataList { get; set; }

	/*図鑑一覧*/
	public List<object> UnitDataList { get; set; }

	public UnitModel GetModelByData(Dictionary<string, object> unitData)
	{
		return new UnitModel(unitData);
	}

	/// <summary>
	/// Units met in a battle become known in the book without being owned; book entries already
	/// known are left as they are. The change is written into the book records themselves.
	/// </summary>
	public void UpdateUnitDataListInEncounteredUnitIds(List<object> encounteredUnitIds)
	{
		// Before the book has arrived there is nothing to mark.
		if (UnitDataList == null) {
			return;
		}
		List<int> ids = encounteredUnitIds.ConvertAll((object id) => Convert.ToInt32(id));
		foreach (Dictionary<string, object> unitData in UnitDataList) {
			if (!ids.Contains(UnitModel.GetIntegerForKey(unitData, "m_unit_id"))) {
				continue;
			}
			UnitModel unitModel = GetModelByData(unitData);
			if (unitModel.BookStatus == Defs.BookStatus.UNKNOWN) {
				unitModel.BookStatus = Defs.BookStatus.KNOWN_BUT_NOT_OWNED;
			}
		}
		Lg.d("UnitModelManager.UpdateUnitDataListInEncounteredUnitIds() " + ids.Count);
	}
}
