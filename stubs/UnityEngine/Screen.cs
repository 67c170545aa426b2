// Stands in for UnityEngine.Screen and UnityEngine.SystemInfo: a fixed portrait phone screen
// and a device described by plain values.
using System;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		/// <summary>The whole screen unless the host sets a notch.</summary>
		public static Rect? s_safeArea;
		public static Rect safeArea { get { return s_safeArea ?? new Rect(0, 0, width, height); } }
	}

	public static class SystemInfo
	{
		/// <summary>A random id kept in persistentDataPath/DeviceId.txt, so it stays the same per device folder.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = System.IO.Path.Combine(Application.persistentDataPath, "DeviceId.txt");
				if (System.IO.File.Exists(file)) return System.IO.File.ReadAllText(file).Trim();
				string id = Guid.NewGuid().ToString("N");
				System.IO.Directory.CreateDirectory(Application.persistentDataPath);
				System.IO.File.WriteAllText(file, id);
				return id;
			}
		}

		public static int systemMemorySize { get; set; } = 4096;
		public static string deviceModel { get { return "StandIn Device"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}
}
