/*
 * Holds in-app purchase products in a dictionary from integer id to IAPData. The constructor
 * passes path plus file name for local data and the bare file name otherwise. Load(PList) rebuilds
 * the dictionary from every top-level entry.
 */
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! In-app purchase products: IAP id -> IAPData.
	public class IAPDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "IAPData";

		private Dictionary<int, IAPData> m_iapDataDict;

		public IAPDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		public Dictionary<int, IAPData> IAPDataDict { get { return m_iapDataDict; } }

		// Keys are decimal ids; a repeated id throws.
		public override void Load(PList plist)
		{
			m_iapDataDict = new Dictionary<int, IAPData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				m_iapDataDict.Add(int.Parse(keyValue.Key), IAPData.LoadFromPlist((PList)keyValue.Value));
			}
		}
	}
}
