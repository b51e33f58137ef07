// A stand-in for the Unity engine: Transform (a plain tree; position = parent's position + localPosition, no rotation or scale applied).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPos;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;

		internal Transform() { }

		public Transform parent {
			get { return parentTr; }
			set { SetParent(value, true); }
		}
		internal void SetParent(Transform value, bool keepWorld)
		{
			if (value == this || ReferenceEquals(value, parentTr)) return;
			bool wasActive = go.inScene;
			Vector3 world = position;
			if (parentTr != null) parentTr.children.Remove(this);
			parentTr = value;
			if (value != null) value.children.Add(this);
			if (keepWorld) localPos = value != null ? world - value.position : world;
			if (wasActive != go.inScene) Engine.RefreshTree(go);
		}
		public Transform root { get { Transform t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// A child by name, or a path "a/b" of names below this transform; inactive children too.
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) if (c.go.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 position {
			get { return parentTr != null ? parentTr.position + localPos : localPos; }
			set { localPos = parentTr != null ? value - parentTr.position : value; }
		}
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		/// <summary>
		/// Rotation gets and sets only the local rotation here, while Unity's rotation is in world
		/// space and includes each parent's rotation.
		/// </summary>
		public Quaternion rotation {
			get { return localRot; }
			set { localRot = value; }
		}
		/// <summary>
		/// Does nothing in this stub; Unity turns the transform by these Euler angles.
		/// </summary>
		public void Rotate(Vector3 eulerAngles) { }
	}
}
