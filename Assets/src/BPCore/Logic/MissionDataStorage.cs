/*
 * Holds daily mission records in a dictionary from integer id to MissionData. The constructor
 * chooses between path plus file name and the bare file name. Load(PList) fills a new dictionary
 * from every top-level entry, each value being a nested dict.
 */
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! Daily missions: mission id -> MissionData.
	public class MissionDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "MissionData";

		private Dictionary<int, MissionData> m_missionDataDict;

		public MissionDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		public Dictionary<int, MissionData> MissionDataDict { get { return m_missionDataDict; } }

		// Keys are decimal ids; a repeated id throws.
		public override void Load(PList plist)
		{
			m_missionDataDict = new Dictionary<int, MissionData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				m_missionDataDict.Add(int.Parse(keyValue.Key), MissionData.LoadFromPlist((PList)keyValue.Value));
			}
		}
	}
}
