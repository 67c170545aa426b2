/*
 * Request carrying only a PlatformInfo; MessageType is kPlatformLoadAccountRequestMessage (wire
 * number 39) and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class PlatformLoadAccountRequestMessage : IEncodable, IMessage
	{
		public PlatformInfo PlatformInfo { get; set; }

		public MessageType MessageType { get { return MessageType.kPlatformLoadAccountRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
