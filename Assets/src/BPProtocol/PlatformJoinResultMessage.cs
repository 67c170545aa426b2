/*
 * A message without data fields; MessageType reports kPlatformJoinResultMessage (wire number 36)
 * and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class PlatformJoinResultMessage : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kPlatformJoinResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
