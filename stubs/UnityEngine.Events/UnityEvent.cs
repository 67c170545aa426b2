// Stands in for UnityEngine.Events.UnityEvent / UnityEvent<T> / UnityAction: runtime listeners
// that Invoke calls in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal abstract UnityEventBase CopyEmpty();
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> m_calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_calls.Add(call); }
		public void RemoveListener(UnityAction call) { m_calls.Remove(call); }
		public void RemoveAllListeners() { m_calls.Clear(); }
		/// <summary>
		/// Invoke calls only listeners added at runtime; Unity's also calls persistent listeners
		/// set in the Inspector.
		/// </summary>
		public void Invoke() { foreach (var c in m_calls.ToArray()) c(); }
		internal override UnityEventBase CopyEmpty() { return (UnityEventBase)System.Activator.CreateInstance(GetType()); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { m_calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { m_calls.Remove(call); }
		public void RemoveAllListeners() { m_calls.Clear(); }
		public void Invoke(T0 arg0) { foreach (var c in m_calls.ToArray()) c(arg0); }
		internal override UnityEventBase CopyEmpty() { return (UnityEventBase)System.Activator.CreateInstance(GetType()); }
	}
}
