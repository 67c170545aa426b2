using System.Collections.Generic;

using BPCore.Data;
using BPClient.Logic;

namespace BPCore.Logic
{
	//! Text table: string key -> text in the current language.
	public class StringBagStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "StringBag";

		private Dictionary<string, string> m_stringDict;
		// The shipped table is written in English.
		private SupportLanguage m_currentLanguage = SupportLanguage.kEnglish;

		public StringBagStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		public SupportLanguage CurrentLanguage { get { return m_currentLanguage; } }

		// A key missing from the table comes back as the key itself.
		public string GetString(string key)
		{
			string text;
			if (m_stringDict.TryGetValue(key, out text)) {
				return text;
			}
			return key;
		}

		public override void Load(PList plist)
		{
			m_stringDict = new Dictionary<string, string>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				m_stringDict.Add(keyValue.Key, (string)keyValue.Value);
			}
		}
	}
}
