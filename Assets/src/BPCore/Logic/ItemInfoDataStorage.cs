/*
 * Holds in-game item records in a dictionary from integer id to ItemInfoData. The constructor
 * picks either the path-prefixed file name for local data or the bare name, and passes it to the
 * inherited Load(string).
 */
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! In-game items: item id (IngameItemType) -> ItemInfoData.
	public class ItemInfoDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "ItemInfoData";

		private Dictionary<int, ItemInfoData> m_itemInfoDataPack;

		public ItemInfoDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		public Dictionary<int, ItemInfoData> ItemInfoDataPack { get { return m_itemInfoDataPack; } }

		// Keys are decimal ids; a repeated id throws.
		public override void Load(PList plist)
		{
			// A fresh dictionary is built on each call, so reloading drops any earlier entries.
			m_itemInfoDataPack = new Dictionary<int, ItemInfoData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				m_itemInfoDataPack.Add(int.Parse(keyValue.Key), ItemInfoData.LoadFromPlist((PList)keyValue.Value));
			}
		}
	}
}
