/*
 * Holds world map layouts in a dictionary from integer key to StageMapData. The constructor passes
 * path plus file name, or just the file name, to the inherited Load(string). Load(PList) builds a
 * fresh dictionary from each top-level entry.
 */
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! World-map layout: map index (0-based, in map order) -> stage and bonus icon positions.
	public class StageMapDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "StageMapData";

		private Dictionary<int, StageMapData> m_stageMapDataPack;

		public StageMapDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		public Dictionary<int, StageMapData> StageMapDataPack { get { return m_stageMapDataPack; } }

		public override void Load(PList plist)
		{
			m_stageMapDataPack = new Dictionary<int, StageMapData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				m_stageMapDataPack.Add(int.Parse(keyValue.Key), StageMapData.LoadFromPlist((PList)keyValue.Value));
			}
		}
	}
}
