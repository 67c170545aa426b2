/*
 * A message without data fields; MessageType reports kPlatformSendLifeResultMessage (wire number
 * 44) and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class PlatformSendLifeResultMessage : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kPlatformSendLifeResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
