// Stands in for UnityEngine.Social (Game Center / Play Games): the native screens are not shown;
// the request is logged.
namespace UnityEngine
{
	public static class Social
	{
		public static void ShowAchievementsUI() { Debug.Log("[Social] ShowAchievementsUI"); }
		public static void ShowLeaderboardUI() { Debug.Log("[Social] ShowLeaderboardUI"); }
		public static void ReportProgress(string achievementID, double progress, System.Action<bool> callback) { Debug.Log("[Social] ReportProgress " + achievementID + " " + progress); if (callback != null) callback(true); }
	}
}
