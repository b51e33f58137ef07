/*
 * Marks an area animation as running from Start until EndAnimation clears it;
 * EndAnimationBossStart also starts the boss BGM.
 */
using UnityEngine;

namespace TutorialMaingame{
public class AreaMoveCheck : MonoBehaviour {

	public bool _isAreaAnimation {get;set;}

	// Use this for initialization
	void Start () {
		_isAreaAnimation = true;
	}
	void EndAnimation(){
		_isAreaAnimation = false;
	}

	void EndAnimationBossStart()
	{
		EndAnimation();
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgmBoss", true);
	}
	}
}
