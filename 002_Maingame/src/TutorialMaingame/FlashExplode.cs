using UnityEngine;

namespace TutorialMaingame
{
	/// <summary>
	/// エフェクト：爆発（パーティクル）
	/// </summary>
	public class FlashExplode : MonoBehaviour
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FlashExplode()
		{}		
		
		/// <summary>
		/// この関数は、最初のフレームの更新前に呼び出されます
		/// </summary>
		private void  Start()
		{
		}
		
		/// <summary>
		/// この関数は毎フレーム呼ばれます
		/// </summary>
		private void  Update()
		{
			// Destroys the object once the ParticleSystem and its children have no live particles;
			// a looping system never ends, so never self-destructs.
			if (!particleSystem.IsAlive()) {
				Destroy (gameObject);
			}
		}
	}
}
