// Stands in for OneSignalPush.MiniJSON: the namespace is imported (by Onesignal.cs) and nothing
// in it is called.
namespace OneSignalPush.MiniJSON
{
	public static class Json { }
}
