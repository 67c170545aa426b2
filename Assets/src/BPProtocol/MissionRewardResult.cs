/*
 * Result carrying a RewardResultInfo; MessageType is kMissionRewardResult (wire number 34) and
 * Encode serializes the instance.
 */
namespace BPProtocol
{
	public class MissionRewardResult : IEncodable, IMessage
	{
		public RewardResultInfo RewardResult { get; set; }

		public MessageType MessageType { get { return MessageType.kMissionRewardResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
