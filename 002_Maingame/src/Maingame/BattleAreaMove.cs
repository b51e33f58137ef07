/*
 * Hides the assigned battle-area object when StopAnimation is called.
 */
using UnityEngine;

namespace Maingame
{
	public class BattleAreaMove : MonoBehaviour 
	{
		[SerializeField] public GameObject _battleAreaObj;
				
		public void StopAnimation()
		{
			_battleAreaObj.SetActive(false);
		}
	}
}
