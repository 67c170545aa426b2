/*
 * Request with Stage, PlayType, an ItemUse list of ItemInfo, EventID and an IsAD flag; MessageType
 * is kStageEnterRequestMessage (wire number 63) and Encode serializes the instance.
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class StageEnterRequestMessage : IEncodable, IMessage
	{
		public int Stage { get; set; }
		public PlayType PlayType { get; set; }
		public List<ItemInfo> ItemUse { get; set; }
		public int EventID { get; set; }
		public bool IsAD { get; set; }

		public MessageType MessageType { get { return MessageType.kStageEnterRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
