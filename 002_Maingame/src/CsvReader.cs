/*
 * Reads CSV text assets into lists of strings, splitting the text on carriage returns and passing
 * each piece through cleanString, which strips line breaks and quotes and rewrites HTML-like tags
 * into bracket markup. ReadColumn removes commas and keeps one string per non-empty line, while
 * ReadMultiLine splits each line on commas.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CSVファイル読み取りクラス
/// </summary>
public class CsvReader : SingletonMonoBehaviour<CsvReader>
{
	/// <summary>
	/// CSVファイル＞１行読み込み
	/// </summary>
	/// <param name="csvdata">対象csv</param>
	public List<string> ReadColumn ( TextAsset csvdata )
	{
		// The '\n' left at the start of each following piece is removed later by cleanString.
		string[] lineStrArray   = csvdata.text.Split( '\r' );
		List<string> returnList = new List<string>();

		foreach( string item in lineStrArray )
		{
			string cleanString = string.Empty;
			cleanString        = this.cleanString( item );
			cleanString        = cleanString.Replace( ",", string.Empty );

			if( cleanString.Length == 0 )
			{
				continue;
			}

			returnList.Add( cleanString );
		}

		return returnList;
	}

	/// <summary>
	/// CSVファイル＞1行に複数データあり＞読み込み
	/// </summary>
	/// <param name="csvdata">対象csv</param>
	public List<string[]> ReadMultiLine ( TextAsset csvdata )
	{
		string[] lineStrArray   = csvdata.text.Split( '\r' );
		List<string[]> returnList = new List<string[]>();

		for( int i = 0; i < lineStrArray.Length; i++ )
		{
			string cleanString =string.Empty;
			cleanString        = this.cleanString( lineStrArray[i] );
			string[] temp      = cleanString.Split( ',' );

			if( cleanString.Length == 0 )
			{
				continue;
			}

			// Joins following lines until the text has at least two fields; no separator is added,
			// so "a" then "b,c" gives "ab,c".
			while ( temp.Length < 2 && i + 1 < lineStrArray.Length )
			{
				i++;
				cleanString += this.cleanString( lineStrArray[i] );
				temp = cleanString.Split( ',' );
			}

			returnList.Add( temp );
		}

		return returnList;
	}

	/// <summary>
	/// 余計な文字をクリエアする
	/// </summary>
	/// <param name="target">対象Text</param>
	private string cleanString ( string target )
	{
		target = target.Replace( "\n",			string.Empty );
		target = target.Replace( "\r",			string.Empty );
		// Real line breaks are already gone, so only these tags produce newlines.
		target = target.Replace( "<BR>",		"\n"         );
		target = target.Replace( "<br>",		"\n"         );
		target = target.Replace( "<center>",	string.Empty );
		target = target.Replace( "</center>",	string.Empty );
		target = target.Replace( "<b>",			"[b]"        );
		target = target.Replace( "</b>",		"[/b]"       );
		target = target.Replace( "<B>",			"[b]"        );
		target = target.Replace( "</B>",		"[/b]"       );
		target = target.Replace( "</font>",		"[FFFFFF]"   );
		target = target.Replace( "<font color=#","["          );
		// Runs after the font replacement, so "<font color=#FF0000>" becomes "[FF0000]".
		target = target.Replace( ">",			"]"          );
		target = target.Replace( "\"",			string.Empty );
		return target;
	}
}
