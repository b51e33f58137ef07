/*
 * Game-over overlay that stays hidden until NoMoreFlickMove shows it, plays its animation, checks
 * every 0.1 s until playback stops and hides it again. PlayFailureSe plays the failure sound.
 */
using UnityEngine;
using System.Collections;

//戦闘Gameオーバー演出で使用
//連続でぽちぽちするとアニメーションが止まってしまうのを補うために
//_selfObj.SetActiveをもちいて見えないようにしている。
public class NoMoreFlickBk : MonoBehaviour {
	//負けた時に動かすimageのアニメーション
	private Animation _anim;
	
	[SerializeField] protected GameObject _selfObj;
	
	//初期化
	void Start()
	{
		_anim = _selfObj.GetComponent<Animation>();
		_selfObj.SetActive(false);
	}
	
	public IEnumerator NoMoreFlickMove()
	{
		_selfObj.SetActive(true);
		_anim.Play();
		
		while(_anim.isPlaying)
		{
			yield return new WaitForSeconds(0.1f);
		}
		_selfObj.SetActive(false);
	}
	
	public void PlayFailureSe()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("failure");
	}
}
