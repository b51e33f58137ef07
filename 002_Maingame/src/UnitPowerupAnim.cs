/*
 * Plays the unit power-up animation. Awake reads the merge result and the selected material units
 * from Cache, sets SE volumes, and fills the material thumbnails and their element-coloured
 * particles. When unit graphics finish downloading and the Animator is still disabled, sound
 * coroutines start and the Animator is enabled 2 seconds later. Eight seconds after that, the
 * result text appears and isEffectEnd is set. Once the Animator runs, Update waits for the effect
 * end or a touch or click, then moves once to the result scene after 2.5 seconds, forcing the
 * animation to its end if it was skipped.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UnitPowerupAnim : MonoBehaviour
{
	public GameObject[] textList;
	public LayeredThumbnail[] layeredThumbnail;
	public ParticleSystem[] materialParticle;
	public Color[] elementColor;
	public UIPlaySound gacha03;
	public UIPlaySound recover;
	public UIPlaySound gacha01;

	public UIPlaySound shinka01;
	public UIPlaySound shinka03;
	public UIPlaySound shinka04;
	public UIPlaySound shinka05;

	public bool isTutorial;

	private bool isEffectEnd;
	private float startTime;
	/// <summary>
	/// Holds comp_result from the server. The values 2 and 3 select textList[1]; any other value
	/// selects textList[0].
	/// </summary>
	private int compResult;
	private Dictionary<string, object> unit;

	private void OnUnitGraphicsDownloadFinished(Dictionary<string, object> unit) {
		// アニメーションの始めに'Animator.Enabled'をfalseにするので、'Animator.Enabled'で判定する
		if (GetComponent<Animator>().enabled == false) {
			// Keeps the first unit passed in if this callback runs again before the Animator is
			// enabled.
			this.unit = this.unit ?? unit;
			StartCoroutine(PlaySE1());
			// 0.5 × 4 = 2 seconds, matching the four gacha03 ticks at the start of PlaySE1 before
			// the Animator starts.
			StartCoroutine(delayedStartAnimation(0.5f * 4f));
		}
	}

	private IEnumerator PlaySE1 ()
	{
		gacha03.Play();
		
		yield return new WaitForSeconds(0.5f);
		gacha03.Play();
		
		yield return new WaitForSeconds(0.5f);
		gacha03.Play();
		
		yield return new WaitForSeconds(0.5f);
		gacha03.Play();
		
		yield return new WaitForSeconds(0.5f);
		shinka05.Play();
		gacha01.Play();
		shinka04.Play();
		
		yield return new WaitForSeconds(0.5f);
		shinka05.Play();
		
		yield return new WaitForSeconds(0.5f);
		shinka05.Play();
	}
	
	private IEnumerator PlaySE2 ()
	{
		// 合成開始から9秒後
		yield return new WaitForSeconds(9f);
		recover.Play();
		
		// 合成開始から9.1秒後
		yield return new WaitForSeconds(0.1f);
		recover.Play();
		
		// 合成開始から9.2秒後
		yield return new WaitForSeconds(0.1f);
		recover.Play();
		
		// 合成開始から9.3秒後
		yield return new WaitForSeconds(0.1f);
		recover.Play();
	}
	
	private IEnumerator delayedStartAnimation(float waittime)
	{
		// PlaySE2 starts when the delay begins, so its 9-second mark counts from the download
		// callback, not from the Animator start.
		StartCoroutine(PlaySE2());
		
		yield return new WaitForSeconds(waittime);
		this.GetComponent<Animator>().enabled = true;
        StartCoroutine(delayedShowEffects(8f));
	}
	
	private IEnumerator delayedShowEffects(float waittime)
	{
		yield return new WaitForSeconds(waittime);
		
		if (compResult == 2) {
			if (textList[1].activeSelf == false) {
				textList[1].SetActive(true);
			}
		} else if (compResult == 3) {
			if (textList[1].activeSelf == false) {
				textList[1].SetActive(true);
			}
		} else {
			if (textList[0].activeSelf == false) {
				textList[0].SetActive(true);
			}
		}
		isEffectEnd = true;
	}
	
	void Awake () {
		// The SE setting is stored as an int and applied unchanged as the volume of each
		// UIPlaySound on this GameObject; components on other objects are not touched here.
		float userVol = PlayerPrefs.GetInt(Defs.PLAYER_PREFS_KEY.CONF_SYS_SE.ToString());
		
		UIPlaySound[] audios = GetComponents<UIPlaySound>();
		foreach (UIPlaySound audio in audios) {
			audio.volume = userVol;
		}

		Dictionary<string, object> powerupResult = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_POWERUP_RESULT) as Dictionary<string, object>;
		if (powerupResult != null) {
			compResult = Convert.ToInt32(powerupResult["comp_result"]);

			Dictionary<string, object> data = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_POWERUP_BASE) as Dictionary<string, object>;
			Cache.getInstance().set(Defs.CACHE_KEY.GACHA_RESULT_UNIT, data);

			List<Dictionary<string, object>> selectedUnitList = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_SELECTED_LIST) as List<Dictionary<string, object>>;
			// Thumbnails beyond the number of selected materials are hidden. Each filled slot
			// needs a matching materialParticle entry.
			for (int i = 0; i < layeredThumbnail.Length; ++i) {
				if (i < selectedUnitList.Count) {
					layeredThumbnail[i].unitid = Convert.ToInt32(selectedUnitList[i]["m_unit_id"]);
					int elementId = Convert.ToInt32(selectedUnitList[i]["element_id"]);
					layeredThumbnail[i].element = elementId;

					// element_id is 1-based, so element 1 takes elementColor[0].
					materialParticle[i].startColor = elementColor[elementId-1];
					materialParticle[i].enableEmission = true;
				}
				else {
					layeredThumbnail[i].gameObject.SetActive(false);
				}
			}
		}
	}

	private bool isTriggered = false;
	void Update () {
		// touchCount counts any touch currently held, while the mouse check is true only on the
		// frame the button is pressed.
		bool isTouched = (Input.touchCount > 0 || Input.GetMouseButtonDown(0));
		// isTriggered makes the scene change start only once. The Animator.enabled check ignores
		// touches during the 2-second lead-in.
		if (isTriggered == false && this.GetComponent<Animator>().enabled) {
			if (isEffectEnd || isTouched) {
				isTriggered = true;
				StartCoroutine("CallNextScene");
			}
		}
	}
	
	private IEnumerator CallNextScene ()
	{
		StopCoroutine("delayedStartAnimation");
		StopSounds();

		// When the player skips by touch, the result text is shown at once and the Animator's
		// ForceEnd parameter takes the animation to its end.
		if (isEffectEnd == false) {
            StopSounds();
            StartCoroutine("delayedShowEffects", 0f);
            this.GetComponent<Animator>().SetBool("ForceEnd", true);
		}
		
		yield return new WaitForSeconds(2.5f);

		// 履歴を繋げて画面遷移
		if (isTutorial) {
			TutoMenuMain.Instance.pushScene(TutoMenuMain.Scenes.TutoUnitPowerupResult);
		} else {
			MenuMain.Instance.pushSceneWithHistory(new MenuMain.Scenes[] { MenuMain.Scenes.Unit, MenuMain.Scenes.UnitPowerupBase, MenuMain.Scenes.UnitPowerup, MenuMain.Scenes.UnitPowerupResult });
		}
	}
	
	/// <summary>
	/// Sounds are silenced by setting volume to zero rather than by stopping them. This also covers
	/// the UIPlaySound components on each thumbnail.
	/// </summary>
	private void StopSounds () {
		gacha03.volume = 0.0f;
		recover.volume = 0.0f;
		gacha01.volume = 0.0f;
		shinka01.volume = 0.0f;
		shinka03.volume = 0.0f;
		shinka04.volume = 0.0f;
		shinka05.volume = 0.0f;
		foreach (LayeredThumbnail lt in layeredThumbnail) {
			UIPlaySound[] audios = lt.gameObject.GetComponents<UIPlaySound>();
			foreach (UIPlaySound audio in audios) {
				audio.volume = 0.0f;
			}
		}
	}
}
