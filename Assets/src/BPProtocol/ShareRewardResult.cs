/*
 * Result carrying a RewardResultInfo; MessageType is kShareRewardResult (wire number 62) and
 * Encode serializes the instance.
 */
namespace BPProtocol
{
	public class ShareRewardResult : IEncodable, IMessage
	{
		public RewardResultInfo RewardResult { get; set; }

		public MessageType MessageType { get { return MessageType.kShareRewardResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
