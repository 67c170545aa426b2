/*
 * A result with no fields, typed kCharacterChangeResult; Encode serializes it via
 * Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class CharacterChangeResult : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kCharacterChangeResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
