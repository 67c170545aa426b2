using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The server addresses and network settings, read from StreamingAssets/NetworkConfig.txt (lines
/// key=value): RequestUrl (the game server), EventPopUp (the event popup list),
/// AssetBundleUrl and AssetBundleUrl2 (the asset bundle server and its fallback) and
/// TimeOutAssetBundle (seconds).
/// </summary>
public static class NetworkConfig
{
	private const string m_kFileName = "NetworkConfig.txt";

	private static string m_loadedPath;
	private static Dictionary<string, string> m_values;

	public static string RequestUrl
	{
		get { return getValue("RequestUrl"); }
	}

	public static string EventPopUp
	{
		get { return getValue("EventPopUp"); }
	}

	public static string AssetBundleUrl
	{
		get { return getValue("AssetBundleUrl"); }
	}

	public static string AssetBundleUrl2
	{
		get { return getValue("AssetBundleUrl2"); }
	}

	public static TimeSpan TimeOutAssetBundle
	{
		get { return TimeSpan.FromSeconds(double.Parse(getValue("TimeOutAssetBundle"), System.Globalization.CultureInfo.InvariantCulture)); }
	}

	/// <summary>
	/// The file is read again when the StreamingAssets folder is another one than last time.
	/// </summary>
	private static string getValue(string key)
	{
		string path = Path.Combine(Application.streamingAssetsPath, m_kFileName);
		if (m_values == null || m_loadedPath != path)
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
			m_values = values;
			m_loadedPath = path;
		}

		string value;
		if (!m_values.TryGetValue(key, out value))
		{
			throw new KeyNotFoundException(key + " is not set in " + path);
		}
		return value;
	}
}
