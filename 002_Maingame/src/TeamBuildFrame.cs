/*
 * One editable team page: a row of thumbnail slots with totals for HP, cost, recovery and attack
 * per element. A tap on a slot drops the floating selected unit into it, focuses it, or swaps it
 * with the focused slot; a pick from the list goes to the focused slot. Each change is written
 * into UnitDataManager.Team, and updateData is sent to the parent object, which is expected to
 * call updateParameters back. updateParameters then recomputes remainCost, which RemainCost
 * reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeamBuildFrame : MonoBehaviour
{
    [SerializeField]
    protected List<ThumbnailButton> team;

    public UILabel teamNumber;

    public GameObject focus;

    /// <summary>
    /// Index of the slot under the focus marker; it only has meaning while focus is active.
    /// </summary>
    private int focusPos;

    private int remainCost;

    [SerializeField]
    protected UILabel recoveryPower;

    [SerializeField]
    protected UILabel[] attackLabel;

    [SerializeField]
    protected UILabel sumCost;

    [SerializeField]
    protected UILabel sumHP;

    [SerializeField]
    protected UILabel leaderSkillName;

    [SerializeField]
    protected UILabel leaderSkillDetail;

    public SelectedUnit selectedUnit;

    private Vector3 orgScale;

    private UnitDataManager.Team teamData;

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
    /// Adds the focused unit's cost back, since that unit would be replaced: a cost max of 50, a
    /// team total of 40 and a focused cost of 8 give 18.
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

    private void sendUpdateMessageToParent()
    {
        base.gameObject.transform.parent.gameObject.SendMessage("updateData");
    }

    /// <summary>
    /// Only slots with UnitID above 0 count. powers[0] sums recovery, and powers[1..5] sum attack
    /// by element_id, shown as attackLabel[j] = powers[j + 1]. The leader skill labels come from
    /// slot 0 only and keep their old text while it is empty.
    /// </summary>
    public void updateParameters()
    {
        int totalHp = 0;
        int totalCost = 0;
        int[] powers = new int[6];
        for (int i = 0; i < team.Count; i++)
        {
            if (team[i].UnitID > 0)
            {
                IDictionary unitData = team[i].UnitData;
                totalHp += Convert.ToInt32(unitData["hp"]);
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
        sumHP.text = totalHp.ToString();
        sumCost.text = totalCost.ToString() + "/" + SingletonMonoBehaviour<UserInfoManager>.Instance.TeamCostMax;
        remainCost = SingletonMonoBehaviour<UserInfoManager>.Instance.TeamCostMax - totalCost;
    }

    public void Select(int pos)
    {
        if (!focus.activeSelf)
        {
            // Slot data is committed only in the callback, after the tween ends.
            if (selectedUnit.gameObject.activeSelf)
            {
                selectedUnit.moveTo(team[pos].gameObject.transform.position * 480f, delegate
                {
                    team[pos].UnitData = selectedUnit.UnitData;
                    teamData.SetTeam(pos, selectedUnit.UnitData);
                    sendUpdateMessageToParent();
                });
            }
            else
            {
                focusPos = pos;
                focus.transform.localPosition = team[focusPos].gameObject.transform.localPosition;
                team[focusPos].gameObject.GetComponent<TweenScale>().enabled = true;
                focus.SetActive(true);
            }
        }
        else
        {
            // Swaps only distinct slots, and a swap involving slot 0 also needs both UnitIDs to be
            // non-negative.
            if (focusPos != pos && (focusPos * pos != 0 || (team[focusPos].UnitID >= 0 && team[pos].UnitID >= 0)))
            {
                Dictionary<string, object> unitData = team[focusPos].UnitData;
                team[focusPos].UnitData = team[pos].UnitData;
                team[pos].UnitData = unitData;
                teamData.SetTeam(focusPos, team[focusPos].UnitData);
                teamData.SetTeam(pos, team[pos].UnitData);
            }
            StopTween();
            focus.SetActive(false);
        }
        // Sent on every tap, so totals refresh even while a drop is still animating.
        sendUpdateMessageToParent();
    }

    /// <summary>
    /// Returns false when nothing is focused, leaving the picked unit shown as the floating
    /// selection. Otherwise it fills or clears the focused slot and returns true, so the caller
    /// refreshes.
    /// </summary>
    public bool ListSelected(ListItemUnit unit)
    {
        if (!focus.activeSelf)
        {
            selectedUnit.SetUnit(unit);
            return false;
        }
        int unitId = Convert.ToInt32(unit.UnitData["m_unit_id"]);
        if (unitId < 0)
        {
            // Slot 0 is never cleared by a negative id.
            if (focusPos > 0)
            {
                team[focusPos].UnitData = null;
                teamData.SetTeam(focusPos, null);
            }
        }
        else
        {
            selectedUnit.SetUnit(unit);
            selectedUnit.moveTo(team[focusPos].gameObject.transform.position * 480f, delegate
            {
                team[focusPos].UnitData = selectedUnit.UnitData;
                teamData.SetTeam(focusPos, selectedUnit.UnitData);
                sendUpdateMessageToParent();
            });
        }
        StopTween();
        focus.SetActive(false);
        return true;
    }

    /// <summary>
    /// Disables the focused slot's pulse tween and resets its scale to orgScale.
    /// </summary>
    public void StopTween()
    {
        team[focusPos].gameObject.GetComponent<TweenScale>().enabled = false;
        team[focusPos].gameObject.transform.localScale = orgScale;
    }

    private void OnEnable()
    {
        focus.SetActive(false);
    }

    /// <summary>
    /// Fills the first Defs.DECK_CHARA_MAX slots, so team must hold at least that many.
    /// </summary>
    public void SetTeamData(UnitDataManager.Team teamData)
    {
        this.teamData = teamData;
        for (int i = 0; i < Defs.DECK_CHARA_MAX; i++)
        {
            Dictionary<string, object> unit = teamData.GetUnit(i);
            team[i].UnitData = unit;
        }
        orgScale = Vector3.one;
    }
}
