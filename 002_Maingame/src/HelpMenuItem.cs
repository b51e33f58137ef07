/*
 * Menu entry whose label shows the first string of its record. Clicking it opens the shared dialog
 * at 550 by 550, with that string as the title and the rest joined without separators as the body,
 * so Q, a, b gives the body ab.
 */
using UnityEngine;

public class HelpMenuItem : MonoBehaviour
{
	[SerializeField] protected UILabel _title;
	
	string[] _text;
	public string[] text { 
		set {
			_title.text = value[0];
			_text = value;
		}
	}
	
	void OnClick()
	{
		CommonDialog commonDia;
		commonDia = SingletonMonoBehaviour<CommonDialog>.Instance;
		commonDia.SetSize(550, 550);
		commonDia.button.SetButton(0, "OK");
		commonDia.Title = _text[0];
		string content = string.Empty;
		for(int i = 1; i < _text.Length; i++) content += _text[i];	
		commonDia.ContentTextLeftAlign = content;
		commonDia.OpenDialog();

	}
};
