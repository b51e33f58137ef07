/*
 * Builds a scrolling menu from a title and a CSV body, taken from MenuMain's messages or else from
 * the bundled asset under the title help. Grids of up to three columns become help items. Wider
 * grids are grouped by column 0 into items, and each item carries a rebuilt two-column CSV that
 * its click passes on.
 */
using UnityEngine;

public class CsvMenuListView : MonoBehaviour {

	[SerializeField] protected TextAsset csvdata;
	[SerializeField] protected GameObject prefab;	// プレハブを指定
	[SerializeField] protected GameObject prefabCsv;// csv用
    [SerializeField] protected UILabel pageTitle;   // タイトル

	// csvよみこみ記号消し
	string cleanString(string target) {
		// csv特有のエスケープシーケンスを削除する
		target = target.Replace("\n", string.Empty);
		target = target.Replace("\r", string.Empty);
		// Raw line breaks are removed first, so only <BR> and <br> tags produce newlines in the
		// result.
		target = target.Replace("<BR>", "\n");
		target = target.Replace("<br>", "\n");
		target = target.Replace("<center>", string.Empty);
		target = target.Replace("</center>", string.Empty);
		target = target.Replace("<b>", "[b]");
		target = target.Replace("</b>", "[/b]");
		target = target.Replace("<B>", "[b]");
		target = target.Replace("</B>", "[/b]");
		target = target.Replace("</font>", "[FFFFFF]");
		// Order matters here: <font color=# becomes [ before each > becomes ], so <font
		// color=#FF0000>red</font> ends as [FF0000]red[FFFFFF].
		target = target.Replace("<font color=#", "[");
		target = target.Replace(">", "]");
		target = target.Replace("\"", string.Empty);
		return target;
	}


    void Awake() {
        // Index 0 of the message array is the page title and index 1 is the CSV body.
        var text = SingletonMonoBehaviour<MenuMain>.Instance.GetMessages() != null ? (string[])SingletonMonoBehaviour<MenuMain>.Instance.GetMessages() :
            new string[] { "help", csvdata.text };
        pageTitle.text = text[0];
        
        string[,] cst = CsvParser.SplitCsvGrid(text[1]);

		// 列数が少なければヘルプ項目、多ければ1列目ごとにまとめたcsv項目
		if (cst.GetUpperBound(0) < 3) {
			// cst[c, i] is column c of row i. Column 0 titles the item, and columns 1 and 2 are
			// joined to form its body.
			for (int i = 0; i < cst.GetUpperBound(1); ++i) {
				GameObject item = NGUITools.AddChild(gameObject, prefab);
				HelpMenuItem itemscript = item.GetComponent<HelpMenuItem>();
				itemscript.text = new string[] { cleanString(cst[0, i]), cleanString(cst[1, i] + cst[2, i]) };
								
				// childCount already counts the new item, so items land at y 0, -116, -232 and so
				// on.
				item.transform.localPosition = new Vector3(0, -116 * (transform.childCount - 1), 0);
			}
		} else {
			string oldparam = cst[0, 0];
			string newparam = string.Empty;
			// The first row's key already matches oldparam, so no empty group is emitted. For keys
			// A, A, B, the B row closes item A, which holds two lines, and then starts group B.
			for (var i = 0; i < cst.GetUpperBound(1); i++) {
				// Rows with the same first column are grouped; a row that starts a new group closes
				// the previous one and begins the new text.
				if (oldparam != cst[0, i]) {
					GameObject item = NGUITools.AddChild(gameObject, prefabCsv);
					CsvMenuItem itemscript = item.GetComponent<CsvMenuItem>();
					itemscript.text = new string[] { oldparam, newparam };
					
					item.transform.localPosition = new Vector3(0, -116 * (transform.childCount - 1), 0);
					
					oldparam = cst[0, i];
					newparam = cst[1, i] + ",\"" + cst[2, i] + "\"\n";
				} else {
					newparam += cst[1, i] + ",\"" + cst[2, i] + "\"\n";
				}
			}
			// The last group is never closed inside the loop, so it is emitted here.
			if (!string.IsNullOrEmpty(newparam)) {
				GameObject item = NGUITools.AddChild(gameObject, prefabCsv);
				CsvMenuItem itemscript = item.GetComponent<CsvMenuItem>();
				itemscript.text = new string[] { oldparam, newparam };
				
				item.transform.localPosition = new Vector3(0, -116 * (transform.childCount - 1), 0);
			}
		}
		GetComponent<UIScrollView>().ResetPosition();
	}
}
