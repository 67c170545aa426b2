// Stands in for UnityEngine.Screen and UnityEngine.SystemInfo: a fixed portrait phone screen
// and a device described by plain values.
using System;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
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

		public static string deviceModel { get { return "StandIn Device"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}
}
