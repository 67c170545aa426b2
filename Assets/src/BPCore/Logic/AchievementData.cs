using BPCore.Data;

namespace BPCore.Logic
{
	public class AchievementData
	{
		public int ID { get; set; }
		// Mission sprite name.
		public string icon { get; set; }
		// Platform (Google Play Games) achievement id; empty when not reported.
		public string achievementGoogleID { get; set; }
		// Progress the achievement asks for.
		public int count { get; set; }
		// StringBag key of the description; its {0} slot takes count.
		public string description { get; set; }

		public static AchievementData LoadFromPlist(PList plist)
		{
			AchievementData data = new AchievementData();
			data.ID = (int)plist["ID"];
			data.icon = (string)plist["icon"];
			data.achievementGoogleID = (string)plist["achievementGoogleID"];
			data.count = (int)plist["count"];
			data.description = (string)plist["description"];
			return data;
		}
	}
}
