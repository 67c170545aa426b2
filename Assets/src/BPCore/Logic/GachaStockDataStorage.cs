using System;
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! Gacha stocks (what a gacha sells and for how much): stock id -> GachaStockData.
	public class GachaStockDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "GachaStockData";

		private Dictionary<int, GachaStockData> m_gachaStockDataDict;

		public GachaStockDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		// The stock of the gacha type on sale at the UTC time (start inclusive, end exclusive), or null.
		public GachaStockData GetGachaDataFromPool(int gachaType, DateTime utcNow)
		{
			foreach (GachaStockData data in m_gachaStockDataDict.Values) {
				if (data.gachaType == gachaType && utcNow >= data.startTime && utcNow < data.endTime) {
					return data;
				}
			}
			return null;
		}

		// Keys are decimal stock ids; a repeated id throws.
		public override void Load(PList plist)
		{
			m_gachaStockDataDict = new Dictionary<int, GachaStockData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				m_gachaStockDataDict.Add(int.Parse(keyValue.Key), GachaStockData.LoadFromPlist((PList)keyValue.Value));
			}
		}
	}
}
