/*
 * A message without data fields; MessageType reports kPlatformChangeRequestMessage (wire number
 * 47) and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class PlatformChangeRequestMessage : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kPlatformChangeRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
