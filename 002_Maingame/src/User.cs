using UnityEngine;

/// <summary>
/// The logged-in user: id and key, kept encrypted in PlayerPrefs AUTH_CODE / AUTH_KEY
/// (stored by UserCreate, TakeOver and DebugUserView) and decrypted once until reset.
/// </summary>
public static class User
{
	private static string userId = null;
	private static string userKey = null;

	/// <summary>
	/// The user id, or "" when none is stored.
	/// </summary>
	public static string GetUserId()
	{
		if (string.IsNullOrEmpty(userId))
		{
			userId = Load("AUTH_CODE");
		}
		return userId;
	}

	/// <summary>
	/// The user key that signs requests, or "" when none is stored.
	/// </summary>
	public static string GetUserKey()
	{
		if (string.IsNullOrEmpty(userKey))
		{
			userKey = Load("AUTH_KEY");
		}
		return userKey;
	}

	public static void ResetUserId()
	{
		userId = null;
	}

	public static void ResetUserKey()
	{
		userKey = null;
	}

	private static string Load(string prefsKey)
	{
		string enc = PlayerPrefs.GetString(prefsKey);
		return (enc.Length == 0) ? string.Empty : CryptAES.getDecryptString(enc);
	}
}
