// A stand-in for the Unity engine: its inside — object registry, life cycle, messages, coroutines, invokes, destroys, scene loading, placeholders, Instantiate and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<Pending> destroys = new List<Pending>();
		static readonly List<Pending> loads = new List<Pending>();
		internal static bool LoadsPending { get { return loads.Count > 0; } }
		static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		static int deferDepth;
		static List<GameObject> building;	// objects made while a scene builder runs
		internal static bool makingAsset;	// new GameObjects are Resources templates
		internal static int frame;		// frames begun
		internal static double now;		// virtual time in seconds

		class Pending
		{
			public Object target;
			public MonoBehaviour owner;
			public string name;
			public double due;
			public float rate;
			public bool additive;
			public AsyncOperation op;
		}

		sealed class RefEq : IEqualityComparer<Object>
		{
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}

		internal static void Check(Object o)
		{
			if (o.destroyed) throw new MissingReferenceException("The object of type '" + o.GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		internal static void Register(GameObject go)
		{
			if (go.asset) return;
			objects.Add(go);
			if (building != null) building.Add(go);
		}

		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			Collect(root.tr, list);
			return list;
		}
		static void Collect(Transform t, List<GameObject> list)
		{
			list.Add(t.go);
			foreach (Transform c in t.children.ToArray()) Collect(c, list);
		}

		// ---- life cycle ----

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.go.asset) return;
			behaviours.Add(mb);
			if (deferDepth > 0) { mb.pendingAwake = true; deferred.Add(mb); return; }
			Refresh(mb);
		}

		/// Brings Awake/OnEnable/OnDisable in line with the component's enabled flag and its object's active state.
		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.pendingAwake || mb.go == null || mb.go.asset) return;
			if (mb.go.inScene && !mb.awoken) {
				mb.awoken = true;
				Call(mb, "Awake");
			}
			bool run = mb.enabled && mb.go.inScene && !mb.destroyed;
			if (run && !mb.live) { mb.live = true; Call(mb, "OnEnable"); }
			else if (!run && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
		}

		internal static void RefreshTree(GameObject root)
		{
			foreach (GameObject g in Subtree(root)) {
				foreach (Component c in g.comps.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					Refresh(mb);
					if (!g.inScene) StopCoroutines(mb, null);	// Unity stops coroutines of deactivated objects
				}
			}
		}

		static void EndDefer()
		{
			if (--deferDepth > 0) return;
			MonoBehaviour[] list = deferred.ToArray();
			deferred.Clear();
			foreach (MonoBehaviour mb in list) mb.pendingAwake = false;
			foreach (MonoBehaviour mb in list) Refresh(mb);
		}

		// ---- messages by reflection ----

		static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> methodCache = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

		/// Instance methods of that name on the type and its bases (most derived first), any visibility.
		static List<MethodInfo> Methods(Type type, string name)
		{
			Dictionary<string, List<MethodInfo>> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, List<MethodInfo>>();
			List<MethodInfo> list;
			if (byName.TryGetValue(name, out list)) return list;
			list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
			return byName[name] = list;
		}

		/// The method to call for a message: one taking the value if given, else one without parameters.
		static MethodInfo FindMessage(Type type, string name, bool hasValue, object value, out object[] args)
		{
			List<MethodInfo> list = Methods(type, name);
			args = null;
			if (hasValue) {
				foreach (MethodInfo m in list) {
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) {
						args = new object[] { value };
						return m;
					}
				}
			}
			MethodInfo none = NoArgs(type, name);
			if (none != null) return none;
			if (!hasValue) {
				foreach (MethodInfo m in list) {
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1) {
						args = new object[] { ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null };
						return m;
					}
				}
			}
			return null;
		}

		static MethodInfo NoArgs(Type type, string name)
		{
			foreach (MethodInfo m in Methods(type, name)) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		static Coroutine Invoke(MonoBehaviour mb, MethodInfo m, object[] args, string methodName = null)
		{
			try {
				return StartCoroutine(mb, m.Invoke(mb, args) as IEnumerator, methodName);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
			} catch (Exception e) {
				Debug.LogException(e);
			}
			return null;
		}

		static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = NoArgs(mb.GetType(), name);
			if (m != null) Invoke(mb, m, null);
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
		{
			Check(go);
			bool received = false;
			foreach (Component c in go.comps.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				// Components of an inactive object get the message here too, as only destroyed
				// ones are skipped, where Unity sends no messages to inactive objects.
				if (mb == null || mb.destroyed) continue;
				object[] args;
				MethodInfo m = FindMessage(mb.GetType(), name, hasValue, value, out args);
				if (m == null) continue;
				received = true;
				Invoke(mb, m, args);
			}
			if (!received)
				Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!mb.go.inScene) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.go.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = mb;
			c.routine = routine;
			c.methodName = methodName;
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName, object value, bool hasValue)
		{
			foreach (MethodInfo m in Methods(mb.GetType(), methodName)) {
				if (m.GetParameters().Length == (hasValue ? 1 : 0)) return Invoke(mb, m, hasValue ? new object[] { value } : null, methodName);
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		static void Step(Coroutine c)
		{
			c.stepFrame = frame;
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (!more) {
				c.done = true;
				// Unity resumes a coroutine waiting on this one at once.
				foreach (Coroutine waiting in coroutines.ToArray()) if (waiting.waitFor == c && !waiting.done) Step(waiting);
				return;
			}
			if (c.done) return;
			object w = c.routine.Current;
			WaitForSeconds ws = w as WaitForSeconds;
			if (ws != null) c.waitUntil = now + ws.seconds;
			IEnumerator nested = w as IEnumerator;
			if (nested != null) w = StartCoroutine(c.owner, nested, null);
			c.waitFor = w;
		}

		static bool Ready(Coroutine c)
		{
			Coroutine inner = c.waitFor as Coroutine;
			if (inner != null) return inner.done;
			if (frame <= c.stepFrame) return false;
			AsyncOperation op = c.waitFor as AsyncOperation;
			if (op != null) return op.isDone;
			WWW www = c.waitFor as WWW;
			if (www != null) return www.isDone;
			if (c.waitFor is WaitForSeconds) return now + 1e-6 >= c.waitUntil;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done) continue;
				if (!c.owner || !c.owner.go.inScene) { c.done = true; continue; }
				if (Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour mb, string methodName)
		{
			foreach (Coroutine c in coroutines)
				if (ReferenceEquals(c.owner, mb) && (methodName == null || c.methodName == methodName)) c.done = true;
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			Pending p = new Pending();
			p.owner = mb;
			p.name = name;
			p.due = now + time;
			p.rate = rate;
			invokes.Add(p);
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			invokes.RemoveAll(p => ReferenceEquals(p.owner, mb) && (name == null || p.name == name));
		}

		static void RunInvokes()
		{
			foreach (Pending p in invokes.ToArray()) {
				if (!invokes.Contains(p)) continue;
				if (!p.owner) { invokes.Remove(p); continue; }
				if (now + 1e-6 < p.due) continue;
				if (p.rate < 0f) invokes.Remove(p);
				else p.due += p.rate;
				MethodInfo m = NoArgs(p.owner.GetType(), p.name);
				if (m == null) {
					Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.name + " couldn't be called.");
					invokes.Remove(p);
				} else {
					Invoke(p.owner, m, null);
				}
			}
		}

		// ---- Destroy ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (!obj) return;
			Pending p = new Pending();
			p.target = obj;
			p.due = now + t;
			destroys.Add(p);
		}

		static void RunDestroys()
		{
			foreach (Pending p in destroys.ToArray()) {
				if (now + 1e-6 < p.due) continue;
				destroys.Remove(p);
				DestroyNow(p.target);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go != null) { DestroyObject(go); return; }
			Component c = obj as Component;
			if (c == null) { obj.destroyed = true; return; }
			if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.go.name + "'."); return; }
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
				if (mb.awoken) Call(mb, "OnDestroy");
			}
			Kill(c);
			c.go.comps.Remove(c);
		}

		static void Kill(Component c)
		{
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			behaviours.Remove(mb);
			StopCoroutines(mb, null);
			CancelInvoke(mb, null);
		}

		/// Destroys the object with its children and components now: OnDisable, then OnDestroy, then gone.
		static void DestroyObject(GameObject go)
		{
			List<GameObject> tree = Subtree(go);
			// As in Unity, a hierarchy being destroyed is inactive (Find no longer sees it) when OnDisable/OnDestroy run.
			foreach (GameObject g in tree) g.selfActive = false;
			foreach (GameObject g in tree)
				foreach (Component c in g.comps.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
				}
			foreach (GameObject g in tree)
				foreach (Component c in g.comps.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
				}
			if (go.tr.parentTr != null) go.tr.parentTr.children.Remove(go.tr);
			foreach (GameObject g in tree) {
				foreach (Component c in g.comps) Kill(c);
				g.destroyed = true;
				objects.Remove(g);
			}
		}

		// ---- scenes ----

		internal static void QueueLoad(string name, bool additive, AsyncOperation op)
		{
			Pending p = new Pending();
			p.name = name;
			p.additive = additive;
			p.op = op;
			loads.Add(p);
		}

		static void RunLoads()
		{
			bool held = false;
			foreach (Pending p in loads.ToArray()) {
				if (p.op != null && (held || !p.op.allowSceneActivation)) {
					held = true;
					continue;
				}
				loads.Remove(p);
				LoadScene(p.name, p.additive);
				if (p.op != null) p.op.isDone = true;
			}
		}

		static void LoadScene(string name, bool additive)
		{
			// A non-additive load clears the current scene and takes the new name even when the
			// name is not in the scene table, where Unity refuses a level missing from the build,
			// logs an error and keeps the current scene.
			if (!additive)
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.tr.parentTr == null && !go.keepOnLoad) DestroyObject(go);
			Application.loadedLevelName = name;
			Action builder = null;
			if (!StandIn.Scenes.TryGetValue(name, out builder))
				Debug.LogWarning("Scene '" + name + "' is not in the scene table: nothing built.");
			List<GameObject> made = new List<GameObject>();
			List<GameObject> outer = building;
			deferDepth++;
			try {
				building = made;
				if (builder != null) builder();
			} catch (Exception e) {
				Debug.LogException(e);
			} finally {
				building = outer;
			}
			foreach (GameObject g in made)
				if (!g.destroyed)
					foreach (Component c in g.comps.ToArray()) FillPlaceholders(c);
			StandIn.OnSceneLoaded(name, additive);
			EndDefer();
		}

		/// Gives each null public or [SerializeField] field whose type is a UnityEngine.Object type from another assembly a blank placeholder.
		internal static void FillPlaceholders(Component c)
		{
			// Unity leaves an unassigned reference field null after a scene loads. This stub puts
			// a new blank object in it instead: an array or List field gets a one-element
			// collection, and a component type gets a new child GameObject of the owner carrying
			// that component.
			Assembly own = c.GetType().Assembly;
			if (own == typeof(Object).Assembly) return;
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
					if (f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft.IsArray) {
						if (Outside(ft.GetElementType(), own)) {
							Array a = Array.CreateInstance(ft.GetElementType(), 1);
							a.SetValue(Placeholder(ft.GetElementType(), f.Name + "0", c.go), 0);
							f.SetValue(c, a);
						}
					} else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) {
						if (Outside(ft.GetGenericArguments()[0], own)) {
							var list = (System.Collections.IList)Activator.CreateInstance(ft);
							list.Add(Placeholder(ft.GetGenericArguments()[0], f.Name + "0", c.go));
							f.SetValue(c, list);
						}
					} else if (Outside(ft, own)) {
						f.SetValue(c, Placeholder(ft, f.Name, c.go));
					}
				}
			}
		}

		static bool Outside(Type t, Assembly own) { return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && t.Assembly != own; }

		internal static Object Placeholder(Type type, string name, GameObject owner)
		{
			if (type == typeof(Texture)) type = typeof(Texture2D);
			if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) {
				Object asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
				return asset;
			}
			GameObject g = new GameObject(name);
			if (owner != null) g.tr.SetParent(owner.tr, false);
			if (type == typeof(GameObject)) return g;
			if (type == typeof(Transform)) return g.tr;
			return g.AddComponent(type);
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? ((Component)original).go;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefEq());
			deferDepth++;
			GameObject root = CopyTree(src, null, map);
			foreach (KeyValuePair<Object, Object> kv in new List<KeyValuePair<Object, Object>>(map))
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
			root.name = src.name + "(Clone)";
			root.tr.localPos = position ?? src.tr.position;
			root.tr.localRot = rotation ?? src.tr.rotation;
			EndDefer();
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag;
			g.layer = src.layer;
			g.selfActive = src.selfActive;
			g.tr.localPos = src.tr.localPos;
			g.tr.localRot = src.tr.localRot;
			g.tr.localScl = src.tr.localScl;
			if (parent != null) { g.tr.parentTr = parent; parent.children.Add(g.tr); }
			map[src] = g;
			map[src.tr] = g.tr;
			foreach (Component c in src.comps) {
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = n;
				g.AttachNew(n);
			}
			foreach (Transform child in src.tr.children) CopyTree(child.go, g.tr, map);
			return g;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType) {
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(dst, Remap(f.GetValue(src), map));
			}
			dst.Cloned();
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : v; }
			// Arrays and lists are copied (as Unity's serialized ones are), their elements remapped.
			Array arr = v as Array;
			if (arr != null && arr.Rank == 1) {
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) list.Add(Remap(e, map));
				return list;
			}
			return v;
		}

		// ---- the frame ----

		internal static void RunFrame()
		{
			frame++;
			WWW.Promote();
			RunDestroys();
			RunLoads();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && mb.started && !mb.destroyed) Call(mb, "Update");
			RunCoroutines();
			RunInvokes();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && mb.started && !mb.destroyed) Call(mb, "LateUpdate");
			RunDestroys();
			Input.EndFrame();
			WWW.WaitForAll(5000);
			now += StandIn.FrameTime;
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.comps) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			loads.Clear();
			deferred.Clear();
			deferDepth = 0;
			building = null;
			frame = 0;
			now = 0;
		}
	}
}
