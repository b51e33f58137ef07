/*
 * Uses this object's x scale as an HP bar and keeps a "now / max" label beside it. Init stores the
 * maximum, spawns the label from the number prefab and sizes the bar. When the width changes,
 * SetHp spawns a short-lived "+n" or "-n" number with a heal or damage effect and updates the
 * label. Each SetHp clamps the new value to 0..max and then tweens the bar.
 */
using UnityEngine;

namespace Maingame
{
	public class PlayerHpGauge : MonoBehaviour{
		[SerializeField] GameObject objEffect;
		[SerializeField] GameObject objNumberText;
		private float maxScaleX;
		private float maxHp;
		private float beforeHp;

		private EffectManager efManager;
		private NumberText dispHpText;

		void Awake(){
			efManager = objEffect.GetComponent<EffectManager>();
			// Full-HP width is taken from the scale at wake; every later width is a fraction of
			// it.
			maxScaleX = transform.localScale.x;
		}
		public void Init(int max,int now){

			maxHp = max;
			beforeHp = now;

			Vector3 setPosition = new Vector3(3,0.8f,-6);
			GameObject dispHpInstance;
			UILabel label;
			dispHpInstance = Instantiate(objNumberText,setPosition , objNumberText.transform.rotation)as GameObject ;
			label = dispHpInstance.GetComponent< UILabel > ();
			label.pivot = UIWidget.Pivot.Right;
			dispHpInstance.transform.parent = GameObject.FindGameObjectWithTag("UILayout").transform;
			dispHpInstance.transform.position = setPosition;

			dispHpText = dispHpInstance.GetComponent< NumberText > ();
			string dispHp = maxHp.ToString()+ " / " + maxHp.ToString();

			dispHpText.SetText( dispHp );
			dispHpText.SetTextSize(110);
			dispHpText.SetColor((int)NumberText.NumberTextType.GREEN);

			// now is an int and maxHp a float, so this is float division: max 1000, now 750 and a
			// full width of 2 give 1.5.
			float hpRate = now/maxHp;
			//ごく稀に描画順の問題で大きさが変わらないことがある。一応回避
			float setWidth = maxScaleX*hpRate;
			if(transform.localScale.x != setWidth){
				transform.localScale = new Vector3(setWidth,transform.localScale.y,transform.localScale.z);
				dispHpText.SetText(now.ToString()+" / "+maxHp.ToString());
			}
		}
		public void SetHp(float setHp){
			// The difference is taken from the unclamped value and truncated to ints: going from
			// 800 to 650 shows 150.
			int diffHp = Mathf.Abs((int)beforeHp - (int)setHp);
			if(setHp > maxHp){
				setHp = maxHp;
			}
			if(setHp < 0.0f){
				setHp = 0.0f;
			}

			float hpRate = setHp/maxHp;
			float setWidth = maxScaleX*hpRate;

			// An unchanged width shows nothing, updates no label and keeps beforeHp as it was.
			if(this.transform.localScale.x != setWidth){

				//テキストの描写

				Vector3 setPosition = new Vector3(0.0f,0.8f,0.0f);
				GameObject clone =  (GameObject)Instantiate(objNumberText,setPosition , objNumberText.transform.rotation);
				clone.transform.parent = GameObject.FindGameObjectWithTag("UILayout").transform;
				NumberText cloneNumberText = clone.GetComponent< NumberText > ();

				// ダメージorHP回復時のエフェクト
				//	transform.localScale.xとsetWidthを渡して、何割増えたのか減ったのかを計算する

				if(this.transform.localScale.x < setWidth){
					StartCoroutine( efManager.Play("GaugeHeal",false,new object[]{this.transform.localScale.x,setWidth,this.transform.position}) );
					// GameCommonConf.RECOVERY is passed as the element number that picks the
					// colour.
					cloneNumberText.SetColor(GameCommonConf.RECOVERY);
					cloneNumberText.SetText("+" + diffHp.ToString());
				}else if(this.transform.localScale.x > setWidth){
					//ダメージ時のエフェクト
					StartCoroutine( efManager.Play("GaugeDamage",false,new object[]{this.transform.localScale.x,this.transform.position}) );
					cloneNumberText.SetColor((int)NumberText.NumberTextType.RED);
					cloneNumberText.SetText("-" + diffHp.ToString());
				}

				cloneNumberText.MovePositionJump();

				int iSetHp = (int)setHp;
				string dispHp = iSetHp.ToString() + " / " + maxHp.ToString();
				dispHpText.SetText(dispHp);

				// Stores the clamped value as the base for the next difference.
				beforeHp = setHp;

			}

			// The tween runs on every call and resets the y and z scale to 1.
			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(setWidth,1.0f,1.0f), "time", 1.0f));

		}
	}
}
