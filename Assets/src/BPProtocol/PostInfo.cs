/*
 * One post record: a string UID, a PostType and a RewardInfo named Reward.
 */
namespace BPProtocol
{
	public class PostInfo
	{
		public string UID { get; set; }
		public PostType PostType { get; set; }
		public RewardInfo Reward { get; set; }
	}
}
