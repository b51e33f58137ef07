/*
 * A skill detail popup faded in and out by a 0.2 second alpha tween. It shows a skill name and
 * text, and it switches the execute button between enabled with a red sprite and disabled with a
 * black one.
 */
using UnityEngine;

namespace Maingame
{
	public class SkillPopUp : MonoBehaviour {
		[SerializeField] GameObject exeButton;
		private UILabel skillName;
		private UILabel skillText;
		private float duration = 0.2f;
		public bool OpenFlag { get; set; }
		
		void Awake(){
			OpenFlag = false;
			skillName = base.transform.FindChild ("SkillName").GetComponent<UILabel> ();
			skillText = base.transform.FindChild ("SkillText").GetComponent<UILabel> ();
		}
		
		/// <summary>
		/// Clicking the popup itself closes it.
		/// </summary>
		void OnClick(){
			Close ();
		}
		public void Open(){
			OpenFlag = true;
			TweenAlpha.Begin(gameObject, duration, 1.0f);
		}
		public void Close(){
			TweenAlpha.Begin(gameObject, duration, 0.0f);
			OpenFlag = false;
		}
		public void SetText(string name,string text){
			skillName.text = name;
			skillText.text = text;
		}
		public void DisableExecuteButton(){
			// Disabling the UIButton stops clicks; the sprite change only alters how it looks.
			exeButton.GetComponent<UIButton>().enabled=false;
			exeButton.GetComponent<UISprite>().spriteName = "btn_black_4";
		}
		public void EnableExecuteButton(){
			exeButton.GetComponent<UIButton>().enabled=true;
			exeButton.GetComponent<UISprite>().spriteName = "btn_red_4";
		}
	}
}
