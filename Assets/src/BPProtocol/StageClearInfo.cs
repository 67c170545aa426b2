/*
 * Per-stage record of PlayType, Stage, Score, ReceivedRewardTier and EventID, all plain values.
 */
namespace BPProtocol
{
	public class StageClearInfo
	{
		public PlayType PlayType { get; set; }
		public int Stage { get; set; }
		public int Score { get; set; }
		public int ReceivedRewardTier { get; set; }
		public int EventID { get; set; }
	}
}
