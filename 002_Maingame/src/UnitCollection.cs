/*
 * Sorts lists of unit records, each a string-keyed dictionary, by a chosen sort type and builds
 * the label text shown for a unit under that type. sortKeyListByType builds an ordered list of key
 * paths, each paired with a direction: the chosen type's key comes first, then a fixed tie-break
 * chain. compareBySortKeyList walks that list, and the first nonzero comparison decides the order.
 * Each value is read by walking its key path through nested dictionaries and converting the result
 * to a 64-bit integer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class UnitCollection
{
	/// <summary>
	/// Direction for one sort key; None makes that key compare every pair as equal, so the next key
	/// in the list decides.
	/// </summary>
	private enum SortOrder
	{
		None,
		Ascending,
		Descending
	}

	public static void sortUnitListBySortType(List<object> unitList, Defs.SortType sortType)
	{
		List<KeyValuePair<List<string>, SortOrder>> sortKeyList = sortKeyListByType(sortType);
		unitList.Sort((object a, object b) => compareBySortKeyList(a, b, sortKeyList));
	}

	/// <summary>
	/// Same as the overload above, but every key path is first prefixed with defaultKeys, so values
	/// are looked up inside a nested dictionary of each record. defaultKeys must not be null,
	/// because InsertRange throws on null.
	/// </summary>
	public static void sortUnitListBySortType(List<object> unitList, Defs.SortType sortType, List<string> defaultKeys)
	{
		List<KeyValuePair<List<string>, SortOrder>> listSortKey = sortKeyListByType(sortType);
		insertKeysForSortKeyList(listSortKey, defaultKeys);
		unitList.Sort((object a, object b) => compareBySortKeyList(a, b, listSortKey));
	}

	/// <summary>
	/// Mutates the key path lists in place, which is safe only because sortKeyListByType builds
	/// fresh lists on every call. For example, with insertKeys ["unit"], the path ["cost"] becomes
	/// ["unit", "cost"]. The null-key placeholder for an unmatched sort type is skipped.
	/// </summary>
	private static void insertKeysForSortKeyList(List<KeyValuePair<List<string>, SortOrder>> sortKeyList, List<string> insertKeys)
	{
		sortKeyList.ForEach(delegate(KeyValuePair<List<string>, SortOrder> sortKey)
		{
			if (sortKey.Key != null)
			{
				sortKey.Key.InsertRange(0, insertKeys);
			}
		});
	}

	/// <summary>
	/// Tie-break chain applied after the chosen key: element, sub element, rarity, cost, master id,
	/// level, then u_unit_id. Because it ends on u_unit_id, records that differ there never compare
	/// as equal.
	/// </summary>
	private static List<KeyValuePair<List<string>, SortOrder>> basicSortKeyList()
	{
		List<KeyValuePair<List<string>, SortOrder>> list = new List<KeyValuePair<List<string>, SortOrder>>();
		list.Add(new KeyValuePair<List<string>, SortOrder>(new List<string> { "element_id" }, SortOrder.Ascending));
		list.Add(new KeyValuePair<List<string>, SortOrder>(new List<string> { "sub_element_id" }, SortOrder.Ascending));
		list.Add(new KeyValuePair<List<string>, SortOrder>(new List<string> { "rarity" }, SortOrder.Descending));
		list.Add(new KeyValuePair<List<string>, SortOrder>(new List<string> { "cost" }, SortOrder.Descending));
		list.Add(new KeyValuePair<List<string>, SortOrder>(new List<string> { "m_unit_id" }, SortOrder.Descending));
		list.Add(new KeyValuePair<List<string>, SortOrder>(new List<string> { "level" }, SortOrder.Descending));
		list.Add(new KeyValuePair<List<string>, SortOrder>(new List<string> { "u_unit_id" }, SortOrder.Ascending));
		return list;
	}

	/// <summary>
	/// Maps a sort type to its primary key path and direction. A type with no case here, such as
	/// one missing from the switch, yields (null, None), which adds no ordering of its own.
	/// </summary>
	private static KeyValuePair<List<string>, SortOrder> additionalSortKeyByType(Defs.SortType sortType)
	{
		KeyValuePair<List<string>, SortOrder> result = new KeyValuePair<List<string>, SortOrder>(null, SortOrder.None);
		switch (sortType)
		{
		case Defs.SortType.Rarity:
			result = new KeyValuePair<List<string>, SortOrder>(new List<string> { "rarity" }, SortOrder.Descending);
			break;
		case Defs.SortType.Element:
			result = new KeyValuePair<List<string>, SortOrder>(new List<string> { "element_id" }, SortOrder.Ascending);
			break;
		case Defs.SortType.Type:
			// A two-step path: it reads type_id from the nested unit_type dictionary.
			result = new KeyValuePair<List<string>, SortOrder>(new List<string> { "unit_type", "type_id" }, SortOrder.Descending);
			break;
		case Defs.SortType.Cost:
			result = new KeyValuePair<List<string>, SortOrder>(new List<string> { "cost" }, SortOrder.Descending);
			break;
		case Defs.SortType.Attack:
			result = new KeyValuePair<List<string>, SortOrder>(new List<string> { "attack" }, SortOrder.Descending);
			break;
		case Defs.SortType.HP:
			result = new KeyValuePair<List<string>, SortOrder>(new List<string> { "hp" }, SortOrder.Descending);
			break;
		case Defs.SortType.Heal:
			result = new KeyValuePair<List<string>, SortOrder>(new List<string> { "recovery" }, SortOrder.Descending);
			break;
		case Defs.SortType.Level:
			result = new KeyValuePair<List<string>, SortOrder>(new List<string> { "level" }, SortOrder.Descending);
			break;
		case Defs.SortType.Id:
			result = new KeyValuePair<List<string>, SortOrder>(new List<string> { "m_unit_id" }, SortOrder.Ascending);
			break;
		case Defs.SortType.Latest:
			result = new KeyValuePair<List<string>, SortOrder>(new List<string> { "u_unit_id" }, SortOrder.Ascending);
			break;
		case Defs.SortType.Price:
			result = new KeyValuePair<List<string>, SortOrder>(new List<string> { "price" }, SortOrder.Descending);
			break;
		default:
			return result;
		}
		return result;
	}

	private static List<KeyValuePair<List<string>, SortOrder>> sortKeyListByType(Defs.SortType sortType)
	{
		List<KeyValuePair<List<string>, SortOrder>> list = basicSortKeyList();
		KeyValuePair<List<string>, SortOrder> additional = additionalSortKeyByType(sortType);
		// Drops the basic entry with the same path so that the key is not compared twice. For
		// Cost, the final list is cost, element_id, sub_element_id, rarity, m_unit_id, level,
		// u_unit_id. The null check keeps a (null, None) result from matching anything.
		list.RemoveAll((KeyValuePair<List<string>, SortOrder> sortKey) => additional.Key != null && Enumerable.SequenceEqual(additional.Key, sortKey.Key));
		// Inserted even when the key is null; compareBySortKey returns 0 for its None order, so
		// the basic chain alone decides.
		list.Insert(0, additional);
		return list;
	}

	/// <summary>
	/// Returns the first nonzero result in list order, or 0 when every key ties or the list is
	/// empty.
	/// </summary>
	private static int compareBySortKeyList(object a, object b, List<KeyValuePair<List<string>, SortOrder>> sortKeyList)
	{
		int num = 0;
		foreach (KeyValuePair<List<string>, SortOrder> sortKey in sortKeyList)
		{
			num = compareBySortKey(a, b, sortKey);
			if (num != 0)
			{
				break;
			}
		}
		return num;
	}

	private static int compareBySortKey(object a, object b, KeyValuePair<List<string>, SortOrder> sortKey)
	{
		int num = 0;
		if (sortKey.Value != SortOrder.None)
		{
			long valueA = int64ForKeys(a, sortKey.Key);
			long valueB = int64ForKeys(b, sortKey.Key);
			// Descending swaps the operands instead of negating the result. For example, with a
			// cost of 5 on a and 3 on b, descending gives 3.CompareTo(5) = -1, so a sorts first.
			num = ((sortKey.Value != SortOrder.Ascending) ? valueB.CompareTo(valueA) : valueA.CompareTo(valueB));
		}
		return num;
	}

	/// <summary>
	/// A missing path reads as 0, so records lacking a key sort as if their value were zero.
	/// Convert.ToInt64 also parses numeric strings, which is the form the UnitModel setters store.
	/// </summary>
	private static long int64ForKeys(object obj, List<string> keys)
	{
		long result = 0L;
		object value = objectForKeys(obj, keys);
		if (value != null)
		{
			result = Convert.ToInt64(value);
		}
		return result;
	}

	/// <summary>
	/// Every step but the last must land on a nested Dictionary&lt;string, object&gt;. A missing
	/// key, or a non-dictionary value in the middle, gives null. An empty path also gives null.
	/// </summary>
	private static object objectForKeys(object obj, List<string> keys)
	{
		Dictionary<string, object> dictionary = obj as Dictionary<string, object>;
		object result = null;
		int count = keys.Count;
		for (int i = 0; i < count; i++)
		{
			string key = keys[i];
			if (dictionary != null && dictionary.ContainsKey(key))
			{
				if (i == count - 1)
				{
					result = dictionary[key];
				}
				else
				{
					dictionary = dictionary[key] as Dictionary<string, object>;
				}
				continue;
			}
			result = null;
			break;
		}
		return result;
	}

	/// <summary>
	/// Label text for the unit under a sort type. Types with no case here, such as Element and
	/// Latest, give an empty string.
	/// </summary>
	public static string UnitStringForSortType(Dictionary<string, object> unitData, Defs.SortType sortType)
	{
		string text = string.Empty;
		switch (sortType)
		{
		case Defs.SortType.Rarity:
			text = UnitModel.GetStringForKey(unitData, "rarity");
			break;
		case Defs.SortType.Type:
		{
			// A missing unit_type gives a null dictionary; GetStringForKey then returns an empty
			// string, so the Replace call below still works.
			Dictionary<string, object> unitType = UnitModel.GetJsonDicForKey(unitData, "unit_type");
			string typeName = UnitModel.GetStringForKey(unitType, "name");
			// Removes a fixed substring from the type name before it is shown.
			typeName = typeName.Replace("タイプ", string.Empty);
			text = typeName;
			break;
		}
		case Defs.SortType.Cost:
			text = UnitModel.GetStringForKey(unitData, "cost");
			break;
		case Defs.SortType.Attack:
			text = UnitModel.GetStringForKey(unitData, "attack");
			break;
		case Defs.SortType.HP:
			text = UnitModel.GetStringForKey(unitData, "hp");
			break;
		case Defs.SortType.Heal:
			text = UnitModel.GetStringForKey(unitData, "recovery");
			break;
		case Defs.SortType.Level:
		{
			int level = UnitModel.GetIntegerForKey(unitData, "level");
			int levelMax = UnitModel.GetIntegerForKey(unitData, "level_max");
			// At maximum level, a fixed marked-up label replaces the number; otherwise the level
			// is shown as is.
			text = ((level != levelMax) ? level.ToString() : "[FFFF00]最大");
			break;
		}
		case Defs.SortType.Id:
		{
			int unitId = UnitModel.GetIntegerForKey(unitData, "m_unit_id");
			// For example, an id of 25 gives "No.25"; a missing id gives "No.0".
			text = "No." + unitId;
			break;
		}
		case Defs.SortType.Price:
			text = UnitModel.GetStringForKey(unitData, "price");
			break;
		}
		return text;
	}
}
