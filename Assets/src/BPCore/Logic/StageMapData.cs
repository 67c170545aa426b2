/*
 * Reads one map's icon coordinates from a plist dict: four arrays, each copied through
 * loadFloatList.
 */
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! One world map: stage icon positions (one per stage, in stage order) and the bonus icon position.
	public class StageMapData
	{
		public List<float> StagePositionXList { get; set; }
		public List<float> StagePositionYList { get; set; }
		public List<float> BonusPrefabXPosList { get; set; }
		public List<float> BonusPrefabYPosList { get; set; }

		public static StageMapData LoadFromPlist(PList plist)
		{
			StageMapData data = new StageMapData();
			data.StagePositionXList = loadFloatList(plist, "StagePositionXList");
			data.StagePositionYList = loadFloatList(plist, "StagePositionYList");
			data.BonusPrefabXPosList = loadFloatList(plist, "BonusPrefabXPosList");
			data.BonusPrefabYPosList = loadFloatList(plist, "BonusPrefabYPosList");
			return data;
		}

		/// <summary>
		/// A missing key throws KeyNotFoundException, and an empty array gives an empty list.
		/// </summary>
		private static List<float> loadFloatList(PList plist, string key)
		{
			List<float> list = new List<float>();
			foreach (object value in (List<object>)plist[key]) {
				// This unboxes, so each entry must be a real; an entry written as integer holds a
				// boxed int and throws InvalidCastException.
				list.Add((float)value);
			}
			return list;
		}
	}
}
