/*
 * Request carrying a PlatformInfo and an IsOverwrite flag; MessageType is
 * kPlatformJoinRequestMessage (wire number 35) and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class PlatformJoinRequestMessage : IEncodable, IMessage
	{
		public PlatformInfo PlatformInfo { get; set; }
		public bool IsOverwrite { get; set; }

		public MessageType MessageType { get { return MessageType.kPlatformJoinRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
