/*
 * A message without data fields; MessageType reports kPlatformSignOutRequestMessage (wire number
 * 41) and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class PlatformSignOutRequestMessage : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kPlatformSignOutRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
