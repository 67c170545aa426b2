/*
 * A result carrying a RewardResultInfo, typed kADResult; Encode serializes it through
 * Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class ADResult : IEncodable, IMessage
	{
		public RewardResultInfo RewardResult { get; set; }

		public MessageType MessageType { get { return MessageType.kADResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
