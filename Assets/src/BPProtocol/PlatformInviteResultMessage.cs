/*
 * A message without data fields; MessageType reports kPlatformInviteResultMessage (wire number 46)
 * and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class PlatformInviteResultMessage : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kPlatformInviteResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
