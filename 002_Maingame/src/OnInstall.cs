/*
 * Seeds the persistent data folder from streaming assets. DataInit copies each of two database
 * files, one after the other, and only when the file is not already there, so existing data is
 * kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Facebook.MiniJSON;

using UnityEngine;
using Modal;

public class OnInstall : MonoBehaviour
{
	
	private string err_msg;
	
	void Awake () {
	}
	public void PutFirstData()
	{
		// Read Asset archive data and write into data files in Data Folder
		StartCoroutine(DataInit());
	}
	
	private IEnumerator DataInit()
	{
		string file_name = string.Empty;
		
		file_name = "assetbundle_version.db";
		
		if(!File.Exists(CmnVal.persistent_path + file_name))
		{
			yield return StartCoroutine(StreamingToDataDir(file_name));
			Debug.Log("Copy END "+file_name);
		}
		
		file_name = "user_info.db";
		
		if(!File.Exists(CmnVal.persistent_path + file_name))
		{
			yield return StartCoroutine(StreamingToDataDir(file_name));
			Debug.Log("Copy END "+file_name);
		}
	}
	
	//StreamingAssetsディレクトリからデータディレクトリにファイルをコピー
	private IEnumerator StreamingToDataDir(string file_name)
	{
		string file_path = CmnVal.streaming_path + file_name;
		// Read through WWW, which can load streaming-asset paths that are not plain files on some
		// platforms.
		WWW www = new WWW(file_path);
		yield return www;
		if(www.error != null)
		{
			err_msg = www.error;
			Debug.LogError("Error["+file_name+"] : " + err_msg);
			// A failed read logs the error and throws, so nothing is written for that file.
			throw new Exception("WWWダウンロードにエラーがありました:" + www.error);
		}
		string data_path = CmnVal.persistent_path + file_name;
		File.WriteAllBytes(data_path, www.bytes);
		yield return true;
	}
}
