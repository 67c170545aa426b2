/*
 * A message without data fields; MessageType reports kPlatformSignOutResultMessage (wire number
 * 42) and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class PlatformSignOutResultMessage : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kPlatformSignOutResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
