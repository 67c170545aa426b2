/*
 * A result with no fields, typed kCharacterCollectionCompleteResult; Encode serializes it via
 * Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class CharacterCollectionCompleteResult : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kCharacterCollectionCompleteResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
