/*
 * Holds a MissionID, an int Count and an IsClear flag for one mission.
 */
namespace BPProtocol
{
	public class MissionInfo
	{
		public int MissionID { get; set; }
		public int Count { get; set; }
		public bool IsClear { get; set; }
	}
}
