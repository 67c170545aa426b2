using BPCore.Data;

namespace BPCore.Logic
{
	public class MissionData
	{
		public int ID { get; set; }
		// How many times the daily mission's goal is to be done.
		public int count { get; set; }
		// Mission sprite name.
		public string icon { get; set; }
		// String bag key of the description ({0} is the count).
		public string description { get; set; }

		public static MissionData LoadFromPlist(PList plist)
		{
			MissionData data = new MissionData();
			data.ID = (int)plist["ID"];
			data.count = (int)plist["count"];
			data.icon = (string)plist["icon"];
			data.description = (string)plist["description"];
			return data;
		}
	}
}
