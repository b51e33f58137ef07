using UnityEngine;

/// <summary>
/// The scroll view that holds the team boxes; TeamBoxUnitBuild waits until a drag has ended before
/// it scrolls.
/// </summary>
public class TeamScrollUnitBuild : MonoBehaviour
{
	public bool isDragging()
	{
		return GetComponent<UIScrollView>().isDragging;
	}
}
