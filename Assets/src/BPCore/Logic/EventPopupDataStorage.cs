/*
 * Loads event popup definitions from a plist into EventPopupData records, held in a dictionary
 * keyed by the parsed top-level key. The storage constructor picks a file name and calls the base
 * Load. The Load(PList) override converts each entry through EventPopupData.LoadFromPlist, which
 * reads every field by name and casts it to its type.
 */
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
    //! EventPopup的数据
    [System.Serializable]
    public class EventPopupData
    {
        public EventPopupType type { get; set; }
        public string path { get; set; }
        public string path2 { get; set; }
        public string resource { get; set; }
        public int priority { get; set; }
        public int shortcut { get; set; }
        public System.DateTime start_time { get; set; }
        public System.DateTime end_time { get; set; }
        // The web list (EventPopupDataWebStorage) also carries these: the banner per language, the
        // lowest stage level that sees it and the client build it needs.
        public string resource_kr { get; set; }
        public string resource_jp { get; set; }
        public int level { get; set; }
        public int version { get; set; }


        // 读取数据
        public static EventPopupData LoadFromPlist(PList plist)
        {
            EventPopupData data = new EventPopupData
            {
                type = (EventPopupType)(int)plist["type"],
                path = (string)plist["path"],
                path2 = (string)plist["path2"],
                resource = (string)plist["resource"],
                priority = (int)plist["priority"],
                shortcut = (int)plist["shortcut"],
				start_time = System.Convert.ToDateTime((string)plist["start_time"]),
				end_time = System.Convert.ToDateTime((string)plist["end_time"]),
                resource_kr = (string)plist["resource_kr"],
                resource_jp = (string)plist["resource_jp"],
                level = (int)plist["level"],
                version = (int)plist["version"],
            };
            return data;
        }
    }

    //! EventPopup的数据存储器
    [System.Serializable]
    public class EventPopupDataStorage : LogicDataStorageBase
    {
        private const string m_kPlistFileName = "EventPopupData";

        private Dictionary<int, EventPopupData> m_eventPopupDataDict;


        // 构造
        public EventPopupDataStorage(string path, bool useLocalData = false)
        {
            setDataType(useLocalData);
            if (m_useLocalData) {
                Load(path + m_kPlistFileName);
            } else {
                Load(m_kPlistFileName);
            }
		}

        // 获取
        public Dictionary<int, EventPopupData> EventPopupData { get { return m_eventPopupDataDict; } }


        // 覆盖路径(读取)
        public override void Load(PList plist)
        {
            // Rebuilt on each call, replacing whatever an earlier load stored.
            m_eventPopupDataDict = new Dictionary<int, EventPopupData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
                // Although it is named type, the parsed key serves only as the dictionary key; a
                // non-numeric key throws in int.Parse and a repeated id throws in Add.
                int type = int.Parse(keyValue.Key);
                // Fully qualified because this class's EventPopupData property hides the type name
                // inside the class.
                EventPopupData data = BPCore.Logic.EventPopupData.LoadFromPlist((PList)keyValue.Value);
                m_eventPopupDataDict.Add(type, data);
            }
        }
    }
}
