/*
 * On click, shows the cached copy of a text in the shared dialog, or the bundled asset when none
 * is cached. The key cast needs CSV_KEY values to match CACHE_KEY values.
 */
using UnityEngine;

public class OnClickOpenCSVDialog : MonoBehaviour
{
	public TextAsset csvAsset;
	public Defs.CSV_KEY csvCacheKey;
	public MenuMain.Scenes scene = MenuMain.Scenes.Help;
	
	void OnClick()
	{
		var csv = Cache.getInstance().get((Defs.CACHE_KEY)csvCacheKey);
		if(csv == null) csv = csvAsset.text;
		
		var commDia = SingletonMonoBehaviour<CommonDialog>.Instance;
		commDia.ContentTextLeftAlign = (string)csv;

		commDia.OpenDialog();
	}
}
