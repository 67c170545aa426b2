/*
 * Result with a ScoreInfos list plus a long userRanking; MessageType is
 * kRankingGlobalResultMessage (wire number 56) and Encode serializes the instance.
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class RankingGlobalResultMessage : IEncodable, IMessage
	{
		public List<ScoreInfo> ScoreInfos { get; set; }
		public long userRanking { get; set; }

		public MessageType MessageType { get { return MessageType.kRankingGlobalResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
