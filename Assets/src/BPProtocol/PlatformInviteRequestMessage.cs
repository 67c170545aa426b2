/*
 * A message without data fields; MessageType reports kPlatformInviteRequestMessage (wire number
 * 45) and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class PlatformInviteRequestMessage : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kPlatformInviteRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
