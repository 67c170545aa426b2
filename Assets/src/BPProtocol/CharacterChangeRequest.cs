/*
 * A request carrying a character UID string, typed kCharacterChangeRequest; Encode serializes it
 * via Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class CharacterChangeRequest : IEncodable, IMessage
	{
		public string UID { get; set; }

		public MessageType MessageType { get { return MessageType.kCharacterChangeRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
