/*
 * Drives a looping jelly-bounce effect. Awake hooks the scale tween's finish event to
 * OnAnimationFinishScale, so each finished scale restarts the next step. Steps cycle through three
 * phases on a counter, and every enable picks a random sprite.
 */
using UnityEngine;

public class BoundingJelly : MonoBehaviour {

	[SerializeField] protected string[] spriteName;

	TweenScale tweenScale;
	TweenPosition tweenPosition;

	public Vector3 boundPattern;
	public Vector3 scalePattern1;
	public Vector3 scalePattern2;
	public float duration1 = 0.4f;
	public float duration2 = 0.8f;

	int counter;

	public void OnAnimationFinishScale () {
		// Counter modulo 3 selects the phase. Phase 0 squashes to scalePattern1. Phase 1 scales to
		// scalePattern2 and also replays the position bounce. Phase 2 scales to scalePattern2
		// only. Counts 0, 1, 2, 3 therefore run phases 0, 1, 2, 0.
		if(counter%3 < 1) {
			tweenScale.duration = duration1;
			tweenScale.to = scalePattern1;
			tweenScale.ResetToBeginning();
			tweenScale.PlayForward();
		} else {
			tweenScale.duration = duration1;
			tweenScale.to = scalePattern2;
			// The position target is set on both later phases, but only phase 1 plays it.
			tweenPosition.to = boundPattern;

			if( counter%3 == 1 ) {
				tweenScale.ResetToBeginning();
				tweenScale.PlayForward();
				tweenPosition.ResetToBeginning();
				tweenPosition.PlayForward();
			} else {
				tweenScale.ResetToBeginning();
				tweenScale.PlayForward();
			}
		}

		counter++;
	}

	void playPopupAnimation() {
	}


	void Awake () {
		tweenScale = (TweenScale)this.gameObject.GetComponent(typeof(TweenScale));
		tweenScale.SetOnFinished(OnAnimationFinishScale);
		tweenScale.duration = duration1;
		tweenScale.to = scalePattern1;

		tweenPosition = (TweenPosition)this.gameObject.GetComponent(typeof(TweenPosition));
		// With the default duration1 of 0.4, the position tween lasts 0.6 seconds, which is longer
		// than each scale step.
		tweenPosition.duration = duration1 * 1.5f;

	}

	void OnEnable(){
		// The random index lies between 0 and 999 before the modulo, so spriteName must hold at
		// least one entry.
		GetComponent<UISprite>().spriteName = spriteName[(int)(Random.value*999)%spriteName.Length];
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
