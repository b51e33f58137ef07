/*
 * Fades a status panel for one Player in and out. SetPlayer fills in the name, elements, attack,
 * active skill name and turns left. Open and Close act only when OpenFlag shows the opposite
 * state, so repeated calls do nothing.
 */
using UnityEngine;

namespace Maingame
{
	public class StatusPopUp : MonoBehaviour {
		private Player player;
		private UILabel label;
		private float duration = 0.2f;
		public bool OpenFlag { get; set; }
		
		void Awake(){
			OpenFlag = false;
			label = base.transform.FindChild ("Text").GetComponent<UILabel> ();
		}
		public void SetPlayer(GameObject objPlayer){
			this.player = objPlayer.GetComponent<Player>();
			
			string dispElement = string.Empty;
			// Element 0 means none and is skipped; otherwise the main and sub element names are
			// joined with no separator.
			if(this.player.ElementMain != 0){
				dispElement += GameCommonConf.ELEMENT_NAME[this.player.ElementMain];
			}
			if(this.player.ElementSub != 0){
				dispElement += GameCommonConf.ELEMENT_NAME[this.player.ElementSub];
			}
			
			label.text = this.player.CharaName + "\n";
			label.text += "属性: "+ dispElement + " " ;
			label.text += "攻撃力: "+ this.player.Attack + "\n";
			label.text += "\n";
			label.text += "スキル\n";
			label.text += player.ActiveSkill["skill_name"] + "\n";
			label.text += "あと"+ this.player.NowSkillTurn + "ターン";
		}

		public void Open(){
			//各ターンの最初の1回目のみ 
			if(!OpenFlag){
				OpenFlag = true;
				TweenAlpha.Begin(gameObject, duration, 1.0f);
			}
		}
		public void Close(){
			if(OpenFlag){
				// Only Close clears the shared touch popup flag; Open does not set it.
				TouchManager.PopUpFlag = false;
				OpenFlag = false;
				TweenAlpha.Begin(gameObject, duration, 0.0f);
			}
		}
	}
}
