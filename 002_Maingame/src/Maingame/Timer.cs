/*
 * Counts down a puzzle time limit, sweeping a clipping angle on a circular material and showing
 * the seconds left on a label. SetTimer sets the limit, StartTimer and StopTimer switch the
 * countdown in Update on and off, and ResetTimer refills the time, restoring the default limit
 * unless a skill is executing. Below three seconds a warning effect blinks, faster below one, and
 * at zero the timer stops itself.
 */
using UnityEngine;
using System;


namespace Maingame
{
	public class Timer : MonoBehaviour
	{
		public float time = 0;
		
		/// <summary>
		/// One row and one column, so the texture is a single cell and Refresh always picks cell 0.
		/// </summary>
		int rows = 1;
		int columns = 1;
		int index = 0;
		
		Material mainMaterial;
		Material backMaterial;

		//制限時間
		public int timeLimit;
		/// <summary>
		/// Limit from SetTimer that ResetTimer and EndSkillExecute restore; timeLimit can differ
		/// from it during a skill.
		/// </summary>
		public int defaultTimeLimit;
        private float timeRemaining;
        public bool timerStarted;
        private bool _skillExecutionState = false;
        
		public UILabel timerText;
		public GameObject timerTextObj;
		//タイマー((残り1秒前、残り3秒前)
		[SerializeField]
		protected GameObject PuzzleTimerEffect = null;
		
		// Use this for initialization
		void Start ()
		{
			mainMaterial = renderer.material;
			backMaterial = transform.GetChild(0).renderer.material;
		
			mainMaterial.SetFloat("_Clockwise", 1f);
			mainMaterial.SetFloat("_OffsetAngle", (1f+1f/2f)*(float)Math.PI);
			mainMaterial.SetFloat("_ClippingAngle", 0);

		
			// 1つのセルを作成するいくつ配置する
			mainMaterial.SetTextureScale("_MainTex", new Vector2(1f / columns, 1f / rows));
			backMaterial.SetTextureScale("_MainTex", new Vector2(1f / columns, 1f / rows));

            timerText.text = timeLimit.ToString();

		    Refresh ();
            ResetTimer();
				
		}
		
		// Update is called once per frame
		void Update ()
		{
			
			{
                // 制限時間経過でタイマー終了
                if (timerStarted)
                {
               
                timeRemaining -= Time.deltaTime;

                //タイマー色変え演出静のかえ
                if (timeRemaining < 1)
                {
                    // Under one second the effect toggles each tenth: 0.45 s gives h = 4, even, so
                    // it shows; 0.35 s gives 3, hidden.
                    double rest = Math.Truncate(timeRemaining);
                    double g = timeRemaining - rest;
                    int h = (int)(g * 10);
                    if (h%2 == 0)
                    {
                        PuzzleTimerEffect.SetActive(true);
                    }
                    else
                    {
                        PuzzleTimerEffect.SetActive(false);
                    }
                }
                else if (timeRemaining < 3)
                {

                    // Between one and three seconds the effect shows only when the fraction is 0.6
                    // or more: 2.7 s shows, 2.3 s hides.
                    double rest = Math.Truncate(timeRemaining);
                    double g = timeRemaining - rest;

                    int h = (int)(g * 10);

                    if (h > 5)
                    {
                        PuzzleTimerEffect.SetActive(true);
                    }
                    else
                    {
                        PuzzleTimerEffect.SetActive(false);
                    }

                }
                else
                {

                    PuzzleTimerEffect.SetActive(false);

                }

               
                    // At zero the time is clamped and the countdown stops; the code below still
                    // runs this frame, showing 0 and a full sweep.
                    if (timeRemaining <= 0)
                    {
                        timeRemaining = 0;

                        StopTimer();
                        index = 0;
                        Refresh();
                        PuzzleTimerEffect.SetActive(false);
                    }

					// なぞられた分をどれくらい割ったか
					float reduce = timeLimit - timeRemaining;
					float timeNum = reduce / (float)timeLimit;

					int displaySeconds = 0;

					 if(timeRemaining > 0)
					{
						
						// Shows the truncated seconds plus one: 2.3 s and 2.0 s both show 3; zero
						// shows 0.
						displaySeconds = (int)timeRemaining + 1;
						
					}

					 timerText.text  = displaySeconds.ToString();
					


					// どれくらいリセットしておくか
					mainMaterial.SetFloat("_ClippingAngle", timeNum * Mathf.PI * 2f);
                }
                else
                {
                    if (PuzzleTimerEffect.activeSelf == true)
                    {
                    PuzzleTimerEffect.SetActive(false);
                    }
                }
               
			}
			
		}

		private void Refresh ()
		{
			// Picks the cell for index in a columns × rows grid and centres the clipping anchor in
			// it; texture v runs bottom-up, hence the 1 − terms.
			int col = index % columns; // x
			float anchorX = 1f / (columns * 2) * (col * 2 + 1);
			
			int row = index / columns; // y
			float anchorY = 1f - 1f / (rows * 2) * (row * 2 + 1);

            // クリッピングの基準点
			mainMaterial.SetFloat("_AnchorX", anchorX); // horizontal [0.0 - 1.0]
			mainMaterial.SetFloat("_AnchorY", anchorY); // vertical [0.0 - 1.0]

			mainMaterial.SetTextureOffset("_MainTex", new Vector2(1f / columns * col, 1f - 1f / rows * (row + 1)));
			backMaterial.SetTextureOffset("_MainTex", new Vector2(1f / columns * col, 1f - 1f / rows * (row + 1)));
		}

	/// <summary>
	/// 制限時間設定.
	/// </summary>
	/// <param name="ti">Time</param>
	public void SetTimer(int ti)
	{
		timeRemaining = ti;
		timeLimit = ti;
        defaultTimeLimit = ti;

        // The label is written here only when its object is hidden; otherwise it keeps its old
        // value until Update or ResetTimer rewrites it.
        if (!timerTextObj.activeSelf)
        {
            timerText.text = timeLimit.ToString();
            timerTextObj.SetActive(true);
        }
	}


        public void ResetTimer()
        {
            StopTimer();
            if (!_skillExecutionState)
            {
                timeLimit = defaultTimeLimit;
            }
            timeRemaining = timeLimit;

            timerText.text = timeLimit.ToString();

            mainMaterial.SetFloat("_ClippingAngle", 0);
        }
	
	public void StartTimer()
	{
        timerStarted = true;
    }
	
	public void StopTimer()
	{
        timerStarted = false;
	}
	
	public bool GetTimeEnable()
	{
			
		return timerStarted;

	}

	public float GetTimeRemaining()
	{

		return timeRemaining;
	}

	public void SetTimeRemaining(float temptime)
	{

		// Values at or below 1 become 1, and timeLimit takes the truncated value: 4.7 gives
		// timeLimit 4 with 4.7 remaining.
		if(temptime <= 1){temptime = 1;}

		
		
				timeRemaining = temptime;
				timeLimit = (int)temptime;
				timerText.text = timeRemaining.ToString();

				return;
	}

        public void StartSkillExecute()
        {
            _skillExecutionState = true;
        }

        public void EndSkillExecute()
        {
            _skillExecutionState = false;
            timeLimit = defaultTimeLimit;
        }

	}
}
