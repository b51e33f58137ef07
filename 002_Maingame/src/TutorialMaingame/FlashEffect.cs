using UnityEngine;

namespace TutorialMaingame
{
	public class FlashEffect : MonoBehaviour
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FlashEffect()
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
			// Removes the whole object once its legacy Animation component stops playing; needs an
			// Animation component or this throws each frame.
			if (!animation.isPlaying) {
				Destroy (gameObject);
			}
		}

	}
}
