/*
 * Plays a treasure chest drop once. The chest stays invisible until DropStart makes it opaque and
 * plays its Animation. A coroutine then waits for the animation to stop, swaps in the end sprite
 * and sets animationEnd for other code to check.
 */
using UnityEngine;
using System.Collections;

public class TreasureChestHandler : MonoBehaviour {

	private Animation chestAnim;

	//ドロップアニメーションが終わったことを表すフラグ
	public bool animationEnd;

	[SerializeField] private Sprite endAnimationSprite;

	private void Awake () {
		this.chestAnim = this.GetComponent<Animation> ();
		// Fully transparent until DropStart sets alpha back to 1.
		this.gameObject.renderer.material.color= new Color(1.0f,1.0f,1.0f,0.0f);
	}

	//ドロップスタート
	public void DropStart(){
		//メインゲームにあるドロップフレームが2つある為、相殺する為　表示後でないとドロップが始まってる状態にみえてしまう
		this.gameObject.renderer.material.color= new Color(1.0f,1.0f,1.0f,1.0f);
		this.chestAnim.Play ();
		StartCoroutine ("ChangeSprite");
	}

	//アニメーションが終わるまで待つ
	private IEnumerator CheckAnimationEnd(){
		// A short wait first, then isPlaying is checked once per frame until the animation stops.
		yield return new WaitForSeconds(0.01f);
		while(this.chestAnim.isPlaying){
			yield return null;
		}
	}

	//アニメーションが終わったなら画像変更
	private IEnumerator ChangeSprite(){
		yield return StartCoroutine ("CheckAnimationEnd");	

		SpriteRenderer spRenderer = this.GetComponent< SpriteRenderer >();
		spRenderer.sprite = endAnimationSprite;
	
		//アニメーションが終わった
		this.animationEnd = true;
	}
}
