/*
 * Encrypts and decrypts strings in two separate schemes. The hex methods run AES with a 128-bit
 * block, ECB mode and PKCS7 padding over the UTF-8 text. They are keyed by the ASCII bytes of
 * either the shared publicKey or a key passed in, and carry the ciphertext as lowercase hex.
 * EncryptRJ256 and DecryptRJ256 instead run Rijndael with a 256-bit key and block, CBC mode and
 * zero padding, keyed by UTF-8 key and IV strings, and carry the ciphertext as Base64. All members
 * are static.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class CryptAES : MonoBehaviour {

	/// <summary>
	/// Default key for getEncryptString and getDecryptString, copied from Defs.API_KEY when the
	/// class is first initialized. setPublicKey replaces it for all later calls, so text encrypted
	/// before a change only decrypts with the old key.
	/// </summary>
	private static string publicKey = Defs.API_KEY;

	public static string getEncryptString( string str )
	{
		byte[] encbuff = Encrypt(str);
		// Each byte becomes two hex digits, so a 5-character ASCII string, padded to one 16-byte
		// block, comes out as 32 characters.
		return ToHexString( encbuff );
	}

	public static string getEncryptStringKey( string str, string key )
	{
		byte[] encbuff = EncryptKey(str,key);
		return ToHexString( encbuff );
	}

	public static string getDecryptString( string str )
	{
		// Input shorter than two characters gives an empty array, which the decryptor rejects with
		// ArgumentNullException.
		byte[] decbuff = FromHexString( str );
		return Decrypt( decbuff );
	}

	public static string getDecryptStringKey( string str, string key )
	{
		byte[] decbuff = FromHexString( str );
		return DecryptKey( decbuff,key );
	}

	public static void setPublicKey( string key )
	{
		publicKey = key;
	}

	private static byte[] Encrypt(string str)
	{
		// ASCII encoding turns non-ASCII characters into '?'. The resulting key must be 16, 24 or
		// 32 bytes long, or CreateEncryptor throws.
		byte[] encbuff = encryptStringToBytes_AES( str, System.Text.Encoding.ASCII.GetBytes( publicKey ) );
		return encbuff;
	}

	private static byte[] EncryptKey(string str, string key )
	{
		byte[] encbuff = encryptStringToBytes_AES( str, System.Text.Encoding.ASCII.GetBytes( key ) );
		return encbuff;
	}

	private static string Decrypt( byte[] encbyte )
	{
		string decstr = decryptStringFromBytes_AES( encbyte, System.Text.Encoding.ASCII.GetBytes( publicKey ) );
		return decstr;
	}

	private static string DecryptKey( byte[] encbyte, string key )
	{
		string decstr = decryptStringFromBytes_AES( encbyte, System.Text.Encoding.ASCII.GetBytes( key ) );
		return decstr;
	}


	// 文字データがString型の暗号化処理  
	private static byte[] encryptStringToBytes_AES(string plainText, byte[] Key)
	{
		// Empty text is rejected the same way as null, so an empty string cannot be encrypted
		// through this path.
		if ((plainText == null) || (plainText.Length <= 0)) {
			throw new ArgumentNullException("plainText");
		}
		if ((Key == null) || (Key.Length <= 0)) {
			throw new ArgumentNullException("Key");
		}
		MemoryStream messageStream = null;
		CryptoStream cryptoStream = null;
		StreamWriter streamWriter = null;
		RijndaelManaged rijndaelManaged = null;

		try {
			rijndaelManaged = new RijndaelManaged();
			rijndaelManaged.BlockSize = 128;
			rijndaelManaged.Padding = PaddingMode.PKCS7;
			rijndaelManaged.Mode = CipherMode.ECB;
			// ECB takes no IV, which is why null is passed here; the same text and key therefore
			// always give the same bytes.
			ICryptoTransform encryptor = rijndaelManaged.CreateEncryptor(Key, null);
			
			messageStream = new MemoryStream();
			cryptoStream = new CryptoStream(messageStream, encryptor, CryptoStreamMode.Write);
			streamWriter = new StreamWriter(cryptoStream);
			
			streamWriter.Write(plainText);
		} finally {
			// Closing the writer first flushes it and closes the CryptoStream, which writes the
			// final PKCS7 block; ToArray still works on the closed MemoryStream. PKCS7 always adds
			// padding, so 16 plaintext bytes give 32 ciphertext bytes.
			if (streamWriter != null) {
				streamWriter.Close();
			}
			if (cryptoStream != null) {
				cryptoStream.Close();
			}
			if (messageStream != null) {
				messageStream.Close();
			}
			if (rijndaelManaged != null) {
				rijndaelManaged.Clear();
			}
		}

		return messageStream.ToArray();
	}

	// ByteデータからString型の復号処理  
	private static string decryptStringFromBytes_AES(byte[] cipherText, byte[] Key)
	{
		if ((cipherText == null) || (cipherText.Length <= 0)) {
			throw new ArgumentNullException("cipherText");
		}
		if ((Key == null) || (Key.Length <= 0)) {
			throw new ArgumentNullException("Key");
		}
		MemoryStream messageStream = null;
		CryptoStream cryptoStream = null;
		StreamReader streamReader = null;
		RijndaelManaged rijndaelManaged = null;
		string plainText = null;

		try {
			// RijndaelManagedクラスの新しいインスタンスを作成します。  
			rijndaelManaged = new RijndaelManaged();
			
			rijndaelManaged.BlockSize = 128;
			rijndaelManaged.Padding = PaddingMode.PKCS7;
			rijndaelManaged.Mode = CipherMode.ECB;
			ICryptoTransform decryptor = rijndaelManaged.CreateDecryptor(Key, null);
			
			messageStream = new MemoryStream(cipherText);
			cryptoStream = new CryptoStream(messageStream, decryptor, CryptoStreamMode.Read);
			// Decodes as UTF-8, matching the encrypting StreamWriter. A wrong key or altered data
			// usually throws CryptographicException on the padding check, and the exception
			// propagates after the finally block has closed the streams.
			streamReader = new StreamReader(cryptoStream);
			
			plainText = streamReader.ReadToEnd();
		} finally {
			if (streamReader != null) {
				streamReader.Close();
			}
			if (cryptoStream != null) {
				cryptoStream.Close();
			}
			if (messageStream != null) {
				messageStream.Close();
			}
			if (rijndaelManaged != null) {
				rijndaelManaged.Clear();
			}
		}
		return plainText;
	}
	/// <summary>
	/// 16進表記の文字列に変更する
	/// </summary>
	private static string ToHexString( byte[] src )
	{
		// Convert.ToString drops a leading zero, so bytes below 0x10 get one added: 0x0A gives
		// "0a" and 0xFF gives "ff". An empty array gives an empty string.
		var ret = String.Empty;
		foreach( byte b in src )
		{
			if( b < 0x10 ) ret += "0";
			ret += Convert.ToString(b, 16);
		}
		
		return ret;
	}

	private static byte[] FromHexString( string str )
	{
		// A trailing odd character is ignored: "0aff1" gives {0x0A, 0xFF}. A non-hex pair makes
		// Convert.ToByte throw FormatException.
		int size = str.Length / 2;
		byte[] ret = new byte[size];
		int cnt = 0;
		
		for( int i = 0; i < size; i++ )
		{
			ret[i] = Convert.ToByte( str.Substring(cnt, 2), 16 );
			cnt += 2;
		}
		
		return ret;
	}

	/// <summary> 
	/// Rijndael256(RJ256)で文字列を暗号化する 
	/// </summary> 
	/// <param name="prm_key">暗号化キー</param> 
	/// <param name="prm_iv">暗号化IV</param> 
	/// <param name="prm_text_to_encrypt">暗号化する文字</param> 
	/// <returns>Base64に変換した暗号化結果</returns> 
	public static string EncryptRJ256( string prm_key,string prm_iv, string prm_text_to_encrypt )
{ 

		string sEncrypted = string.Empty; 
		string sToEncrypt = prm_text_to_encrypt; 

		RijndaelManaged RijndaelCipher = new RijndaelManaged(); 

		// Zero padding fills the last 32-byte block with 0x00 and records no length. For example,
		// 5 UTF-8 bytes become 32 bytes, which is 44 Base64 characters.
		RijndaelCipher.Padding = PaddingMode.Zeros; 
		RijndaelCipher.Mode = CipherMode.CBC;
		RijndaelCipher.KeySize = 256; 
		RijndaelCipher.BlockSize = 256; 
		
		byte[] Encrypted, toEncryptArray;

		byte[] Key = new byte[0];
		byte[] Iv = new byte[0]; 
		
		// Key and IV must each be exactly 32 UTF-8 bytes, matching the key and block size, or
		// CreateEncryptor throws.
		Key = System.Text.Encoding.UTF8.GetBytes(prm_key); 
		Iv = System.Text.Encoding.UTF8.GetBytes(prm_iv);

		ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(Key, Iv);
		MemoryStream msEncrypt = new MemoryStream();
		CryptoStream csEncrypt = new CryptoStream(msEncrypt ,Encryptor, CryptoStreamMode.Write);

		toEncryptArray = System.Text.Encoding.UTF8.GetBytes(sToEncrypt); 

		csEncrypt.Write(toEncryptArray, 0, toEncryptArray.Length);
		csEncrypt.FlushFinalBlock();

		Encrypted = msEncrypt.ToArray(); 

		sEncrypted = System.Convert.ToBase64String(Encrypted);

		return sEncrypted; 
} 

	/// <summary> 
	/// Rijndael256(RJ256)で文字列から復号する 
	/// </summary> 
	/// <param name="prm_key">復号キー</param> 
	/// <param name="prm_iv">復号IV</param> 
	/// <param name="prm_text_to_decrypt">復号するBase64文字</param> 
	/// <returns>復号結果</returns> 
	public static string DecryptRJ256( string prm_key, string prm_iv, string prm_text_to_decrypt ) 
	{ 
		
		string sDecrypted = string.Empty; 
		string sToDecrypt = prm_text_to_decrypt; 

		RijndaelManaged RijndaelCipher = new RijndaelManaged(); 

		RijndaelCipher.Padding = PaddingMode.Zeros; 
		RijndaelCipher.Mode = CipherMode.CBC;
		RijndaelCipher.KeySize = 256; 
		RijndaelCipher.BlockSize = 256; 
		
		byte[] Key = new byte[0]; 
		byte[] Iv = new byte[0]; 
		
		Key = System.Text.Encoding.UTF8.GetBytes(prm_key); 
		Iv = System.Text.Encoding.UTF8.GetBytes(prm_iv); 
		
		// This call sits outside the try, so a wrongly sized key or IV throws to the caller. Only
		// Base64 or read failures inside the try return an empty string.
		ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(Key, Iv);
		
		try 
		{ 
			byte[] cipherArray = System.Convert.FromBase64String(sToDecrypt); 
			byte[] srcBuffer = new byte[cipherArray.Length];
			MemoryStream msDecrypt = new MemoryStream(cipherArray);
			CryptoStream csDecrypt = new CryptoStream(msDecrypt, Decryptor, CryptoStreamMode.Read); 
			
			// Zero padding is not stripped: a 5-byte text comes back as 5 characters followed by
			// 27 '\0' characters.
			csDecrypt.Read(srcBuffer, 0, srcBuffer.Length);
			
			sDecrypted = System.Text.Encoding.UTF8.GetString(srcBuffer);
		} 
		catch 
		{ 
			sDecrypted = string.Empty; 
		} 
		
		return sDecrypted; 
	}

}
