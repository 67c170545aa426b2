/*
 * Reward record holding a RewardType, an int TypeID and an int Amount.
 */
namespace BPProtocol
{
	public class RewardInfo
	{
		public RewardType RewardType { get; set; }
		public int TypeID { get; set; }
		public int Amount { get; set; }
	}
}
