/*
 * Floating attack-number label that adds up an attack total, colours it by element and finishes
 * with a count-up burst. SetNum and ChangeNum add to AtkNum and replay the float animation.
 * ScaleUpAnimation grows the object threefold, drops it 0.5 units and tweens the shown number. The
 * iTween callbacks then shrink it back, return it to its start height, set ScaleAnimEnd and
 * destroy it. Awake captures scale and position before any tween moves them.
 */
using UnityEngine;
using System.Collections;

namespace Maingame
{
	/// <summary>
	/// Attack text effect.
	/// </summary>
	public class EffectAttackText : MonoBehaviour 
	{
		public int Element
		{
			get;
			set;
		}

		public int Index
		{
			get;
			set;
		}

		public int AtkNum
		{
			get;
			set;
		}

		public bool ScaleAnimEnd
		{
			get;
			set;
		}

		private UILabel atkText;

		/// <summary>
		/// Base attack from the last SetNum; ChangeNum multiplies it by each new rate.
		/// </summary>
		private int atkOrigin;

		private float endActionTime;

		private Vector3 additionScale;
		private Vector3 subtractionScale;

		private float moveFromPosY;
		private float moveToPosY;

		void Awake () 
		{
			AtkNum = 0;
			atkOrigin = 0;
			atkText = this.transform.FindChild("text").GetComponent<UILabel>();
			atkText.text = AtkNum.ToString();
			ScaleAnimEnd = false;
			endActionTime = 0.1f;
			additionScale = this.transform.localScale * 3;
			subtractionScale = this.transform.localScale;
			moveFromPosY = this.transform.position.y - 0.5f;
			moveToPosY = this.transform.position.y;
		}

		/// <summary>
		/// Sets the color.
		/// </summary>
		/// <param name="element">Element Type.</param>
		public void SetColor(int element)
		{
			Color color = Color.white;
			// Elements not listed keep white.
			switch(element) {
			case (int)ElementType.Fire:
				color	= GameCommonConf.TEXT_COLOR_RED;
				break;
			case (int)ElementType.Water:
				color	= GameCommonConf.TEXT_COLOR_BLUE;
				break;
			case (int)ElementType.Thunder:
				color	= GameCommonConf.TEXT_COLOR_YELLOW;
				break;
			case (int)ElementType.Tree:
				color	= GameCommonConf.TEXT_COLOR_GREEN;
				break;
			case (int)ElementType.Dark:
				color	= GameCommonConf.TEXT_COLOR_PURPLE;
				break;
			default:
				break;
			}
			atkText.color	= color;
		}

		public void SetNum(int atk, float rate, bool mainFlag)
		{
			// Rounded up: atk 100 at rate 1.25 adds 125, and atk 7 at rate 0.5 adds 4.
			int increase = (int)Mathf.Ceil((float)atk * rate);

			FloatAnimation();

			if(mainFlag) 
			{
				AtkNum	+= increase;
				atkText.text = AtkNum.ToString();
			}
			else 
			{
				AtkNum	+= increase;
				atkText.text = AtkNum.ToString();
			}
			atkOrigin = atk;
		}

		public void ChangeNum(float rate, bool mainFlag)
		{
			FloatAnimation();

			if(mainFlag)
			{
				// Rounded down, unlike SetNum: atkOrigin 100 at rate 0.333 adds 33.
				AtkNum	+= (int)Mathf.Floor((float)atkOrigin * rate);
                atkText.text = AtkNum.ToString();
			}
			else 
			{
				AtkNum	+= (int)Mathf.Floor((float)atkOrigin * rate);
				atkText.text = AtkNum.ToString();
			}
		}

		private void FloatAnimation()
		{
			atkText.animation.PlayQueued("EffectAttackTextFloat", QueueMode.PlayNow);
		}

		public void ScaleUpAnimation(float beforeNum, float afterNum, float time)
		{
			ScaleAnimEnd = false;

			TweenScale.Begin(this.gameObject, time, additionScale);

			iTween.MoveTo(gameObject, iTween.Hash("y", moveFromPosY, "time", time, "easetype", iTween.EaseType.easeOutQuad));

			// iTween calls ITwnTextNumUp by name on every step and ITwnTextNumUpEnd once at the
			// end, so renaming either method stops the count-up.
			iTween.ValueTo(gameObject, iTween.Hash("from", beforeNum, "to", afterNum, "time", time, "onupdate", "ITwnTextNumUp", "oncomplete", "ITwnTextNumUpEnd"));

			ParticleSystem effect = this.transform.FindChild("ElectricCharge").GetComponent<ParticleSystem>();
			effect.Play();

		}

		private void ITwnTextNumUp(float value)
		{
			// The cast truncates, so a value of 249.9 shows 249.
			AtkNum = (int)value;
			atkText.text = AtkNum.ToString();
		}

		private void ITwnTextNumUpEnd()
		{
			ScaleAnimEnd = true;

			iTween.MoveTo(gameObject, iTween.Hash("y", moveToPosY, "time", endActionTime, "easetype", iTween.EaseType.easeOutBack));

			TweenScale.Begin(this.gameObject, endActionTime, subtractionScale);

			// Destroys the object after endActionTime (0.1 s), the same time given to the shrink
			// and return tweens.
			StartCoroutine("EndAction");
		}

		private IEnumerator EndAction()
		{
			yield return new WaitForSeconds(endActionTime);
			Destroy(this.gameObject);
		}
	}
}
