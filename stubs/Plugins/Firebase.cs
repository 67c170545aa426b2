// Stands in for Firebase (FirebaseApp, DependencyStatus) and Firebase Analytics: dependencies
// are always available; logged events are recorded locally and written to the log.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus { Available, UnavailableDisabled, UnavailableInvalid, UnavailableMissing, UnavailablePermission, UnavailableUpdaterequired, UnavailableUpdating, UnavailableOther }

	public sealed class FirebaseApp
	{
		static readonly FirebaseApp s_default = new FirebaseApp();
		public static FirebaseApp DefaultInstance { get { return s_default; } }
		public static Task<DependencyStatus> CheckAndFixDependenciesAsync() { return Task.FromResult(DependencyStatus.Available); }
	}
}

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public const string EventLogin = "login";
		public static readonly List<string> LoggedEvents = new List<string>();
		public static void LogEvent(string name) { lock (LoggedEvents) LoggedEvents.Add(name); UnityEngine.Debug.Log("[Firebase] event " + name); }
	}
}
