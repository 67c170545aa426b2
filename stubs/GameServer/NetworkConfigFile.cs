// Stand-in for the game's server (not the real server): reads the client's network setting file,
// Assets/StreamingAssets/NetworkConfig.txt (lines key=value), to learn the URL to listen on.
using System;
using System.Collections.Generic;
using System.IO;

namespace PelbeLor.GameServer
{
	public static class NetworkConfigFile
	{
		public const string RelativePath = "Assets/StreamingAssets/NetworkConfig.txt";

		/// <summary>
		/// The setting file found by walking up from the working folder, then from the program's
		/// folder, to the folder that holds Assets; null when there is none.
		/// </summary>
		public static string Find()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					string path = Path.Combine(dir.FullName, RelativePath);
					if (File.Exists(path))
					{
						return path;
					}
				}
			}
			return null;
		}

		/// <summary>The game's folder, the one that holds StreamingAssets; null when there is none.</summary>
		public static string GameFolder()
		{
			string config = Find();
			return config == null ? null : Path.GetDirectoryName(Path.GetDirectoryName(config));
		}

		/// <summary>
		/// key=value pairs of the file; blank lines and lines without '=' are skipped.
		/// </summary>
		public static Dictionary<string, string> Read(string path)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(path))
			{
				int at = line.IndexOf('=');
				if (at > 0)
				{
					values[line.Substring(0, at).Trim()] = line.Substring(at + 1).Trim();
				}
			}
			return values;
		}

		/// <summary>
		/// The RequestUrl of the setting file; throws when the file or the key is missing.
		/// </summary>
		public static string RequestUrl()
		{
			string path = Find();
			if (path == null)
			{
				throw new FileNotFoundException("No " + RelativePath + " above " + Directory.GetCurrentDirectory());
			}
			string url;
			if (!Read(path).TryGetValue("RequestUrl", out url) || url.Length == 0)
			{
				throw new InvalidDataException("No RequestUrl in " + path);
			}
			return url;
		}
	}
}
