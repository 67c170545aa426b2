// Stands in for UnityEngine.Animator, AnimatorStateInfo and StateMachineBehaviour: Play records
// the state and enters it (the behaviours attached to that state get OnStateEnter), parameters
// are kept; no controller runs, so a played animation counts as finished at once (normalizedTime 1).
// A clip's animation event (given by the placeholder content) is called on the next frame, while
// the animator is still active in that state.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		int m_stateHash;
		readonly Dictionary<int, int> m_integers = new Dictionary<int, int>();
		readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();
		readonly HashSet<int> m_triggers = new HashSet<int>();
		readonly List<KeyValuePair<int, StateMachineBehaviour>> m_behaviours = new List<KeyValuePair<int, StateMachineBehaviour>>();

		/// <summary>Stable 32-bit FNV-1a hash of the name.</summary>
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
			return (int)h;
		}

		// Animation events: state -> function called on m_eventTarget, the script the clip belongs to.
		internal readonly List<KeyValuePair<int, string>> m_events = new List<KeyValuePair<int, string>>();
		internal MonoBehaviour m_eventTarget;

		public void Play(string stateName) { Play(StringToHash(stateName)); }
		public void Play(int stateNameHash)
		{
			m_stateHash = stateNameHash;
			foreach (var kv in m_behaviours.ToArray())
				if (kv.Key == stateNameHash) kv.Value.OnStateEnter(this, new AnimatorStateInfo(stateNameHash), 0);
			foreach (var kv in m_events)
				if (kv.Key == stateNameHash && m_eventTarget != null && m_eventTarget.isActiveAndEnabled) m_eventTarget.StartCoroutine(AnimationEvent(kv.Key, kv.Value));
		}

		IEnumerator AnimationEvent(int stateHash, string function)
		{
			yield return null;
			if (gameObject.activeInHierarchy && m_stateHash == stateHash) Engine.Send(m_eventTarget, function);
		}

		public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }

		/// <summary>What the controller asset would hold (the editor's AnimatorState.AddStateMachineBehaviour):
		/// a behaviour on the named state.</summary>
		public T AddStateMachineBehaviour<T>(string stateName) where T : StateMachineBehaviour
		{
			T behaviour = (T)Activator.CreateInstance(typeof(T), true);
			m_behaviours.Add(new KeyValuePair<int, StateMachineBehaviour>(StringToHash(stateName), behaviour));
			return behaviour;
		}

		public void SetTrigger(string name) { m_triggers.Add(StringToHash(name)); }
		public void SetInteger(int id, int value) { m_integers[id] = value; }
		public int GetInteger(int id) { return m_integers.TryGetValue(id, out int value) ? value : 0; }
		public void SetBool(int id, bool value) { m_bools[id] = value; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(m_stateHash); }
	}

	public struct AnimatorStateInfo
	{
		readonly int m_hash;
		internal AnimatorStateInfo(int hash) { m_hash = hash; }
		public bool IsName(string name) { return Animator.StringToHash(name) == m_hash; }
		public float normalizedTime { get { return 1f; } }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class ScriptableObject : Object { }
}
