/*
 * Fades the quest-start image out as soon as it wakes, then destroys it. Alpha goes 1.0, 0.7, 0.4
 * and 0.1 at 0.05 s steps; the next value falls below zero, so alpha is set to 0.
 */
using UnityEngine;
using System.Collections;

//クエストが始まった時のeffectを処理するクラス

public class StartEffect : MonoBehaviour
{
	private void Awake()
	{
		StartCoroutine(Fade(0.01f, 0.05f, 0.3f));
	}


	private IEnumerator Fade(float delayTime, float waitTime, float reduceAlfa)
	{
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
		Destroy(this.gameObject);		
	}

} //end class StartEffect
