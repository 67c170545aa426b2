/*
 * Result returning a string ID and a string Password; MessageType is
 * kPlatformLoadAccountResultMessage (wire number 40) and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class PlatformLoadAccountResultMessage : IEncodable, IMessage
	{
		public string ID { get; set; }
		public string Password { get; set; }

		public MessageType MessageType { get { return MessageType.kPlatformLoadAccountResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
