/*
 * Holds character collections in a dictionary from integer id to CharacterCollectionData, each
 * built by CharacterCollectionData.LoadFromPlist from one top-level entry. The constructor
 * prefixes path to the file name only when local data is used, and Load(PList) replaces the
 * dictionary rather than merging into it.
 */
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! Character collections: collection id -> CharacterCollectionData.
	public class CharacterCollectionDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "CharacterCollectionData";

		private Dictionary<int, CharacterCollectionData> m_characterCollectionDataDict;

		public CharacterCollectionDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		public Dictionary<int, CharacterCollectionData> CharacterCollectionDataDict { get { return m_characterCollectionDataDict; } }

		// Keys are decimal ids; a repeated id throws.
		public override void Load(PList plist)
		{
			m_characterCollectionDataDict = new Dictionary<int, CharacterCollectionData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				m_characterCollectionDataDict.Add(int.Parse(keyValue.Key), CharacterCollectionData.LoadFromPlist((PList)keyValue.Value));
			}
		}
	}
}
