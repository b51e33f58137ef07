/*
 * On click, pushes the CSV2 or CSV3 scene with the page title and the cached text, falling back to
 * the bundled asset. The key cast needs CSV_KEY values to match CACHE_KEY values.
 */
using UnityEngine;

public class OnClickOpenCSVScene : MonoBehaviour
{
	public string pageTitle;
	public TextAsset csvAsset;
	public Defs.CSV_KEY csvCacheKey;
	public bool isCSV3;

	void OnClick()
	{
		var csv = Cache.getInstance().get((Defs.CACHE_KEY)csvCacheKey);
		if(csv == null) csv = csvAsset.text;

		MenuMain.Scenes scene = isCSV3 ? MenuMain.Scenes.CSV3 : MenuMain.Scenes.CSV2;
		SingletonMonoBehaviour<MenuMain>.Instance.pushScene(scene, new string[] {pageTitle, (string)csv});
	}
}
