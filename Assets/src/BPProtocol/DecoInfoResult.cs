/*
 * A result with no fields, typed kDecoInfoResult; Encode serializes it via
 * Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class DecoInfoResult : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kDecoInfoResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
