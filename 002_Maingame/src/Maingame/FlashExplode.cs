using UnityEngine;

namespace Maingame
{
	/// <summary>
	/// スパーク（爆発）エフェクトクラス.
	/// </summary>
	public class FlashExplode : MonoBehaviour {

		// Use this for initialization
		void Start () {

        }

		// Update is called once per frame
		void Update () {

			// IsAlive stays true while any particle remains, so the object is destroyed only after
			// the last spark has faded.
			if (!particleSystem.IsAlive())
			{
				Destroy(this.gameObject);
			}
		}
	}
}
