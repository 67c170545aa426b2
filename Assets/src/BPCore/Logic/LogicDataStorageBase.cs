using System.IO;
using System.Xml;

using UnityEngine;

using BPCore.Data;

namespace BPCore.Logic
{
	//! Base of the data-table storages: reads a plist table from Resources and hands it to Load(PList).
	[System.Serializable]
	public abstract class LogicDataStorageBase
	{
		// Folder under Resources that holds the tables when no local path is given.
		private const string m_kDefaultPath = "LogicData/";

		protected bool m_useLocalData;

		protected void setDataType(bool useLocalData)
		{
			m_useLocalData = useLocalData;
		}

		// Local data: name already carries the caller's Resources path. Otherwise the default folder is used.
		public void Load(string name)
		{
			string path = m_useLocalData ? name : m_kDefaultPath + name;
			TextAsset textAsset = Resources.Load<TextAsset>(path);
			if (textAsset == null) {
				throw new FileNotFoundException("logic data table not found: Resources/" + path);
			}

			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.XmlResolver = null;
			using (XmlReader reader = XmlReader.Create(new StringReader(textAsset.text), settings)) {
				Load(new PList(reader));
			}
		}

		public abstract void Load(PList plist);
	}
}
