using UnityEngine;

namespace Maingame
{
	/// <summary>
	/// フラッシュ(円形)エフェクトクラス.
	/// </summary>
	public class FlashEffect : MonoBehaviour {

		// Use this for initialization
		void Start () {

        }

		// Update is called once per frame
		void Update () {

			// Runs each frame until the clip on this object stops, then removes the whole object,
			// so an effect whose clip loops is never destroyed.
			if (!this.animation.isPlaying)
			{
				Destroy(this.gameObject);
			}
		}
	}
}
