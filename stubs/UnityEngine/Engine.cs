// Stands in for Unity's player loop: the registry of live objects, the MonoBehaviour life cycle,
// the coroutine scheduler, deferred Destroy and scene loading. Driven by EngineHost.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Action> s_frameHooks = new List<Action>();	// plug-ins updated each frame
		internal static bool s_inFrame;
		internal static bool s_endOfFramePhase;
		internal static string s_pendingScene;
		internal static AsyncOperation s_pendingSceneOp;
		internal static string s_activeScene = "";

		// ---- registry ----
		internal static void Register(GameObject go) { s_objects.Add(go); }
		internal static void Track(MonoBehaviour b) { s_behaviours.Add(b); }
		internal static IEnumerable<GameObject> LiveObjects() { return s_objects.Where(g => !g.m_destroyed).ToArray(); }
		internal static IEnumerable<MonoBehaviour> LiveBehaviours() { return s_behaviours.Where(b => !b.m_destroyed).ToArray(); }

		internal static void Clear()
		{
			foreach (var go in s_objects.Where(g => !g.m_destroyed && g.transform.m_parent == null).ToArray())
				DestroyNow(go);
			s_objects.Clear(); s_behaviours.Clear(); s_coroutines.Clear(); s_destroyQueue.Clear();
			s_pendingScene = null; s_pendingSceneOp = null; s_activeScene = "";
		}

		// ---- reflection of the message methods ----
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			lock (s_methods)
			{
				if (s_methods.TryGetValue(key, out var m)) return m;
				for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && !x.IsAbstract);
					if (m != null) break;
				}
				s_methods[key] = m;
				return m;
			}
		}

		internal static object Send(MonoBehaviour b, string name, params object[] args)
		{
			var m = FindMethod(b.GetType(), name);
			if (m == null || m.GetParameters().Length != args.Length) return null;
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return null;
		}

		// ---- life cycle ----
		internal static Component AddComponent(GameObject go, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			if (go.m_placeholder && go.m_components.Count == 1 && EngineHost.SceneHidden.Contains(type)) go.m_activeSelf = false;
			go.m_components.Add(c);
			if (go.m_placeholder) Placeholders.Fill(c);
			if (go.m_placeholder && EngineHost.SceneTags.TryGetValue(type, out var tag)) go.tag = tag;
			if (c is MonoBehaviour mb && go.IsLive)
			{
				s_behaviours.Add(mb);
				if (go.activeInHierarchy) Awaken(mb);
			}
			return c;
		}

		internal static void Awaken(MonoBehaviour b)
		{
			if (b.m_destroyed) return;
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				Send(b, "Awake");
			}
			if (b.m_enabled && !b.m_on && !b.m_destroyed && b.gameObject.activeInHierarchy)
			{
				b.m_on = true;
				Send(b, "OnEnable");
			}
		}

		static void TurnOff(MonoBehaviour b)
		{
			if (!b.m_on) return;
			b.m_on = false;
			Send(b, "OnDisable");
		}

		internal static void OnActiveChanged(GameObject go, bool active)
		{
			foreach (var g in go.Descendants(true).ToArray())
			{
				if (g != go && !g.m_activeSelf) continue;
				if (active && !g.activeInHierarchy) continue;
				foreach (var c in g.m_components.ToArray())
				{
					if (!(c is MonoBehaviour b) || b.m_destroyed) continue;
					if (active) Awaken(b);
					else { TurnOff(b); StopAll(b); }
				}
			}
		}

		internal static void OnEnabledChanged(Behaviour c)
		{
			if (!(c is MonoBehaviour b) || !b.gameObject.IsLive || !b.gameObject.activeInHierarchy) return;
			if (b.m_enabled) Awaken(b); else TurnOff(b);
		}

		// ---- destroy ----
		internal static void QueueDestroy(Object o, float delay)
		{
			// Any other object is marked destroyed at once and the delay is ignored, whereas Unity
			// defers every Destroy until after the current Update loop.
			if (o is GameObject || o is Component) s_destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
			else o.m_destroyed = true;
		}

		internal static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			if (o is GameObject go)
			{
				var all = go.Descendants(true).ToArray();
				foreach (var g in all)
					foreach (var c in g.m_components.ToArray())
						if (c is MonoBehaviour b) TurnOff(b);
				foreach (var g in all)
					foreach (var c in g.m_components.ToArray())
						if (c is MonoBehaviour b) DestroyBehaviour(b);
				go.transform.SetParent(null, false);
				foreach (var g in all)
				{
					g.m_destroyed = true;
					foreach (var c in g.m_components) c.m_destroyed = true;
				}
			}
			else if (o is Transform)
				Debug.LogError("Can't destroy Transform component of '" + ((Transform)o).name + "'.");
			else if (o is Component comp)
			{
				if (comp is MonoBehaviour b) { TurnOff(b); DestroyBehaviour(b); }
				comp.m_destroyed = true;
				comp.gameObject.m_components.Remove(comp);
			}
			else o.m_destroyed = true;
		}

		static void DestroyBehaviour(MonoBehaviour b)
		{
			StopAll(b);
			if (b.m_awoken && !b.m_destroyed) Send(b, "OnDestroy");
			b.m_destroyed = true;
			s_behaviours.Remove(b);
		}

		static void RunDestroyQueue(bool onlyDue)
		{
			foreach (var kv in s_destroyQueue.ToArray())
			{
				if (onlyDue && kv.Value > Time.time) continue;
				s_destroyQueue.Remove(kv);
				DestroyNow(kv.Key);
			}
			s_objects.RemoveAll(g => g.m_destroyed);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_owner = owner, m_root = routine, m_methodName = name };
			co.m_stack.Push(routine);
			owner.m_coroutines.Add(co);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co)
		{
			co.m_done = true;
			co.m_owner.m_coroutines.Remove(co);
			s_coroutines.Remove(co);
		}

		static void StopAll(MonoBehaviour b)
		{
			foreach (var co in b.m_coroutines.ToArray()) StopCoroutine(co);
		}

		static int NextFrame { get { return s_inFrame ? Time.frameCount + 1 : Time.frameCount; } }

		// Runs the coroutine until its next yield, then records what it waits on.
		static void Advance(Coroutine co)
		{
			while (!co.m_done)
			{
				var top = co.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); StopCoroutine(co); return; }
				if (co.m_done) return;
				if (!more)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) { StopCoroutine(co); return; }
					continue;
				}
				var cur = top.Current;
				if (cur is IEnumerator nested) { co.m_stack.Push(nested); continue; }
				co.m_wait = cur;
				co.m_resumeFrame = NextFrame;
				co.m_endOfFrame = cur is WaitForEndOfFrame;
				if (co.m_endOfFrame && s_inFrame && !s_endOfFramePhase) co.m_resumeFrame = Time.frameCount;
				if (cur is WaitForSeconds w) co.m_resumeTime = Time.time + w.m_seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			if (co.m_done || co.m_endOfFrame != endOfFrame || co.m_resumeFrame > Time.frameCount) return false;
			var w = co.m_wait;
			if (w is WaitForSeconds) return Time.time >= co.m_resumeTime;
			if (w is Coroutine inner) return inner.m_done;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in s_coroutines.ToArray())
				if (Ready(co, endOfFrame)) Advance(co);
		}

		// ---- frame ----
		internal static void Step()
		{
			// The loop sends no FixedUpdate or other physics messages, which Unity's player loop
			// does.
			s_inFrame = true;
			try
			{
				if (s_pendingScene != null) ApplySceneLoad();
				foreach (var b in LiveBehaviours())
				{
					if (b.m_destroyed || b.m_started || !b.m_awoken || !b.isActiveAndEnabled) continue;
					b.m_started = true;
					if (Send(b, "Start") is IEnumerator e) StartCoroutine(b, e, "Start");
				}
				foreach (var b in LiveBehaviours())
					if (!b.m_destroyed && b.m_started && b.isActiveAndEnabled) Send(b, "Update");
				RunCoroutines(false);
				foreach (var hook in s_frameHooks.ToArray())
				{
					try { hook(); } catch (Exception e) { Debug.LogException(e); }
				}
				foreach (var b in LiveBehaviours())
					if (!b.m_destroyed && b.m_started && b.isActiveAndEnabled) Send(b, "LateUpdate");
				s_endOfFramePhase = true;
				RunCoroutines(true);
				// Queued destroys run after the end-of-frame coroutines here, while Unity destroys
				// before rendering and so before WaitForEndOfFrame resumes.
				RunDestroyQueue(true);
			}
			finally
			{
				s_endOfFramePhase = false;
				s_inFrame = false;
				Time.Advance();
			}
		}

		internal static void SendToAll(string message, params object[] args)
		{
			foreach (var b in LiveBehaviours())
				if (!b.m_destroyed && b.m_awoken) Send(b, message, args);
		}

		// ---- scenes ----
		internal static AsyncOperation RequestScene(string name)
		{
			s_pendingScene = name;
			s_pendingSceneOp = new AsyncOperation();
			var op = s_pendingSceneOp;
			// Outside a frame the scene loads at once, while Unity's LoadScene always completes in
			// the next frame.
			if (!s_inFrame) ApplySceneLoad();
			return op;
		}

		static void ApplySceneLoad()
		{
			string name = s_pendingScene;
			var op = s_pendingSceneOp;
			s_pendingScene = null; s_pendingSceneOp = null;
			foreach (var go in s_objects.Where(g => !g.m_destroyed && !g.m_keep && g.transform.m_parent == null).ToArray())
				DestroyNow(go);
			s_objects.RemoveAll(g => g.m_destroyed);
			s_activeScene = name;
			// A scene is a list of component types, each put on a new root object named after its
			// type, rather than content read from a scene file.
			if (EngineHost.SceneTable.TryGetValue(name, out var types))
			{
				// A scene whose content is all placeholders and screens has no root component.
				foreach (var type in types ?? Type.EmptyTypes)
					new GameObject(type.Name, true, false).AddComponent(type);
			}
			else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			if (op != null) op.m_isDone = true;
		}
	}
}
