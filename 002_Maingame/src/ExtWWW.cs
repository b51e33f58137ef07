/*
 * Sends a POST request with authentication headers through Unity's WWW as a coroutine, then leaves
 * the response body, HTTP status and an error marker for the caller to read. AddAuthcodeWWW
 * appends a transaction id to the URL, form-encodes the post data and waits under its own timeout;
 * afterwards the caller reads GetWwwStr, status and GetErrorStr. Retried calls reuse the
 * transaction id remembered per URL in a dictionary shared through Cache, and the entry is removed
 * once a request to that URL finishes, which also hides the CommonDialogCover loading indicator.
 * GetAuthHeaders and OpenContactKey build tokens from the current UTC time, the user id and the
 * user key.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Text.RegularExpressions;

public class ExtWWW
{
  
  //=============================================
  // Public Declaration
  //=============================================
  public HttpStatusCode status { get; private set; }

  //=============================================
  // Private Declaration
  //=============================================
  private string wwwStr = string.Empty;
  /// <summary>
  /// Stays empty on success; set to "TIMEOUT ERROR" on timeout or "ERROR" when WWW reports an
  /// error.
  /// </summary>
  private string errorStr = string.Empty;

  /// <summary>
  /// AddAuthcodeWWW
  /// </summary>
  /// <param name="url">
  ///   通信先URL
  /// </param>
  /// <param name="postDict">
  ///   Postデータ
  /// </param>
  public IEnumerator AddAuthcodeWWW(string url, Dictionary<string, string> postDict, bool isRetry) {
    string formByteStr = string.Empty;

    int i = 0;

    // The retry map is keyed by the URL exactly as passed in, before the transaction id is
    // appended.
    object retryApi = Cache.getInstance().get(Defs.CACHE_KEY.RETRY_API);

    string urlKey = url;

    GameObject tmpObjCommonDialog = GameObject.Find("CommonDialog");

    GameObject tmpObjCommonDialogCover = GameObject.Find("CommonDialogCover");

    Dictionary<string, string>  tmpRetryApi;
    if( retryApi == null ) {
        tmpRetryApi = new Dictionary<string, string>();
        Cache.getInstance().set(Defs.CACHE_KEY.RETRY_API, tmpRetryApi);
    }
    else {
        tmpRetryApi = (Dictionary<string, string>)retryApi;
    }

    // A fourteen-digit UTC timestamp, year through seconds, used as the transaction id unless a
    // retry reuses an earlier one.
    string transactionId = DateTime.UtcNow.ToString("yyyyMMddHHmmss");

    // On a retry of a URL already in the map the stored id is sent again and the loading cover is
    // shown; a first retry records the fresh id so later retries reuse it. Calls with isRetry
    // false leave the map untouched.
    if( isRetry ) {
      if( tmpRetryApi.ContainsKey(urlKey) ) {
        transactionId = tmpRetryApi[urlKey];
        if( tmpObjCommonDialogCover != null ) {
          tmpObjCommonDialogCover.GetComponent<CommonDialogCover>().ShowLoading();
        }
      } else {
          tmpRetryApi[urlKey] = transactionId;
          Cache.getInstance().set(Defs.CACHE_KEY.RETRY_API, tmpRetryApi);
      }
    }

    // The id is joined with "&", so the URL is expected to already contain a query string.
    url = url+"&tran_id="+transactionId;

    if( postDict != null ) {
      // Postデータを解析
      foreach (string key in postDict.Keys) {
        // Keys and values are URL-encoded before joining.
        formByteStr = formByteStr + Uri.EscapeDataString(key) +"="+ Uri.EscapeDataString(postDict[key] ?? string.Empty);
        // The separator goes only between pairs, so two entries give "a=1&b=2" with no trailing
        // ampersand.
        if( i < postDict.Count - 1 ) {
          formByteStr += '&';
        }
        i++;
      }
    }

    // Formをbyteにcast
    byte[] formByte = ((formByteStr.Length > 0) ? System.Text.Encoding.UTF8.GetBytes(formByteStr) : blankPost);

    Dictionary<string, string> headers = GetAuthHeaders();
    using (var www = new WWW (url, formByte, headers)) {

      float requestTime = Time.time;
      float timeOutSec = Defs.WWW_TIMEOUT_SEC;
      // The timeout is measured against Time.time, checked once per frame; on expiry the coroutine
      // ends with errorStr set and without reading any response.
      while (!www.isDone) {
        
        if((Time.time - requestTime) < timeOutSec) {
          yield return null;
        }
        else {
          Lg.e("Fail request Timeout url=" + url);
          Lg.e("TransactionId=" + transactionId);

          this.errorStr = "TIMEOUT ERROR";

          if( tmpObjCommonDialogCover != null ) {
            tmpObjCommonDialogCover.GetComponent<CommonDialogCover>().HideLoading();
          } 

          yield break;

        }
      }

      // Once the request completes, this URL's retry entry is dropped whether or not it succeeded;
      // an emptied map is removed from the cache, otherwise the trimmed map is stored back.
      if( tmpRetryApi.ContainsKey(urlKey) ) {
          tmpRetryApi.Remove(urlKey);
          if( tmpRetryApi.Count <= 0 ) {
              if (tmpObjCommonDialog != null && (SingletonMonoBehaviour<APIManager>.Instance.GetInterruptionStatus() == APIResult.STATUS.OK)) {
                  if (SingletonMonoBehaviour<CommonDialog>.Instance.isCoverContinue) SingletonMonoBehaviour<CommonDialog>.Instance.isCoverContinue = false; //カバー残留フラグをリセット（必要）
              }
              
              Cache.getInstance().remove(Defs.CACHE_KEY.RETRY_API);
          }
          else {
              Cache.getInstance().set(Defs.CACHE_KEY.RETRY_API, tmpRetryApi);
          }
          
          if( tmpObjCommonDialogCover != null ) {
              tmpObjCommonDialogCover.GetComponent<CommonDialogCover>().HideLoading();
          }        
      }

      if (!string.IsNullOrEmpty (www.error)) {
        Debug.LogError (string.Format ("Fail Whale!\n{0}", www.error));
        this.errorStr = "ERROR";
        yield break;
      }

      // ページ表示のステータス取得
      string statusKey = "STATUS";
      // When a "NULL" header key is present, its value is parsed for the status line instead of
      // "STATUS".
      if( www.responseHeaders.ContainsKey("NULL") ) {
        statusKey = "NULL";
      }
      
      Match m = Regex.Match(www.responseHeaders[statusKey], @"HTTP\/1\.[0|1|x] ([0-9]{3})");
      // The match is the whole status prefix, such as "HTTP/1.1 200"; skipping its first nine
      // characters leaves "200", which becomes HttpStatusCode.OK.
      status = (HttpStatusCode)(Convert.ToInt32(m.Value.Substring(9)));
      
      wwwStr = www.text;
 
    }
  }
  
  /// <summary>
  /// 通信の際に必要なヘッダーを作成
  /// </summary>
  /// <returns>Dictionary<string, string></returns>
  public Dictionary<string, string> GetAuthHeaders () {
   
    Dictionary<string, string> headers = new Dictionary<string, string>();
    
    DateTime utcDateTime = DateTime.UtcNow;
    
    // The token base is minute-precise: at 09:05 UTC it starts with "0905", followed by the user
    // id.
    string hhmm = utcDateTime.ToString("HHmm"); //現在のUTC時刻のHHmm
    
    string user_id = User.GetUserId();
    
    string encStrBase = hhmm + user_id;
    
    // 暗号文作成
    string encStr = CryptAES.getEncryptString(encStrBase);
    // 署名作成
    string authToken = CryptAES.getEncryptStringKey(encStrBase, User.GetUserKey());

    string boot_ver = PlayerPrefs.GetString(Defs.PLAYER_PREFS_KEY.BOOT_VER.ToString());

    headers["X_AUTH_CODE"] = encStr;
    headers["X_AUTH_TOKEN"] = authToken;
    headers["X_VERSION_CODE"] = "a1.0.4";
    headers["X_BOOT_VER"] = boot_ver;

    return headers;
  }


  /// <summary>
  /// サポート用URLに必要な秘密鍵を作成
  /// </summary>
  /// <returns>string</returns>
  public string OpenContactKey () {

    DateTime utcDateTime = DateTime.UtcNow;

    string synchro = utcDateTime.ToString("yyyyMMddHHmmss");

    string user_id = User.GetUserId();

    string encStrBase = string.Empty;

    // The base is the UTC timestamp, an underscore and the user id; it is signed with the user
    // key, and base plus signature are then encrypted together.
    encStrBase = synchro + '_'+ user_id;

    // 署名作成
    string authToken = CryptAES.getEncryptStringKey(encStrBase, User.GetUserKey());

    encStrBase = CryptAES.getEncryptString(encStrBase + '_' + authToken);

    return encStrBase;

  }

  
  /// <summary>
  /// WWWクラスのtextプロパティで取得した値を返す
  /// </summary>
  /// <returns>string(wwwクラスのtext値)</returns>
  public string GetWwwStr () {
    
    return this.wwwStr;
    
  }

  /// <summary>
  /// エラーの値を返す
  /// </summary>
  /// <returns>string</returns>
  public string GetErrorStr () {
    
    return this.errorStr;
    
  }

  /// <summary>
  /// Sent as the body when there is no post data, so the request still carries a one-byte body.
  /// </summary>
  private static byte[] blankPost = new byte[1]
  {
      (byte) 0
  };

}
