/*
 * Each time it is enabled, it plays shinka01 at once, then shinka03 after one second, then
 * shinka05 every second six more times. It also enables the parent's TweenPosition, so the parent
 * must carry one. Awake sets every UIPlaySound on this object to the stored sound-effect volume.
 */
using UnityEngine;
using System.Collections;

public class UnitEvolvMaterialSE : MonoBehaviour {

	public UIPlaySound shinka01;
	public UIPlaySound shinka03;
	public UIPlaySound shinka05;

    void Awake()
    {
        float SEVol = PlayerPrefs.GetInt(Defs.PLAYER_PREFS_KEY.CONF_SYS_SE.ToString());

        UIPlaySound[] uiPlaySound = this.gameObject.GetComponents<UIPlaySound>();
        foreach (var play in uiPlaySound)
        {
            play.volume = SEVol;
        }
    }

	void OnEnable () {
		this.shinka01.Play();
		StartCoroutine(PlaySE());
		this.transform.parent.gameObject.GetComponent<TweenPosition>().enabled = true;
	}

	private IEnumerator PlaySE()
	{
		yield return new WaitForSeconds(1.0f);
		this.shinka03.Play();
		yield return new WaitForSeconds(1.0f);
		this.shinka05.Play();
		yield return new WaitForSeconds(1.0f);
		this.shinka05.Play();
		yield return new WaitForSeconds(1.0f);
		this.shinka05.Play();
		yield return new WaitForSeconds(1.0f);
		this.shinka05.Play();
		yield return new WaitForSeconds(1.0f);
		this.shinka05.Play();
		yield return new WaitForSeconds(1.0f);
		this.shinka05.Play();
	}
}
