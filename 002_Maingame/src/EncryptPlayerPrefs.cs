/*
 * Keeps strings in PlayerPrefs in encrypted form and returns them decrypted, using CryptAES with
 * the key and IV held in Defs. Both methods are static, so no instance is needed, and SetString
 * forces a Save so the value is written out at once.
 */
using UnityEngine;

public class EncryptPlayerPrefs : MonoBehaviour {

  //=============================================
  // Public Declaration
  //=============================================

  /// <summary>
  /// 保存した値をPlayerPrefsから取り出し、復号化して返す
  /// </summary>
  /// <param name="playerPrefsKey">PlayerPrefsのキー</param>
  /// <returns>string 復号化後の値</returns>
  public static string GetString(string playerPrefsKey) 
  {
    string playerPrefsString = string.Empty;
    string playerPrefsValue = PlayerPrefs.GetString(playerPrefsKey);
    
    // A missing key comes back from PlayerPrefs as an empty string; decryption is then skipped and
    // an empty string is returned.
    if( playerPrefsValue != string.Empty ) {
      playerPrefsString =  CryptAES.DecryptRJ256(Defs.PLAYER_PREFS_AES_KEY, Defs.PLAYER_PREFS_AES_SIV, playerPrefsValue);
    }
    
    return playerPrefsString;
  }

  /// <summary>
  /// 値を暗号化し、暗号値をPlayerPrefsに保存する
  /// </summary>
  /// <param name="playerPrefsKey">PlayerPrefsのキー</param>
  /// <param name="playerPrefsString">保存する値</param>
  /// <returns>void</returns>
  public static void SetString(string playerPrefsKey, string playerPrefsString) 
  {       
    // 暗号化後の値を保存
    string encryptValue = CryptAES.EncryptRJ256(Defs.PLAYER_PREFS_AES_KEY, Defs.PLAYER_PREFS_AES_SIV, playerPrefsString);
    // If encryption yields an empty string, nothing is written and any earlier value under the key
    // remains.
    if( encryptValue != string.Empty ) {
        PlayerPrefs.SetString(playerPrefsKey, encryptValue);
        PlayerPrefs.Save();
    }
  }

}
