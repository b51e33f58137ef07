// A stand-in for the Unity engine: GameObject, Component and Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool selfActive = true;
		internal bool keepOnLoad;
		internal bool asset;	// a template from Resources (not in the scene; never gets messages)
		string objectTag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			asset = Engine.makingAsset;
			tr = new Transform();
			Attach(tr);
			Engine.Register(this);
		}

		void Attach(Component c) { c.go = this; comps.Add(c); }
		internal void AttachNew(Component c) { Attach(c); Engine.Added(c); }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }
		/// <summary>
		/// Any string is accepted here, and FindGameObjectWithTag with an unknown tag just finds
		/// nothing, where Unity throws for a tag that is not defined in its tag list.
		/// </summary>
		public string tag { get { return objectTag; } set { objectTag = value; } }
		public int layer { get; set; }

		public bool activeSelf {
			get { Engine.Check(this); return selfActive; }
		}
		public bool activeInHierarchy {
			get { return selfActive && (tr.parentTr == null || tr.parentTr.go.activeInHierarchy); }
		}
		internal bool inScene { get { return !asset && !destroyed && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			Engine.Check(this);
			if (selfActive == value) return;
			selfActive = value;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			AttachNew(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps) if (c is T) return (T)(object)c;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in comps) if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			foreach (GameObject g in Engine.Subtree(this)) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.comps) if (c is T) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true); }

		/// By name among active objects; "/Root/Child" is a path from a root, "A/B" a path below any object named A.
		public static GameObject Find(string name)
		{
			if (name.IndexOf('/') < 0) {
				foreach (GameObject go in Engine.objects) if (go.name == name && go.inScene) return go;
				return null;
			}
			bool fromRoot = name.StartsWith("/");
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Engine.objects) {
				if (go.name != first || !go.inScene || (fromRoot && go.tr.parentTr != null)) continue;
				Transform t = slash < 0 ? go.tr : go.tr.FindChild(path.Substring(slash + 1));
				if (t != null && t.go.inScene) return t.go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects) if (go.objectTag == tag && go.inScene) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.objects) if (go.objectTag == tag && go.inScene) list.Add(go);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { Engine.Check(this); return go; } }
		public Transform transform { get { Engine.Check(this); return go.tr; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		/// Called on a component made by Instantiate after its fields were copied.
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null) Engine.Refresh(mb);
			}
		}
	}
}
