/*
 * Turns the event stage map plist into a dictionary of EventStageMapData keyed by integer id. The
 * constructor picks a file name and passes it to the base Load. The Load(PList) override walks the
 * top-level entries, and LoadFromPlist copies each entry's background string and four lists into
 * typed lists.
 */
using System.Collections.Generic;

using UnityEngine;

using BPCore.Data;

namespace BPClient.Logic
{
	//! EventStageMap的数据存储器
	public class EventStageMapDataStorage : BPCore.Logic.LogicDataStorageBase
	{
		/// <summary>
		/// Used as is for bundled data, or appended to the caller's path when local data is chosen.
		/// </summary>
		private const string m_kPlistFileName = "EventStageMapData";
		
	    private Dictionary<int, EventStageMapData> m_EventStageMapDataPack;
		
		// 构造
		public EventStageMapDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			// setDataType runs first because this branch reads m_useLocalData; the name is
			// appended with no separator, so a path "x/" yields "x/EventStageMapData".
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}
		
		// 获取
		public Dictionary<int, EventStageMapData> EventtageMapDataPack { get { return m_EventStageMapDataPack; } }

		// 覆盖路径(读取)
		public override void Load(PList plist)
		{
			// A fresh dictionary is made on each call, so a reload replaces earlier entries rather
			// than merging with them.
			m_EventStageMapDataPack = new Dictionary<int, EventStageMapData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
			    // int.Parse throws on a non-numeric key, and Add throws when two keys parse to the
			    // same id, such as "1" and "01".
			    int id = int.Parse(keyValue.Key);
			    EventStageMapData data = EventStageMapData.LoadFromPlist((PList)keyValue.Value);
			    m_EventStageMapDataPack.Add(id, data);
			}
		}
	}
	
    public class EventStageMapData
    {
		public List<string> ObjectPrefabList { get; set; }
		public List<int> StageTypeList { get; set; }
		public List<float> StagePositionXList { get; set; }
		public List<float> StagePositionYList { get; set; }

		public string BgResourceStr { get; set; }
		
		// 读取数据
		public static EventStageMapData LoadFromPlist(PList plist)
		{
			EventStageMapData data = new EventStageMapData();
			data.ObjectPrefabList = new List<string>();
			data.StageTypeList = new List<int>();
		    data.StagePositionXList = new List<float>();
			data.StagePositionYList = new List<float>();
			


			
			data.BgResourceStr = (string)plist["BgResourceStr"];


			
			List<object> ObjectPrefabListListPlist = (List<object>)plist["ObjectPrefabList"];
			foreach (object ObjectPrefabListListPlistobject in ObjectPrefabListListPlist) {
				data.ObjectPrefabList.Add(ObjectPrefabListListPlistobject.ToString());
			}
			
			List<object> StageTypeListListPlist = (List<object>)plist["StageTypeList"];
			foreach (object StageTypeListListPlistobject in StageTypeListListPlist) {
				// Unboxing casts need the exact boxed type: an int here and a float in the
				// position lists below; a boxed double or long throws InvalidCastException.
				data.StageTypeList.Add((int)StageTypeListListPlistobject);
			}
			
			List<object> StagePositionXListListPlist = (List<object>)plist["StagePositionXList"];
			foreach (object StagePositionXListListPlistobject in StagePositionXListListPlist) {
				data.StagePositionXList.Add((float)StagePositionXListListPlistobject);
			}
			
			List<object> StagePositionYListListPlist = (List<object>)plist["StagePositionYList"];
			foreach (object StagePositionYListListPlistobject in StagePositionYListListPlist) {
				data.StagePositionYList.Add((float)StagePositionYListListPlistobject);
			}

			return data;
		}
    }

}
