using System;
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! Weekly-rank seasons: season id -> RankingMapData with its time window.
	public class RankingMapDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "RankingMapData";

		private Dictionary<int, RankingMapData> m_rankingMapDataDict;

		public RankingMapDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		// The season running at the UTC time (start inclusive, end exclusive), or null.
		public RankingMapData GetSeasonData(DateTime utcNow)
		{
			foreach (RankingMapData data in m_rankingMapDataDict.Values) {
				if (utcNow >= data.startTime && utcNow < data.endTime) {
					return data;
				}
			}
			return null;
		}

		// Id of the running season, or 0 when none runs.
		public int GetSeasonID(DateTime utcNow)
		{
			RankingMapData data = GetSeasonData(utcNow);
			return data == null ? 0 : data.seasonID;
		}

		// Keys are decimal season ids; a repeated id throws.
		public override void Load(PList plist)
		{
			m_rankingMapDataDict = new Dictionary<int, RankingMapData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				m_rankingMapDataDict.Add(int.Parse(keyValue.Key), RankingMapData.LoadFromPlist((PList)keyValue.Value));
			}
		}
	}
}
