/*
 * Result carrying a RewardResultInfo; MessageType is kPostReceiveResultMessage (wire number 54)
 * and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class PostReceiveResultMessage : IEncodable, IMessage
	{
		public RewardResultInfo RewardResult { get; set; }

		public MessageType MessageType { get { return MessageType.kPostReceiveResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
