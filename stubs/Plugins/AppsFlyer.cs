// Stands in for the AppsFlyer install-tracking plug-in (v4 static API): records its settings;
// nothing is sent anywhere.
public static class AppsFlyer
{
	public static string DevKey { get; private set; }
	public static string AppId { get; private set; }
	public static bool IsDebug { get; private set; }
	public static bool Initialized { get; private set; }

	public static void setAppsFlyerKey(string key) { DevKey = key; }
	public static void setIsDebug(bool shouldEnable) { IsDebug = shouldEnable; }
	public static void setAppID(string appleAppId) { AppId = appleAppId; }
	public static void init(string devKey, string callbackObject) { DevKey = devKey; Initialized = true; }
}
