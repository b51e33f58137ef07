using UnityEngine;

public class DebugRoot : MonoBehaviour
{
	public UILabel currentID;

	// Use this for initialization
	void Start () {
		currentID.text = User.GetUserId();
		newID.text = User.GetUserId();
	}

	public UILabel newID;
	
	public void changeUserID() 
	{
		// debug output
		Lg.d(newID.text);
		// encode 
		string str = CryptAES.getEncryptString(newID.text);
		PlayerPrefs.SetString("AUTH_CODE", str);
		// The cached user ID is reset first, so the GetUserId call below reads the new value.
		User.ResetUserId();
		// clear cache
		Cache.getInstance().clear();
		CacheExp.getInstance().clear();
		// refresh user Id
		currentID.text = User.GetUserId();
		SingletonMonoBehaviour<UnitDataManager>.Instance.refreshUserUnit();
		// refresh Game
		SingletonMonoBehaviour<UserInfoManager>.Instance.SyncServer();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
