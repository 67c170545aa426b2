/*
 * A message without data fields; MessageType reports kPlatformChangeResultMessage (wire number 48)
 * and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class PlatformChangeResultMessage : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kPlatformChangeResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
