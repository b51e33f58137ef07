/*
 * Fades a background image out as the area scrolls. moveBackground plays the attached animation
 * and fades the material alpha to zero. _isAreaAnimation stays true until BackColorDefault
 * restores opacity, and AreaManager reads that flag to tell when a move has finished.
 */
using UnityEngine;
using System.Collections;

namespace Maingame
{
	//=========================================================
	///	<summary>
	///	背景のエリア画像
	///	アニメーションと見かけを制御
	///	</summary>
	//=========================================================
	public class Area : MonoBehaviour
	{
		public bool _isAreaAnimation
		{
			get;
			set;
		}

		//Image用のアニメーション
		private Animation _anim;

		//型が違うものに移動を呼ばれないようにボタンの制御
		public bool setMove;

		//初期化
		private void Awake()
		{
			setMove = false;
		}

		private void Start()
		{
			// _anim is set only here, so calling moveBackground before Start would fail.
			_anim = GetComponent<Animation>();
		}

		//背景を動かす
		public void moveBackground()
		{
			_isAreaAnimation = true;
			_anim.Play();
			StartCoroutine(Fade(0.01f, 0.015f, 0.01f));
		}

		//背景のimageを徐々に消す
		//delayTime: アニメーションが終わる時間
		//waitTime : 消すスピード
		//reduceAlfa : 消すスピードにあわせて減らすアルファ値
		private IEnumerator Fade(float delayTime, float waitTime, float reduceAlfa)
		{
			// With these arguments alpha falls by 0.01 every 0.015 s, about 101 steps, so the fade
			// lasts roughly 1.5 s.
			yield return new WaitForSeconds(delayTime);

			Color col = this.gameObject.renderer.material.color;
			float alfa = 1.0f;

			while(alfa >= 0.0f)
			{
				col.a = alfa;
				this.gameObject.renderer.material.color = col;
				yield return new WaitForSeconds(waitTime);
				alfa -= reduceAlfa;
			}
			col.a = 0.0f;
			this.gameObject.renderer.material.color = col;
		}

		//アルファ値を元に戻す
		//見かけがアルファ値0のままだと動かないのと、部分的に消えて見えるから。
		public void BackColorDefault()
		{
			this.gameObject.renderer.material.color = new Color(1f,1f,1f,1f);
			_isAreaAnimation = false;
		}

	} //end class Area

} //end namespace Maingame
