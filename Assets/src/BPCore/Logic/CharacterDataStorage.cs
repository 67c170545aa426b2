using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! Characters: character id -> CharacterData.
	public class CharacterDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "CharacterData";

		private Dictionary<int, CharacterData> m_characterDataDict;

		public CharacterDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		public Dictionary<int, CharacterData> CharacterDataDict { get { return m_characterDataDict; } }

		// null when the id is not in the table.
		public CharacterData GetCharacterData(int id)
		{
			CharacterData data;
			m_characterDataDict.TryGetValue(id, out data);
			return data;
		}

		// Keys are decimal ids; a repeated id throws.
		public override void Load(PList plist)
		{
			m_characterDataDict = new Dictionary<int, CharacterData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				m_characterDataDict.Add(int.Parse(keyValue.Key), CharacterData.LoadFromPlist((PList)keyValue.Value));
			}
		}
	}
}
