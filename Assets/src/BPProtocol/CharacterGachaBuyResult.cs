/*
 * A result carrying one CharacterInfo, typed kCharacterGachaBuyResult; Encode serializes it via
 * Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class CharacterGachaBuyResult : IEncodable, IMessage
	{
		public CharacterInfo result { get; set; }

		public MessageType MessageType { get { return MessageType.kCharacterGachaBuyResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
