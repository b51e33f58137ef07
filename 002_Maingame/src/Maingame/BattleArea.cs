/*
 * Holds the label that shows the battle progress text AreaManager passes in.
 */
using UnityEngine;

namespace Maingame
{
	public class BattleArea : MonoBehaviour
	{
		private Animation _anim;
		[SerializeField] public UILabel _battleArea;
		
		public void SetBattleAreaStart(string area)
		{
			_battleArea.text = area;
		}
	}
}
