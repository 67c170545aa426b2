/*
 * Loads the single game constants record, whose fields sit directly in the table's root dict
 * rather than under keyed entries.
 */
using BPCore.Data;

namespace BPCore.Logic
{
	//! Game constants: one record, the table's root dict.
	public class GameConstantsDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "GameConstantsData";

		private GameConstantsData m_gameConstantsData;

		public GameConstantsDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		public GameConstantsData GameConstantsData { get { return m_gameConstantsData; } }

		public override void Load(PList plist)
		{
			// Each call replaces the held object with a newly parsed one.
			m_gameConstantsData = GameConstantsData.LoadFromPlist(plist);
		}
	}
}
