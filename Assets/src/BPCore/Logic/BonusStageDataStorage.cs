/*
 * Reads the bonus stage table once, in the constructor, through the base class's Resources reader,
 * which calls back into Load(PList) to fill the dictionary.
 */
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! Bonus stages: bonus number (1-based, also the map number) -> BonusStageData.
	public class BonusStageDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "BonusStageData";

		private Dictionary<int, BonusStageData> m_bonusStageDataDict;

		public BonusStageDataStorage(string path, bool useLocalData = false)
		{
			// Must run first: the branch below and the base Load(string) both read m_useLocalData
			// to choose the path.
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		public Dictionary<int, BonusStageData> BonusStageDataDict { get { return m_bonusStageDataDict; } }

		// Keys are decimal ids; a repeated id throws.
		public override void Load(PList plist)
		{
			// A new dictionary each call, so reloading replaces the table instead of adding to it.
			m_bonusStageDataDict = new Dictionary<int, BonusStageData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				m_bonusStageDataDict.Add(int.Parse(keyValue.Key), BonusStageData.LoadFromPlist((PList)keyValue.Value));
			}
		}
	}
}
