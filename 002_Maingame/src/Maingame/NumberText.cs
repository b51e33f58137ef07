/*
 * Controls one floating number label. It colours the label by element number and sets its font
 * size. It animates the label either drifting randomly or hopping up and back, in both cases
 * fading it after half a second and destroying it one second after the move starts.
 */
using UnityEngine;
using System.Collections;

namespace Maingame
{
	public class NumberText : MonoBehaviour {
		UILabel label;
		
		/// <summary>
		/// Values match SetColor's cases, so (int)RED picks red and (int)GREEN picks green; WHITE,
		/// 0, falls to the default colour.
		/// </summary>
		public enum NumberTextType { WHITE = 0, RED = 1, GREEN = 3 }
		public NumberText () {
		}
		void Awake(){
			label = gameObject.GetComponent< UILabel > ();
		}
		public void SetColor(int element){
			switch(element){
				case 1:
				label.color = GameCommonConf.TEXT_COLOR_RED;
				break;
				case 2:
				label.color = GameCommonConf.TEXT_COLOR_BLUE;
				break;
				case 3:
				label.color = GameCommonConf.TEXT_COLOR_GREEN;
				break;
				case 4:
				label.color = GameCommonConf.TEXT_COLOR_YELLOW;
				break;
				case 5:
				label.color = GameCommonConf.TEXT_COLOR_PURPLE;
				break;
				case 6:
				label.color = GameCommonConf.TEXT_COLOR_PINK;
				break;
				default :
				label.color = GameCommonConf.TEXT_COLOR_NONE;
				break;
			}
			
		}
		public void SetText(string text){
			label.text = text;
		}
		public void SetTextSize(int size){
			label.fontSize = size;
		}

		public void SetDamageTextSize(int type){
			// type = 0 標準 1大きく 2小さく

			switch(type){
				case 0:
					break;
				case 1:
					// Changes the current size rather than setting it, so calling twice with 1
					// adds 60; type values other than 1 and 2 leave the size as it is.
					label.fontSize += 30;
					break;
				case 2:
					label.fontSize -= 30;
					break;
			}
		}

		public void MovePositionByRandom(){
			// Offset of up to 0.8 world units each way on x and y; the 3 second move is cut short
			// by the one-second Destroy below.
			float x = Random.Range(-0.8f,0.8f);
			float y = Random.Range(-0.8f,0.8f);
			float setX = transform.position.x + x;
			float setY = transform.position.y + y;
		

			iTween.MoveTo(gameObject, iTween.Hash("x", setX, "y", setY, "time", 3.0f));
			//完全に消えるまでだと時間が掛かりそうなので途中で消す
			StartCoroutine(Fade (.5f,.1f,.2f));

			//時間経過で破壊
			Destroy(gameObject,1);
		}
		public void MovePositionJump(){
			Vector3 v3 = this.transform.position;
			Vector3[] pathVec = new Vector3[2];
			
			//移動先の座標指定
			pathVec[0].Set(v3.x, v3.y+0.4f, v3.z);
			pathVec[1].Set(v3.x,v3.y,v3.z);
			iTween.MoveTo(gameObject,iTween.Hash("path",pathVec,"time",0.4f,"easetype", iTween.EaseType.linear));
			
			StartCoroutine(Fade (.5f,.1f,.2f));
			Destroy(gameObject,1);
		}

		private IEnumerator Fade (float delayTime,float waitTime,float reduceAlfa){
			yield return new WaitForSeconds(delayTime);
			Color col = label.color;
			float alfa = 1.0f;
			
			// Alpha steps down by reduceAlfa every waitTime; with 0.2 and 0.1 it reaches about
			// zero roughly half a second after the delay.
			while(alfa >= 0.0f){
				col.a = alfa;
				label.color = col;
				yield return new WaitForSeconds(waitTime);
				alfa -= reduceAlfa;
			}
			// Forces full transparency, since the loop can exit before alpha lands exactly on
			// zero.
			col.a = 0.0f;
			label.color = col;
		}
	}
}
