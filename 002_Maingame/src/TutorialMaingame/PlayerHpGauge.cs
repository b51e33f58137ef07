/*
 * Scales this object on X to show HP as a fraction of the width it had at Awake, and keeps a
 * "current / max" label under the UILayout object. Init must run before SetHp, because it sets the
 * maximum and creates that label. SetHp clamps the new value and, when the target width differs
 * from the present one, plays a heal or damage effect and spawns a green or red floating number.
 * It always tweens the scale to the target over one second.
 */
using UnityEngine;
using NumberText = Maingame.NumberText;

namespace TutorialMaingame
{
	public class PlayerHpGauge: MonoBehaviour
	{
		// エフェクト再生用オブジェクト
		[SerializeField]
		private GameObject objEffect;
		
		// ＨＰ表示用テキストのオブジェクト
		[SerializeField]
		private GameObject objNumberText;
		
		// エフェクトマネージャークラス参照用
		EffectManager efManager;
		
		// 最大スケールＸ
		private float maxScaleX;
		
		// 最大ＨＰ
		private float maxHp;
		
		// １つ前のＨＰ
		private float beforeHp; 
	
		// 画面表示用ナンバーテキストクラス
		private NumberText dispHpText;
		
		/// <summary>
		/// ゲームがインスタンスが呼ばれた時点で実行される関数.
		/// </summary>
		private void Awake()
		{
			// The full width is read once here, before any tween changes the scale, so it stays
			// the reference for 100% HP.
			this.efManager = this.objEffect.GetComponent<EffectManager>();
			
			// 最大スケールXを保管しておく
			this.maxScaleX = this.transform.localScale.x;
		}
		
		/// <summary>
		/// gauge init.
		/// </summary>
		/// <param name='max'>
		/// Max.
		/// </param>
		public void Init(int max)
		{
			this.maxHp = (float) max;
			// Starting at full HP makes the first SetHp measure its change against the maximum.
			this.beforeHp = this.maxHp;
			
			// ＨＰゲージ数値表示テキストのオブジェクトを発生させる
			Vector3 createPos;
			createPos.x = 3;
			createPos.y = 0.8f;
			createPos.z = -6;
			// The label is placed at a fixed world position and anchored by its right edge, so the
			// text grows to the left.
			GameObject objInstance = Instantiate( this.objNumberText, createPos, this.objNumberText.transform.rotation ) as GameObject;
			UILabel label = objInstance.GetComponent<UILabel>();
			label.pivot = UIWidget.Pivot.Right;

			// 親と座標をセット
			objInstance.transform.parent = GameObject.FindGameObjectWithTag( "UILayout" ).transform;
			objInstance.transform.position = createPos;
			
			// ナンバーテキストのコンポーネントを取得
			this.dispHpText = objInstance.GetComponent<NumberText>();
			
			// 文字列整形
			string dispStr = this.maxHp.ToString() + " / " + this.maxHp.ToString();
			
			// 整形したものをセット
			this.dispHpText.SetText(dispStr);
			
			// 文字のサイズをセット
			this.dispHpText.SetTextSize( 110 );
				
			// 文字の色をセット
			this.dispHpText.SetColor( (int)NumberText.NumberTextType.WHITE );
		}
		
		
		/// <summary>
		/// HP受け取って書く状態に応じてゲージを変化させる関数.
		/// </summary>
		/// <param name='setHp'>
		/// Set hp.
		/// </param>
		public void SetHp( float setHp )
		{
			// The shown change is taken before clamping, with both values cut to int; for example,
			// beforeHp 800 and setHp 500 give 300.
			int GaugeHp = Mathf.Abs( (int)this.beforeHp - (int)setHp );
			
			// 現在のＨＰがマックスＨＰより超過している場合は、マックスＨＰに書き換える
			if( setHp > this.maxHp )
			{
				setHp = this.maxHp;
			}
			
			// ＨＰが0以下の場合は、０に書き換える
			if( setHp < 0 )
			{
				// After clamping, setHp lies in 0..maxHp, so the rate lies in 0..1; for example,
				// maxHp 1000, a full width of 2 and setHp 500 give a target width of 1.
				setHp = 0;
			}
			
			// ゲージの状態を、割合で取得する
			var rate = setHp/this.maxHp;
			
			// 現在のゲージの長さを算出する
			var setScaleX = this.maxScaleX * rate;
			
			// ゲージサイズが変更されている場合のみ処理する
			if( this.transform.localScale.x != setScaleX )
			{
				// ＨＰゲージ数値表示テキストのオブジェクトを発生させる
				Vector3 createPos;
				createPos.x = 0;
				createPos.y = 0.8f;
				createPos.z = 0;
				
				// The present scale may be part way through an earlier tween. A larger target
				// counts as healing and a smaller one as damage. beforeHp and the main label
				// change only inside this branch.
				GameObject objInstance = Instantiate( this.objNumberText, createPos, this.objNumberText.transform.rotation ) as GameObject;
				
				// 親と座標をセット
				objInstance.transform.parent = GameObject.FindGameObjectWithTag( "UILayout" ).transform;

				// ナンバーテキストのコンポーネントを取得
				var scriptNumberText = objInstance.GetComponent<NumberText>();
				
				// 回復
				if( this.transform.localScale.x < setScaleX )
				{
					// エフェクト再生
					this.StartCoroutine( this.efManager.Play("GaugeHeal", false, new object[]{ this.transform.localScale.x, setScaleX, this.transform.position }) );
					
					// ゲージが増加した場合は、緑色で増加分を表示する
					scriptNumberText.SetColor( (int)NumberText.NumberTextType.GREEN );
					
					// ＨＰゲージ数値の文字列整形
					scriptNumberText.SetText( "+"+GaugeHp.ToString() );
					
				}
				// ダメージ
				else if ( this.transform.localScale.x > setScaleX )
				{
					// エフェクト再生
					this.StartCoroutine( this.efManager.Play("GaugeDamage", false, new object[]{ this.transform.localScale.x, this.transform.position }) );
					
					// ゲージが減少した場合は、赤色で減少分を表示する
					scriptNumberText.SetColor( (int)NumberText.NumberTextType.RED );
					
					// ＨＰゲージ数値の文字列整形
					scriptNumberText.SetText( "-"+GaugeHp.ToString() );
				}
				
				// 表示させたＨＰ分を移動する
	            scriptNumberText.MovePositionJump();
				
				// 文字列整形
				string dispStr = ((int)setHp).ToString() + " / " + this.maxHp.ToString();

				// 整形したものをセット
				this.dispHpText.SetText(dispStr);			
				
				// 現在のＨＰを保管する
				this.beforeHp = setHp;
			}
						
			// メモリ単位までゲージ移動
			iTween.ScaleTo( this.gameObject, iTween.Hash( "scale", new Vector3( setScaleX, 1f, 1), "time", 1.0f ) );
		}
	}
}
