// Stands in for Fabric Crashlytics: the user identifier is recorded; no report is sent.
namespace Fabric.Crashlytics
{
	public static class Crashlytics
	{
		public static string UserIdentifier { get; private set; }
		public static void SetUserIdentifier(string identifier) { UserIdentifier = identifier; }
	}
}
