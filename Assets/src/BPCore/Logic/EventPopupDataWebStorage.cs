using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! The event popup list fetched from the web (NetworkConfig.EventPopUp): popup id -> popup.
	public class EventPopupDataWebStorage : LogicDataStorageBase
	{
		private Dictionary<int, EventPopupData> m_eventPopupDataDict;

		public EventPopupDataWebStorage(PList plist)
		{
			Load(plist);
		}

		public Dictionary<int, EventPopupData> EventPopupDataDict { get { return m_eventPopupDataDict; } }

		// Each top-level key is a popup id in decimal text.
		public override void Load(PList plist)
		{
			m_eventPopupDataDict = new Dictionary<int, EventPopupData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				m_eventPopupDataDict.Add(int.Parse(keyValue.Key), EventPopupData.LoadFromPlist((PList)keyValue.Value));
			}
		}
	}
}
