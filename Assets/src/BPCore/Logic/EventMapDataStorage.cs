using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! Event maps: event id -> EventMapData with its time window and stages.
	public class EventMapDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "EventMapData";

		private Dictionary<int, EventMapData> m_eventMapDataDict;

		public EventMapDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		public Dictionary<int, EventMapData> EventMapStageNewDataDict { get { return m_eventMapDataDict; } }

		// Keys are decimal ids; a repeated id throws.
		public override void Load(PList plist)
		{
			m_eventMapDataDict = new Dictionary<int, EventMapData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				m_eventMapDataDict.Add(int.Parse(keyValue.Key), EventMapData.LoadFromPlist((PList)keyValue.Value));
			}
		}
	}
}
