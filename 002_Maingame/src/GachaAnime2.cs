/*
 * Shows the unit from a single gacha draw. Awake sets sound volumes and instantiates either the
 * tutorial root, consuming the cached tutorial flag, or the normal menu root. Once the unit's
 * graphics download, the unit is stored and a timed sound sequence starts. After 3 seconds a
 * rarity banner and the info frame appear. The next touch or click then pushes the detail scene
 * and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GachaAnime2 : MonoBehaviour {

	public UnitInfoFrame unitInfoFrame;
	public GameObject[] textList;

	public UIPlaySound gacha01;
	public UIPlaySound gacha03;
	public UIPlaySound shinka04;
	public UIPlaySound shinka05;

	private Dictionary<string, object> unit;
	public GameObject tutorialPrefab;
	public GameObject menumainPrefab;

	private bool isTriggered;
	private bool? isTutorial = false;
	
	private void OnUnitGraphicsDownloadFinished(Dictionary<string, object> unit) {
		this.unit = unit;
		unitInfoFrame.UnitData = unit;
		// Both coroutines start together, so the banner at 3 seconds coincides with the final
		// shinka05 of the sound sequence, which also plays at 3 seconds.
		StartCoroutine(delayedShowEffects(3f, unit));
		StartCoroutine(seShuwaShuwa());
	}

	private IEnumerator seShuwaShuwa()
	{
		gacha03.Play();
		yield return new WaitForSeconds(0.5f);
		gacha03.Play();
		yield return new WaitForSeconds(0.5f);
		gacha03.Play();
		yield return new WaitForSeconds(0.5f);
		gacha03.Play();

		yield return new WaitForSeconds(0.5f);
		gacha01.Play();
		shinka04.Play();
		shinka05.Play();
		yield return new WaitForSeconds(0.5f);
		shinka05.Play();
		yield return new WaitForSeconds(0.5f);
		shinka05.Play();
	}

	private IEnumerator delayedShowEffects(float waittime, Dictionary<string, object> unit) {
		yield return new WaitForSeconds(waittime);
		int rarity = System.Convert.ToInt32(unit["rarity"]);
		// Banner index by rarity: 5 or more uses 3, 4 uses 2, 3 uses 1, and anything lower uses 0.
		if (rarity >= 5)
			textList[3].SetActive(true);
		else if (rarity == 4)
			textList[2].SetActive(true);
		else if (rarity == 3)
			textList[1].SetActive(true);
		else
			textList[0].SetActive(true);
		unitInfoFrame.Show();
	}

	void Awake(){
		// チュートリアルなら
		float seVolume = PlayerPrefs.GetInt(Defs.PLAYER_PREFS_KEY.CONF_SYS_SE.ToString());
		UIPlaySound[] uips = this.GetComponents<UIPlaySound>();
		foreach(UIPlaySound uip in uips)
		{
			uip.volume = seVolume;
		}
		// as bool? yields null when nothing is cached, and the check below treats null as not a
		// tutorial.
		isTutorial = Cache.getInstance().get(Defs.CACHE_KEY.TUTORIAL_ANIM) as bool?;

		if (isTutorial != null && (bool)isTutorial) {
			GameObject.Find("DetailUnitView").GetComponent<DetailUnitView>().tutorialRoot = true;
			// Removing the flag means only this visit runs as the tutorial.
			Cache.getInstance().remove(Defs.CACHE_KEY.TUTORIAL_ANIM);
			GameObject tutorial = (GameObject)Instantiate(tutorialPrefab);
			tutorial.name = tutorialPrefab.name;
			return;
		}
		GameObject menumain = (GameObject)Instantiate(menumainPrefab);
		menumain.name = menumainPrefab.name;
	}

	void Update(){
		if (!isTriggered) {
			if (Input.touchCount > 0 || Input.GetMouseButtonDown(0)) {
				// Touches made before the download callback sets unit are ignored, and isTriggered
				// limits the scene push to one.
				if (unit != null) {
					isTriggered = true;

					if (isTutorial != null && (bool)isTutorial) {
						TutoMenuMain.Instance.pushScene(TutoMenuMain.Scenes.TutoSupporterDetail, unit);
					} else {
						MenuMain.Instance.pushSceneWithHistory(
							new MenuMain.Scenes[]{MenuMain.Scenes.Gacha, MenuMain.Scenes.SupporterDetail},
							unit
						);		
					}
					
					Destroy(gameObject);
				}
			}
		}
	}

}
