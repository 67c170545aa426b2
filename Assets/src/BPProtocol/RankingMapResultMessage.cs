/*
 * Result holding RankingUserInfoList, a list of RankingUserInfo; MessageType is
 * kRankingMapResultMessage (wire number 60) and Encode serializes the instance.
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class RankingMapResultMessage : IEncodable, IMessage
	{
		public List<RankingUserInfo> RankingUserInfoList { get; set; }

		public MessageType MessageType { get { return MessageType.kRankingMapResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
