/*
 * Static wrappers around mouse button 0 that return false, a zero vector or null while PopUpFlag
 * is set, so an open pop-up blocks game input. touchTimer resets on press and grows by
 * Time.deltaTime on each PushMove or PushKeep call that sees the button held. Calling both in one
 * frame adds the time twice. GetRayHitObject casts from the mouse point along world +Z.
 */
using UnityEngine;

namespace Maingame {
	public class TouchManager : MonoBehaviour {
		/// <summary>
		/// Press duration in seconds, shared by every caller because it is static.
		/// </summary>
		public static float touchTimer = 0;

		public static bool PopUpFlag {
			set;
			get;
		}

		/// <summary>
		/// Static values outlive scene loads, so the flag is cleared whenever this component wakes.
		/// </summary>
		private void Awake() {
			PopUpFlag = false;
		}

		public static bool PushStart() {
			bool judge = false;
			if(PopUpFlag) {
				return judge;
			}

			judge = Input.GetMouseButtonDown(0);

			if(judge) {
				touchTimer = 0.0f;
			}

			return judge;
		}

		public static bool PushMove() {
			bool judge = false;
			if(PopUpFlag) {
				return judge;
			}

			judge = Input.GetMouseButton(0);

			if(judge) {
				touchTimer += Time.deltaTime;
			}

			return judge;
		}

		public static bool PushKeep() {
			bool judge = false;
			if(PopUpFlag) {
				return judge;
			}

			judge = Input.GetMouseButton(0);

			if(judge) {
				touchTimer += Time.deltaTime;
			}

			return judge;
		}

		public static bool PushUp() {
			bool judge = false;
			if(PopUpFlag) {
				return judge;
			}

			judge = Input.GetMouseButtonUp(0);

			return judge;
		}

		public static Vector3 PushPosition() {
			Vector3 judge = new Vector3(0.0f,0.0f,0.0f);
			if(PopUpFlag) {
				return judge;
			}

			// The first touch wins when any touch exists; otherwise the mouse position is used.
			judge = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;

			return judge;
		}

		public static float GetTouchTime() {
			return touchTimer;
		}

		public static GameObject GetRayHitObject() {
			RaycastHit ray;
			GameObject obj = null;

			if(PopUpFlag) {
				return obj;
			}

			// Only a hit within GameCommonConf.RAY_DISTANCE counts; a miss returns null.
			Vector3 from = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if(Physics.Raycast(from, Vector3.forward, out ray, GameCommonConf.RAY_DISTANCE)) {
				obj = ray.collider.gameObject;
			}

			return obj;
		}

	}
}
