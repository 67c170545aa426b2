// The host side of the engine stand-in (no Unity counterpart): what the Unity player itself does,
// for examples/Player and the tests: reset, scene table, running frames, input keys, pause.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Scene name -> the root MonoBehaviour types that the scene file would hold, each on
		/// a root object of its name (null: the scene holds none).</summary>
		public static readonly Dictionary<string, Type[]> SceneTable = new Dictionary<string, Type[]>();

		/// <summary>"Class.field" -> how many entries a prefab's serialized array or list holds; the
		/// placeholder gets that many blank entries (others stay empty). "Object.Class" -> how many
		/// objects holding Class the scene lays out under the object of that name (what its
		/// GetComponentsInChildren finds).</summary>
		public static readonly Dictionary<string, int> PlaceholderListSizes = new Dictionary<string, int>();

		/// <summary>"Class.field" -> where under the script's object the prefab holds that field's
		/// object (a path, e.g. "Button/Text"), where the code reaches its parent.</summary>
		public static readonly Dictionary<string, string> PlaceholderPaths = new Dictionary<string, string>();

		/// <summary>"Class.field.State" -> the function that the animation event of that state's clip
		/// calls on the script (Class) when an animator field's placeholder plays it.</summary>
		public static readonly Dictionary<string, string> PlaceholderAnimationEvents = new Dictionary<string, string>();

		/// <summary>Component type -> the tag that the scene files give the objects holding it (a
		/// placeholder object takes it when it gets such a component).</summary>
		public static readonly Dictionary<Type, string> SceneTags = new Dictionary<Type, string>();

		/// <summary>Component types whose objects the scene files hold hidden (a placeholder object
		/// made to hold one starts inactive).</summary>
		public static readonly HashSet<Type> SceneHidden = new HashSet<Type>();

		/// <summary>Destroys every object (kept ones too), keeps SceneTable, sets the paths, restarts
		/// the clock, drops the cached PlayerPrefs (reloaded from the new folder), clears input and the quit flag. Plug-in state that a device keeps across runs
		/// (Facebook sign-in, scheduled local notifications) is kept.</summary>
		public static void Reset(string dataPath, string persistentDataPath)
		{
			Engine.Clear();
			Application.s_dataPath = dataPath;
			Application.s_persistentDataPath = persistentDataPath;
			Time.ResetClock();
			PlayerPrefs.Drop();
			Input.Clear();
			Application.QuitRequested = false;
			Resources.Clear();
		}

		/// <summary>Same as SceneManager.LoadScene(name). Called outside a frame it takes effect at once;
		/// inside a frame, at the start of the next frame.</summary>
		public static void LoadScene(string name) { Engine.RequestScene(name); }

		/// <summary>One frame: pending scene load, Start, Update, coroutines, tweens, LateUpdate,
		/// end-of-frame coroutines, due destroys, then the clock advances.</summary>
		public static void Step() { Engine.Step(); }

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(); }

		/// <summary>Runs frames until the simulated clock advanced by seconds (unscaled time, so a paused
		/// game cannot stall it).</summary>
		public static void RunSeconds(float seconds)
		{
			float end = Time.unscaledTime + seconds;
			while (Time.unscaledTime < end - 1e-5f) Step();
		}

		/// <summary>Runs frames until done() is true (checked before each frame); false when maxSeconds
		/// of unscaled simulated time passed first.</summary>
		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			float end = Time.unscaledTime + maxSeconds;
			while (!done())
			{
				if (Time.unscaledTime >= end) return false;
				Step();
			}
			return true;
		}

		public static IEnumerable<MonoBehaviour> LiveBehaviours { get { return Engine.LiveBehaviours(); } }

		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }

		/// <summary>The device sends the application to the background (true) or back (false): every
		/// live behaviour gets OnApplicationPause, as in Unity.</summary>
		public static void SetPaused(bool paused) { Engine.SendToAll("OnApplicationPause", paused); }
	}
}
