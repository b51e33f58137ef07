/*
 * Fades this object's renderer and two overlay objects (back and front) from visible to
 * transparent as hit flashes. Awake stores the starting colour and hides everything. DispEffect
 * restores that colour and fades it out, and DispOverDamageEffect fades both overlays from opaque
 * white. Each flag blocks a restart while its fade runs and is cleared when the coroutine ends.
 */
using UnityEngine;
using System.Collections;

public class DamageEffect : MonoBehaviour {
    [SerializeField]    //ダメージエフェクト（背景後ろ半分）
    private GameObject objOverDamageBack;

    [SerializeField]    //ダメージエフェクト（背景前半分）
    private GameObject objOverDamageFront;

    private bool executeFlag;   //キャラ表示我実行フラグ
    private bool overDamageExecute; //オーバーダメージ表示実行フラグ
    /// <summary>
    /// Colour read in Awake before the material is made transparent; DispEffect and FadeOut return
    /// to it.
    /// </summary>
    private Color32 orgCol;

	void Awake()
	{
		orgCol = (Color32)this.renderer.material.color;

		this.renderer.material.color = new Color (orgCol.r, orgCol.g, orgCol.b, 0);

        objOverDamageBack.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        objOverDamageFront.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	}

	public void DispEffect(){
		if (!executeFlag) {
			// 表示
			this.renderer.material.color = new Color (orgCol.r, orgCol.g, orgCol.b, orgCol.a);

			executeFlag = true;
			StartCoroutine(FadeOut (0.01f, 10));
		}
	}

    public void DispOverDamageEffect()
    {
        if (!overDamageExecute)
        {
            objOverDamageBack.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            objOverDamageFront.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

            overDamageExecute = true;
            StartCoroutine(FadeOutSprite(this.objOverDamageBack, 0.01f, 0.1f));
            StartCoroutine(FadeOutSprite(this.objOverDamageFront, 0.01f, 0.1f));
        }
    }

	/// <summary>
	/// Fades out
	/// </summary>
	/// <param name="waitTime">Wait time. FPS interval.</param>
	/// <param name="reduceAlfa">Reduce until 0, 255.</param>
	private IEnumerator FadeOut(float waitTime, byte reduceAlfa)
	{
		Color32 col = orgCol;
		byte alfa = orgCol.a;

		// With orgCol.a 255 and reduceAlfa 10, alpha goes 255, 245, ..., 15, then 5 is at or below
		// 10 and snaps to 0. Subtraction only happens when alfa exceeds reduceAlfa, so the byte
		// cannot wrap. If orgCol.a is 0 or 1 the loop is skipped.
		while(alfa > 1) {
			if(alfa <= reduceAlfa) {
				col.a = 0;
				this.renderer.material.color = col;
				break;
			} else {
				col.a = alfa;
				this.renderer.material.color = col;
				yield return new WaitForSeconds(waitTime);
				alfa -= reduceAlfa;
			}
		}
		executeFlag = false;
    }

    /// <summary>
    /// Alpha drops by 0.1 every 0.01 s until it is below zero, then is forced to 0. Both overlays
    /// run this at once, and either one finishing clears overDamageExecute.
    /// </summary>
    private IEnumerator FadeOutSprite(GameObject obj, float waitTime, float reduceAlfa)
    {
        Color col = obj.renderer.material.color;
        float alfa = 1.0f;

        while (alfa >= 0.0f) {
            col.a = alfa;
            obj.renderer.material.color = col;
            yield return new WaitForSeconds(waitTime);
            alfa -= reduceAlfa;
        }
        col.a = 0.0f;
        obj.renderer.material.color = col;

        overDamageExecute = false;
    }
}
