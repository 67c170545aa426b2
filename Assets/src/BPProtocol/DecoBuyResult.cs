/*
 * A result with no fields, typed kDecoBuyResult; Encode serializes it via Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class DecoBuyResult : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kDecoBuyResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
