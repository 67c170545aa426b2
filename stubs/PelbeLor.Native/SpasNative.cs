// Stands in for the game's native device bridge (Android/iOS plug-in): the Get* calls answer
// through the events with values from StreamingAssets/Device.txt (key=value lines: referrer,
// network_country, sim_country, device_country, or country for all three). The install referrer
// also goes to the scene object SpasInstallTracker (OnReferrer), as the native receiver's
// UnitySendMessage would deliver it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PelbeLor.Native
{
	public class SpasNative
	{
		public static SpasNative Instance { get; private set; }

		public event Action<string> OnRefferrerEvent;
		public event Action<string> OnNetworkContryIsoEvent;
		public event Action<string> OnSimCountryIsoEvent;
		public event Action<string> OnDeviceCountryIsoEvent;

		public static void Init()
		{
			if (Instance == null) Instance = new SpasNative();
		}

		static string Setting(string key)
		{
			var values = new Dictionary<string, string>();
			string file = Path.Combine(Application.streamingAssetsPath, "Device.txt");
			if (File.Exists(file))
				foreach (var line in File.ReadAllLines(file))
				{
					int eq = line.IndexOf('=');
					if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
				}
			if (values.TryGetValue(key, out var v)) return v;
			return key.EndsWith("_country") && values.TryGetValue("country", out v) ? v : null;
		}

		public void GetReferrer()
		{
			string referrer = Setting("referrer");
			OnRefferrerEvent?.Invoke(referrer);
			if (referrer != null) UnitySendMessage("SpasInstallTracker", "OnReferrer", referrer);
		}

		static void UnitySendMessage(string objectName, string method, string value)
		{
			foreach (MonoBehaviour b in Engine.LiveBehaviours())
				if (b.gameObject.name == objectName) Engine.Send(b, method, value);
		}
		public void GetNetworkContryIso() { OnNetworkContryIsoEvent?.Invoke(Setting("network_country")); }
		public void GetSimCountryIso() { OnSimCountryIsoEvent?.Invoke(Setting("sim_country")); }
		public void GetDeviceCountryIso() { OnDeviceCountryIsoEvent?.Invoke(Setting("device_country")); }
	}
}
