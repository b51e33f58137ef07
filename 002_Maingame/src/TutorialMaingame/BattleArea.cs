/*
 * Holds the label that shows the battle area text AreaManager sets.
 */
using UnityEngine;

namespace TutorialMaingame{
public class BattleArea : MonoBehaviour {
	Animation _anim;
	[SerializeField]
	public UILabel _battleArea;

    public void SetBattleAreaStart(string area)
    {
		_battleArea.text = area;
	}
	}
}
