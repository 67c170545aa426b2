/*
 * Reads one ranking season record from a plist dict: its id, start and end times converted to UTC,
 * and an integer stage list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using BPCore.Data;

namespace BPCore.Logic
{
	//! A weekly-rank season: its time window (UTC) and its stages (event stage data numbers).
	public class RankingMapData
	{
		public int seasonID { get; set; }
		public DateTime startTime { get; set; }
		public DateTime endTime { get; set; }
		public List<int> stageList { get; set; }

		public static RankingMapData LoadFromPlist(PList plist)
		{
			RankingMapData data = new RankingMapData();
			data.seasonID = (int)plist["seasonID"];
			// Text without a zone is taken as UTC and text with an offset is shifted to UTC;
			// unparsable text throws FormatException.
			data.startTime = DateTime.Parse((string)plist["startTime"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			data.endTime = DateTime.Parse((string)plist["endTime"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			data.stageList = new List<int>();
			foreach (object value in (List<object>)plist["stageList"]) {
				data.stageList.Add((int)value);
			}
			return data;
		}
	}
}
