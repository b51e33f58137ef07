/*
 * Wraps one unit's data dictionary and exposes its fields as typed properties. Assigning UnitData,
 * which the constructor does, re-reads every property through setupUnitData, so the properties
 * reflect the dictionary as of the last assignment. The static Get helpers return 0, an empty
 * string, false, null or a default enum value when the dictionary is null or lacks the key. The
 * Set helpers write numbers back as strings, which the Get helpers parse again through Convert.
 * calcUnitParamByLevel derives a stat for a given level from the unit's minimum, maximum and
 * growth curve.
 */
using System;
using System.Collections.Generic;

public class UnitModel
{
	private Dictionary<string, object> unitData;

	private Defs.BookStatus bookStatus;

	public int MyUserId { get; private set; }

	public int UnitId { get; private set; }

	public string Name { get; private set; }

	public int LevelUpType { get; private set; }

	public int MaxLevel { get; private set; }

	public int MaxSkillLevel { get; private set; }

	public int Cost { get; private set; }

	public int Rarity { get; private set; }

	public int Price { get; private set; }

	public int MaxHp { get; private set; }

	public int MaxAttack { get; private set; }

	public int MaxRecovery { get; private set; }

	public int MinHp { get; private set; }

	public int MinAttack { get; private set; }

	public int MinRecovery { get; private set; }

	public double TrendHp { get; private set; }

	public double TrendAttack { get; private set; }

	public double TrendRecovery { get; private set; }

	public Defs.Element Element { get; private set; }

	public string ElementIconName { get; private set; }

	public Defs.Element SubElement { get; private set; }

	public string SubElementIconName { get; private set; }

	public Defs.UnitType UnitType { get; private set; }

	public string UnitTypeName { get; private set; }

	public string UnitTypeIconName { get; private set; }

	public Defs.UnitType SubUnitType { get; private set; }

	public string SubUnitTypeName { get; private set; }

	public string SubUnitTypeIconName { get; private set; }

	public int SkillId { get; private set; }

	public string SkillName { get; private set; }

	public string SkillDescription { get; private set; }

	/// <summary>
	/// Starts at DefaultSkillTurn on each setup; the protected setter lets derived classes change
	/// it without touching the dictionary.
	/// </summary>
	public int SkillTurn { get; protected set; }

	public int DefaultSkillTurn { get; private set; }

	public int LeaderSkillId { get; private set; }

	public string LeaderSkillName { get; private set; }

	public string LeaderSkillDescription { get; private set; }

	public bool HasSkill
	{
		get
		{
			// An id of 0 also covers a record with no unit_skill entry, since the getters default
			// to 0.
			return SkillId != 0;
		}
	}

	public bool HasLeaderSkill
	{
		get
		{
			return LeaderSkillId != 0;
		}
	}

	public string DisplayMaxSkillLevel
	{
		get
		{
			// Shows "-" when the maximum skill level is 0 or below, including when it is missing.
			return displayMaxSkillLevelString(MaxSkillLevel);
		}
	}

	public Dictionary<string, object> UnitData
	{
		get
		{
			return unitData;
		}
		set
		{
			unitData = value;
			setupUnitData(unitData);
		}
	}

	public Defs.BookStatus BookStatus
	{
		get
		{
			return bookStatus;
		}
		// Acts only on a real change. The new value is written back into the dictionary, but only
		// when the dictionary already holds book_status.
		set
		{
			if (bookStatus != value)
			{
				bookStatus = value;
				changeBookStatus(bookStatus);
			}
		}
	}

	public UnitModel(Dictionary<string, object> unitData)
	{
		// Goes through the UnitData setter so that setupUnitData fills every property.
		UnitData = unitData;
	}

	/// <summary>
	/// Level 1, or a maxLevel of 1 or less, gives minParam, and level == maxLevel gives maxParam.
	/// Other levels follow minParam + (maxParam - minParam) * ((level - 1) / (maxLevel - 1))^trend,
	/// rounded by adding 0.5 and truncating. For example, with level 5, maxLevel 9, min 100, max
	/// 500 and trend 1, the ratio is 0.5 and the result is 300; with trend 2, the result is 200.
	/// Levels above maxLevel give a ratio over 1, so the result exceeds maxParam.
	/// </summary>
	public static int calcUnitParamByLevel(int level, int maxLevel, int minParam, int maxParam, double trend)
	{
		int result = 0;
		if (level == 1 || maxLevel <= 1)
		{
			result = minParam;
		}
		else if (level == maxLevel)
		{
			result = maxParam;
		}
		else
		{
			result = minParam + (int)((double)(maxParam - minParam) * Math.Pow((double)(level - 1) / (double)(maxLevel - 1), trend) + 0.5);
		}
		return result;
	}

