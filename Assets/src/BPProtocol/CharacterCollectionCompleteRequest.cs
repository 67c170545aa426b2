/*
 * A request with no fields, typed kCharacterCollectionCompleteRequest; Encode serializes it via
 * Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class CharacterCollectionCompleteRequest : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kCharacterCollectionCompleteRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
