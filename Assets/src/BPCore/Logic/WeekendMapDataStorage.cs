using System;
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! Weekend seasons: season id -> WeekendMapData with its time window.
	public class WeekendMapDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "WeekendMapData";

		private Dictionary<int, WeekendMapData> m_weekendMapDataDict;

		public WeekendMapDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		// The season running at the UTC time (start inclusive, end exclusive), or null.
		public WeekendMapData GetSeasonData(DateTime utcNow)
		{
			foreach (WeekendMapData data in m_weekendMapDataDict.Values) {
				if (utcNow >= data.startTime && utcNow < data.endTime) {
					return data;
				}
			}
			return null;
		}

		// Keys are decimal season ids; a repeated id throws.
		public override void Load(PList plist)
		{
			m_weekendMapDataDict = new Dictionary<int, WeekendMapData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				m_weekendMapDataDict.Add(int.Parse(keyValue.Key), WeekendMapData.LoadFromPlist((PList)keyValue.Value));
			}
		}
	}
}
