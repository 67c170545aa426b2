/*
 * A result with a RewardInfo and a RewardResultInfo, typed kDailyRewardClaimResult; Encode
 * serializes it via Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class DailyRewardClaimResult : IEncodable, IMessage
	{
		public RewardInfo ResultRewardInfo { get; set; }
		public RewardResultInfo RewardResult { get; set; }

		public MessageType MessageType { get { return MessageType.kDailyRewardClaimResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
