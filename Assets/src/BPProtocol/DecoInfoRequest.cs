/*
 * A request with no fields, typed kDecoInfoRequest; Encode serializes it via
 * Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class DecoInfoRequest : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kDecoInfoRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
