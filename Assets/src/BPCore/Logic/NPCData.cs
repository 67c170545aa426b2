using BPCore.Data;

namespace BPCore.Logic
{
	//! An NPC of the world map: its name, the character it plays and the last stage it has cleared.
	public class NPCData
	{
		public string name { get; set; }
		public int characterID { get; set; }
		public int lastClearStage { get; set; }

		public static NPCData LoadFromPlist(string name, PList plist)
		{
			NPCData data = new NPCData();
			data.name = name;
			data.characterID = (int)plist["characterID"];
			data.lastClearStage = (int)plist["lastClearStage"];
			return data;
		}
	}
}
