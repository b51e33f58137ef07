// A stand-in for the Unity engine: its control surface (not Unity API), used by the start (host/) and the tests.
//
//   Dictionary<string, Action> StandIn.Scenes      scene table: name -> builder that creates the scene's root GameObjects and components.
//                                                  While a builder runs, new components get no Awake/OnEnable; afterwards each null public or
//                                                  [SerializeField] field of their components whose type is a UnityEngine.Object type from another
//                                                  assembly than the component's class gets a blank placeholder (GameObject or Component type: a new
//                                                  child GameObject named after the field, holding that component; TextAsset/AudioClip/Texture/
//                                                  Material/Sprite...: a blank asset; null arrays / List<T> of such types: one such placeholder). Then SceneLoaded
//                                                  fires, then Awake and OnEnable run for all new components.
//   Dictionary<string, Action<GameObject>> StandIn.Prefabs   optional: Resources path -> fills the blank template that Resources.Load returns, then its null outside-typed fields get placeholders as in a scene
//                                                  (add components to it; templates get no messages; Instantiate copies them).
//   event Action<string, bool> StandIn.SceneLoaded (name, additive) after a scene is built (also for names not in the table).
//   float StandIn.FrameTime = 1/30                 virtual seconds per frame.
//   string StandIn.PlayerPrefsFile                 file that PlayerPrefs.Save writes and the first PlayerPrefs access reads (null: memory only).
//   bool StandIn.QuitRequested                     set by Application.Quit.
//   Dictionary<string, string> StandIn.Redirects   URL prefix -> replacement that WWW requests use (as a device's host entries would),
//                                                  so that the game's fixed servers point at this machine.
//   bool StandIn.Busy                              true while a WWW is in flight or a scene load is pending.
//   void StandIn.Frame()                           one frame: WWW answers that arrived, pending scene loads, Start, Update, coroutines, invokes,
//                                                  LateUpdate, end-of-frame destroys, one-frame input cleared; waits (real time, up to 5 s) until the WWWs
//                                                  in flight have their answers; then time advances by FrameTime.
//   void StandIn.Frames(int n)
//   bool StandIn.RunUntil(Func<bool> done, int maxFrames)   runs frames until done() is true (checked before each frame); true if it became true.
//   void StandIn.Reset()                           destroys every object at once (no messages), clears coroutines, invokes, loads, PlayerPrefs in
//                                                  memory (the file is read again on next access), input, time 0, loadedLevelName "", QuitRequested;
//                                                  keeps Scenes, Prefabs, FrameTime and PlayerPrefsFile.
//   void StandIn.SetMouse(int button, bool down, Vector3 position)   presses (down) or releases a mouse button and sets Input.mousePosition;
//                                                  GetMouseButtonDown/Up are true for the next frame only.
//   void StandIn.Touch(TouchPhase phase, Vector2 position)   sets the single touch: touchCount 1, GetTouch(0).
//                                                  After a frame Began/Moved become Stationary and Ended/Canceled remove it.
//   TextAsset StandIn.MakeTextAsset(string name, string text)   a TextAsset with that text.
//   Camera.ScreenToWorldPoint/WorldToScreenPoint are identity, so mouse/touch positions are world positions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class StandIn
	{
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();
		public static event Action<string, bool> SceneLoaded;
		public static float FrameTime = 1f / 30f;
		public static Dictionary<string, string> Redirects = new Dictionary<string, string>();
		public static string PlayerPrefsFile;
		public static bool QuitRequested;

		internal static void OnSceneLoaded(string name, bool additive)
		{
			Action<string, bool> handler = SceneLoaded;
			if (handler != null) handler(name, additive);
		}

		public static bool Busy { get { return WWW.AnyInFlight || Engine.LoadsPending; } }

		public static void Frame() { Engine.RunFrame(); }

		public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.RunFrame(); }

		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++) {
				if (done()) return true;
				Engine.RunFrame();
			}
			return done();
		}

		public static void Reset()
		{
			Engine.Reset();
			Resources.Clear();
			PlayerPrefs.Clear();
			Input.Clear();
			Application.loadedLevelName = "";
			QuitRequested = false;
		}

		/// A TextAsset holding the given text, for scene builders and tests (Unity's own TextAsset has no such constructor).
		public static TextAsset MakeTextAsset(string name, string text)
		{
			TextAsset t = new TextAsset();
			t.name = name;
			t.content = text ?? "";
			return t;
		}

		public static void SetMouse(int button, bool down, Vector3 position) { Input.SetMouse(button, down, position); }

		public static void Touch(TouchPhase phase, Vector2 position) { Input.SetTouch(phase, position); }
	}
}
