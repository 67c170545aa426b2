// Stands in for UnityEngine.GameObject: name, tag, layer, active state, its components and Find.
// A "placeholder" object (scene root, prefab, or blank content made for them) hands out blank
// children and components on demand; objects the game creates itself stay strict.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_placeholder;	// hands out blank children/components
		internal int m_placeholderDepth;
		internal bool m_asset;			// a loaded prefab: not in the scene, no life cycle
		internal bool m_instance;		// made by Instantiate (or blank content of such an object)
		internal bool m_keep;			// DontDestroyOnLoad
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false, false) { }

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components) AddComponent(t);
		}

		internal GameObject(string name, bool placeholder, bool asset, bool withTransform = true)
		{
			this.name = name;
			m_placeholder = placeholder;
			m_asset = asset;
			if (withTransform)
			{
				var t = new RectTransform();
				t.m_gameObject = this;
				m_transform = t;
				m_components.Add(t);
			}
			if (!asset) Engine.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }

		public string tag { get { return m_tag; } set { m_tag = value; } }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
		}

		internal bool IsLive { get { return !m_asset && !m_destroyed; } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			bool now = activeInHierarchy;
			if (was != now && IsLive) Engine.OnActiveChanged(this, now);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform) || componentType == typeof(RectTransform)) return m_transform;
			return Engine.AddComponent(this, componentType);
		}

		internal Component FindComponent(Type type)
		{
			foreach (var c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		// On a placeholder, a missing concrete component is created blank.
		internal Component GetOrMake(Type type)
		{
			var c = FindComponent(type);
			if (c == null && m_placeholder && Placeholders.CanMake(type))
			{
				c = AddComponent(type);
				if (!m_asset && !m_instance) Placeholders.Claim(c);
			}
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetOrMake(typeof(T)); }
		public Component GetComponent(Type type) { return GetOrMake(type); }

		internal IEnumerable<GameObject> Descendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var ch in m_transform.m_children.ToArray())
				foreach (var g in ch.gameObject.Descendants(includeInactive))
					yield return g;
		}

		internal Component InChildren(Type type, bool includeInactive)
		{
			foreach (var g in Descendants(includeInactive))
			{
				var c = g.FindComponent(type);
				if (c != null) return c;
			}
			if (m_placeholder && Placeholders.CanMake(type)) return AddComponent(type);
			return null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)InChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)InChildren(typeof(T), includeInactive); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			foreach (var g in Descendants(includeInactive))
				foreach (var c in g.m_components)
					if (!c.m_destroyed && c is T t) list.Add(t);
			// A placeholder without the items that the scene lays out under it (a grid of cells)
			// hands out as many blank ones as EngineHost.PlaceholderListSizes gives for "Object.Class".
			if (list.Count == 0 && m_placeholder && Placeholders.CanMake(typeof(T)) && EngineHost.PlaceholderListSizes.TryGetValue(name + "." + typeof(T).Name, out var count))
				for (int i = 0; i < count; i++)
					list.Add((T)(object)Placeholders.MakeChild(this, typeof(T).Name + " (" + i + ")", true).AddComponent(typeof(T)));
			return list.ToArray();
		}

		// ---- find ----
		/// <summary>Finds an active object by name or "root/child" path. The scene files are not
		/// shipped, so a name the scene would hold but nothing live has yet is made as a blank
		/// placeholder scene object (all callers look up objects their scene holds).</summary>
		public static GameObject Find(string name)
		{
			var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			if (parts.Length == 1)
			{
				var found = Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
				return found ?? new GameObject(name, true, false);
			}
			var root = Engine.LiveObjects().FirstOrDefault(g => g.transform.m_parent == null && g.activeInHierarchy && g.name == parts[0])
				?? new GameObject(parts[0], true, false);
			var t = root.transform.Find(parts[1]);
			return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
		}
	}
}
