using UnityEngine;

namespace Maingame
{
	/// <summary>
	/// 組み合わせ・コンボの文字列. Shows the text in the element's colour (as NumberText does), floats it
	/// up and removes it.
	/// </summary>
	public class CompStr : NumberText {
		public void SetCompStr(string text, int element){
			SetText(text);
			SetColor(element);

			// 少し上に浮かせてから消す
			iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y + 0.5f, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad));
			Destroy(gameObject, 0.8f);
		}
	}
}
