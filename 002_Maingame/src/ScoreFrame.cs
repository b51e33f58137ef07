/*
 * Counts the shown score up to the value assigned through Score, on a repeating 16 ms timer.
 * SkipAnimation jumps straight to that value.
 */
using UnityEngine;

public class ScoreFrame : MonoBehaviour {

	[SerializeField]
	protected UILabel score;
	
	public int Score{
		set{
			toScore = value;
		}
	}
	
	private const float FRAME_TIME = 0.016f;
	private int toScore = 0;
	private int currentScore = 0;
	public int ANIMATIN_FRAME_COUNT = 180;

	public void StartAnimation(){
		CancelInvoke("CountUpAnimation");
		InvokeRepeating("CountUpAnimation", FRAME_TIME, FRAME_TIME);
	}

	public void SkipAnimation(){
		CancelInvoke("CountUpAnimation");
		score.text = string.Format("{0:#,0}",toScore);
	}
	
	void CountUpAnimation(){
		// A score of 50000 rises by 277 per tick and is clamped on tick 181, about 2.9 s.
		currentScore += Mathf.Max(1, toScore/ANIMATIN_FRAME_COUNT);
		if(currentScore > toScore){
			currentScore = toScore;
			CancelInvoke("CountUpAnimation");
		}
		score.text = string.Format("{0:#,0}",currentScore);
	}
}
