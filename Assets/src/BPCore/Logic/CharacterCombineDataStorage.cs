/*
 * Holds character combine records in a dictionary from integer key to CharacterCombineData. The
 * constructor hands the inherited Load(string) either path plus the file name or the bare name,
 * and Load(PList) starts a new dictionary each time.
 */
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! Character combining: material grade -> CharacterCombineData.
	public class CharacterCombineDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "CharacterCombineData";

		private Dictionary<int, CharacterCombineData> m_characterCombineDataDict;

		public CharacterCombineDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		public Dictionary<int, CharacterCombineData> CharacterCombineDataDict { get { return m_characterCombineDataDict; } }

		// Keys are decimal ids; a repeated id throws.
		public override void Load(PList plist)
		{
			m_characterCombineDataDict = new Dictionary<int, CharacterCombineData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				// Each value must be a nested dict, or the PList cast throws.
				m_characterCombineDataDict.Add(int.Parse(keyValue.Key), CharacterCombineData.LoadFromPlist((PList)keyValue.Value));
			}
		}
	}
}
