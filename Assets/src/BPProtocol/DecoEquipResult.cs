/*
 * A result with no fields, typed kDecoEquipResult; Encode serializes it via
 * Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class DecoEquipResult : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kDecoEquipResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
