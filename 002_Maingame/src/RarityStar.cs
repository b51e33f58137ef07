using UnityEngine;

/// <summary>
/// Shows as many stars of starList as the unit's rarity, without the score animation of StarFrame.
/// </summary>
public class RarityStar : StarFrame
{
	public int rarity
	{
		set {
			for (int i = 0; i < starList.Length; i++) {
				starList[i].gameObject.SetActive(i < value);
			}
		}
	}
}
