/*
 * Result listing ScoreInfo entries, each a Score and a UID; MessageType is
 * kRankingFriendsResultMessage (wire number 58) and Encode serializes the instance.
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class RankingFriendsResultMessage : IEncodable, IMessage
	{
		public List<ScoreInfo> ScoreInfos { get; set; }

		public MessageType MessageType { get { return MessageType.kRankingFriendsResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
