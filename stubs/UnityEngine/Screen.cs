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
		static string s_id;

		/// <summary>Stable per persistentDataPath (kept in a file there), like a device id.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = System.IO.Path.Combine(Application.persistentDataPath, "DeviceId.txt");
				if (s_id != null && s_id.Length > 0 && System.IO.File.Exists(file)) return s_id;
				if (System.IO.File.Exists(file)) s_id = System.IO.File.ReadAllText(file).Trim();
				if (string.IsNullOrEmpty(s_id))
				{
					s_id = Guid.NewGuid().ToString("N");
					System.IO.Directory.CreateDirectory(Application.persistentDataPath);
					System.IO.File.WriteAllText(file, s_id);
				}
				return s_id;
			}
		}

		public static string deviceModel { get { return "StandIn Device"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}
}
