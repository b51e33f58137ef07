/*
 * Result screen for a power-up. On top of BaseUnitFrame, it animates the experience labels from
 * the old total to the new one and reveals one prediction string per level gained. Start runs
 * base.Start on the unchanged cached unit. updateUnitInfo then writes the new level, stats, skill
 * level and total back into that cached dictionary and gives the threshold list to GaugeControll.
 * updateExpVal, LevelUp and GaugeAnimFinishRoutine step the display forward as they are called,
 * while PushSkip sets _skipFlg so that later callbacks stop, and jumps to the final state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class ResultUnitFrame : BaseUnitFrame
{
    [SerializeField]
    protected GameObject ObjGreatSuccessAnim;

	[SerializeField]
	protected GameObject ObjLvUpAnim;

	[SerializeField]
	protected GameObject ObjGauge;

	[SerializeField]
	protected GameObject ObjOkButton;

	[SerializeField]
	protected GameObject ObjSkipButton;

	public bool TutorialRoute;

    private Dictionary<string, object> resultInfo;
    private List<Dictionary<string, int>> levelUpParamList;

    /// <summary>
    /// Total after composition (comp_exp from the result), the end point of the tweens.
    /// </summary>
    private int total_exp;
	/// <summary>
	/// Starts at 1 because ExpList[0] is the start of the current level; each updateExpVal call
	/// moves it to the next threshold.
	/// </summary>
	private int currentExpIdx = 1;
	private List<float> ExpList;
	private float startExp;
    private bool _skipFlg = false;

    private void updateUnitInfo()
    {
        Dictionary<string, object> unit = (Dictionary<string, object>)Cache.getInstance().get(Defs.CACHE_KEY.UNIT_POWERUP_SHOW_BASE);
        int total_exp = Convert.ToInt32(unit["total_exp"]);
        float exp = total_exp;

        object obj;
        int level = Convert.ToInt32(unit.TryGetValue("level", out obj) ? obj : "1");
        int level_max = Convert.ToInt32(unit.TryGetValue("level_max", out obj) ? obj : "5");

        Dictionary<string, object> unitSkillInfo = (Dictionary<string, object>)(unit.TryGetValue("unit_skill", out obj) ? obj : new Dictionary<string, object>());
        int skillLevel = Convert.ToInt32(unitSkillInfo.TryGetValue("skill_level", out obj) ? obj : "0");

        // Writes the new skill level into the cached unit's skill dictionary when the unit has
        // one, so later readers of the cache see it.
        unitSkillInfo["skill_level"] = skillLevel + Convert.ToInt32(resultInfo["skill_level_up_cnt"]);

        this.total_exp = Convert.ToInt32(resultInfo["comp_exp"]);
        int hpMax = Convert.ToInt32(unit.TryGetValue("hp_max", out obj) ? obj : "0");
        int atMax = Convert.ToInt32(unit.TryGetValue("attack_max", out obj) ? obj : "0");
        int dfMax = Convert.ToInt32(unit.TryGetValue("recovery_max", out obj) ? obj : "0");
        int baseHp = Convert.ToInt32(unit.TryGetValue("base_hp", out obj) ? obj : "0");
        int baseAt = Convert.ToInt32(unit.TryGetValue("base_attack", out obj) ? obj : "0");
        int baseDf = Convert.ToInt32(unit.TryGetValue("base_recovery", out obj) ? obj : "0");
        float hpTrend = float.Parse(Convert.ToString(unit.TryGetValue("hp_trend", out obj) ? obj : "1.0"));
        float atTrend = float.Parse(Convert.ToString(unit.TryGetValue("at_trend", out obj) ? obj : "1.0"));
        float dfTrend = float.Parse(Convert.ToString(unit.TryGetValue("df_trend", out obj) ? obj : "1.0"));
        int level_up_type = Convert.ToInt32(unit.TryGetValue("level_up_type", out obj) ? obj : "1");

        // 強化合成後のレベル計算
        int lv = SingletonMonoBehaviour<UnitDataManager>.Instance.UnitLevelUpTable[level_up_type].BinarySearch(this.total_exp);
        if (lv < 0)
        {
            lv = -lv - 2;
        }

        lv += 1;

        // 経験値計算テーブルの配列数を超えた場合は最大レベルに設定する
        lv = Math.Min(lv, level_max);

        // Overwrites the cached unit in place, which is why base.Start has to run first to read
        // the old values.
        unit["level"] = lv;
        unit["hp"] = UnitModel.calcUnitParamByLevel(lv, level_max, baseHp, hpMax, hpTrend);
        unit["attack"] = UnitModel.calcUnitParamByLevel(lv, level_max, baseAt, atMax, atTrend);
        unit["recovery"] = UnitModel.calcUnitParamByLevel(lv, level_max, baseDf, dfMax, dfTrend);
        unit["total_exp"] = this.total_exp;
		if (Convert.ToInt32(resultInfo["comp_result"])
			== Convert.ToInt32(Defs.PowerUptype.L_SUCCESS))
		{
			ObjGreatSuccessAnim.SetActive(true);
		} else {
			ObjLvUpAnim.transform.localPosition = new Vector3(ObjLvUpAnim.transform.localPosition.x, ObjLvUpAnim.transform.localPosition.y + 50.0f, ObjLvUpAnim.transform.localPosition.z);
		}

		ObjGauge.GetComponent<UISprite>().width = 495;
		ExpList = new List<float>();
		bool LevelMax = false;

		// ExpList holds the start of the current level followed by each next threshold up to lv.
		// From level 3 to lv 5 with level_max 10, it is table[2] through table[5]; with level_max
		// 5, the loop stops at i = 5 with LevelMax set, leaving table[2] through table[4].
		if (lv > level) {
			ExpList.Add((float)SingletonMonoBehaviour<UnitDataManager>.Instance.UnitLevelUpTable[level_up_type][level - 1]);
			for(int i = level; i <= lv; i++) {
				if (i >= level_max) {
					LevelMax = true;
					break;
				}
				ExpList.Add((float)SingletonMonoBehaviour<UnitDataManager>.Instance.UnitLevelUpTable[level_up_type][i]);
			}
		} else if (level_max <= level){
			ObjSkipButton.SetActive(false);
			ObjOkButton.SetActive(true);
		} else {
			ExpList.Add((float)SingletonMonoBehaviour<UnitDataManager>.Instance.UnitLevelUpTable[level_up_type][level - 1]);
			ExpList.Add((float)SingletonMonoBehaviour<UnitDataManager>.Instance.UnitLevelUpTable[level_up_type][level]);
		}

		startExp = exp;
		currentExp.text = startExp.ToString();
		if (ExpList.Count > 0)
		{
			ObjGauge.GetComponent<GaugeControll>().GaugeAnim(exp, this.total_exp, ExpList, LevelMax);
		}
    }

	public void updateExpVal ()
	{
        if (_skipFlg)
            return;
		float toValue = 0.0f;
		// Tweens the current label to the next threshold, or to total_exp on the last segment, and
		// the remaining label across the matching gap. With ExpList 100, 250, 400, a total of 300
		// and startExp 120, the first call tweens 120→250 and 130→0, and the second tweens 250→300
		// and 150→100.
		if (ExpList.Count - 1 <= currentExpIdx)
		{
			toValue = total_exp;
		} else {
			toValue = ExpList[currentExpIdx];
		}

		var tweenTime = 0.7f;
		// iTween calls the onupdate methods by name on this GameObject, so renaming OnUpdateExp or
		// OnUpdateNextExp stops the label updates.
		iTween.ValueTo(gameObject, iTween.Hash("from", startExp, "to", toValue, "time", tweenTime, "onupdate", "OnUpdateExp"));
		if (ExpList.Count > currentExpIdx)
		{
			iTween.ValueTo(gameObject, iTween.Hash("from", ExpList[currentExpIdx] - startExp, "to", ExpList[currentExpIdx] - toValue, "time", tweenTime, "onupdate", "OnUpdateNextExp"));
			startExp = ExpList[currentExpIdx];
			currentExpIdx ++;
		}
	}

	private void OnUpdateExp(float value){
		if (_skipFlg)
			return;

		int exp = (int)Math.Round(value);
		currentExp.text = exp.ToString();
	}

	private void OnUpdateNextExp(float value){
		if (_skipFlg)
			return;

		int next = (int)Math.Round(value);
		nextExp.text = next.ToString();
	}

	public void LevelUp() {
		// Stops both tweens. After updateExpVal has advanced, startExp equals
		// ExpList[currentExpIdx - 1], so the labels show the threshold reached and a remaining
		// value of 0.
		iTween.Stop(gameObject);

		// Turned off and on so that the level-up object is re-enabled on every level.
		ObjLvUpAnim.SetActive(false);
		ObjLvUpAnim.SetActive(true);

		UpdateLevelUpParams();

		if (_skipFlg || currentExpIdx >= ExpList.Count)
			return;

		currentExp.text = startExp.ToString();
		int next = (int)Math.Round(ExpList[currentExpIdx - 1] - startExp);
		nextExp.text = next.ToString();
	}

	public void GaugeAnimFinishRoutine() {
        if (_skipFlg)
            return;
		UpdateLevelUpParams();
        PowUpFinishRoutine();
	}

    public void PushSkip()
    {
        if (_skipFlg)
            return;
        _skipFlg = true;

        // Jumps to the last threshold so that the remaining label shows its gap to the final
        // total; GaugeControll.SkipAnim finishes the bar.
        currentExpIdx = ExpList.Count - 1;
        int next = (int)Math.Round(ExpList[currentExpIdx] - total_exp);
        nextExp.text = next.ToString();
        currentExp.text = total_exp.ToString();

        ObjGauge.GetComponent<GaugeControll>().SkipAnim();

        SkipLevelUpParams();
        PowUpFinishRoutine();
    }

    public void PowUpFinishRoutine()
    {
        if (!TutorialRoute)
            SingletonMonoBehaviour<MenuMain>.Instance.showFooter(true);
        ObjSkipButton.SetActive(false);
        ObjOkButton.SetActive(true);
    }

    private void Awake()
    {
        resultInfo
            = (Dictionary<string, object>)Cache.getInstance().get(Defs.CACHE_KEY.UNIT_POWERUP_RESULT);
        ObjGreatSuccessAnim.SetActive(false);
        ObjLvUpAnim.SetActive(false);
        ObjOkButton.SetActive(false);
        ObjSkipButton.SetActive(true);
    }

    private new void Start()
    {
        base.Start();
        updateUnitInfo();
    }
}
