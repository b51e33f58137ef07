/*
 * Draws the score gauge with three star marks at fractional positions along it. SetGaugeParameter
 * places the stars and dims them to half alpha. SetGaugeGoal sets the target of the gauge's
 * TweenScale. StartGaugeAnimation gives each star the goal reaches a fade to full alpha, timed
 * against the gauge tween, while SkipGaugeAnimation sets those durations to zero. The TweenScale
 * is cached in Awake, which these calls depend on.
 */
using UnityEngine;

public class ScoreGaugeFrame : MonoBehaviour {
	[SerializeField]
	protected GameObject _singleStar;
	
	[SerializeField]
	protected GameObject _doubleStar;
	
	[SerializeField]
	protected GameObject _thirdStar;
	
	[SerializeField]
	protected UISprite _gauge;
	
	private TweenScale _tweenScale;

	private float _singleStarPos;
	private float _doubleStarPos;
	private float _thirdStarPos;
	private float _gaugePos;

	public void SetGaugeParameter(float singleStarPos, float doubleStarPos, float thirdStarPos){
		Vector3 starPos = Vector3.zero;
		// Positions are offsets from the gauge centre: with a width of 400, 0.7 gives x = 80 and
		// 0.5 gives 0.
		starPos.x = (singleStarPos - 0.5f)*_gauge.width;
		_singleStar.transform.localPosition = starPos;
		starPos.x = (doubleStarPos - 0.5f)*_gauge.width;
		_doubleStar.transform.localPosition = starPos;
		starPos.x = (thirdStarPos - 0.5f)*_gauge.width;
		_thirdStar.transform.localPosition = starPos;
		
		
		_singleStarPos = singleStarPos;
		_doubleStarPos = doubleStarPos;
		_thirdStarPos  = thirdStarPos;
		_singleStar.GetComponent<UISprite>().alpha = 0.5f;
		_doubleStar.GetComponent<UISprite>().alpha = 0.5f;
		_thirdStar.GetComponent<UISprite>().alpha = 0.5f;
	}
	
	
	public void SetGaugeGoal(float gaugePos){
		_gaugePos = gaugePos;
		_tweenScale.to = new Vector3(gaugePos,1,1);
	}
	
	private void setAlphaOne(GameObject target){
		TweenAlpha alphaAnimation = target.GetComponent<TweenAlpha>();	
		if(alphaAnimation != null){
			alphaAnimation.duration = 0;
		}else{
			target.GetComponent<UISprite>().alpha = 1;
		}
	}
	
	public void SkipGaugeAnimation(){
		// Only the stars the goal reaches light up. A goal of 0.6 with stars at 0.5, 0.7 and 1.0
		// lights only the first.
		if(_gaugePos >= _singleStarPos){
			setAlphaOne(_singleStar);
		}
		if(_gaugePos >= _doubleStarPos){
			setAlphaOne(_doubleStar);
		}
		if(_gaugePos >= _thirdStarPos){
			setAlphaOne(_thirdStar);
		}
		_gauge.gameObject.SetActive(true);
		_tweenScale.duration = 0;
	}
	
	private void SetAlphaAnimation(GameObject target, float offset){
		TweenAlpha alphaAnimation = target.AddComponent<TweenAlpha>();	
		alphaAnimation.from = 0.5f;
		alphaAnimation.to = 1.0f;
		// The fade length scales with the star's position: with a 2 s gauge tween, a star at 0.5
		// fades over 1 s.
		alphaAnimation.duration = offset * _tweenScale.duration;
	}
	
	public void StartGaugeAnimation(){
		if(_gaugePos >= _singleStarPos){
			SetAlphaAnimation(_singleStar, _singleStarPos);
		}
		if(_gaugePos >= _doubleStarPos){
			SetAlphaAnimation(_doubleStar, _doubleStarPos);
		}
		if(_gaugePos >= _thirdStarPos){
			SetAlphaAnimation(_thirdStar, _thirdStarPos);
		}
		
		_gauge.gameObject.SetActive(true);
	}
	
	void Awake(){
		_tweenScale = _gauge.gameObject.GetComponent<TweenScale>();
	}
}
