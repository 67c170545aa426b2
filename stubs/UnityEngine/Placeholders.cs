// Stands in for the scene and prefab files that are not shipped: blank placeholder content.
// A component added to a placeholder object gets blank objects in its serialized reference
// fields, as the missing scene/prefab would have held them (arrays and lists empty).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		// Serialized fields are filled this many placeholder levels deep; deeper content is
		// made only on demand (Find / GetComponent), so reference cycles cannot explode. A child
		// made on demand counts levels afresh.
		const int MaxDepth = 4;

		// Items handed out for a list that the scene lays out (GetComponentsInChildren).
		internal const int ListLength = 20;

		// Abstract types get nothing, nor singletons (X : Base<X>), which are only made by their Create.
		internal static bool CanMake(Type t)
		{
			if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.ContainsGenericParameters
				|| t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return false;
			for (var b = t.BaseType; b != null; b = b.BaseType)
				if (b.IsGenericType && Array.IndexOf(b.GetGenericArguments(), t) >= 0) return false;
			return true;
		}

		internal static GameObject MakeChild(GameObject parent, string name, bool onDemand = false)
		{
			var go = new GameObject(name, true, parent.m_asset);
			go.m_placeholderDepth = onDemand ? 0 : parent.m_placeholderDepth + 1;
			go.m_instance = parent.m_instance;
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
		}

		// A scene object's field that refers to a game script's component: blank at first. The
		// scene file points it at a scene object's component, so when the code fetches a component
		// of that type from a scene object and this is the only such blank field, it takes that one.
		static readonly List<KeyValuePair<Component, FieldInfo>> s_blankRefs = new List<KeyValuePair<Component, FieldInfo>>();

		internal static void Claim(Component fetched)
		{
			s_blankRefs.RemoveAll(r => r.Key.m_destroyed);
			var refs = s_blankRefs.FindAll(r => r.Value.FieldType == fetched.GetType());
			if (refs.Count != 1) return;
			var blank = refs[0].Value.GetValue(refs[0].Key) as Component;
			s_blankRefs.Remove(refs[0]);
			refs[0].Value.SetValue(refs[0].Key, fetched);
			if (!Object.IsNull(blank)) Object.Destroy(blank.gameObject);
		}

		internal static void Fill(Component c)
		{
			var go = c.gameObject;
			for (var t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f) || f.GetValue(c) != null) continue;
					var ft = f.FieldType;
					object value = null;
					if (ft == typeof(string)) value = "";
					else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) value = Activator.CreateInstance(ft);
					else if (!typeof(Object).IsAssignableFrom(ft) || go.m_placeholderDepth >= MaxDepth) continue;
					else if (ft == typeof(GameObject)) value = MakeChild(go, f.Name);
					else if (ft == typeof(Transform) || ft == typeof(RectTransform)) value = MakeChild(go, f.Name).transform;
					else if (CanMake(ft))
					{
						value = MakeChild(go, f.Name).AddComponent(ft);
						if (ft.Assembly != typeof(Object).Assembly && !go.m_asset && !go.m_instance)
							s_blankRefs.Add(new KeyValuePair<Component, FieldInfo>(c, f));
					}
					else if (!typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Object)
						&& ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					{
						var asset = (Object)Activator.CreateInstance(ft, true);
						asset.name = f.Name;
						value = asset;
					}
					if (value != null) f.SetValue(c, value);
				}
			}
		}
	}
}
