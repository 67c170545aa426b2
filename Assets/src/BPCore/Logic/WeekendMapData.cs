/*
 * Reads one weekend season record from a plist dict: its season id and stage number, start and end
 * times converted to UTC, and rewards keyed by star tier.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using BPCore.Data;

namespace BPCore.Logic
{
	//! A weekend season: its time window (UTC), stage and star-tier rewards.
	public class WeekendMapData
	{
		public int SeasonID { get; set; }
		public int StageNum { get; set; }
		public DateTime startTime { get; set; }
		public DateTime endTime { get; set; }
		// Star tier (1 to 3) -> reward.
		public Dictionary<int, RewardData> rewardDatas { get; set; }

		public static WeekendMapData LoadFromPlist(PList plist)
		{
			WeekendMapData data = new WeekendMapData();
			data.SeasonID = (int)plist["SeasonID"];
			data.StageNum = (int)plist["StageNum"];
			// A time with no zone is read as UTC, and one carrying an offset is converted, so
			// 18:00-05:00 becomes 23:00 UTC.
			data.startTime = DateTime.Parse((string)plist["startTime"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			data.endTime = DateTime.Parse((string)plist["endTime"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			data.rewardDatas = new Dictionary<int, RewardData>();
			foreach (KeyValuePair<string, object> keyValue in (PList)plist["rewardDatas"]) {
				// A tier key that is not a decimal number makes int.Parse throw, and a repeated
				// one throws in Add.
				data.rewardDatas.Add(int.Parse(keyValue.Key), RewardData.LoadFromPlist((PList)keyValue.Value));
			}
			return data;
		}
	}
}
