/*
 * Team page for the confirmation screen: team slots plus a supporter whose leader skill, attack
 * and HP come from supporter_data. SetTeamData loads both. updateParameters sums the team, adding
 * the supporter's attack and HP but not its cost. Select and ListSelected edit slots at once, with
 * no floating unit or tween, and write changes into UnitDataManager.Team; Select also sends
 * updateData to the parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeamConfirmFrame : MonoBehaviour
{
    public UILabel teamNumber;

    public GameObject focus;

    private int focusPos;

    [SerializeField]
    protected List<ThumbnailButton> team;

    [SerializeField]
    protected UILabel recoveryPower;

    [SerializeField]
    protected UILabel[] attackLabel;

    [SerializeField]
    protected UILabel sumCost;

    [SerializeField]
    protected UILabel sumHP;

    [SerializeField]
    protected UILabel sumAtk;

    [SerializeField]
    protected UILabel leaderSkillName;

    [SerializeField]
    protected UILabel leaderSkillDetail;

    [SerializeField]
    protected UILabel supporterSkillName;

    [SerializeField]
    protected UILabel supporterSkillDetail;

    private UnitDataManager.Team teamData;

    /// <summary>
    /// Team totals including the supporter, set by updateParameters.
    /// </summary>
    private int teamAtk;

    private int teamHp;

    /// <summary>
    /// These stay 0 until SetTeamData receives supporter data, so call it before updateParameters.
    /// </summary>
    private int supporterAtk;

    private int supporterHp;

    public int id
    {
        get
        {
            return Convert.ToInt32(teamNumber.text);
        }
        set
        {
            teamNumber.text = value.ToString();
        }
    }

    /// <summary>
    /// Includes the focused slot's cost, because that unit would be replaced.
    /// </summary>
    public int RemainCost
    {
        get
        {
            int focusedCost = 0;
            if (focus.activeSelf)
            {
                IDictionary unitData = team[focusPos].UnitData;
                focusedCost = ((unitData != null) ? Convert.ToInt32(unitData["cost"]) : 0);
            }
            return remainCost + focusedCost;
        }
    }

    public List<ThumbnailButton> Team
    {
        get
        {
            return team;
        }
    }

    /// <summary>
    /// The cost cap is fixed here. remainCost holds 25 until updateParameters replaces it with
    /// maxCost minus the team cost.
    /// </summary>
    private int remainCost = 25;
    private int maxCost = 50;

    private void sendUpdateMessageToParent()
    {
        base.gameObject.transform.parent.gameObject.SendMessage("updateData");
    }

    /// <summary>
    /// Only slots with UnitID above 0 are summed; element attack goes to powers[element_id] and
    /// recovery to powers[0]. Example: a team attack of 300 and a supporter attack of 120 show 420
    /// in sumAtk.
    /// </summary>
    public void updateParameters()
    {
        int totalHp = 0;
        int totalAtk = 0;
        int totalCost = 0;
        int[] powers = new int[6];
        for (int i = 0; i < team.Count; i++)
        {
            if (team[i].UnitID > 0)
            {
                IDictionary unitData = team[i].UnitData;
                totalHp += Convert.ToInt32(unitData["hp"]);
                totalAtk += Convert.ToInt32(unitData["attack"]);
                totalCost += Convert.ToInt32(unitData["cost"]);
                powers[0] += Convert.ToInt32(unitData["recovery"]);
                powers[Convert.ToInt32(unitData["element_id"])] += Convert.ToInt32(unitData["attack"]);
                if (i == 0)
                {
                    IDictionary leaderSkill = (IDictionary)unitData["leader_skill"];
                    leaderSkillName.text = Convert.ToString(leaderSkill["skill_name"]);
                    leaderSkillDetail.text = Convert.ToString(leaderSkill["skill_expla"]);
                }
            }
        }
        recoveryPower.text = powers[0].ToString();
        for (int j = 0; j < attackLabel.Length; j++)
        {
            attackLabel[j].text = powers[j + 1].ToString();
        }
        teamAtk = totalAtk + supporterAtk;
        teamHp = totalHp + supporterHp;
        sumAtk.text = teamAtk.ToString();
        sumHP.text = teamHp.ToString();
        // Cost ignores the supporter and uses the fixed maxCost.
        sumCost.text = totalCost.ToString() + "/" + maxCost;
        remainCost = maxCost - totalCost;
    }

    public void Select(int pos)
    {
        if (!focus.activeSelf)
        {
            focusPos = pos;
            focus.transform.localPosition = team[focusPos].gameObject.transform.localPosition;
            focus.SetActive(true);
        }
        else
        {
            // Distinct slots swap, unless slot 0 is involved and either side has a negative
            // UnitID.
            if (focusPos != pos && (focusPos * pos != 0 || (team[focusPos].UnitID >= 0 && team[pos].UnitID >= 0)))
            {
                Dictionary<string, object> unitData = team[focusPos].UnitData;
                team[focusPos].UnitData = team[pos].UnitData;
                team[pos].UnitData = unitData;
                teamData.SetTeam(focusPos, team[focusPos].UnitData);
                teamData.SetTeam(pos, team[pos].UnitData);
            }
            focus.SetActive(false);
        }
        sendUpdateMessageToParent();
    }

    /// <summary>
    /// Returns false when no slot is focused; otherwise it applies the pick at once and returns
    /// true. Unlike Select, it does not notify the parent.
    /// </summary>
    public bool ListSelected(Dictionary<string, object> unit)
    {
        if (!focus.activeSelf)
        {
            return false;
        }
        int unitId = Convert.ToInt32(unit["m_unit_id"]);
        if (unitId < 0)
        {
            // Slot 0 keeps its unit; other slots have their thumbnail reset and their team entry
            // set to null.
            if (focusPos > 0)
            {
                team[focusPos].resetThumbnail();
                teamData.SetTeam(focusPos, null);
            }
        }
        else
        {
            team[focusPos].UnitData = unit;
            teamData.SetTeam(focusPos, unit);
        }
        focus.SetActive(false);
        return true;
    }

    /// <summary>
    /// With null supporter_data, the supporter labels, stats and thumbnail keep their previous
    /// values.
    /// </summary>
    public void SetTeamData(UnitDataManager.Team teamData, Dictionary<string, object> supporter_data)
    {
        if (supporter_data != null)
        {
            Dictionary<string, object> leaderUnit = (Dictionary<string, object>)supporter_data["leader_unit"];
            Dictionary<string, object> leaderSkill = (Dictionary<string, object>)leaderUnit["leader_skill"];
            // A skill_id of 0 shows a fixed placeholder in both supporter skill labels.
            if (Convert.ToInt32(leaderSkill["skill_id"]) == 0)
            {
                supporterSkillName.GetComponent<UILabel>().text = "なし";
                supporterSkillDetail.GetComponent<UILabel>().text = "なし";
            }
            else
            {
                supporterSkillName.GetComponent<UILabel>().text = (string)leaderSkill["skill_name"];
                supporterSkillDetail.GetComponent<UILabel>().text = (string)leaderSkill["skill_expla"];
            }
            supporterAtk = Convert.ToInt32(leaderUnit["attack"]);
            supporterHp = Convert.ToInt32(leaderUnit["hp"]);
            // Needs a child named Supporter carrying a ThumbnailButton.
            base.transform.FindChild("Supporter").GetComponent<ThumbnailButton>().UnitData = leaderUnit;
        }
        this.teamData = teamData;
        // The slot list must have at least Defs.DECK_CHARA_MAX entries.
        for (int i = 0; i < Defs.DECK_CHARA_MAX; i++)
        {
            Dictionary<string, object> unit = teamData.GetUnit(i);
            team[i].UnitData = unit;
        }
    }
}
