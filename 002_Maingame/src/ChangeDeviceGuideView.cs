/*
 * Reads the assigned CSV through the CsvReader singleton once at Start and shows each returned row
 * on its own line in a label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//引き継ぎパスワードの発行方法をＣＳＶで表示
public class ChangeDeviceGuideView : MonoBehaviour {
	
	//表示するCSV
	public TextAsset Csv;
	
	//CSVの内容表示
	public UILabel showText;

	void Start () {
		LoadData();
		
	}

	//CSVからデータをラベルにセットする
	void LoadData(){

		List<string> lines = new List<string>();

		lines = SingletonMonoBehaviour<CsvReader>.Instance.ReadColumn(Csv);

		showText.text = string.Empty;
		foreach (string item in lines) {

			// Each row is followed by a newline, so the text also ends with one.
			showText.text += item + Environment.NewLine;

		}
		
	}
	
}
