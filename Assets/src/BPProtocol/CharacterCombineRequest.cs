/*
 * A request with a combine type, a StockId, and a list of material character strings, typed
 * kCharacterCombineRequest; Encode serializes it via Utility.ProtobufUtility.
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class CharacterCombineRequest : IEncodable, IMessage
	{
		public CharacterCombineType CombineType { get; set; }
		public int StockId { get; set; }
		public List<string> MaterialCharacters { get; set; }

		public MessageType MessageType { get { return MessageType.kCharacterCombineRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
