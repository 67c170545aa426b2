/*
 * A result carrying one CharacterInfo, typed kCharacterCombineResult; Encode serializes it via
 * Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class CharacterCombineResult : IEncodable, IMessage
	{
		public CharacterInfo result { get; set; }

		public MessageType MessageType { get { return MessageType.kCharacterCombineResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
