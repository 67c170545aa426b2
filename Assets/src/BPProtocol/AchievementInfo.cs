/*
 * A record of an achievement's id, a count, and whether it is cleared.
 */
namespace BPProtocol
{
	public class AchievementInfo
	{
		public int AchievementID { get; set; }
		public int Count { get; set; }
		public bool IsClear { get; set; }
	}
}
