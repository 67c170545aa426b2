// Stands in for UnityEngine.Input and KeyCode: key states set by the host (EngineHost.SetKey);
// a key counts as pressed/released in the first frame after the host changed it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Tab = 9, A = 97, D = 100, F = 102, S = 115, W = 119, RightShift = 303, LeftShift = 304
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, int> s_changed = new Dictionary<KeyCode, int>();

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get; internal set; }

		internal static void Clear() { s_down.Clear(); s_changed.Clear(); }

		internal static void SetKey(KeyCode key, bool down)
		{
			if (s_down.Contains(key) == down) return;
			if (down) s_down.Add(key); else s_down.Remove(key);
			s_changed[key] = Engine.s_inFrame ? Time.frameCount + 1 : Time.frameCount;
		}

		static bool ChangedNow(KeyCode key) { return s_changed.TryGetValue(key, out var f) && f == Time.frameCount; }

		public static bool GetKey(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key) && ChangedNow(key); }
		public static bool GetKeyUp(KeyCode key) { return !s_down.Contains(key) && ChangedNow(key); }
		public static bool anyKeyDown { get { return s_down.Any(ChangedNow); } }

		/// <summary>No axis device (mouse wheel) is simulated: always 0.</summary>
		public static float GetAxis(string axisName) { return 0f; }
	}
}
