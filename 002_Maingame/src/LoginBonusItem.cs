/*
 * One day slot in the login bonus grid. type picks the sprite name by index, and state sets the
 * visuals: GET starts the position and scale tweens, NOT_GET hides the get icon, and ALREADY_GET
 * changes nothing. Both properties are write-only.
 */
using UnityEngine;

public class LoginBonusItem : MonoBehaviour {

	public enum STATE : int
	{
		ALREADY_GET,
		GET,
		NOT_GET
	}

	[SerializeField] protected string[] spriteName;
	[SerializeField] protected UISprite sprite;
	[SerializeField] protected TweenPosition getTweenPosition;
	[SerializeField] protected TweenScale getTweenScale;
	[SerializeField] protected GameObject getIcon;

	public int type
	{
		set
		{
			sprite.spriteName = spriteName[value];
		}
	}

	public STATE state
	{
		set
		{
			switch(value)
			{
			case STATE.ALREADY_GET:
				break;

			case STATE.GET:
				getTweenPosition.enabled = true;
				getTweenScale.enabled = true;
				break;

			case STATE.NOT_GET:
				getIcon.SetActive(false);
				break;
			}
		}
	}
}