	private void changeBookStatus(Defs.BookStatus bookStatus)
	{
		// Never adds the key, and skips the write when the stored value already matches.
		if (unitData != null && unitData.ContainsKey("book_status") && GetBookStatusForKey(unitData, "book_status") != bookStatus)
		{
			SetBookStatusForKey(unitData, "book_status", bookStatus);
		}
	}

	protected void setupUnitData(Dictionary<string, object> unitData)
	{
		MyUserId = GetIntegerForKey(unitData, "mid");
		UnitId = GetIntegerForKey(unitData, "m_unit_id");
		// During setup, this value came from the same dictionary, so the setter's write-back finds
		// it equal and writes nothing.
		BookStatus = GetBookStatusForKey(unitData, "book_status");
		Name = GetStringForKey(unitData, "name");
		LevelUpType = GetIntegerForKey(unitData, "level_up_type");
		MaxLevel = GetIntegerForKey(unitData, "level_max");
		Cost = GetIntegerForKey(unitData, "cost");
		Rarity = GetIntegerForKey(unitData, "rarity");
		Price = GetIntegerForKey(unitData, "price");
		MaxHp = GetIntegerForKey(unitData, "hp_max");
		MaxAttack = GetIntegerForKey(unitData, "attack_max");
		MaxRecovery = GetIntegerForKey(unitData, "recovery_max");
		MinHp = GetIntegerForKey(unitData, "base_hp");
		MinAttack = GetIntegerForKey(unitData, "base_attack");
		MinRecovery = GetIntegerForKey(unitData, "base_recovery");
		TrendHp = GetDoubleForKey(unitData, "hp_trend");
		TrendAttack = GetDoubleForKey(unitData, "at_trend");
		TrendRecovery = GetDoubleForKey(unitData, "df_trend");
		Element = GetUnitElementForKey(unitData, "element_id");
		// Must follow the Element assignment, because the icon name is looked up from it.
		ElementIconName = GetUnitElementIconName(Element);
		SubElement = GetUnitElementForKey(unitData, "sub_element_id");
		SubElementIconName = GetUnitElementIconName(SubElement);
		// A missing nested dictionary is null here, and the getters below then return their
		// defaults.
		Dictionary<string, object> unitTypeInfo = GetJsonDicForKey(unitData, "unit_type");
		UnitType = GetUnitTypeForKey(unitTypeInfo, "type_id");
		UnitTypeName = GetStringForKey(unitTypeInfo, "name");
		UnitTypeIconName = GetUnitTypeIconName(UnitType);
		Dictionary<string, object> subUnitTypeInfo = GetJsonDicForKey(unitData, "unit_sub_type");
		SubUnitType = GetUnitTypeForKey(subUnitTypeInfo, "type_id");
		SubUnitTypeName = GetStringForKey(subUnitTypeInfo, "name");
		SubUnitTypeIconName = GetUnitTypeIconName(SubUnitType);
		Dictionary<string, object> leaderSkillInfo = GetJsonDicForKey(unitData, "leader_skill");
		LeaderSkillId = GetIntegerForKey(leaderSkillInfo, "skill_id");
		LeaderSkillName = GetStringForKey(leaderSkillInfo, "skill_name");
		LeaderSkillDescription = GetStringForKey(leaderSkillInfo, "skill_expla");
		Dictionary<string, object> unitSkillInfo = GetJsonDicForKey(unitData, "unit_skill");
		SkillId = GetIntegerForKey(unitSkillInfo, "skill_id");
		SkillName = GetStringForKey(unitSkillInfo, "skill_name");
		SkillDescription = GetStringForKey(unitSkillInfo, "skill_expla");
		DefaultSkillTurn = GetIntegerForKey(unitSkillInfo, "skill_turn");
		SkillTurn = DefaultSkillTurn;
		MaxSkillLevel = GetIntegerForKey(unitSkillInfo, "skill_level_max");
	}

	private static string displayMaxSkillLevelString(int maxSkillLevel)
	{
		return (maxSkillLevel > 0) ? Convert.ToString(maxSkillLevel) : "-";
	}

	public static bool IsUnitData(Dictionary<string, object> data)
	{
		// data must not be null. A record counts as a unit only when its m_unit_id converts to a
		// positive integer.
		return data.ContainsKey("m_unit_id") && Convert.ToInt32(data["m_unit_id"]) > 0;
	}

