// Stands in for the scene and prefab files that are not shipped: blank placeholder content.
// A component added to a placeholder object gets blank objects in its serialized reference
// fields, as the missing scene/prefab would have held them (lists empty, arrays empty unless the
// host names their length).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		// Serialized fields are filled this many placeholder levels deep; deeper content is
		// made only on demand (Find / GetComponent), so reference cycles cannot explode.
		const int MaxDepth = 4;

		// Abstract types get nothing, nor singletons (X : Base<X>), which are only made by their Create.
		internal static bool CanMake(Type t)
		{
			if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.ContainsGenericParameters
				|| t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return false;
			for (var b = t.BaseType; b != null; b = b.BaseType)
				if (b.IsGenericType && Array.IndexOf(b.GetGenericArguments(), t) >= 0) return false;
			return true;
		}

		internal static GameObject MakeChild(GameObject parent, string name)
		{
			var go = new GameObject(name, true, parent.m_asset);
			go.m_placeholderDepth = parent.m_placeholderDepth + 1;
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		// An array the missing prefab holds with a length the host names (EngineHost.PrefabArrays),
		// of blank elements; every other array is empty.
		static Array MakeArray(GameObject go, string key, Type elementType)
		{
			int length;
			EngineHost.PrefabArrays.TryGetValue(key, out length);
			var array = Array.CreateInstance(elementType, length);
			for (int i = 0; i < length; i++)
			{
				var child = MakeChild(go, key.Substring(key.IndexOf('.') + 1) + i);
				if (elementType == typeof(GameObject)) array.SetValue(child, i);
				else if (elementType == typeof(Transform) || elementType == typeof(RectTransform)) array.SetValue(child.transform, i);
				else if (CanMake(elementType)) array.SetValue(child.AddComponent(elementType), i);
			}
			return array;
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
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
					else if (ft.IsArray) value = MakeArray(go, t.Name + "." + f.Name, ft.GetElementType());
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) value = Activator.CreateInstance(ft);
					else if (!typeof(Object).IsAssignableFrom(ft) || go.m_placeholderDepth >= MaxDepth) continue;
					else if (ft == typeof(GameObject)) value = MakeChild(go, f.Name);
					else if (ft == typeof(Transform) || ft == typeof(RectTransform)) value = MakeChild(go, f.Name).transform;
					else if (CanMake(ft)) value = MakeChild(go, f.Name).AddComponent(ft);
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
