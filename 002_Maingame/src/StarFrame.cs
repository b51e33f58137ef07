/*
 * Reveals score stars one at a time. StartAnimation activates the star slots in order, once per
 * second after a 0.1 s delay, up to StarCount. SkipAnimation stops that and shows all of them with
 * their tween durations zeroed. SoundStar plays the configured sound effect when called by the
 * star animations.
 */
using UnityEngine;
 
public class StarFrame : MonoBehaviour {
	
	
	
	[SerializeField] protected UISprite[]		starList;
	
	private int _starCount;
	private int _starAnimationPos;
	[SerializeField] protected DefsSound.SE _star = DefsSound.SE.None;
	
	public int StarCount
	{
		set { _starCount = value; }
	}

	/**
	 * スコア星アニメーション開始
	 */
	public void StartAnimation(){
		InvokeRepeating("StarAnimation", 0.1f, 1f);
	}

	/**
	 * スコア星アニメーションスキップ
	 */
	public void SkipAnimation(){
		//スコア星アニメーション停止
		CancelInvoke("StarAnimation");
		// StarCount must not exceed the length of starList.
		for (int i=0; i<_starCount; i++){
			starList[i].gameObject.SetActive(true);
			starList[i].gameObject.GetComponent<TweenScale>().duration = 0;
			starList[i].gameObject.transform.GetChild(0).GetComponent<TweenAlpha>().duration = 0;
		}
	}

	/**
	 * スコア星を順次表示
	 */
	void StarAnimation(){
		//スコア星アニメーション
		if (_starAnimationPos < _starCount){
			starList[_starAnimationPos].gameObject.SetActive(true);
		}else{
			//スコア星アニメーション停止
			CancelInvoke("StarAnimation");
		}
		//アニメーションポジションをインクリメント
		_starAnimationPos++;
	}
	
	//アニメーションによって呼ばれる
	/**
	 * 星のサウンド
	 */
	public void SoundStar(){
		PlaySE (_star);
	}
	
	/**
	 * SE再生
	 */
	void PlaySE(DefsSound.SE se){
		if (SingletonMonoBehaviour<AudioManager>.Instance != null){
			// None means no sound is configured, so nothing plays.
			if (se != DefsSound.SE.None){
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE (se);	
			}
		}
	}
	
}
