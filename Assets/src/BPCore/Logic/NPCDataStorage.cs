/*
 * Holds NPC records keyed by the name string from the table; that name is also handed to
 * NPCData.LoadFromPlist along with its dict.
 */
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! The NPC roster: NPC name -> NPCData, in table order.
	public class NPCDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "NPCData";

		private Dictionary<string, NPCData> m_npcDataDict;

		public NPCDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		public Dictionary<string, NPCData> NPCDataDict { get { return m_npcDataDict; } }

		public override void Load(PList plist)
		{
			m_npcDataDict = new Dictionary<string, NPCData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				// Keys are used as written, with no parsing, and a name repeated in the table
				// throws in Add.
				m_npcDataDict.Add(keyValue.Key, NPCData.LoadFromPlist(keyValue.Key, (PList)keyValue.Value));
			}
		}
	}
}
