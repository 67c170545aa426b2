using System;
using System.Globalization;

using BPCore.Data;

namespace BPCore.Logic
{
	//! A weekly-rank season and its time window (UTC).
	public class RankingMapData
	{
		public int seasonID { get; set; }
		public DateTime startTime { get; set; }
		public DateTime endTime { get; set; }

		public static RankingMapData LoadFromPlist(PList plist)
		{
			RankingMapData data = new RankingMapData();
			data.seasonID = (int)plist["seasonID"];
			data.startTime = DateTime.Parse((string)plist["startTime"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			data.endTime = DateTime.Parse((string)plist["endTime"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			return data;
		}
	}
}
