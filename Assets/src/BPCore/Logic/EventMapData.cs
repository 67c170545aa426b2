/*
 * Reads one event map record from a plist dict: an id, an icon name, two enum codes, start and end
 * times in UTC, a list of prefab names, and a list of stage records built by
 * EventStageData.LoadFromPlist. Every key is required.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using BPCore.Data;

namespace BPCore.Logic
{
	//! An event map: its time window (UTC), look and stages.
	public class EventMapData
	{
		public int eventID { get; set; }
		// Sprite name of the main-screen event button.
		public string icon { get; set; }
		public EventContiuneType eventType { get; set; }
		public EventMapType mapType { get; set; }
		public DateTime startTime { get; set; }
		public DateTime endTime { get; set; }
		// Prefab names under Prefabs/EventMap/.
		public List<string> themePrefabList { get; set; }
		public List<EventStageData> eventStageDataList { get; set; }

		public static EventMapData LoadFromPlist(PList plist)
		{
			EventMapData data = new EventMapData();
			data.eventID = (int)plist["eventID"];
			data.icon = (string)plist["icon"];
			// The integer is cast without a range check, so a number the enum does not name still
			// loads.
			data.eventType = (EventContiuneType)(int)plist["eventType"];
			data.mapType = (EventMapType)(int)plist["mapType"];
			// A time with no zone is taken as UTC and one with an offset is converted, so
			// 09:00+09:00 becomes 00:00 UTC; unparsable text throws FormatException.
			data.startTime = DateTime.Parse((string)plist["startTime"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			data.endTime = DateTime.Parse((string)plist["endTime"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			data.themePrefabList = new List<string>();
			foreach (object value in (List<object>)plist["themePrefabList"]) {
				data.themePrefabList.Add((string)value);
			}
			data.eventStageDataList = new List<EventStageData>();
			foreach (object value in (List<object>)plist["eventStageDataList"]) {
				data.eventStageDataList.Add(EventStageData.LoadFromPlist((PList)value));
			}
			return data;
		}
	}
}
