/*
 * Ramps this object's material alpha from 0 to 1 in steps of 0.1 every 0.03 s and ends at exactly
 * 1; the caller must start FadeIn as a coroutine.
 */
using UnityEngine;
using System.Collections;

//エンド時のimageの不透明化にかかわるクラス
public class EndEffect : MonoBehaviour
{
	private float waitTime = 0.03f;
	private float alfaStep = 0.1f;

	public IEnumerator FadeIn()
	{
		Color col = this.gameObject.renderer.material.color;
		float alfa = 0.0f;

		while(alfa <= 1.0f)
		{
			col.a = alfa;
			this.gameObject.renderer.material.color = col;
			yield return new WaitForSeconds(waitTime);
			alfa += alfaStep;
		}

		col.a = 1.0f;
		this.gameObject.renderer.material.color = col;
	}

} //end class EndEffect
