// Stands in for UnityEngine.Application and RuntimePlatform/SystemLanguage/NetworkReachability:
// paths set by the host, the app id, a platform that is neither iOS nor Android, and recorded OpenURL/Quit.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17
	}

	public static class Application
	{
		internal static string s_dataPath = Path.Combine(Environment.CurrentDirectory, "Assets");
		internal static string s_persistentDataPath = Path.Combine(Path.GetTempPath(), "PelbeLorPersistent");

		public static string dataPath { get { return s_dataPath; } }
		public static string streamingAssetsPath { get { return s_dataPath + "/StreamingAssets"; } }
		public static string persistentDataPath { get { return s_persistentDataPath; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string version { get; set; } = "1.0";
		public static string identifier { get; set; } = "com.DefaultCompany.PelbeLor";

		/// <summary>The last URL the game asked to open (the host may read it).</summary>
		public static string LastOpenedURL { get; private set; }
		public static void OpenURL(string url) { LastOpenedURL = url; Debug.Log("[Application] OpenURL " + url); }

		/// <summary>Set once the game called Quit; the host ends its loop.</summary>
		public static bool QuitRequested { get; internal set; }
		public static void Quit() { QuitRequested = true; Debug.Log("[Application] Quit"); }

		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestScene(name); }
	}
}
