using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// On the Boot object: registers a new user on the first start (no AUTH_CODE stored) and stores
/// AUTH_CODE / AUTH_KEY as TakeOver does; later starts keep the stored user.
/// A failed registration leaves User.GetUserId() empty.
/// </summary>
public class UserCreate : MonoBehaviour
{
	public IEnumerator CreateUserExec()
	{
		if (PlayerPrefs.GetString("AUTH_CODE").Length > 0)
		{
			yield break;
		}

		// サーバから暗号化キーのみを受け取る
		WWW www = new WWW(Defs.API_ACCESS_CHECK);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(string.Format("Fail Whale!\n{0}", www.error));
			yield break;
		}
		string accessCheckKey = string.Empty;
		foreach (IDictionary acheck in (IList)Json.Deserialize(www.text))
		{
			accessCheckKey = (string)acheck["ack"];
		}

		//ユーザー新規登録
		WWWForm form = new WWWForm();
		form.AddField("ack", accessCheckKey);
		www = new WWW(Defs.API_USER_CREATE, form);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(string.Format("Fail Whale!\n{0}", www.error));
			yield break;
		}
		Dictionary<string, object> user_data = Json.Deserialize(www.text) as Dictionary<string, object>;
		if ((string)user_data["api_status"] != APIResult.STATUS.OK.ToString())
		{
			yield break;
		}

		// 取得日(先頭4文字)を差し引いて暗号化し直して保存
		string user_id = CryptAES.getDecryptString((string)user_data["data"]).Substring(4);
		string user_key = CryptAES.getDecryptString((string)user_data["data2"]).Substring(4);
		PlayerPrefs.SetString("AUTH_CODE", CryptAES.getEncryptString(user_id));
		PlayerPrefs.SetString("AUTH_KEY", CryptAES.getEncryptString(user_key));
		PlayerPrefs.Save();
		User.ResetUserId();
		User.ResetUserKey();
	}
}
