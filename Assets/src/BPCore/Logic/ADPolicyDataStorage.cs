/*
 * Holds ad policy records in a dictionary from integer id to ADPolicyData. The constructor passes
 * either path plus the file name or the bare file name to the inherited Load(string). Load(PList)
 * builds a fresh dictionary, so each load replaces the old one.
 */
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! Ad view limits: ad type (ADType) -> ADPolicyData.
	public class ADPolicyDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "ADPolicyData";

		private Dictionary<int, ADPolicyData> m_adPolicyDataDict;

		public ADPolicyDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		public Dictionary<int, ADPolicyData> ADPolicyDataDict { get { return m_adPolicyDataDict; } }

		// Keys are decimal ids; a repeated id throws.
		public override void Load(PList plist)
		{
			m_adPolicyDataDict = new Dictionary<int, ADPolicyData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				m_adPolicyDataDict.Add(int.Parse(keyValue.Key), ADPolicyData.LoadFromPlist((PList)keyValue.Value));
			}
		}
	}
}
