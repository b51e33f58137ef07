/*
 * Moves a widget between its authored local position and a point xoffset, yoffset away, using an
 * NGUI TweenPosition added in Awake. Awake records the origin, optionally places the object at the
 * offset point, and creates the tween. openAnimation and closeAnimation each restart that single
 * tween with the endpoints swapped. The callback variants first attach a one-shot finish handler.
 * SkipAnimation and ResetDuration switch the duration between 0 and _animationTime.
 */
using UnityEngine;

/// <summary>
/// 予め決められたローカル座標からOffsetだけ離れた場所から
/// ローカル座標までスライドさせて画面に表示させるスクリプト。
/// オブジェクトにアタッチする。
/// 文字列も表示できるがAnchorが邪魔になって崩れるので使わないこと。
/// </summary>
[AddComponentMenu("TORRENIA/Common Slide Animation(using NGUI TweenPosition)")]
public class SlideAnimation : MonoBehaviour {
	
	//tweenで使用する設定
	public UITweener.Method _easeType = UITweener.Method.EaseOut;
	public float _animationTime = 0.3f;
	
	/// <summary>
	/// With the default 640 and a yoffset of 0, an origin of (10, 0) gives an offset point of (650,
	/// 0).
	/// </summary>
	public float xoffset = 640f;
	public float yoffset = 0;
	
	private float originx;
	private float originy;
	
	public bool offsetOnAwake = true;	//awake時にオフセット加算を適用するか

	private void CompleteClose(){	
	}
	private void CompleteOpen(){
	}



	void Awake () {
		Vector3 position = this.gameObject.transform.localPosition;
		originx = position.x;
		originy = position.y;
		position.x = originx + xoffset;
		position.y = originy + yoffset;
		if (offsetOnAwake) {
			this.gameObject.transform.localPosition = position;
		}
		
		// Created here, so open, close and the skip methods all need Awake to have run; Start's
		// animationOnStart relies on this order.
		tp = gameObject.AddComponent<TweenPosition>();
		// From and to are both the current position, so the tween moves nothing until open or
		// close sets real endpoints.
		tp.from = transform.localPosition;
        tp.to = transform.localPosition;
		tp.style = UITweener.Style.Once;
		tp.method = _easeType;
		tp.duration = _animationTime;
		tp.worldSpace = false;

	}
	public bool animationOnStart;
	void Start() {
		if (animationOnStart) {
			openAnimation();
		}
	}

	/// <summary>
    /// アニメーションをスキップする、正確にはアニメーション時間を0にする
	/// 再度アニメーションさせるにはResetDurationを呼ぶ必要がある
	/// if you want to use animation,you need to call ResetDuration method.
	/// </summary>
	public void SkipAnimation(){
		tp.duration = 0;
	}

	/// <summary>
    /// アニメーション時間を元に戻す、スキップを一時的に解除する。
	/// use this method when you want to resume tween.
	/// </summary>
	public void ResetDuration(){
		tp.duration = _animationTime;
	}

	TweenPosition tp;


	/// <summary>
	/// アニメーション開始
	/// </summary>
	public void openAnimation(){
		// The tween is rewound before new endpoints are set, so every open or close starts from
		// the beginning even if one is still playing.
		tp.ResetToBeginning();
		// z is always set to 0, whatever z the object had in the editor.
		tp.from = new Vector3(originx + xoffset, originy + yoffset, 0);
		tp.to = new Vector3(originx, originy , 0);
		tp.PlayForward();
	}

	/// <summary>
	/// 再生終了時にcallbackを呼ぶ。
	/// </summary>
	/// <param name="callback">終了時に実行する処理</param>
	public void openAnimationWithCallback(EventDelegate.Callback callback){
		if (callback != null) {
			EventDelegate ed = new EventDelegate(callback);
			// oneShot removes the handler after it fires once, so each callback runs for one
			// finished animation only.
			ed.oneShot = true;
			tp.AddOnFinished(ed);
		}
		openAnimation();
	}	
	
	/// <summary>
	/// アニメーション開始
	/// </summary>
	public void closeAnimation(){
		tp.ResetToBeginning();	
		tp.from = new Vector3(originx, originy ,0);
		tp.to = new Vector3(originx + xoffset, originy+ yoffset, 0);
		tp.PlayForward();
	}

	/// <summary>
	/// 再生終了時にcallbackを呼ぶ。
	/// </summary>
	/// <param name="callback">終了時に実行する処理</param>
	public void closeAnimationWithCallback(EventDelegate.Callback callback){
		// A null callback just plays the animation with no finish handler.
		if (callback != null) {
			EventDelegate ed = new EventDelegate(callback);
			ed.oneShot = true;
			tp.AddOnFinished(ed);
		}
		closeAnimation();
	}	
}
