/*
 * Builds a question list from a CSV text asset at Awake. Each record becomes a child prefab whose
 * QuestionMenuItem receives the record's fields, and the rows are stacked downward 116 units
 * apart.
 */
using System;
using UnityEngine;

public class QuestionMenuListView : MonoBehaviour
{
    [SerializeField]
    protected TextAsset csvdata;
    [SerializeField]
    protected GameObject prefab;

    /// <summary>
    /// 改行文字の削除
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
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

        // </font> is replaced before the opening tag, so <font color=#FF0000>red</font> becomes
        // [FF0000]red[FFFFFF]. After that, every remaining > turns into ].
        target = target.Replace("</font>", "[FFFFFF]");
        target = target.Replace("<font color=#", "[");
        target = target.Replace(">", "]");
        target = target.Replace("\"", string.Empty);
        return target;
    }

    void Awake()
    {
        // Records are split on carriage returns only; cleanString strips stray line feeds later.
        string[] lines = csvdata.text.Split('\r');

        for (int i = 0; i < lines.Length; i++)
        {
            string line = cleanString(lines[i]);
            string[] fields = line.Split(',');

            if (line.Length == 0)
            {
                continue;
            }

            // プレハブの生成
            while (fields.Length < 3 && i + 1 < lines.Length)
            {
                // A record with fewer than three fields is joined with the following lines until
                // it has three fields or the asset ends.
                line += cleanString(lines[++i]);
                fields = line.Split(',');
            }

            GameObject go = NGUITools.AddChild(gameObject, prefab);
            QuestionMenuItem item = go.GetComponent<QuestionMenuItem>();
            item.text = fields;
            // childCount already includes the new row, so on an empty parent the first row sits at
            // y 0 and the second at -116.
            go.transform.localPosition = new Vector3(0, -116 * (this.transform.childCount - 1));
        }
    }
}
