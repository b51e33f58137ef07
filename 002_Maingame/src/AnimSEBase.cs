/*
 * On Awake, sets every UIPlaySound on the object to the saved sound-effect setting from
 * PlayerPrefs as its volume.
 */
using UnityEngine;

public class AnimSEBase : MonoBehaviour
{
	public UIPlaySound se;

	void Awake()
	{
		se = se ?? GetComponent<UIPlaySound>();
		float volume = PlayerPrefs.GetInt(Defs.PLAYER_PREFS_KEY.CONF_SYS_SE.ToString());
		var ups = GetComponents<UIPlaySound>();
		foreach (UIPlaySound up in ups)
		{
			up.volume = volume;
		}
	}
}
