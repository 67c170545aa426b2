using System;
using System.Collections.Generic;

namespace BPProtocol
{
	public class DailyRewardRefreshResult : IEncodable, IMessage
	{
		// Starts empty: an empty list is not on the wire, and the client walks it without a null check.
		public List<RewardInfo> RoulletteList { get; set; } = new List<RewardInfo>();
		public DateTime ExpireTime { get; set; }

		public MessageType MessageType { get { return MessageType.kDailyRewardRefreshResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
