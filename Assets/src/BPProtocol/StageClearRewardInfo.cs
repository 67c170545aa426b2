/*
 * Wraps a single RewardResultInfo in the RewardResult property.
 */
namespace BPProtocol
{
	public class StageClearRewardInfo
	{
		public RewardResultInfo RewardResult { get; set; }
	}
}
