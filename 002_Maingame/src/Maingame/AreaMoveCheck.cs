/*
 * Holds a flag for presentation animations that AreaManager.Update polls. _isAreaAnimation turns
 * true at Start and false through EndAnimation; EndAnimationBossStart also starts the boss BGM.
 */
using UnityEngine;

namespace Maingame
{
	public class AreaMoveCheck : MonoBehaviour {

		public bool _isAreaAnimation
		{
			get;
			set;
		}

		void Start () 
		{
			_isAreaAnimation = true;
		}

		//終わった時にfalseにする
		private void EndAnimation()
		{
			_isAreaAnimation = false;
		}

		//ボスが出た時にfalseにする
		private void EndAnimationBossStart()
		{
			EndAnimation();
			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgmBoss", true);
		}

	} //end class AreaMoveCheck

} //end namespace Maingame
