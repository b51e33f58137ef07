using UnityEngine;

namespace Maingame
{
	/// <summary>
	/// Enemy skill name popup, faded like SkillPopUp; needs a child named "SkillName". It closes
	/// itself after GameCommonConf.ENEMY_SKILL_WAIT seconds.
	/// </summary>
	public class EnemySkillPopUp : MonoBehaviour {
		private UILabel skillName;
		private float duration = 0.2f;
		public bool OpenFlag { get; set; }

		void Awake(){
			OpenFlag = false;
			skillName = base.transform.FindChild ("SkillName").GetComponent<UILabel> ();
		}
		public void Open(){
			OpenFlag = true;
			TweenAlpha.Begin(gameObject, duration, 1.0f);
			Invoke("Close", GameCommonConf.ENEMY_SKILL_WAIT);
		}
		public void Close(){
			TweenAlpha.Begin(gameObject, duration, 0.0f);
			OpenFlag = false;
		}
		public void SetText(string text){
			skillName.text = text;
		}
	}
}
