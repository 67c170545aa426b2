// Stands in for UnityEngine.MonoBehaviour: a script component whose Awake/OnEnable/Start/Update/
// LateUpdate/OnDisable/OnDestroy the engine loop (Engine) calls, and which runs coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// No Invoke, InvokeRepeating, CancelInvoke or print is offered here, unlike Unity's
	/// MonoBehaviour.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_on;
		internal List<Coroutine> m_coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var args = m.GetParameters().Length == 0 ? null : new[] { value };
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.StopCoroutine(routine); }

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in m_coroutines.ToArray())
				if (c.m_root == routine) Engine.StopCoroutine(c);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var c in m_coroutines.ToArray())
				if (c.m_methodName == methodName) Engine.StopCoroutine(c);
		}

		public void StopAllCoroutines()
		{
			foreach (var c in m_coroutines.ToArray()) Engine.StopCoroutine(c);
		}
	}
}
