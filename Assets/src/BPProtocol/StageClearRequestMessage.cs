/*
 * Request describing a played stage: Stage, Score, IsSuccess, PlayType, an ItemUse list, a
 * PlayLogInfo and an EventID. MessageType is kStageClearRequestMessage (wire number 65) and Encode
 * serializes it.
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class StageClearRequestMessage : IEncodable, IMessage
	{
		public int Stage { get; set; }
		public int Score { get; set; }
		public bool IsSuccess { get; set; }
		public PlayType PlayType { get; set; }
		public List<ItemInfo> ItemUse { get; set; }
		public PlayLogInfo PlayLog { get; set; }
		public int EventID { get; set; }

		public MessageType MessageType { get { return MessageType.kStageClearRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
