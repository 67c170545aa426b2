// Stands in for UnityEngine.Object: the base of every engine object, with Unity's equality
// (a destroyed object equals null), Instantiate, Destroy and the Find helpers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		internal int m_id = ++s_nextId;
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() { return m_id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal Object CloneShallow()
		{
			var c = (Object)MemberwiseClone();
			c.m_id = ++s_nextId;
			c.m_destroyed = false;
			return c;
		}

		// ---- Instantiate ----
		public static Object Instantiate(Object original) { return ObjectCloner.Clone(original, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)ObjectCloner.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)ObjectCloner.Clone(original, parent); }

		// ---- Destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_keep = true;
		}

		// ---- Find ----
		/// <summary>A live active one. The scene files are not shipped, so for a game script that
		/// nothing live holds yet a blank placeholder scene object with it is made, as the scene
		/// would hold it.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			var found = FindObjectsOfType<T>().FirstOrDefault();
			if (found == null && typeof(T).Assembly != typeof(Object).Assembly && Placeholders.CanMake(typeof(T)))
				found = (T)(object)new GameObject(typeof(T).Name, true, false).AddComponent(typeof(T));
			return found;
		}

		internal static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (var go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (var c in go.m_components)
					if (type.IsInstanceOfType(c) && !c.m_destroyed) list.Add(c);
			}
			return list.ToArray();
		}
	}
}
