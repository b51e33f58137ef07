/*
 * Shows the base unit of a power-up: its level, skill level, HP, attack and recovery, an
 * experience gauge, and a prediction column computed from the materials stored in Cache. Start
 * reads the unit dictionary from one of two cache keys, chosen by isResultScene. It then sums the
 * experience that the selected materials give and maps the new total onto the unit's level-up
 * table with a binary search. Stats are recomputed through UnitModel.calcUnitParamByLevel. Outside
 * the result scene the prediction is written once; in the result scene one prediction string per
 * gained level is kept in levelUpStrList, and a subclass reveals these strings with
 * UpdateLevelUpParams or SkipLevelUpParams.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BaseUnitFrame : MonoBehaviour
{
    [SerializeField]
    protected ThumbnailButton thumbnail;

    [SerializeField]
    protected UISprite expGauge;

    [SerializeField]
    protected UISprite leaderSkillSprite;

    [SerializeField]
    protected UISprite skillSprite;

    [SerializeField]
    protected UILabel parameters;

    [SerializeField]
    protected UILabel currentExp;

    [SerializeField]
    protected UILabel nextExp;

    [SerializeField]
    protected UILabel nextExpTag;

    [SerializeField]
    protected GameObject predictionTag;

    [SerializeField]
    protected UILabel prediction;

    /// <summary>
    /// Switches to the result-screen behaviour: a different cache key for the unit, the composition
    /// result for bonuses, and per-level prediction strings.
    /// </summary>
    [SerializeField]
    protected bool isResultScene;

    /// <summary>
    /// Set when the predicted level is capped at level_max; the step methods then clear the
    /// next-exp labels once every string has been shown.
    /// </summary>
    private bool maxLvReached = false;
    private int currentLevelUpNum = 0;
    /// <summary>
    /// One prediction text per gained level, filled only in the result scene; it stays null if
    /// Start returns before the material calculation.
    /// </summary>
    private List<string> levelUpStrList;
    public List<Dictionary<string, int>> levelUpParams;

    /// <summary>
    /// Composition result read from Cache; it is set and read only when isResultScene is true.
    /// </summary>
    private Dictionary<string, object> resultInfo;

    protected void Start()
    {
        Dictionary<string, object> unit = null;
        if (isResultScene)
        {
            unit = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_POWERUP_SHOW_BASE) as Dictionary<string, object>;
            resultInfo = (Dictionary<string, object>)Cache.getInstance().get(Defs.CACHE_KEY.UNIT_POWERUP_RESULT);
        }
        else
        {
            unit = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_POWERUP_BASE) as Dictionary<string, object>;
        }

        if (unit != null)
        {
            thumbnail.UnitData = unit;

            // パラメータ
            object obj;
            // Every field falls back to a default when the key is absent; Convert.ToInt32 parses
            // the string defaults, so values may arrive as numbers or numeric strings.
            int level = Convert.ToInt32(unit.TryGetValue("level", out obj) ? obj : "1");
            int level_max = Convert.ToInt32(unit.TryGetValue("level_max", out obj) ? obj : "5");
            int element_id = Convert.ToInt32(unit.TryGetValue("element_id", out obj) ? obj : "0");
            int total_exp = Convert.ToInt32(unit.TryGetValue("total_exp", out obj) ? obj : "0");
            int hp = Convert.ToInt32(unit.TryGetValue("hp", out obj) ? obj : "10");
            int attack = Convert.ToInt32(unit.TryGetValue("attack", out obj) ? obj : "10");
            int recovery = Convert.ToInt32(unit.TryGetValue("recovery", out obj) ? obj : "10");
            int hpMax = Convert.ToInt32(unit.TryGetValue("hp_max", out obj) ? obj : "1000");
            int atMax = Convert.ToInt32(unit.TryGetValue("attack_max", out obj) ? obj : "1000");
            int dfMax = Convert.ToInt32(unit.TryGetValue("recovery_max", out obj) ? obj : "1000");
            int baseHp = Convert.ToInt32(unit.TryGetValue("base_hp", out obj) ? obj : "10");
            int baseAt = Convert.ToInt32(unit.TryGetValue("base_attack", out obj) ? obj : "10");
            int baseDf = Convert.ToInt32(unit.TryGetValue("base_recovery", out obj) ? obj : "10");
            // Trends are turned into text first so that float.Parse accepts both numeric and
            // string values; parsing follows the current culture.
            float hpTrend = float.Parse(Convert.ToString(unit.TryGetValue("hp_trend", out obj) ? obj : "1.0"));
            float atTrend = float.Parse(Convert.ToString(unit.TryGetValue("at_trend", out obj) ? obj : "1.0"));
            float dfTrend = float.Parse(Convert.ToString(unit.TryGetValue("df_trend", out obj) ? obj : "1.0"));
            int level_up_type = Convert.ToInt32(unit.TryGetValue("level_up_type", out obj) ? obj : "100");

            // リーダースキルの取得
            Dictionary<string, object> leaderSkillInfo = (Dictionary<string, object>)(unit.TryGetValue("leader_skill", out obj) ? obj : new Dictionary<string, object>());
            int leaderSkillID = Convert.ToInt32(leaderSkillInfo.TryGetValue("skill_id", out obj) ? obj : "0");

            // A skill ID of 0, which is also the value used when the entry is missing, swaps the
            // icon sprite; any other ID keeps the sprite set in the scene.
            if (leaderSkillID == 0)
                leaderSkillSprite.spriteName = "icon_lskill_g";

            // スキルの取得
            Dictionary<string, object> unitSkillInfo = (Dictionary<string, object>)(unit.TryGetValue("unit_skill", out obj) ? obj : new Dictionary<string, object>());
            int skillID = Convert.ToInt32(unitSkillInfo.TryGetValue("skill_id", out obj) ? obj : "0");

            if (skillID == 0)
                skillSprite.spriteName = "icon_lskill_g";

            int skillLevel = Convert.ToInt32(unitSkillInfo.TryGetValue("skill_level", out obj) ? obj : "0");
            int skillMaxLevel = Convert.ToInt32(unitSkillInfo.TryGetValue("skill_level_max", out obj) ? obj : "0");

            parameters.text = string.Empty;
            // Five lines in a fixed order (level, skill level, HP, attack, recovery) that the
            // prediction label mirrors line by line; at level_max the max-level text replaces the
            // number.
            parameters.text += (level >= level_max ? "最大" : level.ToString()) + "\n";
            parameters.text += skillLevelString(skillLevel, skillMaxLevel) + "\n";
            parameters.text += hp + "\n";
            parameters.text += attack + "\n";
            parameters.text += recovery;

            int nextLevelUpExp = 0;
            // The next threshold is looked up only below level_max; at the cap it stays 0, and the
            // rate and labels are overridden below.
            if (level < level_max)
            {
                nextLevelUpExp = SingletonMonoBehaviour<UnitDataManager>.Instance.UnitLevelUpTable[level_up_type][level];
            }
            // Entry level - 1 is the total at which the current level starts and entry level is
            // the total for the next one. With entries 100 and 250 and a total_exp of 160, the
            // rate is 60 / 150 = 0.4.
            int currentLevelUpExp = SingletonMonoBehaviour<UnitDataManager>.Instance.UnitLevelUpTable[level_up_type][level - 1];
            float currentExpRate = Mathf.Min((float)(total_exp - currentLevelUpExp) / (float)(nextLevelUpExp - currentLevelUpExp), 1);
            currentExp.text = total_exp.ToString();
            nextExp.text = (nextLevelUpExp - total_exp).ToString();
            if (level == level_max)
            {
                currentExpRate = 1;
                nextExp.text = string.Empty;
                nextExpTag.text = string.Empty;
            }
            // The gauge width from the scene counts as full, so it is scaled once by the rate; at
            // 0.4 a gauge 500 wide becomes 200.
            expGauge.width = (int)(expGauge.width * currentExpRate);

            // 強化合成後のレベル計算
            List<Dictionary<string, object>> selectedMaterialList = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_SELECTED_LIST) as List<Dictionary<string, object>>;
            // 素材等の情報が無い場合、非表示にして処理をスキップ
            if (selectedMaterialList == null || selectedMaterialList.Count == 0)
            {
                predictionTag.SetActive(false);
                return;
            }
            int addExp = 0;
            foreach (Dictionary<string, object> materialInfo in selectedMaterialList)
            {
                int materialElementID = Convert.ToInt32(materialInfo["element_id"]);
                int compExp = Convert.ToInt32(materialInfo["comp_exp"]);
                float exp_mult = (materialElementID == element_id ? 1.5f : 1);
                int enforceLv = Convert.ToInt32(materialInfo["level"]);
                // Each material gives comp_exp times its level, times 1.5 when its element matches
                // the base unit; 50 comp_exp at level 3 with a matching element adds 225. The cast
                // truncates each material separately.
                addExp += (int)(compExp * enforceLv * exp_mult);
            }

            int skillLevelAfter = 0;

            // Only the result scene applies the composition bonus and the granted skill levels;
            // elsewhere skillLevelAfter stays 0, so the skill line never turns yellow.
            if (isResultScene)
            {
                // スキルレベルアップ結果成功時、経験値を1.5倍
                if (Convert.ToInt32(resultInfo["comp_result"])
                    == Convert.ToInt32(Defs.PowerUptype.L_SUCCESS))
                {
                    addExp = (int)(addExp * 1.5);
                }
                skillLevelAfter = skillLevel + Convert.ToInt32(resultInfo["skill_level_up_cnt"]);
            }

            int predictionExp = total_exp + addExp;

            // BinarySearch needs the table sorted ascending. A miss returns the complement of the
            // next larger index, and -x - 2 turns that into the index of the largest entry below
            // the total; adding 1 maps the index to a level. With entries 0, 100, 250, a total of
            // 180 gives -3, then 1, then level 2; an exact hit on 100 also gives level 2.
            int lvAfterPowup = SingletonMonoBehaviour<UnitDataManager>.Instance.UnitLevelUpTable[level_up_type].BinarySearch(predictionExp);
            if (lvAfterPowup < 0)
            {
                lvAfterPowup = -lvAfterPowup - 2;
            }
            lvAfterPowup += 1;

            // 経験値計算テーブルの配列数を超えた場合は最大レベルに設定する
            lvAfterPowup = Math.Min(lvAfterPowup, level_max);

            if (lvAfterPowup == level_max)
                maxLvReached = true;

            int lvUpCount = lvAfterPowup - level;
            levelUpStrList = new List<string>();

            // Before composition a single prediction is written: the new level and stats appear in
            // yellow when they rise and in white otherwise.
            if (!isResultScene)
            {
                int hpAfter = UnitModel.calcUnitParamByLevel(lvAfterPowup, level_max, baseHp, hpMax, hpTrend);
                int atAfter = UnitModel.calcUnitParamByLevel(lvAfterPowup, level_max, baseAt, atMax, atTrend);
                int dfAfter = UnitModel.calcUnitParamByLevel(lvAfterPowup, level_max, baseDf, dfMax, dfTrend);

                prediction.text = string.Empty;
                prediction.text += (lvAfterPowup > level ? "[FFFF00]" : "[FFFFFF]");
                prediction.text += (lvAfterPowup >= level_max ? "最大" : lvAfterPowup.ToString()) + "\n";
                prediction.text += (skillLevelAfter > skillLevel ? "[FFFF00]" : "[FFFFFF]");
                prediction.text += skillLevelString(skillLevel, skillMaxLevel) + "\n";
                prediction.text += GetColoredString(hp, hpAfter) + "\n";
                prediction.text += GetColoredString(attack, atAfter) + "\n";
                prediction.text += GetColoredString(recovery, dfAfter);

                return;
            }

            // In the result scene without a level gain, the final values are written directly and
            // levelUpStrList stays empty, so stepping shows no new text.
            if (lvUpCount <= 0)
            {
                int hpAfter = UnitModel.calcUnitParamByLevel(lvAfterPowup, level_max, baseHp, hpMax, hpTrend);
                int atAfter = UnitModel.calcUnitParamByLevel(lvAfterPowup, level_max, baseAt, atMax, atTrend);
                int dfAfter = UnitModel.calcUnitParamByLevel(lvAfterPowup, level_max, baseDf, dfMax, dfTrend);

                prediction.text = string.Empty;
                prediction.text += (lvAfterPowup > level ? "[FFFF00]" : "[FFFFFF]");
                prediction.text += (lvAfterPowup >= level_max ? "最大" : lvAfterPowup.ToString()) + "\n";
                prediction.text += (skillLevelAfter > skillLevel ? "[FFFF00]" : "[FFFFFF]");
                prediction.text += skillLevelString(skillLevelAfter, skillMaxLevel) + "\n";
                prediction.text += GetColoredString(hp, hpAfter) + "\n";
                prediction.text += GetColoredString(attack, atAfter) + "\n";
                prediction.text += GetColoredString(recovery, dfAfter);
            }
            else
            {
                // With level gains, the label first shows the unchanged values in white, and each
                // stored string is revealed later, one per level-up.
                prediction.text = string.Empty;
                prediction.text += "[FFFFFF]" + (level >= level_max ? "最大" : level.ToString()) + "\n";
                prediction.text += (skillLevelAfter > skillLevel ? "[FFFF00]" : "[FFFFFF]");
                prediction.text += skillLevelString(skillLevelAfter, skillMaxLevel) + "\n";
                prediction.text += "[FFFFFF]" + hp + "\n";
                prediction.text += "[FFFFFF]" + attack + "\n";
                prediction.text += "[FFFFFF]" + recovery;

                for (int cnt = 1; cnt <= lvUpCount; cnt++)
                {
                    // Each string compares that level's stats with the pre-composition values, so
                    // stats already raised stay yellow on later steps; every string carries the
                    // final skill level.
                    int levelAfter = level + cnt;

                    int hpAfter = UnitModel.calcUnitParamByLevel(levelAfter, level_max, baseHp, hpMax, hpTrend);
                    int atAfter = UnitModel.calcUnitParamByLevel(levelAfter, level_max, baseAt, atMax, atTrend);
                    int dfAfter = UnitModel.calcUnitParamByLevel(levelAfter, level_max, baseDf, dfMax, dfTrend);

                    string lvUpStr = string.Empty;
                    lvUpStr += (levelAfter > level ? "[FFFF00]" : "[FFFFFF]");
                    lvUpStr += (levelAfter >= level_max ? "最大" : levelAfter.ToString()) + "\n";
                    lvUpStr += (skillLevelAfter > skillLevel ? "[FFFF00]" : "[FFFFFF]");
                    lvUpStr += skillLevelString(skillLevelAfter, skillMaxLevel) + "\n";
                    lvUpStr += GetColoredString(hp, hpAfter) + "\n";
                    lvUpStr += GetColoredString(attack, atAfter) + "\n";
                    lvUpStr += GetColoredString(recovery, dfAfter);

                    levelUpStrList.Add(lvUpStr);
                }
            }
        }
    }

    string skillLevelString(int skillLevel, int maxSkillLevel)
    {
        // A skill level of 0 prints a dash, so a unit without a skill (both values default to 0)
        // never shows the max-level text.
        if (skillLevel == 0)
        {
            return "-";
        }
        if (skillLevel >= maxSkillLevel)
        {
            return "最大";
        }
        return skillLevel.ToString();
    }

    protected void UpdateLevelUpParams()
    {
        // Each call reveals the next level's string; once all are shown, it only clears the
        // next-exp labels when the cap was reached. It needs the levelUpStrList that Start
        // creates.
        if (levelUpStrList.Count <= currentLevelUpNum)
        {
            if (maxLvReached)
            {
                nextExp.text = string.Empty;
                nextExpTag.text = string.Empty;
            }
            return;
        }
        prediction.text = levelUpStrList[currentLevelUpNum];
        currentLevelUpNum++;
    }

    protected void SkipLevelUpParams()
    {
        if (levelUpStrList.Count > 0)
        {
            prediction.text = levelUpStrList[levelUpStrList.Count - 1];
        }
        else
        {
            return;
        }
        if (maxLvReached)
        {
            nextExp.text = string.Empty;
            nextExpTag.text = string.Empty;
        }
        // Leaves the index on the last string, so a later UpdateLevelUpParams call shows that
        // string again and then moves past the end.
        currentLevelUpNum = levelUpStrList.Count - 1;
    }

    /// <summary>
    /// Only the after value is printed: yellow when it rose, white when it is equal or lower.
    /// </summary>
    private string GetColoredString(int before, int after)
    {
        string result = string.Empty;
        if (before < after)
        {
            result = "[FFFF00]" + after;
        }
        else
        {
            result = "[FFFFFF]" + after;
        }
        return result;
    }
}
