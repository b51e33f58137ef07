/*
 * Sound hooks for the character: hyoko plays select three times and saxtu plays back. Both do
 * nothing if no AudioManager object was found at Awake.
 */
using UnityEngine;

public class JerrySE : MonoBehaviour {

	private GameObject _audioManager;

	// Use this for initialization
	void Awake () {
		_audioManager = GameObject.Find("AudioManager");
	}
	
	public void hyoko(){
		if (_audioManager == null) { return; }
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("select");
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("select");
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("select");
	}

	public void saxtu(){
		if (_audioManager == null) { return; }
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("back");
	}
}
