/*
 * Runs a countdown shown as a number label and a radial wipe on a material, with a blinking
 * warning effect in the last three seconds. Start caches the object's material and its first
 * child's material, sets the atlas cell scale, places the cell with Refresh, then loads the limit
 * with ResetTimer. Update only counts down while timerStarted is true, which StartTimer sets, and
 * it stops the timer itself at zero. SetTimer stores the default limit, and the skill-execution
 * flag keeps ResetTimer from restoring that default until EndSkillExecute clears it.
 */
using System;
using UnityEngine;

namespace TutorialMaingame
{
	public class Timer : MonoBehaviour
	{
		private void Start()
		{
			this.mainMaterial = base.renderer.material;
			this.backMaterial = base.transform.GetChild(0).renderer.material;
			this.mainMaterial.SetFloat("_Clockwise", 1f);
			// 4.712389 is 3π/2 radians.
			this.mainMaterial.SetFloat("_OffsetAngle", 4.712389f);
			this.mainMaterial.SetFloat("_ClippingAngle", 0f);
			// With rows and columns both 1, the scale is (1, 1), so one cell covers the whole
			// texture.
			this.mainMaterial.SetTextureScale("_MainTex", new Vector2(1f / (float)this.columns, 1f / (float)this.rows));
			this.backMaterial.SetTextureScale("_MainTex", new Vector2(1f / (float)this.columns, 1f / (float)this.rows));
			this.timerText.text = this.timeLimit.ToString();
			this.Refresh();
			this.ResetTimer();
		}

		private void Update()
		{
			if (this.timerStarted)
			{
				this.timeRemaining -= Time.deltaTime;
				// Under one second the effect is on when the tenths digit is even, so it toggles
				// every tenth of a second: 0.45 gives 4 and is on, 0.35 gives 3 and is off.
				if (this.timeRemaining < 1f)
				{
					double wholeSeconds = Math.Truncate((double)this.timeRemaining);
					double fraction = (double)this.timeRemaining - wholeSeconds;
					int tenths = (int)(fraction * 10.0);
					if (tenths % 2 == 0)
					{
						this.PuzzleTimerEffect.SetActive(true);
					}
					else
					{
						this.PuzzleTimerEffect.SetActive(false);
					}
				}
				else if (this.timeRemaining < 3f)
				{
					double wholeSeconds2 = Math.Truncate((double)this.timeRemaining);
					double fraction2 = (double)this.timeRemaining - wholeSeconds2;
					int tenths2 = (int)(fraction2 * 10.0);
					// Between one and three seconds the effect is on only while the tenths digit
					// is above 5, so it blinks once per second: 2.7 is on, 2.3 is off.
					if (tenths2 <= 5)
					{
						this.PuzzleTimerEffect.SetActive(false);
					}
					else
					{
						this.PuzzleTimerEffect.SetActive(true);
					}
				}
				else
				{
					this.PuzzleTimerEffect.SetActive(false);
				}
				// This check comes after the blink branches, so at zero the effect is switched off
				// again and the atlas goes back to cell 0.
				if (this.timeRemaining <= 0f)
				{
					this.timeRemaining = 0f;
					this.StopTimer();
					this.index = 0;
					this.Refresh();
					this.PuzzleTimerEffect.SetActive(false);
				}
				float elapsed = (float)this.timeLimit - this.timeRemaining;
				// With a limit of 10 and 7.5 seconds left, progress is 0.25 and the clipping angle
				// is π/2.
				float progress = elapsed / (float)this.timeLimit;
				int displaySeconds = 0;
				if (this.timeRemaining > 0f)
				{
					// Rounds up, so 2.3 seconds left shows 3, and 0 shows only once time has run
					// out.
					displaySeconds = (int)this.timeRemaining + 1;
				}
				this.timerText.text = displaySeconds.ToString();
				this.mainMaterial.SetFloat("_ClippingAngle", progress * 3.1415927f * 2f);
			}
			else if (this.PuzzleTimerEffect.activeSelf)
			{
				this.PuzzleTimerEffect.SetActive(false);
			}
		}

		private void Refresh()
		{
			int column = this.index % this.columns;
			// These are the centre of the cell. With one row and one column, index 0 gives x = 0.5
			// and y = 0.5.
			float x = 1f / (float)(this.columns * 2) * (float)(column * 2 + 1);
			int row = this.index / this.columns;
			float y = 1f - 1f / (float)(this.rows * 2) * (float)(row * 2 + 1);
			this.mainMaterial.SetFloat("_AnchorX", x);
			this.mainMaterial.SetFloat("_AnchorY", y);
			// The offset is the cell's bottom-left corner. Rows count down from the top, so y is
			// flipped.
			this.mainMaterial.SetTextureOffset("_MainTex", new Vector2(1f / (float)this.columns * (float)column, 1f - 1f / (float)this.rows * (float)(row + 1)));
			this.backMaterial.SetTextureOffset("_MainTex", new Vector2(1f / (float)this.columns * (float)column, 1f - 1f / (float)this.rows * (float)(row + 1)));
		}

		public void SetTimer(int ti)
		{
			this.timeRemaining = (float)ti;
			this.timeLimit = ti;
			this.defaultTimeLimit = ti;
			if (!this.timerTextObj.activeSelf)
			{
				this.timerText.text = this.timeLimit.ToString();
				this.timerTextObj.SetActive(true);
			}
		}

		public void ResetTimer()
		{
			this.StopTimer();
			// During skill execution, the limit set by SetTimeRemaining is kept instead of the
			// default.
			if (!this._skillExecutionState)
			{
				this.timeLimit = this.defaultTimeLimit;
			}
			this.timeRemaining = (float)this.timeLimit;
			this.timerText.text = this.timeLimit.ToString();
			this.mainMaterial.SetFloat("_ClippingAngle", 0f);
		}

		public void StartTimer()
		{
			this.timerStarted = true;
		}

		public void StopTimer()
		{
			this.timerStarted = false;
		}

		public bool GetTimeEnable()
		{
			return this.timerStarted;
		}

		public float GetTimeRemaining()
		{
			return this.timeRemaining;
		}

		public void TutoTimeEnd()
		{
			this.timeRemaining = 0f;
			this.timeLimit = 0;
			this.timerText.text = this.timeRemaining.ToString();
		}

		public void SetTimeRemaining(float temptime)
		{
			// Values of 1 or less are clamped to 1. The limit is truncated, so 2.8 gives a limit
			// of 2.
			if (temptime <= 1f)
			{
				temptime = 1f;
			}
			this.timeRemaining = temptime;
			this.timeLimit = (int)temptime;
			this.timerText.text = this.timeRemaining.ToString();
		}

		public void StartSkillExecute()
		{
			this._skillExecutionState = true;
		}

		public void EndSkillExecute()
		{
			this._skillExecutionState = false;
			// Restores the default limit but leaves timeRemaining unchanged until the next
			// ResetTimer.
			this.timeLimit = this.defaultTimeLimit;
		}

		public float time;

		private int index;

		private Material mainMaterial;

		private Material backMaterial;

		public int timeLimit;

		public int defaultTimeLimit;

		private float timeRemaining;

		public bool timerStarted;

		private bool _skillExecutionState;

		private int rows = 1;

		private int columns = 1;

		public UILabel timerText;

		public GameObject timerTextObj;

		[SerializeField]
		protected GameObject PuzzleTimerEffect;
	}
}