	protected static bool ContainsKey(Dictionary<string, object> unitData, string key)
	{
		return unitData != null && unitData.ContainsKey(key);
	}

	public static string GetStringForKey(Dictionary<string, object> unitData, string key)
	{
		string result = string.Empty;
		if (ContainsKey(unitData, key))
		{
			result = Convert.ToString(unitData[key]);
		}
		return result;
	}

	public static int GetIntegerForKey(Dictionary<string, object> unitData, string key)
	{
		int result = 0;
		if (ContainsKey(unitData, key))
		{
			result = Convert.ToInt32(unitData[key]);
		}
		return result;
	}

	protected static double GetDoubleForKey(Dictionary<string, object> unitData, string key)
	{
		double result = 0.0;
		if (ContainsKey(unitData, key))
		{
			result = Convert.ToDouble(unitData[key]);
		}
		return result;
	}

	protected static bool GetBooleanForKey(Dictionary<string, object> unitData, string key)
	{
		bool result = false;
		if (ContainsKey(unitData, key))
		{
			// Goes through an integer, so stored "1" or 1 reads as true and "0" or 0 reads as
			// false; any nonzero number is true.
			result = Convert.ToBoolean(Convert.ToInt32(unitData[key]));
		}
		return result;
	}

	public static Dictionary<string, object> GetJsonDicForKey(Dictionary<string, object> unitData, string key)
	{
		Dictionary<string, object> result = null;
		if (ContainsKey(unitData, key))
		{
			result = unitData[key] as Dictionary<string, object>;
		}
		return result;
	}

	protected static Defs.BookStatus GetBookStatusForKey(Dictionary<string, object> unitData, string key)
	{
		Defs.BookStatus result = Defs.BookStatus.UNKNOWN;
		if (ContainsKey(unitData, key))
		{
			result = (Defs.BookStatus)Convert.ToInt32(unitData[key]);
		}
		return result;
	}

	protected static void SetStringForKey(Dictionary<string, object> unitData, string key, string value)
	{
		if (unitData != null)
		{
			unitData[key] = value;
		}
	}

	protected static void SetIntegerForKey(Dictionary<string, object> unitData, string key, int value)
	{
		if (unitData != null)
		{
			// Stored as a string, so the value matches what other records hold and is parsed back
			// through Convert by the getters.
			unitData[key] = Convert.ToString(value);
		}
	}

	protected static void SetDoubleForKey(Dictionary<string, object> unitData, string key, double value)
	{
		if (unitData != null)
		{
			unitData[key] = Convert.ToString(value);
		}
	}

	public static void SetBooleanForKey(Dictionary<string, object> unitData, string key, bool value)
	{
		if (unitData != null)
		{
			// Stored as "1" or "0" so that GetBooleanForKey can read it back through
			// Convert.ToInt32.
			unitData[key] = Convert.ToString((!value) ? 0 : 1);
		}
	}

	protected static void SetJsonDicForKey(Dictionary<string, object> unitData, string key, Dictionary<string, object> value)
	{
		if (unitData != null)
		{
			unitData[key] = value;
		}
	}

	protected static void SetBookStatusForKey(Dictionary<string, object> unitData, string key, Defs.BookStatus value)
	{
		if (unitData != null)
		{
			unitData[key] = Convert.ToString((int)value);
		}
	}

	private static Defs.Element GetUnitElementForKey(Dictionary<string, object> unitData, string key)
	{
		Defs.Element result = Defs.Element.None;
		if (ContainsKey(unitData, key))
		{
			// Like the other getters, a missing key leaves the default value.
			result = (Defs.Element)Convert.ToInt32(unitData[key]);
		}
		return result;
	}

	private static string GetUnitElementIconName(Defs.Element element)
	{
		return Defs.ElementIconName[element];
	}

	private static Defs.UnitType GetUnitTypeForKey(Dictionary<string, object> typeInfo, string key)
	{
		Defs.UnitType result = Defs.UnitType.None;
		// Unlike the other getters, only a null dictionary yields None. A dictionary that is
		// present must contain the key, because the indexer throws otherwise.
		if (typeInfo != null)
		{
			result = (Defs.UnitType)Convert.ToInt32(typeInfo[key]);
		}
		return result;
	}

	private static string GetUnitTypeIconName(Defs.UnitType unitType)
	{
		return Defs.UnitTypeIconName[unitType];
	}
}
