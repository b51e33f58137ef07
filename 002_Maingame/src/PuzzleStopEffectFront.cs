using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the renderer's material alpha from zero up in steps, then holds the fully faded-in state
/// for three wait intervals before the coroutine ends.
/// </summary>
public class PuzzleStopEffectFront : MonoBehaviour
{
	public IEnumerator FadeIn(float waitTime, float alfaStep)
	{
		//アルファ値を事前にゼロに設定する
		Color colDef = gameObject.renderer.material.color;
		colDef.a = 0;
		gameObject.renderer.material.color = colDef;
		
		//処理対象となるColor型変数を設定する
		Color col = gameObject.renderer.material.color;
		float alfa = 0;
		
		//▼アルファ値が1.0になるまで繰り返し行う
		while (alfa <= 1.0f) {
			//アルファ値をセットし
			col.a = alfa;
			gameObject.renderer.material.color = col;
			
			//（waitTime）秒待ってから、アルファ値を（alfaStep）だけ上積みする。
			yield return new WaitForSeconds(waitTime);
			// With alfaStep of 0.25 the alpha goes 0, 0.25, 0.5, 0.75, 1.0, so the loop runs
			// five times; zero or negative alfaStep never ends.
			alfa += alfaStep;
		}
		
		//ある一定の消すタイミングまでのディレイ
		yield return new WaitForSeconds(waitTime * 3);
	}
}
