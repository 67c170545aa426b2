/*
 * A request carrying a list of DecoInfo id and index pairs, typed kDecoEquipRequest; Encode
 * serializes it via Utility.ProtobufUtility.
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class DecoEquipRequest : IEncodable, IMessage
	{
		public List<DecoInfo> decoList { get; set; }

		public MessageType MessageType { get { return MessageType.kDecoEquipRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
