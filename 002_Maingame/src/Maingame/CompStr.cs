using UnityEngine;

namespace Maingame
{
	/// <summary>
	/// 組み合わせ・コンボの文字列. Shows the text in the element's colour on the UILabel of this
	/// object, floats it up and removes it.
	/// </summary>
	public class CompStr : MonoBehaviour {
		private UILabel label;

		void Awake(){
			label = gameObject.GetComponent<UILabel>();
		}

		/// <summary>
		/// Element 1 to 6 (6 = recovery) picks the colour; any other value is white.
		/// </summary>
		public void SetCompStr(string text, int element){
			label.text = text;
			switch(element){
				case GameCommonConf.ELEMENT_RED:    label.color = GameCommonConf.TEXT_COLOR_RED;    break;
				case GameCommonConf.ELEMENT_BLUE:   label.color = GameCommonConf.TEXT_COLOR_BLUE;   break;
				case GameCommonConf.ELEMENT_GREEN:  label.color = GameCommonConf.TEXT_COLOR_GREEN;  break;
				case GameCommonConf.ELEMENT_YELLOW: label.color = GameCommonConf.TEXT_COLOR_YELLOW; break;
				case GameCommonConf.ELEMENT_PURPLE: label.color = GameCommonConf.TEXT_COLOR_PURPLE; break;
				case GameCommonConf.RECOVERY:       label.color = GameCommonConf.TEXT_COLOR_PINK;   break;
				default:                            label.color = GameCommonConf.TEXT_COLOR_NONE;   break;
			}

			// 少し上に浮かせてから消す
			iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y + 0.5f, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad));
			Destroy(gameObject, 0.8f);
		}
	}
}
