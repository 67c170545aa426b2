// Stands in for the scene and prefab files that are not shipped: blank placeholder content.
// A component added to a placeholder object gets blank objects in its serialized reference
// fields, as the missing scene/prefab would have held them (arrays and lists empty, unless
// EngineHost.PlaceholderListSizes gives the number of entries the prefab holds); an animator in
// them gets the animation events that EngineHost.PlaceholderAnimationEvents gives; a field is
// made as a child of the object, or at the path under it that EngineHost.PlaceholderPaths gives.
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

		// A blank object for a serialized reference of type ft, or null where none is made.
		static object Make(GameObject go, string name, Type ft)
		{
			if (!typeof(Object).IsAssignableFrom(ft) || go.m_placeholderDepth >= MaxDepth) return null;
			string[] path = name.Split('/');
			for (int i = 0; i < path.Length - 1; i++) go = MakeChild(go, path[i]);
			name = path[path.Length - 1];
			if (ft == typeof(GameObject)) return MakeChild(go, name);
			if (ft == typeof(Transform) || ft == typeof(RectTransform)) return MakeChild(go, name).transform;
			if (CanMake(ft)) return MakeChild(go, name).AddComponent(ft);
			if (!typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Object)
				&& ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				var asset = (Object)Activator.CreateInstance(ft, true);
				asset.name = name;
				return asset;
			}
			return null;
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
					object value;
					int count;
					EngineHost.PlaceholderListSizes.TryGetValue(t.Name + "." + f.Name, out count);
					if (ft == typeof(string)) value = "";
					else if (ft.IsArray)
					{
						var array = Array.CreateInstance(ft.GetElementType(), count);
						for (int i = 0; i < count; i++) array.SetValue(Make(go, f.Name + i, ft.GetElementType()), i);
						value = array;
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
					{
						var list = (IList)Activator.CreateInstance(ft);
						for (int i = 0; i < count; i++) list.Add(Make(go, f.Name + i, ft.GetGenericArguments()[0]));
						value = list;
					}
					else
					{
						value = Make(go, EngineHost.PlaceholderPaths.TryGetValue(t.Name + "." + f.Name, out var path) ? path : f.Name, ft);
						if (value is Component && ft.Assembly != typeof(Object).Assembly && !go.m_asset && !go.m_instance)
							s_blankRefs.Add(new KeyValuePair<Component, FieldInfo>(c, f));
					}
					if (value is Animator animator && c is MonoBehaviour owner)
					{
						animator.m_eventTarget = owner;
						foreach (var kv in EngineHost.PlaceholderAnimationEvents)
							if (kv.Key.StartsWith(t.Name + "." + f.Name + "."))
								animator.m_events.Add(new System.Collections.Generic.KeyValuePair<int, string>(Animator.StringToHash(kv.Key.Substring(t.Name.Length + f.Name.Length + 2)), kv.Value));
					}
					if (value != null) f.SetValue(c, value);
				}
			}
		}
	}
}
