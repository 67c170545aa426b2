// Stands in for Unity's Instantiate: copies a GameObject hierarchy with its components
// (field by field), points references inside the copied hierarchy at the copies, then wakes
// the copies as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class ObjectCloner
	{
		internal static Object Clone(Object original, Transform parent)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				var copy = original.CloneShallow();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			bool asset = parent != null ? parent.gameObject.m_asset : false;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var go = CopyTree(srcGo, map, asset);
			go.name = srcGo.name + "(Clone)";
			go.m_keep = false;
			go.m_placeholderDepth = 0;
			foreach (var kv in map.ToArray())
				if (kv.Value is Component c) Remap(c, map);
			if (parent != null) go.transform.SetParent(parent, false);
			if (go.IsLive && go.activeInHierarchy)
				foreach (var g in go.Descendants(false).ToArray())
					foreach (var c in g.m_components.ToArray())
						if (c is MonoBehaviour b) Engine.Awaken(b);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, bool asset)
		{
			var go = new GameObject(src.name, src.m_placeholder, asset, false);
			go.m_instance = true;
			go.m_activeSelf = src.m_activeSelf;
			go.tag = src.tag;
			go.m_placeholderDepth = src.m_placeholderDepth;
			map[src] = go;
			foreach (var c in src.m_components)
			{
				if (c.m_destroyed) continue;
				var copy = (Component)c.CloneShallow();
				copy.m_gameObject = go;
				if (copy is Transform t)
				{
					t.m_parent = null;
					t.m_children = new List<Transform>();
					go.m_transform = t;
				}
				if (copy is MonoBehaviour b)
				{
					b.m_awoken = b.m_started = b.m_on = false;
					b.m_coroutines = new List<Coroutine>();
				}
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in src.transform.m_children)
			{
				var cg = CopyTree(child.gameObject, map, asset);
				cg.transform.m_parent = go.transform;
				go.transform.m_children.Add(cg.transform);
			}
			if (!asset)
				foreach (var c in go.m_components)
					if (c is MonoBehaviour b) Engine.Track(b);
			return go;
		}

		static object MapValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is UnityEngine.Events.UnityEventBase e) return e.CopyEmpty();
			if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				var na = (Array)a.Clone();
				for (int i = 0; i < na.Length; i++) na.SetValue(MapValue(na.GetValue(i), map), i);
				return na;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in l) nl.Add(MapValue(x, map));
				return nl;
			}
			return v;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			// Remap visits private fields as well, with no check for SerializeField or
			// NonSerialized, whereas Unity carries over only serialized fields.
			for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(Transform) || t == typeof(RectTransform)) continue;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Plain struct fields are skipped, so Object references held inside them keep
					// pointing at the original hierarchy, unlike Unity's copy of serialized
					// structs.
					if (f.IsInitOnly || f.FieldType.IsValueType && !f.FieldType.IsGenericType) continue;
					var v = f.GetValue(c);
					if (v == null) continue;
					var nv = MapValue(v, map);
					if (!ReferenceEquals(nv, v)) f.SetValue(c, nv);
				}
			}
		}
	}
}
