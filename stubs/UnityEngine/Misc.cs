// A stand-in for the Unity engine: Debug, Resources, Input, Physics and the plain asset and component types (state only: no drawing, no sound).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message ?? "Null"); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
		/// The exception's type and message and the first lines of its stack.
		public static void LogException(Exception exception)
		{
			string[] stack = (exception.StackTrace ?? "").Split('\n');
			string text = exception.GetType().FullName + ": " + exception.Message;
			int shown = 0;
			foreach (string line in stack)
				if (line.Trim().Length > 0 && line.IndexOf("(wrapper", StringComparison.Ordinal) < 0 && line.IndexOf("System.Reflection.", StringComparison.Ordinal) < 0 && shown++ < 4) text += "\n" + line.TrimEnd();
			Console.Out.WriteLine(text);
		}
	}

	/// Blank placeholders: Load gives a GameObject template (not in the scene) named after the last path segment, filled by StandIn.Prefabs if listed.
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		public static Object Load(string path, Type type)
		{
			Object o;
			string key = path + "|" + type.FullName;
			// Any path gives a blank placeholder, cached per path and type, where Unity returns
			// null when no asset exists at the path.
			if (loaded.TryGetValue(key, out o) && o) return o;
			o = Blank(path.Substring(path.LastIndexOf('/') + 1), type);
			Action<GameObject> fill;
			if (o is GameObject && StandIn.Prefabs.TryGetValue(path, out fill)) {
				Engine.makingAsset = true;
				try {
					fill((GameObject)o);
					foreach (GameObject g in Engine.Subtree((GameObject)o))
						foreach (Component c in g.comps.ToArray()) Engine.FillPlaceholders(c);
				} finally {
					Engine.makingAsset = false;
				}
			}
			return loaded[key] = o;
		}
		/// <summary>
		/// Always an empty array in this stub; Unity returns every asset of type T found under the
		/// path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.isDone = true;
			return op;
		}
		internal static void Clear() { loaded.Clear(); }

		/// A blank template GameObject (holding the component for a Component type).
		internal static Object Blank(string name, Type type)
		{
			Engine.makingAsset = true;
			try {
				return Engine.Placeholder(type, name, null);
			} finally {
				Engine.makingAsset = false;
			}
		}
	}

	public class TextAsset : Object
	{
		internal string content = "";
		internal TextAsset() { }
		public string text { get { return content; } }
	}

	public class Texture : Object
	{
		/// <summary>
		/// Every texture reports a fixed 8 by 8 size here, unlike Unity, which gives the real pixel
		/// size.
		/// </summary>
		public virtual int width { get { return 8; } }
		public virtual int height { get { return 8; } }
	}

	public class Texture2D : Texture
	{
		internal Texture2D() { }
	}

	public class AudioClip : Object
	{
		internal AudioClip() { }
	}

	public class Sprite : Object
	{
		internal Sprite() { }
	}

	public class Material : Object
	{
		internal Material() { color = Color.white; }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; renderQueue = source.renderQueue; name = source.name; }

		public Color color { get; set; }
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; }
		/// <summary>
		/// These three setters ignore their arguments in this stub.
		/// </summary>
		public void SetFloat(string propertyName, float value) { }
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
		public void SetTextureScale(string propertyName, Vector2 scale) { }
	}

	public class Renderer : Component
	{
		Material mat;
		bool ownMaterial;
		public bool enabled { get; set; } = true;
		/// As in Unity, the first access gives this renderer its own copy of the material.
		public Material material {
			get {
				if (!ownMaterial) { mat = mat == null ? new Material() : new Material(mat); ownMaterial = true; }
				return mat;
			}
		}
		internal override void Cloned() { ownMaterial = false; }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		/// The first camera on an active object tagged "MainCamera", else the first active camera.
		public static Camera main {
			get {
				Camera any = null;
				foreach (Object o in FindObjectsOfType(typeof(Camera))) {
					Camera c = (Camera)o;
					if (c.go.tag == "MainCamera") return c;
					if (any == null) any = c;
				}
				// Unity gives null when no enabled camera is tagged MainCamera, instead of this
				// fallback.
				return any;
			}
		}
		/// Identity mappings: screen and world coordinates are the same here.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public enum QueueMode { PlayNow = 2 }

	public sealed class AnimationState
	{
	}

	/// Play sets isPlaying for the frame it was called in; from the next frame it is false.
	public class Animation : Behaviour
	{
		int playFrame = -1;
		public bool isPlaying { get { return playFrame >= 0 && Engine.frame <= playFrame; } }
		public bool Play() { playFrame = Engine.frame; return true; }
		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			playFrame = Engine.frame;
			return new AnimationState();
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Both ignore their arguments; no animator state changes here.
		/// </summary>
		public void SetBool(string name, bool value) { }
		public void SetTrigger(string name) { }
	}

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		bool playing;
		/// <summary>
		/// Stays true after Play until Stop or disabling, whatever the clip or loop setting;
		/// Unity's turns false when a non-looping clip ends.
		/// </summary>
		public bool isPlaying { get { return playing && enabled; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class ParticleSystem : Component
	{
		bool playing;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public Color startColor { get; set; } = Color.white;
		public float startLifetime { get; set; } = 1f;
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Emit(int count) { }
		public void Simulate(float t) { }
		/// <summary>
		/// Reports only whether Play was called after Stop, not whether any particles remain as
		/// Unity's does; Emit and Simulate do nothing.
		/// </summary>
		public bool IsAlive() { return playing; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public void AddForce(Vector3 force) { }
	}

	public struct RaycastHit
	{
		internal Collider hit;
		public Collider collider { get { return hit; } }
	}

	public static class Physics
	{
		/// A plain stand-in: hits the first enabled Collider on an active object whose position is within 0.5 units of origin in x and y.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider))) {
				Collider c = (Collider)o;
				Vector3 p = c.go.tr.position;
				if (c.enabled && Math.Abs(p.x - origin.x) <= 0.5f && Math.Abs(p.y - origin.y) <= 0.5f) {
					hitInfo.hit = c;
					return true;
				}
			}
			return false;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		internal Vector2 pos;
		internal TouchPhase ph;
		public Vector2 position { get { return pos; } }
		public TouchPhase phase { get { return ph; } }
	}

	/// Set through StandIn.SetMouse and StandIn.Touch; Down/Up states last one frame.
	public static class Input
	{
		static bool held, down, up;	// mouse button 0
		static Vector3 mouse;
		static bool touching;
		static Touch touch;

		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static int touchCount { get { return touching ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if (!touching || index != 0) throw new ArgumentException("Index out of bounds.");
			return touch;
		}

		internal static void SetMouse(int button, bool press, Vector3 position)
		{
			mouse = position;
			if (press && !held) down = true;
			if (!press && held) up = true;
			held = press;
		}

		internal static void SetTouch(TouchPhase phase, Vector2 position)
		{
			touch.pos = position;
			touch.ph = phase;
			touching = true;
		}

		internal static void EndFrame()
		{
			down = up = false;
			if (!touching) return;
			if (touch.ph == TouchPhase.Ended || touch.ph == TouchPhase.Canceled) touching = false;
			else touch.ph = TouchPhase.Stationary;
		}

		internal static void Clear()
		{
			held = down = up = false;
			mouse = Vector3.zero;
			touching = false;
		}
	}
}
