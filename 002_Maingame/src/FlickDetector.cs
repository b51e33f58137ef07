/*
 * Detects an upward flick made with the mouse or the first touch. A press records the position and
 * time, movement marks the gesture as a drag, and the release passes the displacement and elapsed
 * time to detectFlick. A mostly vertical upward flick that is fast enough starts the mainAnime
 * animation, enables this object's Animator and sets isFlickDetected. After that, Update ignores
 * all input, and GetIsFlick exposes the flag.
 */
using UnityEngine;

public class FlickDetector : AnimSEBase
{
	/// <summary>
	/// アニメーター
	/// </summary>
	[SerializeField]
	protected GachaAnim mainAnime;	

	// フリック移動量が時間で割った結果が、この値を越えたらフリックが変化したものと検知する
	public float moveAmountPerTimeThreshold = 500f;

	private Vector2 direction = new Vector2();
	private Vector2 prev = new Vector2();
	private float prevTime;
	private bool isMove;
	private bool isFlickDetected;
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
	}
	
	void Update()
	{
		if (isFlickDetected == true) return;

		if (Input.GetMouseButtonDown(0)) {
			isMove = false;
			prev = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			prevTime = Time.fixedTime;
		} else if (Input.GetMouseButton(0)) {
			isMove = true;
		} else if (Input.GetMouseButtonUp(0) && isMove) {
			float dx = Input.mousePosition.x - prev.x;
			float dy = Input.mousePosition.y - prev.y;
			detectFlick(dx, dy, Time.fixedTime - prevTime);
		}
		
		// Touch is checked separately after the mouse, and both paths share prev, prevTime and
		// isMove.
		if (Input.touchCount > 0) {
			if (Input.GetTouch(0).phase == TouchPhase.Began) {
				isMove = false;
				prev = Input.GetTouch(0).position;
				prevTime = Time.fixedTime;
			} else if (Input.GetTouch(0).phase == TouchPhase.Moved) {
				isMove = true;
			} else if (Input.GetTouch(0).phase == TouchPhase.Ended && isMove) {
				float dx = Input.GetTouch(0).position.x - prev.x;
				float dy = Input.GetTouch(0).position.y - prev.y;
				detectFlick(dx, dy, Time.fixedTime - prevTime);
			}
		}
	}

	private void detectFlick(float xdiff, float ydiff, float difftime) {
		// Screen y grows upward, so ydiff must be positive. For example, dy = 300 over 0.5 s gives
		// 600, which is above 500 and triggers. A move with dx = 400 and dy = 300 fails the
		// vertical test.
		if (Mathf.Abs(xdiff) < Mathf.Abs(ydiff) &&
			ydiff / difftime > moveAmountPerTimeThreshold) {
			mainAnime.StartAnimation();
			this.GetComponent<Animator>().enabled = true;
			isFlickDetected = true;
		}
	}

	public bool GetIsFlick()
	{
		return this.isFlickDetected;
	}
}
