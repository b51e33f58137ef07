/*
 * Builds the help list at Awake from a CSV text asset, one HelpMenuItem per record, stacked 116
 * units apart, after turning the HTML-like markup into NGUI label markup.
 */
using System;
using UnityEngine;

public class HelpMenuListView : MonoBehaviour
{
	[SerializeField] protected TextAsset csvdata;
	[SerializeField] protected GameObject prefab;
	
	/// <summary>
	/// Raw line breaks are dropped so that only br tags make new lines. The specific tags are
	/// replaced before the bare closing bracket, so a font color tag of #FF0000 becomes [FF0000]
	/// and the closing font tag resets to white.
	/// </summary>
	private string cleanString(string target)
	{
		target = target.Replace("\n", string.Empty);
		target = target.Replace("\r", string.Empty);	
		target = target.Replace("<BR>", "\n");
		target = target.Replace("<br>", "\n");
		target = target.Replace("<center>", string.Empty);
		target = target.Replace("</center>", string.Empty);
		target = target.Replace("<b>", "[b]");
		target = target.Replace("</b>", "[/b]");
		target = target.Replace("<B>", "[b]");
		target = target.Replace("</B>", "[/b]");
		target = target.Replace("</font>", "[FFFFFF]");
		target = target.Replace("<font color=#", "[");
		target = target.Replace(">", "]");
		target = target.Replace("\"", string.Empty);
		return target;
	}
	
	void  Awake ()
	{
		string[] lines = csvdata.text.Split(new char[] {'\r'});
		
		for (var i = 0; i < lines.Length; i++) {
			
			string line1 = cleanString(lines[i]);
			string[] fields = line1.Split(new char[] {','});

			if(line1.Length == 0 ) continue;
			// A record with fewer than two comma fields is joined with the following lines until
			// it has a title and at least one text field.
			while(fields.Length < 2 && i+1 < lines.Length) {
				line1 = line1 + "\r" + cleanString(lines[++i]);
				fields = line1.Split(new char[] {','});
			}
			
			GameObject go = NGUITools.AddChild(this.gameObject, prefab); 
			var item = go.GetComponent<HelpMenuItem>();
			item.text = fields;
			
			// Adjust field position
			go.transform.localPosition = new Vector3(0, ( -116 * (this.transform.childCount - 1) ), 0);
		}
	}
};
