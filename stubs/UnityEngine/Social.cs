// Stands in for UnityEngine.Social (Game Center / Play Games): the native screens are not shown;
// the request is logged, and each achievement's last reported progress is kept.
namespace UnityEngine
{
	public static class Social
	{
		public static readonly System.Collections.Generic.Dictionary<string, double> ReportedProgress = new System.Collections.Generic.Dictionary<string, double>();

		public static void ShowAchievementsUI() { Debug.Log("[Social] ShowAchievementsUI"); }
		public static void ShowLeaderboardUI() { Debug.Log("[Social] ShowLeaderboardUI"); }
		public static void ReportProgress(string achievementID, double progress, System.Action<bool> callback) { ReportedProgress[achievementID] = progress; Debug.Log("[Social] ReportProgress " + achievementID + " " + progress); if (callback != null) callback(true); }
	}
}
